/*
 * Holds a public integer id for the object it sits on.
 */
using UnityEngine;

public class UIPlayerAppearanceButtonScript : MonoBehaviour {


	public int id;
}
