using UnityEngine;

public class black_hole_destroy : MonoBehaviour {
	public GameObject bh;

	/// <summary>
	/// Each destroy leaves a bh copy that removes itself after 2 seconds, but not when the scene
	/// unloads or the application quits.
	/// </summary>
	void OnDestroy () {
		if (!gameObject.scene.isLoaded) return;
		Destroy (Instantiate (bh, transform.position, transform.rotation), 2f);
	}
	void Start () {
		Destroy (this.gameObject, 1.25f);
	}
	
}
