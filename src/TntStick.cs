/*
 * Holds only a public integer ID assigned per instance.
 */
using UnityEngine;

public class TntStick : MonoBehaviour {
  public int ID;
}
