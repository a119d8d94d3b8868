using UnityEngine;

public class explosion_wave_movement : MonoBehaviour {


	public explosion_wave_movement () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 pos = transform.position;
		// Rises 0.06 units per frame, so its speed follows the frame rate.
		pos.y += 0.06f;
		transform.position = pos;
	}
}
