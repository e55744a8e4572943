/*
 * Controls the player cube: it reads keyboard or joystick input while idle, checks the
 * neighbouring tile for a blocker, and rolls the cube a quarter turn about a bottom edge in a
 * coroutine. Roll moves TargetPoint to the pivot edge. DoRoll rotates around that edge, snaps the
 * rotation and then calls DoTileFunction, which chooses to run the tile function, stop, or
 * respawn. ismoving is the shared lock: it starts true and is set again by DoRoll, and in this
 * file only SetStopedState clears it. usingTile, topColor and RequestColor are cleared at the
 * start of each roll and read again after it.
 */
using UnityEngine;
using System.Collections;
using cubo;

public class Player : MonoBehaviour {
	/// <summary>
	/// Starts true, so no input or roll is accepted until something sets it false, such as
	/// SetStopedState or the cube switch in PlayerDoube.
	/// </summary>
	public bool ismoving = true;
	public GameObject[] Sides;	
	public float cubeSpeed;
	/// <summary>
	/// Index into the level's Tiles list for the tile under the cube; while it is null, ActualTile
	/// is null.
	/// </summary>
	public int? usingTile;
	public string topColor;
	public string RequestColor;
	/// <summary>
	/// Offsets from TargetPoint to the middle of each bottom edge, half a unit down and half a unit
	/// out; Roll translates TargetPoint by one of them to get the pivot.
	/// </summary>
	Vector3 NORTH;
	Vector3 SOUTH;
	Vector3 WEST;
	Vector3 EAST;	

	public string usingSideNormal;

	
	Vector3 NorthAxis;
	Vector3 SouthAxis;
	Vector3 WestAxis;
	Vector3 EastAxis;
	

	public Vector3 LastPoint;
	public Vector3 LastAxis;

	/// <summary>
	/// DoRoll loops while its progress is below this value.
	/// </summary>
	public float turns = 1f;
	float angle = 90;
	/// <summary>
	/// cubeSpeed*multi is passed to DoRoll as the duration in seconds, so larger values give slower
	/// rolls.
	/// </summary>
	float multi = 1f;

	// Use this for initialization
	void Start () {
	 SetPoint("TOP");	
		UpdateCameraSector();
	}
public showCubeColors cubecolors;

	void Update(){

	// Input is read only while idle, not paused and playing; the color panel stays shown while the
	// show-colors key is held.
	if(!ismoving && !GameManager.instance.paused){	

			if(!ismoving && GameManager.instance.playing){
				switch(GameManager.ControledBy){

			case controltype.Remote:

				if(Input.GetKeyDown(KeyCode.Joystick1Button0)){
	
					cubecolors.ShowColors(true);
			    
				}

				if(Input.GetKeyUp(KeyCode.Joystick1Button0)){
		
					cubecolors.ShowColors(false);
	
				}

				if(Input.GetKeyDown(KeyCode.UpArrow)){
	
					Roll("NORTH");
				}


				if(Input.GetKeyDown(KeyCode.DownArrow)){

					Roll("SOUTH");
				}

				if(Input.GetKeyDown(KeyCode.LeftArrow)){
					Roll("WEST");
				}

				if(Input.GetKeyDown(KeyCode.RightArrow)){
					Roll("EAST");
				}

				break;

			case controltype.Keys:

			    
				if(Input.GetKeyDown(KeyCode.RightControl)){
	
					cubecolors.ShowColors(true);
    
				}

				if(Input.GetKeyUp(KeyCode.RightControl)){
		
					cubecolors.ShowColors(false);
		
				}

				if(Input.GetKeyDown("up")){
	
					Roll("NORTH");
				}


				if(Input.GetKeyDown("down")){

					Roll("SOUTH");
				}

				if(Input.GetKeyDown("left")){
					Roll("WEST");
				}

				if(Input.GetKeyDown("right")){
					Roll("EAST");
				}

				break;			
				}
			}

	}

	}

	/// <summary>
	/// Looks up the tile one grid step away (north is +y, east is +x) and returns true only when it
	/// exists and is a blocker; a missing tile or an unknown side gives false.
	/// </summary>
	bool sideBlocked(string side){

		Tile t=null;
		switch(side){

			case "n":
			Vector2 thistile_n=new Vector2(ActualTile.coordinates.x,ActualTile.coordinates.y+1);
	      t = GameManager.instance.levelScript.GetTilebyCoordinate(thistile_n);
		if(t != null)
		if(t.blocker) return true;	
						break;
		
			case "s":
			Vector2 thistile_s=new Vector2(ActualTile.coordinates.x,ActualTile.coordinates.y-1);
	      t = GameManager.instance.levelScript.GetTilebyCoordinate(thistile_s);
		if(t != null)
		if(t.blocker) return true;	
						break;
		
			case "w":
			Vector2 thistile_w=new Vector2(ActualTile.coordinates.x-1,ActualTile.coordinates.y);
	      t = GameManager.instance.levelScript.GetTilebyCoordinate(thistile_w);
		if(t != null)
		if(t.blocker) return true;	
						break;
		
			case "e":
			Vector2 thistile_e=new Vector2(ActualTile.coordinates.x+1,ActualTile.coordinates.y);
	      t = GameManager.instance.levelScript.GetTilebyCoordinate(thistile_e);
		if(t != null)
		if(t.blocker) return true;	
						break;
			default :   return false;
		}

		return false;
	}

	public void SetPoint(string side){
		usingSideNormal=side;
		NORTH = new Vector3(0.0f, -0.5f, +0.5f);
		SOUTH = new Vector3(0.0f, -0.5f, -0.5f);
		WEST = new Vector3(-0.5f, -0.5f, 0.0f);
		EAST = new Vector3(+0.5f, -0.5f, 0.0f);
		SetAxis(usingSideNormal);
	}

	
	/// <summary>
	/// The axes are the same whatever side is passed; each lies along the bottom edge that its roll
	/// pivots on.
	/// </summary>
	public void SetAxis(string side){
		NorthAxis = Vector3.right;
		SouthAxis = -Vector3.right;
		WestAxis = Vector3.forward;
		EastAxis = -Vector3.forward;			
	}
	/// <summary>
	/// Resolves usingTile through the level's Tiles list and returns null whenever usingTile is
	/// null.
	/// </summary>
	public Tile ActualTile{
		get{
			if(usingTile != null) return GameManager.instance.levelScript.Tiles[usingTile.Value];				
 				else return null;
		}

	}


public void ActiveMobileController(){

	MobileController.SetActive(true);
}

public void DisableMobileController(){
	Debug.Log("Mobile Controller Disabled");
	MobileController.SetActive(false);
}

public GameObject MobileController;

public Transform TargetPoint;
/// <summary>
/// Hides the color panel first; for a known direction it refuses while moving or blocked, otherwise
/// sets the pivot and starts DoRoll with a 90 degree angle.
/// </summary>
public void Roll(string Direction){
		cubecolors.ShowColors(false);

		switch (Direction) {


		case "NORTH":
			// Checked before TargetPoint moves, so a refused roll leaves the pivot where it was.
			if(ismoving) return;
			if(sideBlocked("n")){ return;}; 
			TargetPoint.Translate(NORTH);
			LastAxis = NorthAxis;	
			StartCoroutine(DoRoll(TargetPoint.position, NorthAxis, angle, (cubeSpeed*multi)));
			

			break;

		case "SOUTH":
			if(ismoving) return;
			if(sideBlocked("s")){ return;}; 			
			TargetPoint.Translate(SOUTH);
			LastAxis = SouthAxis;
			StartCoroutine(DoRoll(TargetPoint.position, SouthAxis, angle, (cubeSpeed*multi)));
			  
			break;
		case "WEST":
			if(ismoving) return ;
			if(sideBlocked("w")){return ;};
			TargetPoint.Translate(WEST);
			LastAxis = WestAxis;
			StartCoroutine(DoRoll(TargetPoint.position, WestAxis, angle, (cubeSpeed*multi)));
				
			break;
		case "EAST":
			if(ismoving) return ;
			if(sideBlocked("e")){return ;};
			TargetPoint.Translate(EAST);
			LastAxis = EastAxis;
			StartCoroutine(DoRoll(TargetPoint.position, EastAxis, angle, (cubeSpeed*multi)));
			
			break;			
		}
		
		
	}
	
	IEnumerator DoRoll(Vector3 aPoint, Vector3 aAxis, float aAngle, float aDuration){
		// The exit hook must run before usingTile is cleared, because ActualTile becomes null
		// after that.
		ActualTile.SendMessage("DoExitfunction");
		
		ismoving = true;
		 	
		usingTile=null;RequestColor="";topColor="";
		
		float step = 0.0f;
		float rate = 1.0f / aDuration;
		float t = 0.0f;
		float lastStep = 0.0f;
		
		// Each frame applies only the growth in smoothed progress, so the rotations sum to aAngle
		// times lastStep; e.g. lastStep 0.4 then t 0.7 rotates 27 degrees.
		while(step < turns) {
			step += Time.deltaTime * rate;
			t = Mathf.SmoothStep(0.0f,1.0f, step);
			transform.RotateAround(aPoint, aAxis, (aAngle * (t - lastStep)));	
			lastStep = t;			
			
			yield return new WaitForSeconds(0f);
		}
		
		
		// Tops up any remaining fraction of aAngle; once SmoothStep has reached 1, lastStep is 1
		// and the top-up is zero.
		if(step > 1.0f) {
			transform.RotateAround(aPoint, aAxis, (aAngle * (1-lastStep)));
		}
	// TargetPoint goes back to the cube centre so the next Roll offsets from there.
	LastPoint = TargetPoint.position;
	TargetPoint.position = transform.position;
		
		// Snaps each Euler angle to the nearest multiple of 90, e.g. 89.7 becomes 90, so float
		// drift does not build up over many rolls.
		Vector3 theCubeRotation = transform.eulerAngles;
		theCubeRotation.x = Mathf.Round(theCubeRotation.x /90)*90;
		theCubeRotation.y = Mathf.Round(theCubeRotation.y /90)*90;
		theCubeRotation.z = Mathf.Round(theCubeRotation.z /90)*90;
		transform.eulerAngles = theCubeRotation;

		if(RequestColor != "" && !ActualTile.destructive){
		if(ActualTile!=null){
		audioManager.instance.PlaySingle(audioManager.instance.clips[10]);
		}	
		}

		DoTileFunction();
	
	}

	/// <summary>
	/// With a request color, a matching topColor or a multicolor request runs the tile function and
	/// keeps ismoving true, while a mismatch stops the cube. Without a request, an existing tile
	/// leads to ExplodeAndRespaw and a missing one to Die.
	/// </summary>
	public void DoTileFunction(){
		

		if(RequestColor != "" && !ActualTile.destructive && ActualTile!=null){
		
			if(topColor == RequestColor || RequestColor == "multicolor"){
				ismoving = true;
				ActualTile.SendMessage("Dofunction");	
			} else {
				SetStopedState();
			}

		} else {
			if(ActualTile!=null){
				GameManager.instance.ExplodeAndRespaw();
		} else {
			Die();
		}
		
		}
	}

	void Die(){
		ismoving = true;
		GetComponent<Animator>().SetBool("die",true);
		GameManager.instance.StartCoroutine("DropTheCube");
	}
	void SetStopedState(){
		// Keeps the current height and centres only x and z on the tile.
		transform.position = new Vector3(ActualTile.transform.position.x,transform.position.y,ActualTile.transform.position.z);
		
		ismoving = false;
		UpdateCameraSector();
	}

	void UpdateCameraSector(){
		FindObjectOfType<CameraFollow>().SetCurrentSector(this.transform);
	}

	public Color[] GetColors(){
		Color[] Colors = new Color[4];

		return Colors;
	}

	public void ActiveAutoRotation(){
		GetComponent<RotateObject>().enabled = true;
	}
}
