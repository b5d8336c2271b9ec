/*
 * Toggles linked objects when an object tagged Player enters the lever's trigger: each entry flips
 * activated and calls toggle on every IToggleable component of every linked object.
 */
using Project.Scripts.Common;
using UnityEngine;

namespace Project.Scripts.Environment.LeverAndGlowStick
{
    // A lever the ball switches: activated flips and every linked object is toggled.
    public class leverScript : MonoBehaviour
    {
        public bool activated;
        /// <summary>
        /// Empty by default, so an unlinked lever only flips activated.
        /// </summary>
        public GameObject[] linkedObjects = new GameObject[0];

        void OnTriggerEnter2D(Collider2D coll)
        {
            if (coll.gameObject.tag == "Player")
            {
                activated = !activated;

                foreach (GameObject g in linkedObjects)
                {
                    foreach (IToggleable t in g.GetComponents<IToggleable>())
                    {
                        t.toggle();
                    }
                }
            }
        }
    }
}
