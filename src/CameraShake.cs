/*
 * Shakes the camera after Shake is called: Shake stores the current position as the shake centre,
 * and each Update while shaking offsets the camera randomly within a sphere whose radius shrinks
 * by shake_decay per frame.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float shake_decay = 0.001f;
    public float shake_intensity = 0.045f;
    public bool shaking;
    public float startIntensity;
    public Vector3 startPos;
    public Quaternion startRot;
    public Vector3 originPosition;

    private void Start()
    {
        startIntensity = shake_intensity; //set start intensity
        startPos = transform.position;
    }
    private void Update()
    {
        if (shaking)
        {
            if (shake_intensity > 0)
            {
                transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
                // With the defaults, 0.045 / 0.001 gives about 45 frames of shaking before the
                // else branch restores the intensity and stops.
                shake_intensity -= shake_decay; //Set a decay over time

            }
            else
            {
                shake_intensity = startIntensity; //reset shake intensity for next time
                transform.position = Vector3.MoveTowards(transform.position, startPos, 1.5f * Time.deltaTime);
                shaking = false;
            }
        }
       
    }

    public void Shake()
    {
        originPosition = transform.position;
        shaking = true;
    }
}
