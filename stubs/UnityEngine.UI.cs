// A stand-in for the parts of Unity's UI (UnityEngine.UI) that the game's scripts call. It is not
// Unity's UI: nothing is drawn. An object that gets one of these components gets a RectTransform.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic { }
}
