/*
 * Handles the target marker in the editor. Hovering tints it, pressing and releasing toggle a
 * dragging flag, and the right arrow key moves it one unit right onto an empty neighbouring tile.
 * Mouse events over UI are ignored.
 */
using UnityEngine;
using cubo;
using UnityEngine.EventSystems;

public class targetHandler : MonoBehaviour {
	bool dragging = false;
	Vector3 mouse;

	public LineRenderer line;

	void Update () {
		

		if(Input.GetKeyDown(KeyCode.RightArrow)){
			MoveTargetRight();
		}
	}
	void OnTriggerEnter(Collider other){
		if(dragging){
			// While dragging, colliders that are entered are only logged by name.
			print(other.name);
		} 

	}

	void OnMouseEnter(){
		if(!EventSystem.current.IsPointerOverGameObject())
		transform.GetComponent<SpriteRenderer>().color = Color.cyan;
	}

	void OnMouseExit(){
		if(!EventSystem.current.IsPointerOverGameObject())
		transform.GetComponent<SpriteRenderer>().color = Color.gray;

	}
	
	void OnMouseDown(){
		if(!EventSystem.current.IsPointerOverGameObject())
		dragging = true;

	}
	
	void OnMouseUp(){
	    if(!EventSystem.current.IsPointerOverGameObject())
		dragging = false;

	}

	public void MoveTargetRight(){
			
		// The source tile is the great-grandparent transform; if it has no CTile, nothing moves.
		CTile fromtile = transform.parent.parent.parent.GetComponent<CTile>();
		if(fromtile != null){
			// Finds the right neighbour by the name "x,y" made from the source coordinates and
			// moves right only when that tile exists and is empty.
			GameObject totile = GameObject.Find((fromtile.coordinates.x+1).ToString()+","+fromtile.coordinates.y.ToString());
			if(totile != null && totile.GetComponent<CTile>().Empty){
				transform.Translate(Vector3.right);
			}
		}
	}

}
