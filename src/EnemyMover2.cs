/*
 * Same push-and-reverse mover as EnemyMover, but it works along the world Z axis. The wall-tagged
 * triggers switch the direction.
 */
using UnityEngine;

public class EnemyMover2 : MonoBehaviour {

	public int speed;

	private Rigidbody rb;
	private bool moveNegative;

	void Start () 
	{
		rb = GetComponent<Rigidbody> ();
		moveNegative = true;
	}
	
	void Update()
	{
		Move();
	}

	public void Move()
	{
		// No force is added while timeScale is below 0.1, so a paused game holds the push.
		if(Time.timeScale < 0.1)
		{
			return;
		}
		// With moveNegative true the force is -speed on Z, and "Wall Left" sets that state.
		if (moveNegative == true) 
		{
			Vector3 movement = new Vector3 (0.0f, 0.0f, -speed);
			rb.AddForce (movement);
		}

		if (moveNegative == false) 
		{
			Vector3 movement = new Vector3 (0.0f, 0.0f, speed);
			rb.AddForce (movement);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Wall Left")) 
		{
			moveNegative = true;
		}

		if (other.CompareTag ("Wall Right")) 
		{
			moveNegative = false;
		}
	}
}
