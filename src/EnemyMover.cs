/*
 * Pushes a rigidbody back and forth along the world X axis every frame, and flips direction when
 * it enters a trigger tagged "Wall Left" or "Wall Right".
 */
using UnityEngine;

public class EnemyMover : MonoBehaviour {

	public int speed;

	private Rigidbody rb;
	/// <summary>
	/// True means pushing toward negative X. Start sets it true, so the first push is toward
	/// negative X.
	/// </summary>
	private bool moveNegative;

	void Start () 
	{
		rb = GetComponent<Rigidbody> ();
		moveNegative = true;
	}

	void Update()
	{
		Move ();
	}

	public void Move()
	{
		// Skips the push while time is scaled below 0.1, such as when SceneSwitching sets
		// timeScale to 0.
		if(Time.timeScale < 0.1)
		{
			return;
		}
		if (moveNegative == true) 
		{
			Vector3 movement = new Vector3 (-speed, 0.0f, 0.0f);
			rb.AddForce (movement);
		}

		if (moveNegative == false) 
		{
			Vector3 movement = new Vector3 (speed, 0.0f, 0.0f);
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
