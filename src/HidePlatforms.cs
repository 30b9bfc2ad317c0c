/*
 * Deactivates its object when any collider leaves its trigger.
 */
using UnityEngine;

public class HidePlatforms : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		this.gameObject.SetActive (true);
	}

	private void OnTriggerExit(Collider other)
	{
		this.gameObject.SetActive (false);
	}
}
