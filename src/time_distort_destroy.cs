/*
 * Destroys itself after 0.2 seconds, leaving a td copy for 2 seconds.
 */
using UnityEngine;

public class time_distort_destroy : MonoBehaviour {
	public GameObject td;
	
	void OnDestroy () {
		if (!gameObject.scene.isLoaded) return;
		Destroy (Instantiate (td, transform.position, transform.rotation), 2f);
	}
	void Start () {
		Destroy (this.gameObject, 0.2f);
	}
	
}
