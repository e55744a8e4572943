/*
 * Shows the cube's color panel while the cube is pressed and goes back to the default panel on
 * release, using ScreenManager panels found under Canvas_Screen. Mouse presses and releases are
 * ignored while the game is paused or not playing, and Player also calls ShowColors directly.
 * GetColors fills four slots in north, south, west, east order.
 */
using UnityEngine;
using UnityEngine.UI;
using cubo;

public class showCubeColors : MonoBehaviour {
	public GameObject Holder;
	public GetColor Color_North,Color_South, Color_West, Color_East;
	public Color[] Colors;

	void OnMouseDown(){

		if(GameManager.instance.paused || !GameManager.instance.playing) return;

		GetColors();
		ShowColors(true);

	}

	void OnMouseUp(){
		if(GameManager.instance.paused || !GameManager.instance.playing) return;

		ShowColors(false);
	}

	public void ShowColors(bool value){

		if(value == true){
			// Nothing opens when Colors_Screen is missing.
			if(GameObject.Find("Canvas_Screen").transform.Find("Colors_Screen")){
		            Animator anim = GameObject.Find("Canvas_Screen").transform.Find("Colors_Screen").GetComponent<Animator>();
					FindObjectOfType<ScreenManager>().OpenPanel(anim);
            
		    } 
		} else {
			  Animator anim = GameObject.Find("Canvas_Screen").transform.Find("DefaultScreen").GetComponent<Animator>();
					FindObjectOfType<ScreenManager>().OpenPanel(anim);
            
		}
	}

	public Color[] GetColors(){
		Colors = new Color[4];
		Colors[0] = Color_North._GetColor();
		Colors[1] = Color_South._GetColor();
		Colors[2] = Color_West._GetColor();
		Colors[3] = Color_East._GetColor();

		return Colors;
	}

}
