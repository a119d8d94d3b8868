using UnityEngine;

public class forcefield_bump_destroy : MonoBehaviour {
	public GameObject fb;

	void OnDestroy () {
		// Leaves an fb copy lasting 0.4 seconds whenever this object is destroyed, but not when
		// its scene unloads or the application quits.
		if (!gameObject.scene.isLoaded) return;
		Destroy (Instantiate (fb, transform.position, transform.rotation), 0.4f);
	}
	
}
