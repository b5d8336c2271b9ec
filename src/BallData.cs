/*
 * Plain data holder for one ball type's physics values, air range, sprite and sound names; it has
 * no behaviour of its own.
 */
using UnityEngine;

// Class that defines ball's attributes.
public class BallData {
	
	//attribute
	public string id;
	public float mass;
	public float angularDrag;
	public float drag;
	public float radius;
	public float thrust;
	public string material;
	
	public float airDefault;
	public float airMin;
	public float airMax;
	
	public string sprite;
	public Color color;
	
	public string ballHitSound;
	public string ballCollisionSound;
}
