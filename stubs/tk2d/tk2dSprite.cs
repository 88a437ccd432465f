// Stand-in of 2D Toolkit's sprites and sprite collections (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dTiledSprite, collections built at runtime): state and bounds, nothing drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>The build platform tk2d picks textures for ("2x" for the @2x atlases); the scripts set and read it.</summary>
public static class tk2dSystem
{
    public static string CurrentPlatform = "";
}

/// <summary>How many pixels make one world unit for a collection built at runtime.</summary>
public class tk2dSpriteCollectionSize
{
    public float pixelsPerMeter = 1f;
    /// <summary>A tk2dCamera shows one pixel per unit.</summary>
    public static tk2dSpriteCollectionSize ForTk2dCamera() { return new tk2dSpriteCollectionSize(); }
    public static tk2dSpriteCollectionSize PixelsPerMeter(float pixelsPerMeter) { return new tk2dSpriteCollectionSize { pixelsPerMeter = pixelsPerMeter }; }
}

/// <summary>One sprite of a collection: its name, local bounds (center, size) in world units, texel size, material and uvs (bottom-left, bottom-right, top-left, top-right).</summary>
public class tk2dSpriteDefinition
{
    public string name = "";
    public Vector3[] boundsData = { Vector3.zero, Vector3.zero };
    public Vector3[] untrimmedBoundsData = { Vector3.zero, Vector3.zero };
    public Vector2 texelSize = Vector2.one;
    public Material material;
    public Vector2[] uvs = new Vector2[4];

    public Bounds GetBounds() { return new Bounds(boundsData[0], boundsData[1]); }
    public Bounds GetUntrimmedBounds() { return new Bounds(untrimmedBoundsData[0], untrimmedBoundsData[1]); }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    public int GetSpriteIdByName(string name, int defaultValue)
    {
        for (int i = 0; i < spriteDefinitions.Length; i++) if (spriteDefinitions[i].name == name) return i;
        return defaultValue;
    }

    /// <summary>
    /// Builds a collection (on a new GameObject "SpriteCollection", as tk2d does) from an atlas texture and its data text.
    /// The data format is this stand-in's own: one sprite a line, "name x y width height", in pixels of the texture,
    /// x from the left and y from the top edge; the name is the last tokens' prefix (it may hold spaces). Blank lines and
    /// lines starting with '#' are skipped. Each sprite's anchor is its center.
    /// </summary>
    public static tk2dSpriteCollectionData CreateFromTexturePacker(tk2dSpriteCollectionSize size, string texturePackerFileContents, Texture texture)
    {
        var names = new List<string>(); var regions = new List<Rect>(); var anchors = new List<Vector2>();
        foreach (string raw in (texturePackerFileContents ?? "").Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length < 5) throw new FormatException("Atlas data: expected 'name x y width height', got '" + line + "'");
            float[] n = new float[4];
            for (int i = 0; i < 4; i++) n[i] = float.Parse(p[p.Length - 4 + i], CultureInfo.InvariantCulture);
            names.Add(string.Join(" ", p, 0, p.Length - 4));
            regions.Add(new Rect(n[0], n[1], n[2], n[3]));
            anchors.Add(new Vector2(n[2] * 0.5f, n[3] * 0.5f));
        }
        return Build(texture, size, names, regions, anchors);
    }

    /// <summary>Regions are in texture pixels from the top-left corner; anchors in pixels from the region's top-left corner.</summary>
    internal static tk2dSpriteCollectionData Build(Texture texture, tk2dSpriteCollectionSize size, IList<string> names, IList<Rect> regions, IList<Vector2> anchors)
    {
        float texel = 1f / (size == null || size.pixelsPerMeter <= 0f ? 1f : size.pixelsPerMeter);
        var material = new Material(Shader.Find("tk2d/BlendVertexColor")) { mainTexture = texture, name = texture == null ? "" : texture.name };
        float tw = texture == null ? 1f : Math.Max(1, texture.width), th = texture == null ? 1f : Math.Max(1, texture.height);
        var defs = new tk2dSpriteDefinition[names.Count];
        for (int i = 0; i < defs.Length; i++)
        {
            Rect r = regions[i]; Vector2 a = anchors[i];
            var center = new Vector3((r.width * 0.5f - a.x) * texel, (a.y - r.height * 0.5f) * texel, 0f);
            var extent = new Vector3(r.width * texel, r.height * texel, 0f);
            float u0 = r.x / tw, u1 = (r.x + r.width) / tw, v0 = (th - r.y - r.height) / th, v1 = (th - r.y) / th;
            defs[i] = new tk2dSpriteDefinition
            {
                name = names[i], material = material, texelSize = new Vector2(texel, texel),
                boundsData = new[] { center, extent }, untrimmedBoundsData = new[] { center, extent },
                uvs = new[] { new Vector2(u0, v0), new Vector2(u1, v0), new Vector2(u0, v1), new Vector2(u1, v1) },
            };
        }
        var data = new GameObject("SpriteCollection").AddComponent<tk2dSpriteCollectionData>();
        data.spriteDefinitions = defs;
        return data;
    }
}

namespace tk2dRuntime
{
    public static class SpriteCollectionGenerator
    {
        /// <summary>A collection of one sprite ("Unnamed") cut from the texture's region (pixels from the top-left), anchored at `anchor` (pixels in the region).</summary>
        public static tk2dSpriteCollectionData CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
        {
            return tk2dSpriteCollectionData.Build(texture, size, new[] { "Unnamed" }, new[] { region }, new[] { anchor });
        }
    }
}

/// <summary>
/// A sprite: its collection, sprite id, colour, scale and sorting order (kept on its MeshRenderer, which it adds as tk2d requires one).
/// Bounds are the sprite's local bounds in its collection scaled by `scale`; changing the sprite resizes a BoxCollider on the same object to them.
/// </summary>
public abstract class tk2dBaseSprite : MonoBehaviour, IRendererBounds
{
    tk2dSpriteCollectionData collection;
    int _spriteId;
    Color _color = Color.white;
    Vector3 _scale = Vector3.one;

    public tk2dSpriteCollectionData Collection { get { return collection; } set { collection = value; } }
    public int spriteId { get { return _spriteId; } set { SetSprite(collection, value); } }
    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }
    public int SortingOrder { get { return Rend.sortingOrder; } set { Rend.sortingOrder = value; } }

    Renderer Rend { get { var r = GetComponent<Renderer>(); return r != null ? r : gameObject.AddComponent<MeshRenderer>(); } }
    void Awake() { if (GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>(); }

    /// <summary>The current sprite's definition; null while the sprite has no collection.</summary>
    public tk2dSpriteDefinition CurrentSprite
    {
        get { return ReferenceEquals(collection, null) || collection.spriteDefinitions.Length == 0 ? null : collection.spriteDefinitions[Mathf.Clamp(_spriteId, 0, collection.spriteDefinitions.Length - 1)]; }
    }
    public tk2dSpriteDefinition GetCurrentSpriteDef() { return CurrentSprite; }

    public void SetSprite(int newSpriteId) { SetSprite(collection, newSpriteId); }
    public bool SetSprite(string spriteName) { return SetSprite(collection, spriteName); }
    public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        int id = ReferenceEquals(newCollection, null) ? -1 : newCollection.GetSpriteIdByName(spriteName, -1);
        if (id == -1) { Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName); return false; }
        SetSprite(newCollection, id);
        return true;
    }
    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        if (ReferenceEquals(newCollection, null)) { Debug.LogError("SetSprite - the sprite " + name + " has no collection"); _spriteId = newSpriteId; return; }
        collection = newCollection;
        _spriteId = Mathf.Clamp(newSpriteId, 0, Math.Max(0, newCollection.spriteDefinitions.Length - 1));
        var box = GetComponent<BoxCollider>();
        if (box != null && CurrentSprite != null)
        {
            Bounds b = GetBounds();
            box.size = new Vector3(b.size.x, b.size.y, box.size.z);
            box.center = new Vector3(b.center.x, b.center.y, box.center.z);
        }
    }

    protected static Bounds Scaled(Bounds b, Vector3 s)
    {
        return new Bounds(Vector3.Scale(b.center, s), new Vector3(b.size.x * Mathf.Abs(s.x), b.size.y * Mathf.Abs(s.y), b.size.z * Mathf.Abs(s.z)));
    }
    public virtual Bounds GetBounds() { var d = CurrentSprite; return d == null ? new Bounds(Vector3.zero, Vector3.zero) : Scaled(d.GetBounds(), _scale); }
    public virtual Bounds GetUntrimmedBounds() { var d = CurrentSprite; return d == null ? new Bounds(Vector3.zero, Vector3.zero) : Scaled(d.GetUntrimmedBounds(), _scale); }

    /// <summary>World bounds (what Renderer.bounds answers): the local bounds under the transform.</summary>
    Bounds IRendererBounds.rendererBounds
    {
        get
        {
            Bounds b = GetBounds();
            Vector3 s = transform.lossyScale;
            return new Bounds(transform.TransformPoint(b.center), new Vector3(b.size.x * Mathf.Abs(s.x), b.size.y * Mathf.Abs(s.y), b.size.z * Mathf.Abs(s.z)));
        }
    }
}

public class tk2dSprite : tk2dBaseSprite { }

/// <summary>A sprite stretched to `dimensions` (pixels of its collection, centered); its borders change nothing here.</summary>
public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions = new Vector2(50f, 50f);

    public void SetBorder(float left, float bottom, float right, float top) { }
    internal static Bounds Sized(tk2dBaseSprite s, Vector2 dims)
    {
        var d = s.CurrentSprite;
        Vector2 texel = d == null ? Vector2.one : d.texelSize;
        return Scaled(new Bounds(Vector3.zero, new Vector3(dims.x * texel.x, dims.y * texel.y, 0f)), s.scale);
    }
    public override Bounds GetBounds() { return Sized(this, dimensions); }
    public override Bounds GetUntrimmedBounds() { return Sized(this, dimensions); }
}

/// <summary>A sprite repeated over `dimensions` (pixels of its collection, centered).</summary>
public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions = new Vector2(50f, 50f);
    public override Bounds GetBounds() { return tk2dSlicedSprite.Sized(this, dimensions); }
    public override Bounds GetUntrimmedBounds() { return tk2dSlicedSprite.Sized(this, dimensions); }
}
