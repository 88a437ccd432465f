// Stand-in of Unity UI (UnityEngine.UI, UnityEngine.EventSystems): plain components holding what the scripts set and read; nothing is drawn.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components: adding one gives its GameObject a RectTransform (see GameObject.AddComponent).</summary>
    public class UIBehaviour : MonoBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        string shown = "";
        /// <summary>Null is kept as "", as Unity does.</summary>
        public string text { get { return shown; } set { shown = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>Sizes the RectTransform to the texture's pixels (the shown part of it, per uvRect).</summary>
        public void SetNativeSize()
        {
            if (texture == null || rectTransform == null) return;
            rectTransform.sizeDelta = new Vector2(texture.width * uvRect.width, texture.height * uvRect.height);
        }
    }

    public class Selectable : UIBehaviour
    {
        public Graphic targetGraphic;
        /// <summary>The target graphic as an Image; unset, the Graphic on the same object (as the editor assigns it).</summary>
        public Image image
        {
            get { return (targetGraphic != null ? targetGraphic : GetComponent<Graphic>()) as Image; }
            set { targetGraphic = value; }
        }
    }

    public class Button : Selectable
    {
    }

    public class InputField : Selectable
    {
        string typed = "";
        public string text { get { return typed; } set { typed = value ?? ""; } }
    }

    public class Slider : Selectable
    {
        float sliderValue;
        public float minValue = 0f;
        public float maxValue = 1f;
        /// <summary>Kept within [minValue, maxValue], as Unity's slider keeps it.</summary>
        public float value { get { return sliderValue; } set { sliderValue = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public bool horizontal = true;
        public bool vertical = true;
    }
}
