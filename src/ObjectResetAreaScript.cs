/*
 * Teleports objects whose layer is in the mask back to a child named "target" when they enter this
 * trigger, and zeroes their Rigidbody2D velocity. It also draws the trigger box and the target as
 * editor gizmos.
 */
using UnityEngine;

public class ObjectResetAreaScript : MonoBehaviour {
    public GameObject resetTarget;
    public LayerMask layer;
    // Start is called before the first frame update
    void Start() {
        resetTarget = transform.Find("target").gameObject;
    }

    void OnDrawGizmos() {
        Gizmos.color = new Color(1, 0.3f, 0, 0.5F);
        float width = this.GetComponent<BoxCollider2D>().size.x;
        float height = this.GetComponent<BoxCollider2D>().size.y;
        Vector3 vectorOffset = new Vector3(this.GetComponent<BoxCollider2D>().offset.x, this.GetComponent<BoxCollider2D>().offset.y, 0);
        Gizmos.DrawCube(transform.position + vectorOffset, new Vector3(width, height, 1f));

        // Gizmos are drawn in the editor before Start has run, so the target is looked up here as
        // well.
        if (!resetTarget) {
            resetTarget = transform.Find("target").gameObject;
        }
        Gizmos.DrawSphere(resetTarget.transform.position, 1f);

    }

    void OnTriggerEnter2D(Collider2D coll) {
        // Converts the collider's layer index to its bit, e.g. layer 8 gives 256, and tests that
        // bit against the mask.
        if (((1 << coll.gameObject.layer) & layer) > 0) {
            coll.gameObject.transform.position = resetTarget.transform.position;
            if (coll.gameObject.GetComponent<Rigidbody2D>() != null) {
                coll.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }

        }
    }
}
