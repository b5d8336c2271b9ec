/*
 * Each physics step, moves a separate shadow sprite object under this object. One ray cast
 * straight down finds the surface, and two more rays from the sprite's right and left edges check
 * that the surface spans its width. The shadow is then placed at the hit height and shrinks with
 * distance. When any ray misses, the shadow is scaled to zero rather than disabled, while toggle
 * flips its renderer's enabled flag separately.
 */
using UnityEngine;
using UnityEngine.UI;

public class dropShadow : MonoBehaviour {

    public Sprite shadow;
    /// <summary>
    /// Longest downward ray, and the distance at which the shadow's scale reaches zero.
    /// </summary>
    public float maxDistance = 15;

    private GameObject go; // Shadow game object
    
    void Start()
    {
        // Create shadow
        go = new GameObject();
        // Created without a parent, so it moves only when FixedUpdate positions it.
        go.name = "DropShadow";
        go.transform.position = this.transform.position;
        go.AddComponent<SpriteRenderer>();
        go.GetComponent<SpriteRenderer>().sprite = shadow;
    }

    void OnDestroy()
    {
        Destroy(go); // unparented, so not destroyed with this object
    }

    public void toggle()
    {
        if (this.go != null)
        {
            if (this.go.GetComponent<SpriteRenderer>() != null)
            {
                this.go.GetComponent<SpriteRenderer>().enabled = !this.go.GetComponent<SpriteRenderer>().enabled;
            }
        }
    }

    // A ray down against the object's own layer (its bit: the layer number itself as a mask hit nothing), past the object's own collider.
    RaycastHit2D Ray(Vector3 from, float distance)
    {
        foreach (RaycastHit2D h in Physics2D.RaycastAll(from, -Vector2.up, distance, 1 << gameObject.layer))
            if (h.collider.gameObject != gameObject) return h;
        return new RaycastHit2D();
    }

    void FixedUpdate()
    {
        // Cast ray and get collision. Hit layer should be the same as object's render layer.
        RaycastHit2D hit = Ray(this.gameObject.transform.position, maxDistance);
        if (hit.collider != null) // if collision is found
        {
            // Do some other checks to cover object's width
            Vector3 tryPos = this.transform.position;

            // right edge of object
            tryPos.x += this.gameObject.GetComponent<SpriteRenderer>().bounds.size.x/2;
            // The edge rays may reach 2 units past the centre hit, so a small drop at an edge
            // still counts as supported.
            RaycastHit2D hitRight = Ray(tryPos, hit.distance + 2f);

            // left edge of object
            tryPos.x -= this.gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
            RaycastHit2D hitLeft = Ray(tryPos, hit.distance + 2f);

            
            if (hitRight.collider != null && hitLeft.collider != null)
            {
                // Set settings

                Vector3 pos = this.gameObject.transform.position;
                pos.y = pos.y - hit.distance; // move shadow down by distance of surface
                go.transform.position = pos;

                Vector3 scale = Vector3.one;
                // InverseLerp(0, 1, t) clamps t to the range 0 to 1, so the scale falls linearly.
                // For example, a hit 6 units below with maxDistance 15 gives 1 - 0.4 = 0.6.
                scale.x = (1f - Mathf.InverseLerp(0, 1, hit.distance/this.maxDistance));
                scale.y = (1f - Mathf.InverseLerp(0, 1, hit.distance/this.maxDistance));
                go.transform.localScale = scale;
            }
            else
            {
                // hide shadow
                go.transform.localScale = Vector3.zero;
            }
        }
        else
        {
            // hide shadow
            go.transform.localScale = Vector3.zero;
        }
    }
}
