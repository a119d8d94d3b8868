/*
 * Fans one call out to every AnimationSprites in dudes, either toggling walking or triggering the
 * bored action on each.
 */
using System.Collections.Generic;
using UnityEngine;

public class DudeControlUnit : MonoBehaviour
{
    public List<AnimationSprites> dudes;

    public void WalkAll()
    {
        foreach (AnimationSprites dude in dudes)
        {
            dude.ToggleWalk();
        }
    }

    public void BoredAll()
    {
        foreach(AnimationSprites dude in dudes)
        {
            dude.Bored();
        }
    }
}
