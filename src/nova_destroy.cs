/*
 * Destroys its own game object 1.45 seconds after it starts.
 */
using UnityEngine;

public class nova_destroy : MonoBehaviour {
		
		void Start () {
			Destroy (this.gameObject, 1.45f);
		}
		
	}
