// Stand-in of 2D Toolkit's UI and camera pieces (tk2dUIDragItem, tk2dUIScrollbar, tk2dUITextInput, tk2dCamera, tk2dCameraAnchor): plain state; the drag item follows the finger.
using UnityEngine;

/// <summary>While its tk2dUIItem is held down, moves the object with the finger (keeping z and the grab offset), as tk2d does.</summary>
public class tk2dUIDragItem : MonoBehaviour
{
    /// <summary>
    /// The item is looked up again on each Update until one is found, so an item added after
    /// OnEnable is still hooked.
    /// </summary>
    tk2dUIItem hooked;
    bool dragging;
    Vector3 offset;

    void OnEnable() { dragging = false; hooked = null; Hook(); }
    void OnDisable()
    {
        if (hooked != null) { hooked.OnDown -= ButtonDown; hooked.OnRelease -= ButtonRelease; }
        hooked = null;
        dragging = false;
    }
    /// <summary>Listens to the item (once; an item added after this component is found on the next Update).</summary>
    void Hook()
    {
        if (hooked != null) return;
        hooked = GetComponent<tk2dUIItem>();
        if (hooked == null) return;
        // Removing before adding keeps a handler from being attached twice.
        hooked.OnDown -= ButtonDown; hooked.OnDown += ButtonDown;
        hooked.OnRelease -= ButtonRelease; hooked.OnRelease += ButtonRelease;
    }

    static Vector3 Finger() { return Camera.main.ScreenToWorldPoint(Input.mousePosition); }

    public void ButtonDown()
    {
        if (dragging) return;
        dragging = true;
        offset = transform.position - Finger();
        // Only x and y follow the finger, so the object keeps its own depth.
        offset.z = 0f;
    }
    public void ButtonRelease() { dragging = false; }

    void Update()
    {
        Hook();
        if (!dragging) return;
        // A release that never reached the item still ends the drag once the mouse button is up.
        if (!Input.GetMouseButton(0)) { dragging = false; return; }
        Vector3 p = Finger() + offset;
        p.z = transform.position.z;
        transform.position = p;
    }
}

/// <summary>A scrollbar's position, 0..1.</summary>
public class tk2dUIScrollbar : MonoBehaviour
{
    float position;
    public float Value { get { return position; } set { position = Mathf.Clamp01(value); } }
}

public class tk2dUITextInput : MonoBehaviour
{
    /// <summary>
    /// Only the two state objects are kept here; nothing switches them on focus, as the tk2d text
    /// input does.
    /// </summary>
    public GameObject selectedStateGO;
    public GameObject unSelectedStateGO;
}

/// <summary>The 2D camera: one pixel per unit, so the screen spans (0,0)-(Screen.width,Screen.height) in world units.</summary>
public class tk2dCamera : MonoBehaviour
{
    static tk2dCamera hidden;

    /// <summary>The scene's tk2dCamera; a hidden default one when the host built none (as Camera.main does).</summary>
    public static tk2dCamera Instance
    {
        get
        {
            var found = FindObjectOfType<tk2dCamera>();
            if (found != null) return found;
            if (hidden == null)
            {
                var go = new GameObject("tk2dCamera");
                go.sceneName = Engine.DontDestroyScene;
                hidden = go.AddComponent<tk2dCamera>();
            }
            return hidden;
        }
    }
    public Rect ScreenExtents { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
}

/// <summary>Keeps the camera and the offset it anchors its object with; the layout is not redone.</summary>
public class tk2dCameraAnchor : MonoBehaviour
{
    public Camera AnchorCamera { get; set; }
    public Vector2 AnchorOffsetPixels { get; set; }
}
