using UnityEngine;

public class RotateObject : MonoBehaviour {

	public bool isOn = true;
	public float speed = 1;
	public bool _X;
	public bool _Y;
	public bool _Z;
	public bool spaceWorld;
	public bool delay;

	float _lerp;
	
	// Update is called once per frame
	void Update () {

		if(!isOn) return;	

		// With delay on, the speed builds up by about speed times deltaTime each frame and is
		// capped at plus or minus the size of speed.
		if(delay){
		_lerp += Mathf.LerpUnclamped(0f,speed,Time.deltaTime);
		_lerp = Mathf.Clamp(_lerp,-Mathf.Abs(speed),Mathf.Abs(speed));	
		}
	else {
		_lerp = speed;
	}

		transform.Rotate(new Vector3(_X == false ? 0 : _lerp*Time.deltaTime,
									 _Y == false ? 0 : _lerp*Time.deltaTime ,
									 _Z == false ? 0 : _lerp*Time.deltaTime ),(spaceWorld == false ? Space.Self : Space.World));
	}
}
