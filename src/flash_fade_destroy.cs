using UnityEngine;

public class flash_fade_destroy : MonoBehaviour {
	public GameObject flash;

	void OnDestroy () {
    	// Leaves a flash copy lasting 0.2 seconds whenever this object is destroyed, but not when
    	// its scene unloads or the application quits.
    	if (!gameObject.scene.isLoaded) return;
    	Destroy (Instantiate (flash, transform.position, transform.rotation), 0.2f);
	}

	}
