using UnityEngine;
using System.Collections.Generic;
using cubo;

public class randomizeSprite : MonoBehaviour {
	List<Sprite> _list;
	public SpriteRenderer obj;
	// Use this for initialization
	void Start () {
		_list = GameManager.instance.RandoBaseSprites;
	// Picks one base sprite from the shared list, which must not be empty.
	obj.sprite = _list[Random.Range(0,_list.Count)];
	}
	
	// Update is called once per frame
	void Update () {
	}
}
