/*
 * Animates a loading label by adding a dot every 0.1 seconds up to four, then clearing it and
 * starting a fresh coroutine, without end.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class loading_animator : MonoBehaviour {

	Text _text;
	// Use this for initialization
	void Start () {
		_text=GetComponent<Text>();
		StartCoroutine (_Update());
	}
	

	IEnumerator _Update(){
		_text.text="";
		string _dot =".";
		for(int i=0;i<4;i++){
			yield return new WaitForSeconds(.1f);
			_text.text+=_dot;
		}
		StartCoroutine(_Update());
	}
}
