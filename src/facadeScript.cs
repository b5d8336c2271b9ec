/*
 * Editor-time generator that covers this object's sprite bounds with facade sprite objects. It
 * rebuilds them each time the object is drawn as selected in the scene view. Old generated objects
 * tracked in facades are destroyed first. Rows are then laid out from the top-left corner: one
 * side piece, as many 20-unit main pieces as fit the width, and 4-unit short pieces for the
 * remainder. Each row sits 18.5 units below the previous one.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class facadeScript : MonoBehaviour {
	public List<GameObject> facades = new List<GameObject> ();
	public Sprite facadeMain;
	public Sprite facadeShort;
	public Sprite facadeSide;
	private float width;
	private float height;
	public Material maskMaterial;

	private SpriteRenderer sr;

	// Use this for initialization
	void Awake () {
		sr = GetComponent<SpriteRenderer>();
	}
	
	/// <summary>
	/// Reading bounds here lets the generated grid follow size changes while the object is
	/// selected.
	/// </summary>
	void OnDrawGizmosSelected () {
		sr = GetComponent<SpriteRenderer>();

		width = sr.bounds.size.x;
		height = sr.bounds.size.y;

		removeOldFacadeElements ();

		generateFacadeElements ();
	}

	void removeOldFacadeElements() {
		foreach (GameObject facade in facades) {
			DestroyImmediate(facade);
		}
		facades.Clear ();
	}

	void generateFacadeElements() {
		Vector2 currElementPos = new Vector2 (transform.position.x-width/2, transform.position.y+height/2);

		// The cast binds to height before the division, and the loop is inclusive. For example,
		// height 50 gives 50/20 = 2, so rows 0 through 3 are built.
		for(int i=0; i<=(int)height/20+1; i++) {
			facades.Add(generateElement("FacadeSide", currElementPos, i));
			currElementPos = new Vector2(currElementPos.x+5, currElementPos.y);
			// For example, width 50 gives 2 main pieces (40 units); the remaining 10 units give
			// (int)10/4 = 2 short pieces.
			int shortStart = (int)width/20;
			for (int j=0; j<shortStart; j++) {
				facades.Add(generateElement("FacadeMain", currElementPos, i));
				currElementPos = new Vector2(currElementPos.x+20, currElementPos.y);
			}
			for(int k=0; k<(int)(width-shortStart*20)/4; k++) {
				facades.Add(generateElement("FacadeShort", currElementPos, i));
				currElementPos = new Vector2(currElementPos.x+4, currElementPos.y);
			}
			currElementPos = new Vector2(transform.position.x-width/2, currElementPos.y-18.5f);
		}
	}

	GameObject generateElement(string type, Vector3 pos, int layerAlignment) {
		GameObject obj = new GameObject ();
		obj.name = type;
		obj.layer = LayerMask.NameToLayer ("FacadesLocked");
		obj.transform.SetParent (this.transform);
		obj.transform.position = pos;

		SpriteRenderer sr = obj.AddComponent<SpriteRenderer> ();
		if (type == "FacadeShort") {
			sr.sprite = facadeShort;
		}

		if (type == "FacadeMain") {
			sr.sprite = facadeMain;
		}

		sr.sortingLayerName = "InfrontOfPlayer";
		// Lower rows get a higher sorting order, so they draw over the rows above them.
		sr.sortingOrder = 10 + layerAlignment;

		if (type == "FacadeSide") {
			sr.sprite = facadeSide;
		}

		sr.sharedMaterial = maskMaterial;

		return obj;
	}

}
