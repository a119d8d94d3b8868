/*
 * Destroys itself after 0.8 seconds, leaving an ff copy for 2 seconds.
 */
using UnityEngine;

public class forcefield_destroy : MonoBehaviour {
	public GameObject ff;

	void OnDestroy () {
		if (!gameObject.scene.isLoaded) return;
		Destroy (Instantiate (ff, transform.position, transform.rotation), 2f);
	}
	void Start () {
		Destroy (this.gameObject, 0.8f);
	}
	
}
