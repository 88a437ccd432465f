// Stand-in of 2D Toolkit's tk2dTextMesh: holds text, colour, anchor, scale and sorting order; sizes are estimated, nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour, IRendererBounds
{
    /// <summary>The estimate's glyph size in font units (pixels under a tk2dCamera): every character is this wide, every line this high.</summary>
    internal const float CharWidth = 16f, LineHeight = 32f;

    string shown = "";
    public string text { get { return shown; } set { shown = value ?? ""; } }
    public Color color = Color.white;
    public TextAnchor anchor = TextAnchor.LowerLeft;
    public Vector3 scale = Vector3.one;
    public int SortingOrder { get { return Rend.sortingOrder; } set { Rend.sortingOrder = value; } }

    Renderer Rend { get { var r = GetComponent<Renderer>(); return r != null ? r : gameObject.AddComponent<MeshRenderer>(); } }
    void Awake() { if (GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>(); }

    /// <summary>Local bounds the string would take: longest line by line count, in glyph estimates, placed by the anchor and scaled.</summary>
    public Bounds GetEstimatedMeshBoundsForString(string str)
    {
        string[] lines = (str ?? "").Split('\n');
        int longest = 0;
        foreach (var l in lines) if (l.Length > longest) longest = l.Length;
        float w = longest * CharWidth, h = lines.Length * LineHeight;
        int col = (int)anchor % 3, row = (int)anchor / 3;
        var center = new Vector3((1 - col) * w * 0.5f, (row - 1) * h * 0.5f, 0f);
        return new Bounds(Vector3.Scale(center, scale), new Vector3(w * Mathf.Abs(scale.x), h * Mathf.Abs(scale.y), 0f));
    }

    Bounds IRendererBounds.rendererBounds
    {
        get
        {
            Bounds b = GetEstimatedMeshBoundsForString(shown);
            Vector3 s = transform.lossyScale;
            return new Bounds(transform.TransformPoint(b.center), new Vector3(b.size.x * Mathf.Abs(s.x), b.size.y * Mathf.Abs(s.y), 0f));
        }
    }
}
