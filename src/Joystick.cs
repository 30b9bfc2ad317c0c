/*
 * On-screen joystick. Pointer drags over the background image become an input vector clamped to
 * length 1, the child knob image follows it, and releasing the pointer resets both to zero.
 * Horizontal and Vertical return that vector's x and z, falling back to the keyboard axes when the
 * component is exactly zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {

	private  Image backgroundImg;
	private  Image joystickImage;
	private Vector3 inputVector;
	
	private void Start()
	{
		backgroundImg = GetComponent<Image>();
		// The knob image must be the first child.
		joystickImage = transform.GetChild (0).GetComponent<Image> ();   
	}
	
	public  virtual void OnDrag(PointerEventData ped)
	{
		Vector2 pos;
		if(RectTransformUtility.ScreenPointToLocalPointInRectangle(backgroundImg.rectTransform, ped.position, ped.pressEventCamera, out pos))
		{
			// Dividing by the size and then doubling maps the point to about -1..1 when the pivot
			// is centred. For example, x = 50 in an image 200 wide gives 0.25, then 0.5.
			pos.x = (pos.x/backgroundImg.rectTransform.sizeDelta.x);
			pos.y = (pos.y/backgroundImg.rectTransform.sizeDelta.y);
			
			inputVector = new Vector3(pos.x * 2, 0, pos.y * 2);
			// Only vectors longer than 1 are normalised, so diagonals cannot exceed full
			// deflection.
			inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;
			
			// At full deflection the knob sits a quarter of the background size from its anchor.
			joystickImage.rectTransform.anchoredPosition = new Vector3(inputVector.x * (backgroundImg.rectTransform.sizeDelta.x / 4), inputVector.z * (backgroundImg.rectTransform.sizeDelta.y / 4));
		}
	}
	public  virtual void OnPointerDown(PointerEventData ped)
	{
		OnDrag(ped);
	}
	public  virtual void OnPointerUp(PointerEventData ped)
	{
		inputVector = Vector3.zero;
		joystickImage.rectTransform.anchoredPosition =  Vector3.zero;
	}
	public  float Horizontal()
	{
		if(inputVector.x != 0)
			return inputVector.x;
		else
			return Input.GetAxis("Horizontal");
	}
	public  float Vertical()
	{
		if(inputVector.z != 0)
			return inputVector.z;
		else
			return Input.GetAxis("Vertical");
	}
}
