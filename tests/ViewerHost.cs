// ViewerHost: base class for workbook tests (notebooks, card grid, sheet viewers).
//
//   Sheet("C00001F01", "Seleccion", "{Pages:{1:{TouchableElements:[{imageName:'a.png',touchableId:'t1'}]}}}");
//   var v = Viewer<SeleccionObjetivosScript>();   // the viewer scene, GameState as a tap on the sheet's card leaves it
//   Player.Frame();                               // Start: the viewer reads the sheet; then tap, run, assert
//
// Sheet(folder, type, description): writes the notebook C00001 (its plist, cover.png, the card grid's atlas) and the
// sheet folder <persistent>/3_ES_ES/C00001/<folder>/: <folder>.plist made from the description (JSON; ' for ", bare
// keys allowed), thumb.png (the card's image) and the atlas (atlas[@2x].png + .bytes, "name x y w h" a line) with a
// 20x20 sprite for "thumb" and every "*.png" the description names. The lesson's other sheet folders are made empty.
// Cabecera gets Tipo=type, Titulo {ES_ES:'Title'}, Enunciado {ES:'Statement'}, narration {ES_ES:''} and Miniatura
// 'thumb.png' unless given; each page gets numPage = its key; an empty General page is added when missing.
// User(): GameState as the earlier screens leave it (age 3, ES_ES, unit 1, lesson 1 -> sheets C00001F01..F05, stars
// saved and shown, tk2d platform "2x" as the loading screen sets it) and the database made.
// Open(folder): User() and what CardItemController.clickCard sets (notebook code and folder, the card as read).
// Viewer<T>(name): Open(the last sheet written) and the viewer scene: MainCamera, ContainerPages, the viewer's
// GameObject (name it "LibreController"/"SeleccionArrastreController" where elements look for it) with the fields
// ViewerController reads (controller, fade, info box, page dots, audio sources with 1 s clips, toolbar), and each null
// public GameObject/Component field of the concrete viewer filled with a child of that name ("spr..." GameObjects get
// a tk2dSprite). Back is the back button. Counter(v) adds the counter, which only some scenes hold: timed viewers
// count down on it, others hide it at Start (counterPrefab.SetActive(false)); one left at 0 ends the game at once.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class ViewerHost : TestHost
{
    protected const string Code = "C00001";
    protected string Notebook { get { return Path.Combine(dataPath, "3_ES_ES", Code); } }
    protected string LastSheet;
    protected GameObject Back;
    protected int Lesson = 1;

    protected string Sheet(string folder, string type, string description)
    {
        // Single quotes become double quotes and bare keys get quoted: {a:1,b:'x'} becomes
        // {"a":1,"b":"x"}. An apostrophe inside a value turns into a quote as well.
        var sheet = JsonNode.Parse(Regex.Replace(description.Replace('\'', '"'), @"([{,]\s*)(\w+)\s*:", "$1\"$2\":")).AsObject();
        var head = sheet["Cabecera"] as JsonObject ?? new JsonObject();
        // A JsonNode can have only one parent, so head is detached here before it is set back.
        sheet.Remove("Cabecera");
        var defaults = new JsonObject { ["Tipo"] = type, ["Titulo"] = new JsonObject { ["ES_ES"] = "Title" }, ["Enunciado"] = new JsonObject { ["ES"] = "Statement" }, ["narration"] = new JsonObject { ["ES_ES"] = "" }, ["Miniatura"] = "thumb.png" };
        // Cloned because each default value already belongs to defaults.
        foreach (var kv in defaults) if (!head.ContainsKey(kv.Key)) head[kv.Key] = kv.Value.DeepClone();
        sheet["Cabecera"] = head;
        var pages = sheet["Pages"] as JsonObject ?? new JsonObject();
        sheet.Remove("Pages");
        if (!pages.ContainsKey("General")) pages["General"] = new JsonObject();
        // numPage is the key as a string, e.g. "1" or "General".
        foreach (var page in pages) if (!page.Value.AsObject().ContainsKey("numPage")) page.Value["numPage"] = page.Key;
        sheet["Pages"] = pages;
        // User's lesson 1 expects folders F01..F05, so all five exist. Only the named folder gets
        // content.
        for (int i = 1; i <= 5; i++) Directory.CreateDirectory(Path.Combine(Notebook, Code + "F0" + i));
        string dir = Path.Combine(Notebook, folder);
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, folder + ".plist"), Plist(sheet));
        File.WriteAllBytes(Path.Combine(dir, "thumb.png"), Png(5, 3));
        var names = new List<string> { "thumb" };
        // Every quoted *.png name in the description, once each, after "thumb": 'cat.png' adds
        // "cat".
        foreach (Match m in Regex.Matches(description, @"['""]([^'""]+)\.png['""]")) if (!names.Contains(m.Groups[1].Value)) names.Add(m.Groups[1].Value);
        Atlas(dir, names);
        // Only the first Sheet call of a test writes the notebook files.
        if (!File.Exists(Path.Combine(Notebook, Code + ".plist")))
        {
            File.WriteAllText(Path.Combine(Notebook, Code + ".plist"), Plist(JsonNode.Parse("{\"Titulo\":{\"ES_ES\":\"Notebook\"},\"Miniatura\":\"cover.png\"}")));
            File.WriteAllBytes(Path.Combine(Notebook, "cover.png"), Png(6, 4));
            Atlas(Notebook, new List<string> { "thumb" });
        }
        return LastSheet = folder;
    }

    protected void User()
    {
        GameState gs = GameState.Instance;
        gs.ActiveUserAge = 3; gs.ActiveUserLanguaje = "ES_ES"; gs.ActiveUserUnit = 1; gs.ActiveUserLesson = Lesson;
        gs.SaveStars = true; gs.ShowStars = true;
        tk2dSystem.CurrentPlatform = "2x";
        var db = new DBManager().CreateDatabase();
        // CreateDatabase returns an enumerator. Draining it runs every step before the test goes
        // on.
        while (db.MoveNext()) { }
    }

    protected Card Open(string folder)
    {
        User();
        Notebook notebook = NotebooksController.getNotebookByID(Code);
        GameState.Instance.CurrentNotebookCode = notebook.NotebookID;
        GameState.Instance.CurrentNotebookFolder = notebook.FolderLocation;
        // First throws when the folder is not among the notebook's cards.
        return GameState.Instance.CurrenCard = UtilitiesViewers.getCardsForWorkBook(notebook).First(c => c.FolderName == folder);
    }

    protected T Viewer<T>(string name = "Viewer") where T : ViewerController
    {
        Open(LastSheet);
        var cam = Make<Camera>("MainCamera");
        // Camera.main looks cameras up by this tag.
        cam.tag = "MainCamera";
        new GameObject("ContainerPages");
        T v = Make<T>(name);
        GameObject go = v.gameObject;
        v.controller = go;
        var fade = Make<BoxCollider>("Fade").gameObject;
        fade.AddComponent<tk2dCameraAnchor>();
        v.fadeController = fade.AddComponent<FadeScript>();
        v.fadeController.fadeSprite = fade.AddComponent<tk2dTiledSprite>();
        var info = Make<InfoBoxScript>("InfoBox");
        new GameObject("Box").transform.SetParent(info.transform);
        info.txtTitle = Make<tk2dTextMesh>("txtTitle", info.gameObject);
        info.txtDescription = Make<tk2dTextMesh>("txtDescription", info.gameObject);
        info.sprLayerBackground = Make<tk2dTiledSprite>("sprLayerBackground", info.gameObject);
        info.audioSourceInfoBox = Make<AudioSource>("audioInfoBox", info.gameObject);
        info.audioInstruccionesFicha = Make<AudioSource>("audioInstrucciones", info.gameObject);
        Item(info.gameObject, go, "clickInfoBox");
        info.gameObject.SetActive(false);
        v.infoBoxPrefab = info.gameObject;
        var dots = Make<PagesIndicatorScript>("PagesIndicator");
        dots.container = Make<tk2dCameraAnchor>("container", dots.gameObject).gameObject;
        var dot = Make<tk2dSprite>("PageIndicator1", dots.container);
        // Ten 8x8 frames, dot0..dot9, in one collection. The dot starts on frame 8.
        dot.SetSprite(tk2dSpriteCollectionData.CreateFromTexturePacker(null, string.Join("\n", Enumerable.Range(0, 10).Select(i => "dot" + i + " 0 0 8 8")), null), 8);
        dots.listIndicators.Add(dot.gameObject);
        v.pagesIndicator = dots.gameObject;
        v.audioSourceSuccess = Audio("audioSuccess", go);
        v.audioSourceFail = Audio("audioFail", go);
        v.audioSourceBounce = Audio("audioBounce", go);
        v.audioSourceMulti = Audio("audioMulti", go);
        v.toolbar = Make<tk2dTiledSprite>("toolbar").gameObject;
        v.toolbarText = Make<tk2dTextMesh>("toolbarText", v.toolbar);
        Back = Make<ButtonScript>("btnBack").gameObject;
        Item(Back, go, "clickBackButton");
        // Walks from T up to ViewerController, not including it, so fields declared on
        // ViewerController itself are never filled here. DeclaredOnly visits each field once, at
        // the type that declares it.
        for (System.Type t = typeof(T); t != typeof(ViewerController); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Fields already set above keep their values.
                if (f.GetValue(v) != null) continue;
                if (f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
                var child = new GameObject(f.Name);
                child.transform.SetParent(go.transform);
                // A GameObject field gets a bare child, plus a tk2dSprite when its name starts
                // with "spr". A Component field gets a child holding a component of the field's
                // type.
                if (f.FieldType == typeof(GameObject)) { if (f.Name.StartsWith("spr")) child.AddComponent<tk2dSprite>(); f.SetValue(v, child); }
                else f.SetValue(v, child.AddComponent(f.FieldType));
            }
        return v;
    }

    protected static CounterScript Counter(ViewerController v)
    {
        var c = Make<CounterScript>("Counter");
        c.txtCounter = Make<tk2dTextMesh>("txtCounter", c.gameObject);
        v.counterPrefab = c.gameObject;
        return c;
    }

    protected static tk2dUIItem Item(GameObject on, GameObject target, string click)
    {
        if (on.GetComponent<BoxCollider>() == null) on.AddComponent<BoxCollider>();   // tk2d reaches an item through its collider
        var item = on.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = click;
        return item;
    }

    protected static AudioSource Audio(string name, GameObject parent)
    {
        var a = Make<AudioSource>(name, parent);
        // 44100 samples at 44100 Hz make one second, so isPlaying stays true for a second after a
        // sound starts.
        a.clip = AudioClip.Create(name, 44100, 1, 44100, false);
        return a;
    }

    static void Atlas(string dir, List<string> names)
    {
        foreach (string atlas in new[] { "atlas", "atlas@2x" })
        {
            // One 20x20 cell per name, left to right. Names [thumb, cat] give a 40x20 image and
            // the lines "thumb 0 0 20 20" and "cat 20 0 20 20". Both scales get the same files.
            File.WriteAllBytes(Path.Combine(dir, atlas + ".png"), Png(20 * names.Count, 20));
            File.WriteAllText(Path.Combine(dir, atlas + ".bytes"), string.Concat(names.Select((n, i) => n + " " + 20 * i + " 0 20 20\n")));
        }
    }

    static string Plist(JsonNode node)
    {
        var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\">");
        Write(sb, node);
        return sb.Append("</plist>").ToString();
    }

    static void Write(StringBuilder sb, JsonNode n)
    {
        if (n is JsonObject o)
        {
            sb.Append("<dict>");
            foreach (var kv in o) { sb.Append("<key>").Append(Esc(kv.Key)).Append("</key>"); Write(sb, kv.Value); }
            sb.Append("</dict>");
        }
        else if (n is JsonArray a) { sb.Append("<array>"); foreach (var i in a) Write(sb, i); sb.Append("</array>"); }
        else
        {
            switch (n.GetValueKind())
            {
                case System.Text.Json.JsonValueKind.String: sb.Append("<string>").Append(Esc(n.GetValue<string>())).Append("</string>"); break;
                case System.Text.Json.JsonValueKind.True: sb.Append("<true/>"); break;
                case System.Text.Json.JsonValueKind.False: sb.Append("<false/>"); break;
                // Numbers that parse as int become <integer>, others <real>: 100 gives
                // <integer>100</integer>, 1.5 gives <real>1.5</real>.
                default: string raw = n.ToJsonString(); sb.Append(int.TryParse(raw, out int i) ? "<integer>" + i + "</integer>" : "<real>" + raw + "</real>"); break;
            }
        }
    }

    static string Esc(string s) { return System.Security.SecurityElement.Escape(s); }

    /// <summary>An opaque white RGBA PNG of the given size.</summary>
    protected static byte[] Png(int w, int h)
    {
        // Each row is a filter byte of 0, then w*4 bytes of 255. w=5 gives 21 bytes a row.
        var raw = new byte[(w * 4 + 1) * h];
        for (int i = 0; i < raw.Length; i++) raw[i] = (byte)(i % (w * 4 + 1) == 0 ? 0 : 255);
        var z = new MemoryStream();
        // leaveOpen keeps z usable after the zlib stream is disposed, which flushes the compressed
        // data into it.
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        // Width and height big-endian, then bit depth 8, colour type 6 (RGBA), and compression,
        // filter and interlace all 0.
        Chunk(png, "IHDR", BE(w).Concat(BE(h)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static byte[] BE(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

    static void Chunk(Stream s, string type, byte[] data)
    {
        byte[] td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        uint crc = 0xFFFFFFFF;
        // CRC-32 with the reflected polynomial 0xEDB88320 over type and data, as PNG requires. The
        // register starts at all ones and is complemented at the end.
        foreach (byte b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1)); }
        // The length field counts the data only, not the type.
        s.Write(BE(data.Length)); s.Write(td); s.Write(BE((int)~crc));
    }
}
