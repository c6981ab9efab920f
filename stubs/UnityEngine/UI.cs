// Stand-in for Unity's UI (namespace UnityEngine.UI): components that keep what they are set to,
// with only the members that this project, its example and its tests call.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f);
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
        public bool isFocused { get; private set; }

        public void Select() => isFocused = true;
        public void ActivateInputField() => isFocused = true;
    }

    public class Dropdown : Selectable
    {
        public int value;
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class ScrollRect : MonoBehaviour
    {
    }
}
