/*
 * Scrolls four water images across a masked area in the flow direction with a small sine bob. Each
 * image wraps back when it passes the far border, so the surface appears continuous. Start sizes
 * and places the images and, for leftward flow, reverses the buoyancy effector.
 */
using UnityEngine;

public class waterFlowScript : MonoBehaviour {

	private float borderLeft;
	private float borderRight;
    private float width;
    private Transform mask;
    private Transform wi1;
    private Transform wi2;
    private Transform wi3;
    private Transform wi4;
    private BuoyancyEffector2D buoy;

    /// <summary>
    /// The sign picks the direction. It multiplies the scroll speed and, when negative, the
    /// effector's flowMagnitude.
    /// </summary>
    public float flowDirection = +1.0f; // 1: right, -1: left

    private float speed = 2.0f;


	// Use this for initialization
	void Start() {
		mask = transform.Find ("WaterMask");
		width = mask.GetComponent<SpriteRenderer> ().bounds.size.x;
		// The border range is one mask width starting at the mask's x, extending right for
		// rightward flow and left otherwise.
		if (flowDirection > 0) {
            borderLeft = mask.position.x;
			borderRight = mask.position.x + width;
		} else {
			borderLeft = mask.position.x - width;
			borderRight = mask.position.x;
		}

        wi1 = transform.Find("WaterImage");
        wi2 = transform.Find("WaterImage2");
		wi3 = transform.Find("WaterImage3");
        wi4 = transform.Find("WaterImage4");

		Vector3 pos = mask.position;
        pos.y -= 0.5f;

		// Each image is made 0.2 wider than the mask in local scale and set half a unit below it.
		// Images 1 and 3 start on the mask, and images 2 and 4 start one width further in the flow
		// direction.
		wi1.localScale = new Vector3 (mask.localScale.x + 0.2f, wi1.localScale.y, wi1.localScale.z);
		wi1.position = pos;

		wi2.localScale = new Vector3 (mask.localScale.x + 0.2f, wi2.localScale.y, wi2.localScale.z);
        wi2.position = new Vector3(mask.position.x + width * flowDirection, pos.y, mask.position.z);

        wi3.localScale = new Vector3 (mask.localScale.x + 0.2f, wi3.localScale.y, wi3.localScale.z);
        wi3.position = pos;

        wi4.localScale = new Vector3 (mask.localScale.x + 0.2f, wi4.localScale.y, wi4.localScale.z);
        wi4.position = new Vector3(mask.position.x + width * flowDirection, pos.y, mask.position.z);

        if (flowDirection < 0) {
            buoy = transform.Find("waterArea").GetComponent<BuoyancyEffector2D>();
            // Multiplying by -1 reverses the effector's push to match the leftward flow.
            buoy.flowMagnitude *= flowDirection;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The two pairs bob at different rates, 5 and 4 radians per second, with the offset added
        // every frame.
        float translateValueY1 = Mathf.Sin(Time.time * 5) * 0.005f;
        float translateValueY2 = Mathf.Sin(Time.time * 4) * 0.005f;

		// Passing the border moves an image back two widths less 0.25. With width 10, the mask at
		// x 0 and rightward flow, the borders are 0 and 10, and an image at 10.1 jumps to -9.65.
		if (flowDirection > 0){
		if (wi1.position.x > borderRight) {
                wi1.position = new Vector3(wi1.position.x - width * 2 + 0.25f, wi1.position.y, wi1.position.z);
			}

			if (wi2.position.x > borderRight) {
                wi2.position = new Vector3(wi2.position.x - width * 2 + 0.25f, wi2.position.y, wi2.position.z);
			}
		
			if (wi3.position.x > borderRight) {
                wi3.position = new Vector3(wi3.position.x - width * 2 + 0.25f, wi3.position.y, wi3.position.z);
			}

			if (wi4.position.x > borderRight) {
                wi4.position = new Vector3(wi4.position.x - width * 2 + 0.25f, wi4.position.y, wi4.position.z);
			}
		} else {
            // This mirrors the rightward case: below the left border, an image jumps forward two
            // widths less 0.25.
            if (wi1.position.x < borderLeft) {
                wi1.position = new Vector3(wi1.position.x + width * 2 - 0.25f, wi1.position.y, wi1.position.z);
            }

            if (wi2.position.x < borderLeft) {
                wi2.position = new Vector3(wi2.position.x + width * 2 - 0.25f, wi2.position.y, wi2.position.z);
            }

            if (wi3.position.x < borderLeft) {
                wi3.position = new Vector3(wi3.position.x + width * 2 - 0.25f, wi3.position.y, wi3.position.z);
            }

            if (wi4.position.x < borderLeft) {
                wi4.position = new Vector3(wi4.position.x + width * 2 - 0.25f, wi4.position.y, wi4.position.z);
            }
		}

        // Translate works in local space by default, at 2 units per second along x.
        wi1.Translate (new Vector3(speed * Time.deltaTime * flowDirection, translateValueY1, 0));
		wi2.Translate (new Vector3(speed * Time.deltaTime * flowDirection, translateValueY1, 0));
        wi3.Translate (new Vector3(speed * Time.deltaTime * flowDirection, translateValueY2, 0));
        wi4.Translate (new Vector3(speed * Time.deltaTime * flowDirection, translateValueY2, 0));
	}
}
