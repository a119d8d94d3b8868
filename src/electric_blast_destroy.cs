/*
 * Destroys its own game object 1.4 seconds after it starts.
 */
using UnityEngine;

public class electric_blast_destroy : MonoBehaviour {

	void Start () {
		Destroy (this.gameObject, 1.4f);
	}
	
}
