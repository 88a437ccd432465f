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

        /// <summary>Sizes the RectTransform to the texture's pixels.</summary>
        public void SetNativeSize()
        {
            if (texture == null || rectTransform == null) return;
            rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public class Selectable : UIBehaviour
    {
        /// <summary>The Graphic on the same object as an Image (the target graphic the editor assigns).</summary>
        public Image image
        {
            get { return GetComponent<Graphic>() as Image; }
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
        /// <summary>Kept within [0, 1], the range of Unity's slider as the scripts leave it.</summary>
        public float value { get { return sliderValue; } set { sliderValue = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public bool horizontal = true;
        public bool vertical = true;
    }
}
