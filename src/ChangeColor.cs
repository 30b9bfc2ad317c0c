/*
 * Recolours the Renderer material on the same object or, if there is no Renderer, its Light.
 * Slider callbacks set one channel of the current colour, and a pointer click picks a random
 * opaque colour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChangeColor : MonoBehaviour, IPointerClickHandler
{

    #region UI Animation event handler functions
    void OnEnable()
    {
    }
    #endregion

    #region UI event handler functions	
    public void SetRed(float value)
    {
        OnValueChanged(value, 0);
    }

    public void SetGreen(float value)
    {
        OnValueChanged(value, 1);
    }

    public void SetBlue(float value)
    {
        OnValueChanged(value, 2);
    }

    /// <summary>
    /// Reads the current colour, overwrites one channel and writes the colour back, so the other
    /// channels keep their values. Channel 0, 1 and 2 are red, green and blue, 3 is alpha, and any
    /// other index makes Color's indexer throw.
    /// </summary>
    public void OnValueChanged(float value, int channel)
    {
        // Stays white when the object has neither component, and the changed channel then lands on
        // a colour that nothing receives.
        Color color = Color.white;
        if (GetComponent<Renderer>() != null)
        {
            color = GetComponent<Renderer>().material.color;
        }
        else if (GetComponent<Light>() != null)
        {
            color = GetComponent<Light>().color;
        }

        color[channel] = value;

        // A Renderer takes priority, so an object with both components only ever changes its
        // material.
        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().material.color = color;
        }
        else if (GetComponent<Light>() != null)
        {
            GetComponent<Light>().color = color;
        }
    }

    // Use IPointerClickHandler for proper handling of click events. This ensures selectables outside of panels work correctly. For non-UI objects, just replace IPointerClickHandler with OnMouseUp.
    public void OnPointerClick(PointerEventData data)
    {
        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().material.color = new Color(Random.value, Random.value, Random.value, 1.0f);
        }
        else if (GetComponent<Light>() != null)
        {
            GetComponent<Light>().color = new Color(Random.value, Random.value, Random.value, 1.0f);
        }
    }
    #endregion
}
