using UnityEngine;

public class flash_fade_destroy : MonoBehaviour {
	public GameObject flash;

	void OnDestroy () {
    	// Leaves a flash copy lasting 0.2 seconds whenever this object is destroyed.
    	Destroy (Instantiate (flash, transform.position, transform.rotation), 0.2f);
	}

	}
