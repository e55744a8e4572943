/*
 * Holds a tile's editor permissions and stacks its extra renderers above the parent's sprite.
 */
using UnityEngine;

public class tileUIconfig : MonoBehaviour {
	public bool AllowRotation;
	public bool AllowGetTarget;
	public bool IsMultiColor = true;
	public bool IsTutorial;
	public SpriteRenderer[] order;


	/// <summary>
	/// Renderers get consecutive orders above the parent, e.g. parent 10 gives 11, 12 and so on; a
	/// particle renderer on the same object goes one higher, which can tie with the next entry.
	/// </summary>
	public void SetOrder(int Y){
		int myOrder = this.transform.parent.GetComponent<SpriteRenderer>().sortingOrder;
		int i = 1;

		foreach(SpriteRenderer rend in order){
			
		int thisone =  myOrder + i;
		rend.sortingOrder = thisone;
			
		if(rend.gameObject.GetComponent<ParticleSystem>()){
			rend.gameObject.GetComponent<ParticleSystemRenderer>().sortingOrder = thisone + 1;
		}
		i++;
		}
	}
}
