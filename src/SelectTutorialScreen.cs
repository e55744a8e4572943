/*
 * Builds one button per tutorial on the tile selected in the level editor and highlights the one
 * whose ID is stored in the tile's fifth attribute. Start reads the selection and builds the
 * buttons. OnEnable rereads the selection but only updates the highlight, so the buttons still
 * come from the tile that was selected when Start ran.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using cubo;

public class SelectTutorialScreen : MonoBehaviour {
	tutorial selectedTile;
	int _index = 0;
	public GameObject buttonTut;
	public List<UIButton> ListofButtons;
	public Transform parent;
	// Use this for initialization
	void Start () {
	selectedTile = LevelCreator.instance.selected.gameObject.GetComponentInChildren<tutorial>();
	// If the attribute is not a number, TryParse sets _index to 0 and the first button is
	// highlighted.
	int.TryParse(LevelCreator.instance.selected.Atributtes[4],out _index);
	Populate();
	}	

	void OnEnable(){
		selectedTile = LevelCreator.instance.selected.gameObject.GetComponentInChildren<tutorial>();
		int.TryParse(LevelCreator.instance.selected.Atributtes[4],out _index);
		selectLast();
	}

	public void Populate(){
		ListofButtons.Clear();
		int i = 0;
		foreach (string text in selectedTile.tutorials)
		{
			GameObject b = Instantiate<GameObject>(buttonTut);
			b.transform.Find("label").GetComponent<Text>().text = text;
			b.transform.SetParent(parent);
			b.transform.localScale = Vector2.one;
			b.transform.rotation = parent.rotation;
			b.transform.localPosition = parent.position;
			b.GetComponent<UIButton>().ID = i;
			b.name = i.ToString();
			ListofButtons.Add(b.GetComponent<UIButton>());
			i++;
		}

		// The content height is 100 per tutorial after the first, e.g. 4 tutorials give 300.
		parent.GetComponent<RectTransform>().sizeDelta = new Vector2(1,((selectedTile.tutorials.Length-1) * 100));
		selectLast();
	}

	void selectLast(){

	Debug.Log(_index);
	foreach(UIButton button in ListofButtons){
	// Only the button whose ID equals _index is highlighted; when the index is out of range, no
	// button matches.
	if(button.ID == _index){
		button.SetActiveColor();
	} else {
		button.SetInactiveColor();
	}	
		
	}



	}


	// Update is called once per frame
	void Update () {
	}
}
