/*
 * On a mouse press on this object, spawns seven exw copies in a row at y -6, spaced 2.56 units
 * apart from -7.68 to 7.68, each removed after 4 seconds.
 */
using UnityEngine;

public class explosion_wave_start : MonoBehaviour {

public GameObject exw;

void OnMouseDown ()
{
	// Every copy takes this object's rotation, but not its position.
	Vector3 pos = new Vector3(0f, -6f, 0f);
	Destroy(Instantiate(exw, pos, transform.rotation), 4f);

	pos = new Vector3 (2.56f, -6f, 0f);
	Destroy(Instantiate(exw, pos, transform.rotation), 4f);

	pos = new Vector3 (-2.56f, -6f, 0f);
	Destroy(Instantiate(exw, pos, transform.rotation), 4f);

	pos = new Vector3 (-5.12f, -6f, 0f);
	Destroy(Instantiate(exw, pos, transform.rotation), 4f);

	pos = new Vector3 (5.12f, -6f, 0f);
	Destroy(Instantiate(exw, pos, transform.rotation), 4f);

	pos = new Vector3 (-7.68f, -6f, 0f);
	Destroy(Instantiate(exw, pos, transform.rotation), 4f);

	pos = new Vector3 (7.68f, -6f, 0f);
	Destroy(Instantiate(exw, pos, transform.rotation), 4f);
}

}
