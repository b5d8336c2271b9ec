/*
 * Tiles the renderer's main texture in proportion to the object's x and z scale and sets its
 * sorting layer, at start and while the object is selected in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextureTileScript : MonoBehaviour {

	private Material mat;

	public float scaleFactor = 5f;

	public string sortingLayer = "Background";

	/// <summary>
	/// In play mode it scales the per-renderer material copy, and in edit mode the shared material;
	/// with x scale 10 and scaleFactor 5 the texture repeats twice.
	/// </summary>
	void Start () {
		(Application.isPlaying ? GetComponent<Renderer>().material : GetComponent<Renderer>().sharedMaterial).mainTextureScale = new Vector2(transform.localScale.x/scaleFactor, transform.localScale.z/scaleFactor);

		GetComponent<Renderer>().sortingLayerName = sortingLayer;
	}

	void OnDrawGizmosSelected(){
		GetComponent<Renderer>().sharedMaterial.mainTextureScale = new Vector2(transform.localScale.x/scaleFactor, transform.localScale.z/scaleFactor);

		GetComponent<Renderer>().sortingLayerName = sortingLayer;
	}
}
