/*
 * Holds a level tile's grid coordinates and flags and forwards tile events to an optional function
 * object by SendMessage. Player reads coordinates, blocker and destructive, and sends Dofunction
 * and DoExitfunction here. Each forwarder does nothing when function is unset.
 */
using UnityEngine;

public class Tile : MonoBehaviour {

	public string RequestColor = "";
	public Color TileColor;
	public int index;
	public Vector2 coordinates;
	public GameObject function;
	public bool destructive;

	public bool blocker;	
	public GameObject LevelCreatorQuad;

	public Vector2 Target;
	public SpriteRenderer _base;

	// Use this for initialization
	void Start () {
		if(!GetComponent<SpriteRenderer>()) return;		
	int ThisQuadOrder = GetComponent<SpriteRenderer>().sortingOrder;
	// Draws the base one sorting step behind this tile's own sprite.
	_base.sortingOrder = ThisQuadOrder - 1;
	}



	public int getLowerOrder(){
	// With a zero y target the tile's own order is used; otherwise the order is minus ten times y,
	// e.g. y 3 gives -30.
	if(Target[1] == 0)	 return GetComponent<SpriteRenderer>().sortingOrder;
	return (int)Target[1] * 10 * -1;   
	}

	public void disableTileGraphic(){
		if(!GetComponent<SpriteRenderer>()) return;
		GetComponent<SpriteRenderer>().enabled = false;
		transform.GetChild(0).gameObject.SetActive(false);
	}

	public void ActiveByColor(){
		if(function){
			function.SendMessage("activebycolor");
		}
	}

	public void Deactive(){
		if(function){
			function.SendMessage("Deactiveit");
		}
	}

	public void Dofunction(){
		if(function){
			function.SendMessage("function");
		}
	}


	public void DoExitfunction(){
		if(function){
			// Unlike the other forwarders, this message does not require a receiver, so a function
			// object without Exitfunction raises no error.
			function.SendMessage("Exitfunction", SendMessageOptions.DontRequireReceiver);
		}
	}


	public void setOrder(){

	}
}
