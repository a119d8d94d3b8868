/*
 * Plays the fireworks sound and shows the blue fireworks at once, then the yellow and green ones a
 * quarter second later through a coroutine; Start must have assigned the clip before
 * LaunchFireWorks plays it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireWorkManager : MonoBehaviour
{
    public GameObject blueFireworks;
    public GameObject yellowFireworks;
    public GameObject greenFireworks;
  

    public AudioSource FireWorksAS;
    public AudioClip FireWorksAC;


    private void Start()
    {
        FireWorksAS.clip = FireWorksAC;
    }

    public void LaunchFireWorks()
    {
        FireWorksAS.Play();
        blueFireworks.SetActive(true);
        StartCoroutine(DelayFireworks(0.25f));
    }
    private IEnumerator DelayFireworks(float delay)
    {
        yield return new WaitForSeconds(delay);
        yellowFireworks.SetActive(true);
        greenFireworks.SetActive(true);
    }
}
