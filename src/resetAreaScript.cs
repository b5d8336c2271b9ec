/*
 * Draws its box collider as a red gizmo and makes the game controller reload the level when the
 * player enters the trigger.
 */
using UnityEngine;

public class resetAreaScript : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5F);
        float width = this.GetComponent<BoxCollider2D>().size.x;
        float height = this.GetComponent<BoxCollider2D>().size.y;
        // The offset is added so the gizmo matches the collider when the collider is not centred
        // on the transform.
        Vector3 vectorOffset = new Vector3(this.GetComponent<BoxCollider2D>().offset.x, this.GetComponent<BoxCollider2D>().offset.y, 0);
        Gizmos.DrawCube(transform.position + vectorOffset, new Vector3(width, height, 1f));

    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Player") {
            GameObject.FindGameObjectWithTag("GameController").GetComponent<controllerScript>().reloadLevel();
        }
    }
}
