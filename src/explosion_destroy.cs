using UnityEngine;

public class explosion_destroy : MonoBehaviour {


	// Use this for initialization
	void Start () {
		// Lifetime is fixed at 1.2 seconds, whatever the particles are doing.
		Destroy (this.gameObject, 1.2f);
	}
	

}
