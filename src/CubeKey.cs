using UnityEngine;

public class CubeKey : MonoBehaviour
{
    // Update is called once per frame
    void Update ()
    {
        // Scaled by deltaTime, so the spin rate is per second rather than per frame.
        transform.Rotate(new Vector3(-89, 89, -120) * Time.deltaTime);
    }
}
