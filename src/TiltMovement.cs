/*
 * Pushes a rigidbody on the X-Z plane by how far the device acceleration has moved from its
 * reading at start, so the starting tilt counts as level.
 */
using UnityEngine;

public class TiltMovement : MonoBehaviour {

	public float speed;

	private Rigidbody rb;
	private float startX;
	private float startY;

	// Use this for initialization
	void Start () 
	{
		rb = GetComponent<Rigidbody> ();
		startX = Input.acceleration.x;
		startY = Input.acceleration.y;
	}

	void FixedUpdate ()
	{
		// The expression -(start - current) equals current - start, so tilting past the start
		// reading pushes positive.
		Vector3 movement = new Vector3 (-(startX - Input.acceleration.x), 0, -(startY - Input.acceleration.y));
		rb.AddForce (movement * speed * Time.deltaTime);
	}
}
