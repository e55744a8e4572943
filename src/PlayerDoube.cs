/*
 * Sets up the player cube and hands control back to it. iniTialize turns on one child for each
 * active color name in GameManager. SwitchCube runs a coroutine that unparents the object tagged
 * Player, resets its rotation and places it half a unit above the rounded position of the
 * startplayer's parent. It then enables the cube's Animator and Player, clears ismoving, and sets
 * playing after a yield.
 */
using UnityEngine;
using System.Collections;
using cubo;

public class PlayerDoube : MonoBehaviour {

	void OnEnable(){
		
	}

	public void iniTialize(){
		for(int i = 0; i < GameManager.instance.ActivedColors.Count;i++){
			string ColorToGet = GameManager.instance.ActivedColors[i];
			transform.Find(ColorToGet).gameObject.SetActive(true);
		} 
	
	
	}

	public void SwitchCube(){
		StartCoroutine(switchcube());	
	}

	IEnumerator switchcube(){

			if(GameObject.FindWithTag("Player")){
			GameObject.FindWithTag("Player").transform.parent = null;	
				}
		// Rounding snaps the start to the grid, e.g. (2.4, 0, -1.6) becomes (2, 0, -2) and then y
		// is raised to 0.5.
		Vector3 newPosition = FindObjectOfType<startplayer>().transform.parent.position;
		newPosition.x = Mathf.Round(newPosition.x);
		newPosition.y = Mathf.Round(newPosition.y);
		newPosition.z = Mathf.Round(newPosition.z);

			if(GameObject.FindWithTag("Player")){
				GameObject.FindWithTag("Player").transform.localEulerAngles = new Vector3(-90,0,90);	
			}

		newPosition.y = newPosition.y + .5f;

	
		GameObject.FindWithTag("Player").GetComponent<Animator>().enabled = true;	

		GameObject.FindWithTag("Player").GetComponent<Player>().enabled = true;	
			
		GameObject.FindWithTag("Player").transform.position = newPosition;
		GameObject.FindWithTag("Player").GetComponent<Player>().ismoving = false;

		yield return new WaitForSeconds(0f);

		GameManager.instance.playing = true;
	
	}

	public void ApplyRootMotion(){
		GetComponent<Animator>().applyRootMotion = true;
	}
	// Update is called once per frame
	void Update () {
	}
}
