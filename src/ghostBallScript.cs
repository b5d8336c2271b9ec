/*
 * A translucent ghost ball that flies under a single push and fades out. createGhost applies one
 * of four ball presets, adds the hit vector as a force and starts a timer that destroys the ghost
 * after lifetime seconds, while Update lowers its alpha toward zero. When the ghost enters a
 * trigger on a movable-object layer, it clones that object's colliders onto a GhostCollision
 * child, and OnDestroy removes every clone. changeDrag raises drag temporarily and restores it
 * later.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ghostBallScript : MonoBehaviour
{
	//Possible Parameter: ballType, ballDefaultImage, defaultBallActive, mass, lifetime, hitvector
	public enum ball_type { FOOTBALL = 0, BOWLINGBALL, TENNISBALL, BALLOON, COUNT };

	public Sprite sprite_football;
	public Sprite sprite_bowlingball;
	public Sprite sprite_tennisball;
	public Sprite sprite_amfootball;
	public Sprite sprite_balloon;

	public PhysicsMaterial2D material_football;
	public PhysicsMaterial2D material_bowlingball;
	public PhysicsMaterial2D material_tennisball;
	public PhysicsMaterial2D material_amfootball;
	public PhysicsMaterial2D material_balloon;

	[HideInInspector]
	public ball_type currentBall;

	//Default value
	public float lifetime = 2.0f;

	float linearDrag;
	float angularDrag;
	bool dragOverwritten = false;

	Rigidbody2D rb;

	List<GameObject> collidedObjects = new List<GameObject>();
    
	/// <summary>
	/// The int type is cast to ball_type. rb is fetched only here, so changeDrag needs createGhost
	/// to run first. The force is added once, and alpha starts at 0.5 before Update fades it.
	/// </summary>
	public void createGhost(int type, Vector2 hitvector)
	{
		SwitchBall((ball_type)type);

		rb = GetComponent<Rigidbody2D>();

		rb.AddForce(hitvector);

		GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);

		StartCoroutine(destroyAfterSeconds());
	}


	void Update()
	{
		
		// Alpha lerps toward 0 with t = lifetime × deltaTime each frame. For example, lifetime 2
		// at 60 fps gives t ≈ 0.033, so 0.5 becomes about 0.483 on the first frame.
		float destroytime = lifetime * Time.deltaTime;
		GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, Mathf.Lerp(GetComponent<SpriteRenderer>().color.a, 0.0f, destroytime));
	}

	/// <summary>
	/// Values at or above COUNT become FOOTBALL. A negative value matches no preset, so only
	/// currentBall changes.
	/// </summary>
	void SwitchBall(ball_type newBall)
	{
		//For the Random Button
		if (newBall >= ball_type.COUNT)
		{
			newBall = ball_type.FOOTBALL;
		}

		currentBall = newBall;


		// The presets differ in mass, drag, radius and material. The tennis ball is light with
		// radius 0.6, the bowling ball has mass 2, and the balloon has mass 0.01 with drag 4.
		if (currentBall == ball_type.FOOTBALL)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = sprite_football;
			gameObject.GetComponent<Rigidbody2D>().mass = 1.0f;
			gameObject.GetComponent<Rigidbody2D>().angularDrag = 3.0f;
			gameObject.GetComponent<Rigidbody2D>().drag = 0.1f;
			gameObject.GetComponent<CircleCollider2D>().sharedMaterial = material_football;
			gameObject.GetComponent<CircleCollider2D>().radius = 1.0f;
			gameObject.GetComponent<CircleCollider2D>().enabled = true;
		}

		if (currentBall == ball_type.BOWLINGBALL)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = sprite_bowlingball;
			gameObject.GetComponent<Rigidbody2D>().mass = 2.0f;
			gameObject.GetComponent<Rigidbody2D>().angularDrag = 4.0f;
			gameObject.GetComponent<Rigidbody2D>().drag = 0.1f;
			gameObject.GetComponent<CircleCollider2D>().sharedMaterial = material_bowlingball;
			gameObject.GetComponent<CircleCollider2D>().radius = 1.0f;
			gameObject.GetComponent<CircleCollider2D>().enabled = true;
		}

		if (currentBall == ball_type.TENNISBALL)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = sprite_tennisball;
			gameObject.GetComponent<Rigidbody2D>().mass = 0.5f;
			gameObject.GetComponent<Rigidbody2D>().angularDrag = 2.0f;
			gameObject.GetComponent<Rigidbody2D>().drag = 0.1f;
			gameObject.GetComponent<CircleCollider2D>().sharedMaterial = material_tennisball;
			gameObject.GetComponent<CircleCollider2D>().radius = 0.6f;
			gameObject.GetComponent<CircleCollider2D>().enabled = true;
		}

		if (currentBall == ball_type.BALLOON)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = sprite_balloon;
			gameObject.GetComponent<Rigidbody2D>().mass = 0.01f;
			gameObject.GetComponent<Rigidbody2D>().angularDrag = 3.0f;
			gameObject.GetComponent<Rigidbody2D>().drag = 4.0f;
			gameObject.GetComponent<CircleCollider2D>().sharedMaterial = material_balloon;
			gameObject.GetComponent<CircleCollider2D>().radius = 1.0f;
			gameObject.GetComponent<CircleCollider2D>().enabled = true;
		}
	}

	public void changeDrag()
	{
		rb.drag = linearDrag;
		rb.angularDrag = angularDrag;
		dragOverwritten = false;
	}

	/// <summary>
	/// Only raises drag: a lin below the current drag is ignored. The first override saves the
	/// prior values, so changeDrag() restores the values from before the first raise.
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

	IEnumerator destroyAfterSeconds()
	{
		yield return new WaitForSeconds(lifetime);
		Destroy(gameObject);
	}

	/// <summary>
	/// Only objects on the two movable-object layers that have no GhostCollision child yet are
	/// cloned.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll)
	{

		if (coll.gameObject.layer != LayerMask.NameToLayer("MoveableObjects") && coll.gameObject.layer != LayerMask.NameToLayer("MoveableObjectNoInternalCollision"))
			return;

		if (coll.gameObject.transform.Find("GhostCollision"))
			return;

		//Copy all componets to new gameobject
		var boxcol = coll.gameObject.GetComponents<BoxCollider2D>();
		var circlecol = coll.gameObject.GetComponents<CircleCollider2D>();
		var poly2dcol = coll.gameObject.GetComponents<PolygonCollider2D>();

		GameObject nCollider = new GameObject();
		nCollider.layer = LayerMask.NameToLayer("GhostCollision");
		nCollider.name = "GhostCollision";

		nCollider.transform.position = coll.gameObject.transform.position;
		nCollider.transform.rotation = coll.gameObject.transform.rotation;
		nCollider.transform.SetParent(coll.gameObject.transform); // so the Find above sees the copy

		foreach (BoxCollider2D bc in boxcol)
		{
			var cbc = (BoxCollider2D)CopyComponent(bc, nCollider);

			cbc.offset = bc.offset;
			cbc.size = bc.size;
			cbc.sharedMaterial = bc.sharedMaterial;
		}

		foreach (CircleCollider2D cc in circlecol)
		{
			var ccc = (CircleCollider2D)CopyComponent(cc, nCollider);
			ccc.offset = cc.offset;
			ccc.radius = cc.radius;
			ccc.sharedMaterial = cc.sharedMaterial;
		}

		foreach (PolygonCollider2D pc in poly2dcol)
		{
			var cpc = (PolygonCollider2D)CopyComponent(pc, nCollider);
			cpc.offset = pc.offset;
			cpc.points = pc.points;
			cpc.sharedMaterial = pc.sharedMaterial;
		}

		// Recorded so that OnDestroy can remove the clone.
		collidedObjects.Add(nCollider);
	}

	/// <summary>
	/// Removing the clones lets a later ghost clone the same objects again.
	/// </summary>
	void OnDestroy()
	{
		foreach (GameObject col in collidedObjects)
		{
			Destroy(col);
		}
	}

	/// <summary>
	/// Adds a component of the same runtime type and copies its public fields by reflection. The
	/// caller sets offset, size, radius, points and material afterward.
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
}
