// Workbook activities played to their end: memory, memory with objective, counting, vocabulary, text with the keyboard, "my pictures".
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test writes a sheet through ViewerHost, opens its viewer, plays it with Player taps and
/// timed runs, and checks faces, counters and the stored score.
/// </summary>
public class ActivitiesTests : ViewerHost
{
    /// <summary>
    /// The colours the activities give an answer box or gap: the tests expect Green after a right
    /// answer and Red after a wrong one.
    /// </summary>
    static readonly Color Green = new Color(127f / 255f, 232f / 255f, 88f / 255f, 1f), Red = new Color(252f / 255f, 96f / 255f, 96f / 255f, 1f);

    /// <summary>
    /// Reads the sprite definition name shown by the object's tk2dSprite; it throws if the object
    /// has no tk2dSprite or the sprite has no collection, because CurrentSprite is then null.
    /// </summary>
    static string Face(GameObject g) { return g.GetComponent<tk2dSprite>().CurrentSprite.name; }
    /// <summary>
    /// Sorts the names so a shuffled layout still compares equal, for example four face-down cards
    /// give "back,back,back,back".
    /// </summary>
    static string Faces(System.Collections.Generic.IEnumerable<GameObject> gs) { return string.Join(",", gs.Select(Face).OrderBy(n => n)); }
    /// <summary>
    /// Picks the cards of one image by their TouchableScript data, so a pair's two copies come back
    /// together.
    /// </summary>
    static GameObject[] Cards(ViewerController v, string image) { return v.currentPage.ListTouchablesPrefabs.Where(c => c.GetComponent<TouchableScript>().Touchable.ImageName == image).ToArray(); }

    /// <summary>
    /// Waits up to 3 s for ExitoScript, checks the stars DBManager stored for this sheet, then
    /// waits up to 6 s for the scene named "PrinvipalViewerScene" and requires that no exception
    /// was logged.
    /// </summary>
    void Ends(int stars, string sheet)
    {
        Assert.True(Player.RunUntil(() => Object.FindObjectOfType<ExitoScript>() != null, 3f));
        Assert.Equal(stars, new DBManager().getScore(Code, sheet).Stars);
        Assert.True(Player.RunUntil(() => Player.Scene == "PrinvipalViewerScene", 6f));
        Assert.Empty(Player.Exceptions);
    }

    /// <summary>
    /// A one-second mono 8-bit PCM WAV: RIFF size 136 = 4 ("WAVE") + 24 (fmt chunk) + 108 (data
    /// header and 100 bytes), at 100 samples per second, so block align 1 and byte rate 100.
    /// </summary>
    static byte[] Wav()
    {
        var m = new MemoryStream();
        var w = new BinaryWriter(m);
        w.Write("RIFF".ToCharArray()); w.Write(136); w.Write("WAVEfmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
        w.Write(100); w.Write(100); w.Write((short)1); w.Write((short)8); w.Write("data".ToCharArray()); w.Write(100); w.Write(new byte[100]);
        return m.ToArray();
    }

    [Fact]
    public void MemoryShowsThePairsThenTurnsThemAndEndsWhenAllPairsAreUp()
    {
        // Two touchable images become two pairs (four cards); the two statics are tapped later to
        // check they stay face-down.
        Sheet("C00001F01", "Memory", "{txtMemColumns:2,txtMemCouples:2,Pages:{1:{CellElements:[{imageName:'back.png'}],"
            + "TouchableElements:[{imageName:'cat.png'},{imageName:'dog.png'}],StaticElements:[{imageName:'sun.png'},{imageName:'moon.png'}]}}}");
        var v = Viewer<MemoryScript>();
        var counter = Counter(v);
        // Before the info box is tapped, every card is face-down and the game is not over.
        Player.Run(1.5f);
        var page = v.currentPage;
        Assert.Equal("back,back,back,back", Faces(page.ListTouchablesPrefabs));
        Assert.True(v.infoBoxPrefab.activeSelf);
        Assert.False(GameState.Instance.getGameOver());

        // Tapping the info box starts the round: the cards are shown face-up, then turned back,
        // and the counter reads 59.
        Player.Tap(v.infoBoxPrefab);
        Player.Run(1.5f);
        Assert.Equal("cat,cat,dog,dog", Faces(page.ListTouchablesPrefabs));
        Player.Run(2f);
        Assert.Equal("back,back,back,back", Faces(page.ListTouchablesPrefabs));
        Assert.Equal("59", counter.txtCounter.text);

        Player.Tap(page.ListStaticsPrefabs[0]);
        Player.Tap(page.ListStaticsPrefabs[1]);
        Player.Run(0.6f);
        Assert.Equal("back,back", Faces(page.ListStaticsPrefabs));

        GameObject[] cat = Cards(v, "cat.png"), dog = Cards(v, "dog.png");
        // A wrong pair stays face-up until the 1.1 s run, then counts one fail and turns back.
        Player.Tap(cat[0]);
        Player.Tap(dog[0]);
        Assert.Equal("cat,dog", Faces(new[] { cat[0], dog[0] }));
        Player.Run(1.1f);
        Assert.Equal(1, page.Fails);
        Assert.Equal("back,back", Faces(new[] { cat[0], dog[0] }));

        // A right pair raises the counter; the 4 to 5 range allows for the 0.6 s that passes
        // during the run.
        float left = counter.getCounter();
        Player.Tap(cat[0]);
        Player.Tap(cat[1]);
        Player.Run(0.6f);
        Assert.Equal(1, page.SuccessCounter);
        Assert.InRange(counter.getCounter() - left, 4f, 5f);
        // Tapping the second pair in reverse order must also match; with both pairs up the sheet
        // ends with 2 stars.
        Player.Tap(dog[1]);
        Player.Tap(dog[0]);
        Player.Run(0.6f);
        Assert.Equal("cat,cat,dog,dog", Faces(page.ListTouchablesPrefabs));
        Ends(2, "C00001F01");
    }

    [Fact]
    public void MemoryWithObjectiveShowsTheGoalCountsDownAndResetsOnAWrongCard()
    {
        // The objective lists the two cat cards by touchableId, so only c1 and c2 answer it and d1
        // is the wrong card.
        Sheet("C00001F02", "MemoryObjective", "{txtMemColumns:3,Pages:{1:{CellElements:[{imageName:'back.png'}],ObjectiveElements:[{imageName:'goal.png',touchableIds:['c1','c2']}],"
            + "TouchableElements:[{imageName:'cat.png',touchableId:'c1'},{imageName:'cat.png',touchableId:'c2'},{imageName:'dog.png',touchableId:'d1'}]}}}");
        var v = Viewer<MemoryObjectiveScript>();
        var counter = Counter(v);
        // The goal and the face-up cards are shown first; the counter stays at 60 until the info
        // box is tapped.
        Player.Run(1f);
        var page = v.currentPage;
        Assert.True(page.ListObjectivesPrefabs[0].activeInHierarchy);
        Assert.Equal("goal", Face(page.ListObjectivesPrefabs[0]));
        Assert.Equal("cat,cat,dog", Faces(page.ListTouchablesPrefabs));
        Player.Run(1.5f);
        Assert.Equal("back,back,back", Faces(page.ListTouchablesPrefabs));
        Assert.Equal("60", counter.txtCounter.text);

        Player.Tap(v.infoBoxPrefab);
        Player.Run(2f);
        Assert.Equal("57", counter.txtCounter.text);
        GameObject[] cat = Cards(v, "cat.png");
        // A right card counts at once, with no run in between.
        Player.Tap(cat[0]);
        Assert.Equal("cat", Face(cat[0]));
        Assert.Equal(1, page.SuccessCounter);
        // A wrong card resets SuccessCounter to 0 and turns every card back, so the goal has to be
        // restarted from its first card.
        Player.Tap(Cards(v, "dog.png")[0]);
        Player.Run(1.6f);
        Assert.Equal(1, page.Fails);
        Assert.Equal(0, page.SuccessCounter);
        Assert.Equal("back,back,back", Faces(page.ListTouchablesPrefabs));

        // Both cats in reverse order still meet the goal; the sheet ends with 3 stars despite the
        // fail.
        Player.Tap(cat[1]);
        Player.Tap(cat[0]);
        Ends(3, "C00001F02");
    }

    [Fact]
    public void CountingTakesDigitsIntoTheBoxesChecksEachPictureAndLetsADigitOut()
    {
        // Result 3 needs one box and result 12 needs two, one per digit, which is why three boxes
        // are expected.
        Sheet("C00001F03", "Count", "{Pages:{1:{StaticElements:[{imageName:'apples.png',result:3,resultPosition:'DERECHA',initialX:100,initialY:300},"
            + "{imageName:'pears.png',result:12,resultPosition:'DERECHA',initialX:100,initialY:100}]}}}");
        var v = Viewer<ContarScript>();
        Counter(v);
        // Sized 4 so a tile can be indexed by its digit 1 to 3; index 0 stays unused.
        var tiles = new GameObject[4];
        for (int n = 1; n <= 3; n++)
        {
            // Each digit tile gets a collider and a tk2dUIItem so Player can press it, and is
            // placed at x 600, y 100 to 300.
            var tile = Make<ArrastreContarNumeroScript>("numero" + n);
            tile.gameObject.AddComponent<BoxCollider>();
            tile.gameObject.AddComponent<tk2dUIItem>();
            tile.numero = n;
            tile.contarController = v;
            tile.transform.position = new Vector3(600, 100 * n, 0);
            tiles[n] = tile.gameObject;
        }
        Player.Run(1.5f);
        Player.Tap(v.infoBoxPrefab);
        Player.Run(1f);
        var boxes = v.listContenedores.Select(b => b.GetComponent<ResultadoPrefabScript>()).ToArray();
        Assert.Equal(3, boxes.Length);
        // One drag: press the tile, move onto the box and release at the box's position.
        System.Action<int, ResultadoPrefabScript> drop = (n, box) => { Player.Press(tiles[n]); Player.Move(box.gameObject); Player.Release(box.transform.position); };

        drop(3, boxes[0]);
        Assert.Equal("3", Face(boxes[0].numeroGmaeObject));
        Assert.Equal(Green, boxes[0].GetComponent<tk2dSprite>().color);
        Assert.True(v.audioSourceSuccess.isPlaying);

        // Pressing a filled box pulls its digit out as a PrefabNumeroArrastreContarScript;
        // releasing it away from every box leaves the box empty.
        drop(1, boxes[1]);
        Player.Press(boxes[1].transform.position);
        var moving = Object.FindObjectOfType<PrefabNumeroArrastreContarScript>();
        Assert.Equal("1", Face(moving.gameObject));
        Player.Move(new Vector3(800, 700, 0));
        Player.Release(new Vector3(800, 700, 0));
        Assert.False(boxes[1].numeroGmaeObject.activeSelf);
        drop(1, boxes[1]);
        // Dropping onto a box that already holds a digit must not end the game.
        drop(1, boxes[1]);   // a second digit on a filled box
        Player.Frame();
        Assert.False(GameState.Instance.getGameOver());

        // A 3 as the second digit of 12 makes boxes[2] red and counts a fail, while boxes[1] with
        // its 1 turns green.
        drop(3, boxes[2]);
        Assert.Equal(Green, boxes[1].GetComponent<tk2dSprite>().color);
        Assert.Equal(Red, boxes[2].GetComponent<tk2dSprite>().color);
        Assert.Equal(1, v.currentPage.Fails);
        // After the 1.1 s run the wrong digit is cleared, so boxes[2] can take the 2 that
        // completes 12 and ends the sheet with 1 star.
        Player.Run(1.1f);
        Assert.False(boxes[2].numeroGmaeObject.activeSelf);
        drop(2, boxes[2]);
        Assert.Equal(Green, boxes[2].GetComponent<tk2dSprite>().color);
        Ends(1, "C00001F03");
    }

    // The vocabulary sheet (cat, dog) and vocabulary.plist with the notebook's entry holding these words; the words shown, left to right.
    VocabularyPrefabScript[] Vocabulary(string words, out VocabularyScript v)
    {
        // Lesson 2 with sheet C00001F07; the folders from Code+"F06" to Code+"F10" are created
        // with two-digit numbers ("06" ... "10").
        Lesson = 2;
        Sheet("C00001F07", "Vocabulary", "{Pages:{1:{StaticElements:[{imageName:'cat.png',touchSound:{ES:'cat.wav'},initialX:100,initialY:200},{imageName:'dog.png',initialX:300,initialY:200}]}}}");
        for (int i = 6; i <= 10; i++) Directory.CreateDirectory(Path.Combine(Notebook, Code + "F" + i.ToString("00")));
        File.WriteAllBytes(Path.Combine(Notebook, "C00001F07", "cat.wav"), Wav());
        // The notebook C00002 comes first in the plist, so the words are only found if the entry
        // is chosen by ID and not by position.
        File.WriteAllText(Path.Combine(dataPath, "vocabulary.plist"), "<plist><dict><key>Cuadernos</key><array><dict><key>ID</key><string>C00002</string></dict><dict><key>ID</key><string>C00001</string>" + words + "</dict></array></dict></plist>");
        v = Viewer<VocabularyScript>();
        Counter(v);
        Player.Run(0.5f);
        // Sorted by initial X (cat at 100, dog at 300) so the results follow the sheet's
        // left-to-right order.
        return Object.FindObjectsOfType<VocabularyPrefabScript>().OrderBy(w => w.Static.PosInitialX).ToArray();
    }

    [Fact]
    public void VocabularyShowsEachWordWithItsPhoneticsAndTranslationAndPlaysItsSound()
    {
        // One dict per word, in word order; the second translation puts EN_GB before ES_ES, so the
        // text has to be chosen by key.
        string words = "<key>Fonetica</key><array><dict><key>ES_ES</key><string>/kat/</string></dict><dict><key>ES_ES</key><string>/dog/</string></dict></array>"
            + "<key>Traduccion</key><array><dict><key>ES_ES</key><string>gato</string></dict><dict><key>EN_GB</key><string>x</string><key>ES_ES</key><string>perro</string></dict></array>";
        var shown = Vocabulary(words, out VocabularyScript v);
        Assert.Equal("Notebook", v.txtTitulo.text);
        Assert.Equal(new[] { "cat", "dog" }, shown.Select(w => w.sprImagen.CurrentSprite.name));
        Assert.Equal(new[] { "/kat/", "/dog/" }, shown.Select(w => w.txtFonetica.text));
        Assert.Equal(new[] { "gato", "perro" }, shown.Select(w => w.txtTraduccion.text));
        // The words replace the sheet's statics; no StaticScript is left.
        Assert.Empty(Object.FindObjectsOfType<StaticScript>());

        // Tapping the cat word plays the sound from its touchSound entry, loaded as a clip named
        // "cat".
        Player.Tap(shown[0].gameObject);
        Player.Frame();
        Assert.True(shown[0].audioSourceStatic.isPlaying);
        Assert.Equal("cat", shown[0].audioSourceStatic.clip.name);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void VocabularyKeepsEachTextWithItsWordWhenSomeLackTheLanguageOrAreMissing()
    {
        // The first phonetic has no ES_ES entry and the translation array has one entry only; each
        // missing text must become "" without shifting the other word's text.
        string words = "<key>Fonetica</key><array><dict><key>EN_GB</key><string>/cat/</string></dict><dict><key>ES_ES</key><string>/dog/</string></dict></array>"
            + "<key>Traduccion</key><array><dict><key>ES_ES</key><string>gato</string></dict></array>";
        var shown = Vocabulary(words, out VocabularyScript v);
        Assert.Equal(new[] { "cat", "dog" }, shown.Select(w => w.sprImagen.CurrentSprite.name));
        Assert.Equal(new[] { "", "/dog/" }, shown.Select(w => w.txtFonetica.text));
        Assert.Equal(new[] { "gato", "" }, shown.Select(w => w.txtTraduccion.text));
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TextGapsAreTypedWithTheKeyboardAndCorrected()
    {
        Sheet("C00001F04", "Texto", "{Pages:{1:{TouchableElements:[{imageName:'gap.png',labelText:{ES_ES:'Café'},initialX:100,initialY:500},{imageName:'gap.png',labelText:{ES_ES:'sol'},initialX:100,initialY:400}]}}}");
        var v = Viewer<TextoScript>();
        // The correct button sends corregirPalabras to the viewer.
        Item(v.btnCorregir, v.gameObject, "corregirPalabras");
        var kb = v.keyboardController;
        // Four 8-by-8 key sprites with ids 0 to 3 in line order; null size gives one pixel per
        // unit and a null texture makes the uv divisor 1.
        var keys = tk2dSpriteCollectionData.CreateFromTexturePacker(null, "tecla 0 0 8 8\ntecla_act 0 0 8 8\ntecla_shift 0 0 8 8\ntecla_shift_act 0 0 8 8", null);
        kb.layer = new GameObject("layer");
        // The shift, accent and dieresis buttons are set through reflection on the fields
        // shiftBtn, acentoBtn and dieresisBtn, each showing sprite 0 ("tecla").
        foreach (string b in new[] { "shift", "acento", "dieresis" })
        {
            var s = Make<tk2dSprite>(b, kb.layer);
            s.SetSprite(keys, 0);
            typeof(KeyboardScript).GetField(b + "Btn").SetValue(kb, s.gameObject);
        }
        Item(kb.shiftBtn, kb.gameObject, "blockMayusc");
        kb.audioSourceKeyboard = Audio("audioKeyboard", kb.gameObject);
        // Space-separated tokens: "^" taps shift, "_" makes a key with an empty letter, any other
        // token makes a key sending keyPressed; 0.1 s passes after each tap.
        System.Action<string> type = letters =>
        {
            foreach (string l in letters.Split(' '))
            {
                var key = l == "^" ? null : Make<Keyboard_Key_Script>("key", kb.layer);
                if (key != null) { key.letter = l == "_" ? "" : l; Item(key.gameObject, kb.gameObject, "keyPressed"); }
                Player.Tap(key == null ? kb.shiftBtn : key.gameObject);
                Player.Run(0.1f);
            }
        };
        Player.Run(1f);
        Player.Tap(v.infoBoxPrefab);
        Player.Run(1f);
        var gaps = v.currentPage.ListTouchablesPrefabs.Select(g => g.GetComponent<TouchableScript>()).ToArray();
        Assert.Equal("____", gaps[0].txtLabel.text);

        // Tapping a gap slides the keyboard layer up to y 877, checked to one decimal place.
        Player.Tap(gaps[0].gameObject);
        Player.Run(0.3f);
        Assert.True(kb.showing);
        Assert.Equal(877f, kb.layer.transform.position.y, 1);
        type("^ c");
        Assert.Equal("tecla_shift_act", Face(kb.shiftBtn));
        // The assert needs "C", "a", "x", an empty key, "f", "´" and "e" to give "Café", so the
        // empty key must remove the x and the accent must mark the following e.
        type("^ a x _ f ´ e");
        Assert.Equal("Café", gaps[0].txtLabel.text);
        // ENTER hides the keyboard and puts the layer back at y 0.
        type("ENTER");
        Player.Run(0.3f);
        Assert.False(kb.showing);
        Assert.Equal(0f, kb.layer.transform.position.y, 1);

        Player.Tap(gaps[1].gameObject);
        Player.Run(0.3f);
        type("s u l");
        Assert.Equal("sul", gaps[1].txtLabel.text);
        // Correcting turns "Café" green and "sul" red, counts one fail and ends the sheet with 1
        // star.
        Player.Tap(v.btnCorregir);
        Assert.Equal(Green, gaps[0].GetComponent<tk2dSprite>().color);
        Assert.Equal(Red, gaps[1].GetComponent<tk2dSprite>().color);
        Assert.Equal(1, v.currentPage.Fails);
        Ends(1, "C00001F04");
    }

    [Fact]
    public void MyPicturesShowsTheSheetAndDrawsThePickedPhotoInItsSlot()
    {
        // Unit 9 and lesson 9 choose the sheet folder C00009F09, which is deleted in the finally
        // block.
        GameState.Instance.ActiveUserUnit = 9;
        GameState.Instance.ActiveUserLesson = 9;
        string dir = Path.Combine(Application.streamingAssetsPath, "Resources", "FichasEspeciales", "C00009F09");
        Directory.CreateDirectory(dir);
        try
        {
            File.WriteAllBytes(Path.Combine(dir, "fondo.png"), Png(8, 6));
            // One image slot "a" at 100,200 sized 100 by 100 and one text field "t" at 300,200
            // sized 120 by 30.
            File.WriteAllText(Path.Combine(dir, "info.plist"), "<plist><dict><key>prefabsImagen</key><dict><key>a</key><dict><key>posicion</key><string>100,200</string><key>tamnyo</key><string>100,100</string></dict></dict>"
                + "<key>prefabsTexto</key><dict><key>t</key><dict><key>posicion</key><string>300,200</string><key>tamnyo</key><string>120,30</string></dict></dict></dict></plist>");
            var sheet = Make<MIsImagenesActivityScript>("MisImagenes");
            sheet.fondo = Make<tk2dSprite>("fondo");
            sheet.info = Make<InfoBoxScript>("InfoBox");
            new GameObject("Box").transform.SetParent(sheet.info.transform);
            sheet.info.audioSourceInfoBox = Make<AudioSource>("a1", sheet.info.gameObject);
            sheet.info.audioInstruccionesFicha = Make<AudioSource>("a2", sheet.info.gameObject);
            // The slot and text objects are inactive templates; the asserts below find exactly one
            // active copy of each, placed and sized from the plist.
            var slot = Make<InsertImageScript>("anyadir");
            slot.imagen = Make<tk2dSprite>("imagen", slot.gameObject);
            slot.imagen.gameObject.SetActive(false);
            Item(slot.gameObject, slot.gameObject, "openImageDialog");
            slot.gameObject.SetActive(false);
            sheet.anyadirPrefab = slot.gameObject;
            var text = Make<tk2dUITextInput>("texto");
            text.gameObject.AddComponent<BoxCollider>();
            text.selectedStateGO = Make<tk2dSlicedSprite>("selected", text.gameObject).gameObject;
            text.unSelectedStateGO = Make<tk2dSlicedSprite>("unselected", text.gameObject).gameObject;
            text.gameObject.SetActive(false);
            sheet.textoPrefab = text.gameObject;
            var back = new GameObject("btnAtras");
            Item(back, sheet.gameObject, "atrasFicha");
            File.WriteAllBytes(Path.Combine(dataPath, "photo.png"), Png(40, 20));
            Player.Run(0.5f);

            Assert.True(sheet.info.gameObject.activeSelf);
            Assert.Equal(8, sheet.fondo.CurrentSprite.material.mainTexture.width);
            var slots = Object.FindObjectsOfType<InsertImageScript>();
            Assert.Equal(new Vector3(100, 200, 0), slots.Single().transform.position);
            var field = Object.FindObjectsOfType<tk2dUITextInput>().Single();
            Assert.Equal(new Vector2(120, 30), field.selectedStateGO.GetComponent<tk2dSlicedSprite>().dimensions);

            // With no picked image set, tapping the slot leaves its image hidden.
            Player.Tap(slots[0].gameObject);
            Player.Run(0.2f);
            Assert.False(slots[0].imagen.gameObject.activeSelf);
            // The picked photo is 40 by 20 px; scale 2.5 equals the slot's 100 px over the 40 px
            // width, the smaller of 2.5 and 100/20 = 5, so the photo fits within the slot.
            System.Environment.SetEnvironmentVariable("UNITY_PICKED_IMAGE", Path.Combine(dataPath, "photo.png"));
            Player.Tap(slots[0].gameObject);
            Player.Run(0.2f);
            Assert.True(slots[0].imagen.gameObject.activeSelf);
            Assert.Equal(40, slots[0].imagen.CurrentSprite.material.mainTexture.width);
            Assert.Equal(new Vector3(2.5f, 2.5f, 1), slots[0].imagen.scale);

            // The back button sends atrasFicha, and the scene changes at once, with no run in
            // between.
            Player.Tap(back);
            Assert.Equal("VisorFichasScene", Player.Scene);
            Assert.Empty(Player.Exceptions);
        }
        finally { Directory.Delete(dir, true); }
    }
}
