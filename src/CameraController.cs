/*
 * Follows the player in LateUpdate, after it has moved, at twice the offset captured in Start.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject player;

    private Vector3 offset;

    void Start()
    {
        offset = transform.position - player.transform.position;
    }

    void LateUpdate()
    {
        transform.position = player.transform.position + offset * 2;
    }
}
