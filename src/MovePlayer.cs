/*
 * Pushes the player's Rigidbody on each physics step with a force built from the joystick's
 * horizontal and vertical readings on the X and Z axes, scaled by speed. No force is applied
 * upward.
 */
using UnityEngine;

public class MovePlayer : MonoBehaviour
{
    public int speed;

    public Joystick Joystick;

    private Rigidbody rb;
    private Quaternion calibrationQuaternion;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        float moveHorizontal = Joystick.Horizontal();
        float moveVertical = Joystick.Vertical();

        Vector3 movement = new Vector3(moveHorizontal,
                                       0,
                                       moveVertical);

        rb.AddForce(movement * speed);
    }
}
