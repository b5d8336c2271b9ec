/*
 * Copies the inspector's sorting layer name and order onto the renderer at start, in play and edit
 * mode.
 */
using UnityEngine;


[ExecuteInEditMode]
public class SortingLayerScript : MonoBehaviour {

	public int sortingOrder;
	public string sortingLayer = "Background";

	void Start () {
		GetComponent<Renderer>().sortingLayerName = sortingLayer;
		GetComponent<Renderer>().sortingOrder = sortingOrder;

	}
}
