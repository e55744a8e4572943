/*
 * Fills the level editor's tile palette with one button per standard tile type and keeps the
 * chosen button highlighted and in view. Populate builds each button from the tileUI prefab and
 * labels it with the type. It uses the index as both ID and name and loads the button's sprite
 * from Resources at Tiles/<type>/ui. SelectUITile tells LevelCreator the choice, copies its sprite
 * and name to the preview and recolors the buttons. FocusSelected scrolls the list to the chosen
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using cubo;
public class TilesBarControl : MonoBehaviour {
	
	public GameObject tileUI;
    public Transform parent;
    public List<UIButton> Tiles;
	public UIButton[] Buttons;
	public Image SelectedPreview;
	public Text SelectedName;
	// Use this for initialization
	void Start () {
		Populate();
		// Start highlights the first button, which assumes at least one tile type exists.
		Tiles[0].SetActiveColor();
	}


	public void Populate(){
		Tiles.Clear();	
	int i = 0;	
	foreach(string type in GameManager.instance.StandardTilesTypes){
	GameObject obj = Instantiate(tileUI);
		obj.transform.Find("label").GetComponent<Text>().text = type;
		obj.transform.SetParent(parent);    
    	obj.transform.localScale = Vector2.one;
        obj.transform.rotation = parent.rotation;
    	obj.transform.localPosition = parent.position;
		obj.GetComponent<UIButton>().ID = i;
		obj.name = i.ToString();
		Tiles.Add(obj.GetComponent<UIButton>());
		obj.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Tiles/"+type+"/ui");
	i++;
		}
		
		parent.GetComponent<RectTransform>().sizeDelta = new Vector2(1,((GameManager.instance.StandardTilesTypes.Count*100) + 30));
	}

	public void SelectUITile(int id, string name){
	LevelCreator.instance.SelectTileUI(id);
	// id is used as an index into Tiles, so it must match the order Populate built.
	SelectedPreview.sprite = Tiles[id].transform.Find("Image").GetComponent<Image>().sprite;
	SelectedName.text = name;

		foreach(UIButton button in Tiles){
	if(button.ID == id){
		button.SetActiveColor();
	} else {
		button.SetInactiveColor();
	}	
		
	}
	}

	public void FocusSelected(){
		// Maps the selected index to a fraction of the list, e.g. index 2 of 5 types gives 0.5; it
		// is subtracted from 1 because vertical position 1 is the top.
		float value = ((float)LevelCreator.instance.SelectedTileUI/(GameManager.instance.StandardTilesTypes.Count - 1));
		GetComponent<ScrollRect>().verticalNormalizedPosition = (1- value);
	}
	// Update is called once per frame
	void Update () {
	}
}
