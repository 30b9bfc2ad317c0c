/*
 * Writes a 0..1 slider value to the attached Text as a rounded percentage; for example, 0.456
 * becomes "46%".
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour {

	public void UpdateLabel(float value)
	{
		Text volumeLabel = GetComponent<Text>();
		if(volumeLabel != null)
		{
			volumeLabel.text = Mathf.RoundToInt(value * 100) + "%";
		}
	}
}
