/*
 * Places a preview marker on a predicted ball path.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ballPredictorScript : MonoBehaviour
{
    private int posNumber = 0; //stores current position index
    private Renderer r;
    private List<Vector3> positions;
    private Vector3 moveStart;
    private Vector3 moveEnd;

    public ballPredictorScript()
    {
        positions = new List<Vector3>();
    }


    void Start()
    {
    }

    /// <summary>
    /// Scales the marker to the ball radius and puts it at positions[startPosPointer], taking the
    /// next point as moveEnd. startPosPointer + 1 must therefore be a valid index. Markers placed
    /// at z = -5 are colored red.
    /// </summary>
    public void setPositions(List<Vector3> positionsList, int startPosPointer, float ballRadius)
    {

        r = GetComponent<Renderer>();
        transform.localScale = new Vector3(ballRadius, ballRadius, ballRadius);
        posNumber = startPosPointer;
        positions = positionsList; //set movement path

        moveStart = positions[startPosPointer];
        moveEnd = positions[posNumber+1];

        transform.position = moveStart;

        if (transform.position.z == -5)
        {
            r.material.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
