using UnityEngine;
using System.Collections.Generic;

public class randomdecoration : MonoBehaviour {
	public List<Sprite> _list;
	public SpriteRenderer obj;
	// Use this for initialization
	void Start () {
	// The sprite is chosen at random from the list, which must not be empty.
	obj.sprite = _list[Random.Range(0,_list.Count)];
	// The flip chance depends on list size: with 4 sprites, 3 in 4 starts flip.
	GetComponent<SpriteRenderer>().flipX = (Random.Range(0,_list.Count) == 0 ? false : true);
	GetComponent<SpriteRenderer>().flipY = (Random.Range(0,_list.Count) == 0 ? false : true);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
