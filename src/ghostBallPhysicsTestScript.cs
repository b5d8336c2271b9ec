/*
 * A short-lived invisible copy of the ball that reports its path. setParameters copies mass, drag,
 * collider material, radius and velocity from the source ball. Each time the copy leaves a
 * collision, it calls the ball's DrawTraject2 with its current position and velocity. While it
 * exists, FixedUpdate clones the colliders of an overlapped movable object onto a GhostCollision
 * child, and OnDestroy removes every clone it made. changeDrag raises drag temporarily and
 * restores the saved values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using UnityEngine;

public class ghostBallPhysicsTestScript : MonoBehaviour
{
	public Sprite sprite_football;

	public PhysicsMaterial2D material_football;

	GameObject ball;

	int vert;

	float linearDrag;
	float angularDrag;
	bool dragOverwritten = false;

	Rigidbody2D rb;

	List<GameObject> collidedObjects = new List<GameObject>();

	// Use this for initialization
	void Start()
	{
		// The object destroys itself 0.1 seconds after Start.
		StartCoroutine(deleteBall());
		rb = GetComponent<Rigidbody2D>();
		linearDrag = rb.drag;
		angularDrag = rb.angularDrag;
	}

	private void FixedUpdate()
	{
		// OverlapCircle returns a single collider and uses the collider's radius without transform
		// scale.
		var col = Physics2D.OverlapCircle(transform.position, GetComponent<CircleCollider2D>().radius);

		if (col)
		{
			if (col.gameObject.layer != LayerMask.NameToLayer("MoveableObjects") && col.gameObject.layer != LayerMask.NameToLayer("MoveableObjectNoInternalCollision"))
				return;

			// An existing GhostCollision child means the object was already cloned, so each object
			// is copied at most once at a time.
			if (col.gameObject.transform.Find("GhostCollision"))
				return;

			//Copy all componets to new gameobject
			var boxcol = col.gameObject.GetComponents<BoxCollider2D>();
			var circlecol = col.gameObject.GetComponents<CircleCollider2D>();
			var poly2dcol = col.gameObject.GetComponents<PolygonCollider2D>();

			GameObject nCollider = new GameObject();
			nCollider.layer = LayerMask.NameToLayer("GhostCollision");
			nCollider.name = "GhostCollision";

			nCollider.transform.position = col.gameObject.transform.position;
			nCollider.transform.rotation = col.gameObject.transform.rotation;
			nCollider.transform.SetParent(col.gameObject.transform); // so the Find above sees the copy

			foreach (BoxCollider2D bc in boxcol)
			{
				var cbc =  (BoxCollider2D) CopyComponent(bc, nCollider);

				cbc.offset = bc.offset;
				cbc.size = bc.size;
				cbc.sharedMaterial = bc.sharedMaterial;
			}

			foreach (CircleCollider2D cc in circlecol)
			{
				var ccc = (CircleCollider2D) CopyComponent(cc, nCollider);
				ccc.offset = cc.offset;
				ccc.radius = cc.radius;
				ccc.sharedMaterial = cc.sharedMaterial;
			}

			foreach (PolygonCollider2D pc in poly2dcol)
			{
				var cpc = (PolygonCollider2D) CopyComponent(pc, nCollider);
				cpc.offset = pc.offset;
				cpc.points = pc.points;
				cpc.sharedMaterial = pc.sharedMaterial;
			}

			collidedObjects.Add(nCollider);
		}
	}

	public void setParameters(Vector3 velocity, GameObject ballSource, int currentVert)
	{
		ball = ballSource;

		Rigidbody2D ballRb = ball.GetComponent<Rigidbody2D>();
		CircleCollider2D ballCc = ball.GetComponent<CircleCollider2D>();

		// vert is passed on unchanged to DrawTraject2.
		vert = currentVert;

		// Clearing the sprite hides the copy.
		this.gameObject.GetComponent<SpriteRenderer>().sprite = null;

		gameObject.GetComponent<Rigidbody2D>().mass = ballRb.mass;
		gameObject.GetComponent<Rigidbody2D>().angularDrag = ballRb.angularDrag;
		gameObject.GetComponent<Rigidbody2D>().drag = ballRb.drag;

		gameObject.GetComponent<CircleCollider2D>().sharedMaterial = ballCc.sharedMaterial;
		gameObject.GetComponent<CircleCollider2D>().radius = ballCc.radius;
		gameObject.GetComponent<Rigidbody2D>().velocity = velocity;

	}

	void OnCollisionExit2D()
	{
		ball.GetComponent<ballScript>().DrawTraject2(transform.position, gameObject.GetComponent<Rigidbody2D>().velocity, 150, vert);
	}

	IEnumerator deleteBall()
	{
		yield return new WaitForSeconds(0.1f);
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{

	}

	void OnDestroy()
	{
		foreach (GameObject col in collidedObjects)
		{
			Destroy(col);
		}
	}

	/// <summary>
	/// Adds a component of the same runtime type and copies its public fields by reflection.
	/// Callers then set offset, size, radius, points and material themselves.
	/// </summary>
	private Component CopyComponent(Component original, GameObject destination)
	{
		System.Type type = original.GetType();
		Component copy = destination.AddComponent(type);

		// Copied fields can be restricted with BindingFlags
		System.Reflection.FieldInfo[] fields = type.GetFields();
		foreach (System.Reflection.FieldInfo field in fields)
		{
			field.SetValue(copy, field.GetValue(original));
		}
		return copy;
	}

	public void changeDrag()
	{
		rb.drag = linearDrag;
		rb.angularDrag = angularDrag;
		dragOverwritten = false;
	}

	/// <summary>
	/// Only raises drag: a lin below the current drag is ignored. The first override saves the
	/// prior values, and later ones keep them. For example, drag 0.1 followed by calls with 2 and 5
	/// still restores 0.1.
	/// </summary>
	public void changeDrag(float lin, float ang)
	{
		if (lin < rb.drag)
			return;

		if (!dragOverwritten)
		{
			linearDrag = rb.drag;
			angularDrag = rb.angularDrag;
		}

		rb.drag = lin;
		rb.angularDrag = ang;
		dragOverwritten = true;
	}
}
