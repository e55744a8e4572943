using UnityEngine;

public class TargetControl : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Resets the world rotation every frame so the marker stays upright while its parent
		// rolls.
		transform.rotation = Quaternion.identity;
	}
}
