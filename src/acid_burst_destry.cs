using UnityEngine;

public class acid_burst_destry : MonoBehaviour {


	// Use this for initialization
	void Start () {
		// Lifetime is fixed at 1.6 seconds, whatever the particles are doing.
		Destroy (this.gameObject, 1.6f);
	}
	

}
