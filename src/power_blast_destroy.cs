/*
 * Destroys its own game object 1.5 seconds after it starts.
 */
using UnityEngine;

public class power_blast_destroy : MonoBehaviour {

	void Start () {
	Destroy (this.gameObject, 1.5f);
	}
	
}
