using UnityEngine;

public class RotateObject : MonoBehaviour {

	public bool isOn = true;
	public float speed = 1;
	public bool _X;
	public bool _Y;
	public bool _Z;
	public bool spaceWorld;
	public bool delay;

	float currentSpeed;
	
	// Update is called once per frame
	void Update () {

		if(!isOn) return;	

		// With delay on, the speed builds up by about speed times deltaTime each frame and is
		// capped at plus or minus the size of speed.
		if(delay){
		currentSpeed += Mathf.LerpUnclamped(0f,speed,Time.deltaTime);
		currentSpeed = Mathf.Clamp(currentSpeed,-Mathf.Abs(speed),Mathf.Abs(speed));	
		}
	else {
		currentSpeed = speed;
	}

		transform.Rotate(new Vector3(_X == false ? 0 : currentSpeed*Time.deltaTime,
									 _Y == false ? 0 : currentSpeed*Time.deltaTime ,
									 _Z == false ? 0 : currentSpeed*Time.deltaTime ),(spaceWorld == false ? Space.Self : Space.World));
	}
}
