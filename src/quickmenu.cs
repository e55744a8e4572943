/*
 * Shows a quick menu of buttons at the tile selected in the level editor and points the camera at
 * that tile. Open hides every button, then shows only button 7 for an empty tile, or the buttons
 * the tile's flags allow. SetTarget opens the menu and then shows button 8 at the given target
 * instead.
 */
using UnityEngine;
using cubo;

public class quickmenu : MonoBehaviour {
	public GameObject[] Buttons;

	public void SetTarget(Transform target){
		Open(true,true);

		// Open showed buttons 5 and 6 by the tile's permissions; targeting hides them again.
		Buttons[5].SetActive(false);
		Buttons[6].SetActive(false);

		Buttons[8].SetActive(true);
		
		Buttons[8].transform.position = target.position;
		FindObjectOfType<CameraFollow>().SetCurrentSector(target);
	}

	public void Open(bool value, bool targeting){
		CTile sel = LevelCreator.instance.selected;

		if(!sel) return;

		

		transform.position = sel.transform.position;
		FindObjectOfType<CameraFollow>().SetCurrentSector(sel.transform);

		foreach(GameObject button in Buttons){
			button.SetActive(false);
		} 

		if(sel.Empty){
		Buttons[7].SetActive(true);	
		return;
		} 

		else {
		Buttons[4].SetActive(true);
		Buttons[5].SetActive(sel.AllowRotate);
		Buttons[6].SetActive(sel.Allowgettarget);
		Buttons[7].SetActive(false);
		}
		
		
		if(!value) return;
		// When value is true, buttons 0 and 1 are shown, 2 and 3 only for multicolor tiles, and
		// button 4 is hidden afterwards; buttons above 4 keep their earlier state.
		for(int i = 0; i < Buttons.Length;i++){
			
			if(i < 2) 
			Buttons[i].SetActive(true);
			if(i >= 2 && i < 4){ 
				Buttons[i].SetActive(sel.isMulticolor);
				continue;
			}	
		}	

		Buttons[4].SetActive(false);
		
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
