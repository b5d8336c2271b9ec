using UnityEngine;

/*
 * A nail (tag "nail"): a football that touches it loses deflate air per tick, a balloon bursts,
 * a tennis ball rests on its tip. A bowling ball breaks it, after which it deflates nothing.
 */
public class deflatorScript : MonoBehaviour
{
    public float deflate = 0.001f;

    public void breakNail()
    {
        deflate = 0.0f;
    }
}
