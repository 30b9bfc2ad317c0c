using UnityEngine;

public class EnemyMover2 : MonoBehaviour {

	public int speed;

	private Rigidbody rb;
	private bool moveCount;

	void Start () 
	{
		rb = GetComponent<Rigidbody> ();
		moveCount = true;
	}
	
	void Update()
	{
		Move();
	}

	public void Move()
	{
		// No force is applied while paused, because pausing sets timeScale to 0.
		if(Time.timeScale < 0.1)
		{
			return;
		}
		// This is the same patrol as EnemyMover, but along Z. True pushes toward negative Z until
		// a Wall Right trigger flips it.
		if (moveCount == true) 
		{
			Vector3 movement = new Vector3 (0.0f, 0.0f, -speed);
			rb.AddForce (movement);
		}

		if (moveCount == false) 
		{
			Vector3 movement = new Vector3 (0.0f, 0.0f, speed);
			rb.AddForce (movement);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Wall Left")) 
		{
			moveCount = true;
		}

		if (other.CompareTag ("Wall Right")) 
		{
			moveCount = false;
		}
	}
}
