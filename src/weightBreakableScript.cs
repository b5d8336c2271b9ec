/*
 * Holds per-ball-type permission flags and a durability that weightBreakerScript checks against
 * impact energy before slicing.
 */
using UnityEngine;

public class weightBreakableScript : MonoBehaviour {
    /**
     * Configure shootable ball types
     */
    public bool ballTennisball = false;
    public bool ballBalloon = false;

    public float durability = 500.0f;

    public bool ballFootball = true;
    public bool ballBowlingball = true;
    public bool other = true;
}
