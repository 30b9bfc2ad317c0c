/*
 * Tilts the object toward the mouse. The cursor's offset from screen centre, clamped to -1..1, is
 * smoothed and then scaled by range into pitch and yaw degrees applied on top of the starting
 * rotation.
 */
using UnityEngine;

public class TiltWindow : MonoBehaviour
{
	public Vector2 range = new Vector2(5f, 3f);
 
	Transform mTrans;
	Quaternion mStart;
	Vector2 mRot = Vector2.zero;
 
	void Start ()
	{
		mTrans = transform;
		mStart = mTrans.localRotation;
	}
 
	void Update ()
	{
		Vector3 pos = Input.mousePosition;
 
		float halfWidth = Screen.width  * 0.5f;
		float halfHeight = Screen.height * 0.5f;
		float x = Mathf.Clamp((pos.x - halfWidth) / halfWidth, -1f, 1f);
		float y = Mathf.Clamp((pos.y - halfHeight) / halfHeight, -1f, 1f);
		// A factor of 5 × deltaTime closes about a twelfth of the remaining gap per frame at 60
		// fps.
		mRot = Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);
 
		mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
	}
}
