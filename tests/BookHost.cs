// The book's screen (PrinvipalViewerScene) as the editor holds it, a hand-made book in persistentDataPath
// and GameState as AgeSelectorScript.Start and goNivel leave it.
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public abstract class BookHost : TestHost
{
    /// <summary>
    /// Scene fills these fields so the tests can drive the viewer and read its state directly.
    /// </summary>
    protected MainViewScript main;
    protected UpperBarScript bar;
    protected MentonomoScript metronome;
    protected CancipnPaginasPlaceholderScript btn;
    /// <summary>
    /// The paginator adds one dot under this object for each double page, so its childCount is the
    /// number of pairs.
    /// </summary>
    protected GameObject dots;

    /// <summary>A book of `pages` pages (uncompressed PDF, one /Type /Page object a page) and its ejercicios.json with these songs.</summary>
    protected void Book(int pages, string songs = "", int age = 1)
    {
        // The book folder is named from the age, so age 1 gives "1_ES_ES" and age 3 gives
        // "3_ES_ES".
        string dir = Path.Combine(dataPath, age + "_ES_ES");
        Directory.CreateDirectory(dir);
        // Object 1 is the catalog and object 2 the page tree, and page objects are numbered from
        // 3. For example, pages = 2 gives Kids [3 0 R 4 0 R ] and page objects 3 and 4.
        var pdf = new StringBuilder("%PDF-1.4\n1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n2 0 obj << /Type /Pages /Count " + pages + " /Kids [");
        for (int i = 0; i < pages; i++) pdf.Append(i + 3).Append(" 0 R ");
        pdf.Append("] >> endobj\n");
        for (int i = 0; i < pages; i++) pdf.Append(i + 3).Append(" 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >> endobj\n");
        File.WriteAllText(Path.Combine(dir, "lantatra.pdf"), pdf.Append("trailer << /Root 1 0 R >>\n%%EOF\n").ToString());
        // songs is a comma-joined list of Song entries placed inside "canciones". An empty string
        // gives a book with no activity buttons.
        File.WriteAllText(Path.Combine(dir, "ejercicios.json"), "{\"canciones\":{" + songs + "}}");
        var gs = GameState.Instance;
        // CurrentBPM -1 is the value the tests read as "metronome off". CurrentPageBookSelected 0
        // opens the book at its first pair; a test may change any of these between Book and Scene.
        gs.ActiveUserLanguaje = "ES_ES"; gs.CurrentBPM = -1; gs.FromPopUp = false;
        gs.ActiveUserAge = age; gs.ActiveUserUnit = 0; gs.CurrentPageBookSelected = 0;
    }

    /// <summary>An entry of ejercicios.json: type, page label (the first page is "2") and position "x,y".</summary>
    protected static string Song(string key, int tipo, int pagina, string pos, string more = "")
    {
        // Example: Song("a", 1, 2, "10,20") gives
        // "a":{"tipo":"1","posicion":{"pagina":"2","posicion":"10,20"}}. more is added after the
        // posicion object, inside the entry, as with ,"tamanyo":"40,30".
        return "\"" + key + "\":{\"tipo\":\"" + tipo + "\",\"posicion\":{\"pagina\":\"" + pagina + "\",\"posicion\":\"" + pos + "\"}" + more + "}";
    }

    /// <summary>
    /// Makes a bare GameObject under parent, for fields that only need an object to show, hide or
    /// scale.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>Builds the scene, then runs frames until the first pair of pages is shown.</summary>
    protected void Scene()
    {
        Player.Reset("PrinvipalViewerScene");
        main = Make<MainViewScript>("MainView");
        var m = main.gameObject;
        main.p1 = Make<Text>("p1", m);
        main.p2 = Make<Text>("p2", m);
        main.viewPort = Make<ScrollRect>("viewPort", m).gameObject;
        main.pageContainer = Child("pageContainer", main.viewPort);
        main.paginas = Child("paginas", main.pageContainer);
        main.page1 = Make<RawImage>("page1", main.paginas);
        main.page2 = Make<RawImage>("page2", main.paginas);
        main.nextGo = Child("next", m);
        main.prevGo = Child("prev", m);
        main.help = Make<IndexesScript>("help", m);

        // The song-button template is kept inactive under paginas. The buttons the tests count are
        // looked up under page1 and page2 instead.
        var b = Make<RectTransform>("btnCancion", main.paginas).gameObject;
        b.SetActive(false);
        main.prefabBtn = b;
        btn = b.AddComponent<CancipnPaginasPlaceholderScript>();
        btn.tipoActividad = Make<RawImage>("tipo", b);
        // Each activity type gets its own texture object, because the tests use Assert.Same to
        // tell which type a button shows. Only types 1 to 4, 7, 8 and 10 are given textures.
        btn.tip1 = new Texture2D(1, 1); btn.tip2 = new Texture2D(1, 1); btn.tip3 = new Texture2D(1, 1); btn.tip4 = new Texture2D(1, 1);
        btn.tip7 = new Texture2D(1, 1); btn.tip8 = new Texture2D(1, 1); btn.tip10 = new Texture2D(1, 1);

        main.paginator = Make<PaginatorInferiorScript>("paginator", m);
        dots = main.paginator.parentToAtach = Child("bolas", main.paginator.gameObject);
        // The dot is an inactive template that the paginator copies, one copy per pair, into dots.
        var dot = Make<ControBolaScript>("bola", main.paginator.gameObject);
        dot.parent = main;
        dot.gameObject.SetActive(false);
        main.paginator.prefabBtn = dot.gameObject;

        var index = Make<IndexViewScript>("index", m);
        index.scrollRect = Make<ScrollRect>("scroll", index.gameObject);
        index.contentPanel = Make<RectTransform>("content", index.scrollRect.gameObject);
        // The thumbnail template the index copies for each pair. Its RawImage colour is what the
        // tests read as the highlight.
        var thumb = Make<IndexPlaceholderScript>("thumb", index.contentPanel.gameObject);
        thumb.gameObject.AddComponent<RawImage>();
        thumb.page1 = Make<RawImage>("page1", thumb.gameObject);
        thumb.page2 = Make<RawImage>("page2", thumb.gameObject);
        thumb.texto = Make<Text>("texto", thumb.gameObject);
        thumb.parent = main;
        index.m_ThumbnailItemPrefab = thumb.gameObject;
        main.index = index.gameObject;
        // The index stays hidden until touchedIndex opens it.
        index.gameObject.SetActive(false);

        metronome = Make<MentonomoScript>("metronomo", m);
        var s = metronome.gameObject;
        // The metronome screen starts at scale zero. The tests read a scale of 1 as open, after
        // goMetronomo, and 0 as closed, after quit.
        s.transform.localScale = Vector3.zero;
        metronome.metronomoScreen = s;
        metronome.onBtn = Child("on", s);
        metronome.offBtn = Child("off", s);
        // onBtn starts inactive and offBtn active, which is the "off" state.
        metronome.onBtn.SetActive(false);
        metronome.luzActive = Child("luz", s);
        metronome.luzActive2 = Child("luz2", s);
        metronome.aguja = Child("aguja", s);
        metronome.dial = Make<Text>("dial", s);
        metronome.name = Make<Text>("name", s);
        metronome.activoTxt = Make<Text>("activo", s);
        metronome.inactivoTxt = Make<Text>("inactivo", s);
        metronome.metronomoTxt = Make<Text>("titulo", s);
        metronome.sound = s.AddComponent<AudioSource>();
        // The tick is 13230 samples at 44100 Hz, which is 0.3 s long. The metronome test relies on
        // that to find it silent between beats.
        metronome.sound.clip = AudioClip.Create("tick", 13230, 1, 44100, false);

        var barGo = new GameObject("upperBar");
        barGo.transform.SetParent(m.transform);
        // The bar's object is kept inactive while its fields are filled and only activated at the
        // end. Unity runs Awake and OnEnable of components on an inactive object only on
        // activation, so those methods see every field already set.
        barGo.SetActive(false);
        bar = barGo.AddComponent<UpperBarScript>();
        bar.parent = main;
        main.barraSuperior = bar;
        bar.metronomoScreen = s;
        bar.colorSuperior = Make<Image>("colorSuperior", barGo);
        bar.colorInferior = Make<Image>("colorInferior", barGo);
        bar.indexBtn = Make<RawImage>("indexBtn", barGo);
        bar.actividadesBtn = Make<RawImage>("actividadesBtn", barGo);
        bar.falutaBtn = Make<RawImage>("flautaBtn", barGo);
        bar.flautaPestanya = Make<Button>("flauta", barGo).gameObject;
        bar.flautaPestanya.AddComponent<Image>();
        // Fourteen tabs: the prologue, units 1 to 10, "AC", and two unlabelled ones. The tests use
        // minis[12] as the index button.
        string[] labels = { "P", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "AC", "", "" };
        bar.minis = labels.Select((l, i) => Make<Image>("mini" + i, barGo)).ToList();
        bar.textos = bar.minis.Select((img, i) => Make<Text>("texto", img.gameObject)).ToList();
        for (int i = 0; i < labels.Length; i++) { bar.minis[i].gameObject.AddComponent<Button>(); bar.textos[i].text = labels[i]; }
        // Drops the texts of the two unlabelled tabs, so textos holds only the twelve labelled
        // tabs while minis keeps all fourteen.
        bar.textos.RemoveRange(12, 2);
        bar.fadeController = Child("fade", barGo).AddComponent<PanelFade>();
        bar.fadeController.fadeImage = Make<Image>("image", bar.fadeController.gameObject);
        barGo.SetActive(true);

        var background = Make<BackgroundScrollVisoresScript>("background", m);
        background.gameObject.AddComponent<BoxCollider>();
        background.mainController = m;

        // Waits up to one second for the left label "2", the first page of the book. The wait's
        // result is not checked here.
        Player.RunUntil(() => main.p1.text == "2", 1f);
    }
}
