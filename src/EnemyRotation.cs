/*
 * Spins the object about Y at 89 × speed degrees per second.
 */
using UnityEngine;

public class EnemyRotation : MonoBehaviour {

	public int speed;

	void Update () 
	{
		transform.Rotate(new Vector3(0,89,0) * speed * Time.deltaTime);		
	}
}
