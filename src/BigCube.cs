using UnityEngine;

public class BigCube : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Fixed half-degree step per frame, so spin speed follows frame rate.
        transform.Rotate(0.5f, 0.5f, 0.5f);
    }
}
