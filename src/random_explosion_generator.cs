/*
 * Each mouse press spawns an explosion copy 4 units above this object.
 */
using UnityEngine;

public class random_explosion_generator : MonoBehaviour {

	public GameObject explosion;
	

	void OnMouseDown () 
	{
		Vector3 pos = transform.position;
			pos.y += 4f;
		Instantiate (explosion, pos, transform.rotation);
	}
}
