using UnityEngine;

public class EnemyMover : MonoBehaviour {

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
		Move ();
	}

	public void Move()
	{
		// Pausing sets timeScale to 0 (see SceneSwitching.MenuFromGame), so no force is applied
		// while paused.
		if(Time.timeScale < 0.1)
		{
			return;
		}
		// True pushes toward negative X. Hitting the Wall Left trigger sets it true and Wall Right
		// sets it false, so the enemy patrols between the walls.
		if (moveCount == true) 
		{
			Vector3 movement = new Vector3 (-speed, 0.0f, 0.0f);
			rb.AddForce (movement);
		}

		if (moveCount == false) 
		{
			Vector3 movement = new Vector3 (speed, 0.0f, 0.0f);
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
