/*
 * Opens each kind of book player through MusicHost.Open, which taps a page button built from an
 * ejercicios.json entry. The media are tiny PNGs, whose pixel width tells which image is shown,
 * and silent WAVs, all written into the book folder. Tests drive the players' tab, play, pause,
 * rewind and seek handlers and advance play time with Player.Run or Player.Frame. They then check
 * audio state, slider position, the background shown, and that closing destroys the player. The
 * last tests cover page buttons that open a file or a sheet scene, and the activities list with
 * its stars and progress reset.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MusicPlayersTests : MusicHost
{
    [Fact]
    public void OrchestraPlaysTheSelectedInstrumentsTogether()
    {
        // No piano.png is written. The tests expect a track whose image file is absent to be
        // titled with its pistas key instead of its nombres entry.
        Png("f0.png"); Png("f2.png", 2); Png("violin.png"); Wav("violin.wav", 4); Wav("piano.wav", 4);
        var orq = Open<OrquestaScript>("""{"tipo":"3","titulo":"Himno","subTitulo":"Coro","totes":"Todos","fondo":"f0.png","fondos":{"0":"f0.png","2":"f2.png"}, "pistas":{"violin.png":"violin.wav","piano.png":"piano.wav"},"nombres":{"violin.png":"Violín","piano.png":"Piano"}}""");
        Player.Run(1f);
        var tabs = orq.GetComponentsInChildren<PestanyaOrquestaScript>();   // "all", then one per track
        Assert.Equal(new[] { "Todos", "Violín", "piano.png" }, tabs.Select(t => t.tituloPestanya.text));
        // The background texture is named after its fondos key; at the start the key "0" image
        // shows.
        Assert.Equal(("Himno", "Coro", "0"), (orq.tituloCancion.text, orq.subTitulo.text, orq.fondoImagen.texture.name));
        Assert.False(orq.audioTool.activeSelf);

        // Tab 1 selects the violin track alone.
        tabs[1].loadThisSong();
        orq.tooglePlay();
        // After 2.5 s of a 4 s track, the slider reads 2.5 / 4 = 0.625, and the slideshow has
        // passed key "2".
        Player.Run(2.5f);
        Assert.True(tabs[1].audioSrc.isPlaying && orq.audioTool.activeSelf);
        Assert.Equal("btnPause", orq.batonPlay.sprite.name);
        Assert.False(tabs[2].audioSrc.isPlaying);
        Assert.Equal(Color.white, tabs[1].pestanyaImg.color);
        Assert.InRange(orq.slider.value, 0.6f, 0.65f);
        Assert.Equal("2", orq.fondoImagen.texture.name);

        orq.tooglePlay();
        Assert.Equal("btnPlay", orq.batonPlay.sprite.name);
        // A further second passes while paused, which must not move the position.
        Player.Run(1f);
        tabs[0].loadThisSong();   // all instruments
        orq.tooglePlay();
        Player.Frame();
        Assert.True(tabs[1].audioSrc.isPlaying && tabs[2].audioSrc.isPlaying);
        // The piano, not playing before, starts near 2.5 s: the paused position, so all tracks
        // play in step.
        Assert.InRange(tabs[2].audioSrc.time, 2.5f, 2.7f);

        // Rewind stops every track and puts both the slider and timeLine back at 0.
        orq.revButton();
        Assert.False(tabs[1].audioSrc.isPlaying || tabs[2].audioSrc.isPlaying);
        Assert.Equal((0f, 0f), (orq.slider.value, orq.timeLine));
        orq.closeActivityLineat();
        Player.Run(1f);
        // Unity's overloaded == reports a destroyed object as null, so this checks that closing
        // removed the player within a second.
        Assert.True(orq == null);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void PlayersWithNoSlideshowImagesStillLoadTheirTracks()
    {
        // Neither background images nor violin.png are written, and a second player is opened
        // while the first is still up.
        Png("f0.png"); Wav("violin.wav", 4); Wav("voz.wav", 2);
        var orq = Open<OrquestaScript>("""{"tipo":"3","titulo":"","subTitulo":"","totes":"Todos","fondo":"f0.png","fondos":{}, "pistas":{"violin.png":"violin.wav"},"nombres":{"violin.png":"Violín"}}""");
        var img = Open<ImagenPentagramaScript>("""{"tipo":"4","titulo":"","subTitulo":"","fondos":{},"pistas":{"Voz":"voz.wav"}}""");
        Player.Frame();
        var tabs = orq.GetComponentsInChildren<PestanyaOrquestaScript>();
        Assert.Equal(new[] { "Todos", "violin.png" }, tabs.Select(t => t.tituloPestanya.text));
        tabs[1].loadThisSong();
        orq.tooglePlay();
        Player.Run(1f);
        Assert.True(tabs[1].audioSrc.isPlaying);
        // A staff player with a single track loads it straight away: voz.wav is 2 s long.
        Assert.Equal(2f, img.audio.clip.length);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void VideoStaffPlayerPlaysTheTappedTabsVideo()
    {
        // Sixteen zero bytes stand in as video files; the test checks only which MovieTexture is
        // set and its play state.
        File.WriteAllBytes(Path.Combine(book, "lento.ogv"), new byte[16]);
        File.WriteAllBytes(Path.Combine(book, "rapido.ogv"), new byte[16]);
        Png("lento.png"); Png("rapido.png", 2);
        var vid = Open<VideoPentagramaScript>("""{"tipo":"2","titulo":"Canon","subTitulo":"Pachelbel","fondo":"lento.png", "pistas":{"Lento":"lento.ogv","Rápido":"rapido.ogv"},"fondos":{"Lento":"lento.png","Rápido":"rapido.png"}}""");
        Player.Frame();
        var tabs = vid.GetComponentsInChildren<PestanyaVideoPentagramaScript>();
        Assert.Equal(new[] { "Lento", "Rápido" }, tabs.Select(t => t.tituloPestanya.text));
        // The first tab starts selected, showing lento.png (width 1).
        Assert.Equal((Color.white, 1), (tabs[0].pestanyaImg.color, vid.placeholder.texture.width));

        tabs[1].loadThisSong();
        Player.Frame();
        // Selecting the second tab shows rapido.png (width 2) and dims the first tab.
        Assert.Equal((Color.white, 2), (tabs[1].pestanyaImg.color, vid.placeholder.texture.width));
        Assert.NotEqual(Color.white, tabs[0].pestanyaImg.color);
        Assert.True(vid.audioTool.activeSelf);
        // The video image stays hidden until playback starts.
        Assert.False(vid.imgVideo.gameObject.activeSelf);
        var movie = (MovieTexture)vid.imgVideo.texture;
        Assert.Equal("rapido", movie.name);

        vid.tooglePlay();
        Assert.True(movie.isPlaying && vid.imgVideo.gameObject.activeSelf);
        Assert.Equal("btnPause", vid.batonPlay.sprite.name);
        vid.tooglePlay();
        Assert.False(movie.isPlaying || vid.imgVideo.gameObject.activeSelf);
        Assert.Equal("btnPlay", vid.batonPlay.sprite.name);
        // Rewinding while playing stops the movie and hides the video image again.
        vid.tooglePlay();
        vid.revButton();
        Assert.False(movie.isPlaying || vid.imgVideo.gameObject.activeSelf);
        vid.closeActivityLineat();
        Player.Run(1f);
        Assert.True(vid == null);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void AudioStaffPlayerFollowsAndSeeksWithItsSlideshow()
    {
        Png("f0.png"); Png("f2.png", 2); Wav("voz.wav", 2); Wav("piano.wav", 4);
        var img = Open<ImagenPentagramaScript>("""{"tipo":"4","titulo":"Rondó","subTitulo":"Mozart","fondos":{"0":"f0.png","2":"f2.png"}, "pistas":{"Voz":"voz.wav","Piano":"piano.wav"}}""");
        Player.Frame();
        var tabs = img.GetComponentsInChildren<PestanyaImagenPentagramaScript>();
        Assert.Equal(new[] { "Voz", "Piano" }, tabs.Select(t => t.tituloPestanya.text));
        // The first track, Voz (2 s), is loaded as soon as the player opens.
        Assert.Equal(("Rondó", "0", 2f), (img.tituloCancion.text, img.fondoImagen.texture.name, img.audio.clip.length));

        tabs[1].loadThisSong();
        Player.Frame();
        Assert.Equal((4f, Color.white), (img.audio.clip.length, tabs[1].pestanyaImg.color));
        img.tooglePlay();
        Player.Run(2.5f);
        Assert.True(img.audio.isPlaying);
        Assert.Equal("btnPause", img.batonPlay.sprite.name);
        Assert.InRange(img.slider.value, 0.6f, 0.65f);
        Assert.Equal("2", img.fondoImagen.texture.name);

        // onDown holds the slider, so the 0.5 s of play that follows must not move it.
        img.onDown();
        img.slider.value = 0.25f;
        Player.Run(0.5f);
        Assert.Equal(0.25f, img.slider.value);
        // On release, the audio seeks to 0.25 × 4 s = 1 s, and the slideshow goes back to the key
        // "0" image.
        img.onUp();
        Player.Frame();
        Assert.InRange(img.audio.time, 1f, 1.1f);
        Assert.Equal("0", img.fondoImagen.texture.name);

        img.tooglePlay();
        Player.Run(1f);
        Assert.False(img.audio.isPlaying);
        Assert.Equal("btnPlay", img.batonPlay.sprite.name);
        // Pausing for a second leaves the position near 1 s.
        Assert.InRange(img.audio.time, 1f, 1.1f);
        img.revButton();
        Assert.Equal((0f, 0f), (img.audio.time, img.slider.value));
        img.closeActivityLineat();
        Player.Run(1f);
        Assert.True(img == null);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void StaffPlayersWithOneTrackLoadItAtOnceWithNoTab()
    {
        Png("f0.png"); Wav("voz.wav", 2); File.WriteAllBytes(Path.Combine(book, "v.ogv"), new byte[16]);
        var img = Open<ImagenPentagramaScript>("""{"tipo":"4","titulo":"","subTitulo":"","fondos":{"0":"f0.png"},"pistas":{"Voz":"voz.wav"}}""");
        var vid = Open<VideoPentagramaScript>("""{"tipo":"2","titulo":"","subTitulo":"","fondo":"","pistas":{"V":"v.ogv"},"fondos":{"V":"f0.png"}}""");
        Player.Frame();
        // With one track there are no tabs, yet the track is loaded and the audio tools are shown.
        Assert.Empty(img.GetComponentsInChildren<PestanyaImagenPentagramaScript>());
        Assert.Empty(vid.GetComponentsInChildren<PestanyaVideoPentagramaScript>());
        Assert.Equal(2f, img.audio.clip.length);
        Assert.IsType<MovieTexture>(vid.imgVideo.texture);
        Assert.True(img.audioTool.activeSelf && vid.audioTool.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void GalleryStepsThroughItsImagesAndStopsAtTheEnds()
    {
        // Widths 1, 2 and 3 identify the three gallery images.
        Png("1.png", 1); Png("2.png", 2); Png("3.png", 3);
        var gal = Open<ImagenesActivityScript>("""{"tipo":"5","titulo":"Instrumentos","subTitulo":"Cuerda","fondos":{"0":"1.png","1":"2.png","2":"3.png"}}""");
        Assert.Equal(("Instrumentos", "1 de 3", 1), (gal.tituloCancion.text, gal.indicador.text, gal.fondoImagen.texture.width));
        // At the first image the previous arrow is hidden.
        Assert.Equal((false, true), (gal.botonePre.activeSelf, gal.botonNext.activeSelf));

        // Two steps reach the last image, where the next arrow hides; one step back shows both
        // arrows again.
        gal.goNext();
        gal.goNext();
        Assert.Equal(("3 de 3", 3), (gal.indicador.text, gal.fondoImagen.texture.width));
        Assert.Equal((true, false), (gal.botonePre.activeSelf, gal.botonNext.activeSelf));
        gal.goPrev();
        Assert.Equal(("2 de 3", 2), (gal.indicador.text, gal.fondoImagen.texture.width));
        Assert.Equal((true, true), (gal.botonePre.activeSelf, gal.botonNext.activeSelf));

        gal.closeActivityLineat();
        Player.Run(1f);
        Assert.True(gal == null);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void GalleryWithOneImageShowsNoArrowsNorCounter()
    {
        Png("1.png", 1);
        // With a single image, the counter is empty and neither arrow shows.
        var gal = Open<ImagenesActivityScript>("""{"tipo":"8","titulo":"Partitura","subTitulo":"","fondos":{"0":"1.png"}}""");
        Assert.Equal(("", 1), (gal.indicador.text, gal.fondoImagen.texture.width));
        Assert.False(gal.botonePre.activeSelf || gal.botonNext.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void BookButtonsOpenTheirFileOrTheirSheet()
    {
        // A tipo 7 button opens the path in subTitulo as a file URL under streamingAssetsPath,
        // with the space escaped as %20. The returned Camera is not used.
        Open<Camera>("""{"tipo":"7","subTitulo":"/docs/Mi ficha.pdf"}""");
        Assert.Equal("file://" + Application.streamingAssetsPath + "/docs/Mi%20ficha.pdf", Application.lastOpenedURL);

        Sheet("Ahorcado");
        // A tipo 10 button loads the scene named by the sheet's Tipo, here Ahorcado, and stores
        // the notebook, sheet and folder in GameState.
        Open<Camera>("""{"tipo":"10","ficha":"C1F2"}""");
        Assert.True(Player.RunUntil(() => Player.Scene == "Ahorcado", 1f));
        var gs = GameState.Instance;
        Assert.Equal(("C1", "C1F2", dataPath + "/1_ES_ES/C1"), (gs.CurrentNotebookCode, gs.CurrentSheetCode, gs.CurrentNotebookFolder));
        Assert.Equal(("C1F2", "Ahorcado"), (gs.CurrenCard.FolderName, gs.CurrenCard.Type));
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ActivitiesListShowsStarsOpensASheetAndClearsProgress()
    {
        var db = new DBManager();
        for (var e = db.CreateDatabase(); e.MoveNext();) { }
        // Records 2 stars for sheet C1F2 of notebook C1.
        db.SaveRecordScore(new RecordScore { Workbook = "C1", Sheet = "C1F2", Stars = 2, Level = 1 });
        Sheet("Ahorcado");
        // Three entries; the list is expected to show two items, with C1F2 first.
        File.WriteAllText(Path.Combine(book, "ejercicios.json"), """{"canciones":{"a":{"tipo":"10","ficha":"C1F2"},"b":{"tipo":"3","ficha":""},"c":{"tipo":"10","ficha":"C1F3"}}}""");
        // The thumbnail path is absolute, so Path.Combine inside Png returns it unchanged and the
        // file lands under streamingAssetsPath.
        string thumb = Path.Combine(Application.streamingAssetsPath, "miniaturas/C1F2.png");
        Directory.CreateDirectory(Path.GetDirectoryName(thumb));
        Png(thumb, 2);
        // The viewer scene is the base scene, so the additive list scene can be unloaded back onto
        // it.
        Player.Reset("PrinvipalViewerScene");
        CancionesControllerScript list = null;
        // The list scene's objects are built by this handler whenever that scene loads, including
        // the reload below.
        Player.SceneLoaded += s => { if (s == "ActividadesInteractivasScene") list = ListScene(); };
        try
        {
            SceneManager.LoadScene("ActividadesInteractivasScene", LoadSceneMode.Additive);
            Player.Run(0.5f);
            var items = list.parentLayout.GetComponentsInChildren<CancipnPlaceholderScript>();
            Assert.Equal(("Actividades interactivas", "Borrar progreso", 2), (list.titleTxt.text, list.btnReiniciar.text, items.Length));
            Assert.Equal((true, true, false), (items[0].estrella1.activeSelf, items[0].estrella2.activeSelf, items[0].estrella3.activeSelf));
            Assert.Equal(2, items[0].mini.sprite.texture.width);
            Assert.False(items[1].estrella1.activeSelf);

            // Clearing progress hides the stars at once.
            list.borrarProgreso();
            Assert.False(items[0].estrella1.activeSelf || items[0].estrella2.activeSelf);
            list.goBack();
            Player.Frame();
            Assert.True(list == null && !SceneManager.GetSceneByName("ActividadesInteractivasScene").isLoaded);
            Assert.Equal("PrinvipalViewerScene", Player.Scene);

            // Reopening the list shows no stars, so the cleared progress stays cleared.
            SceneManager.LoadScene("ActividadesInteractivasScene", LoadSceneMode.Additive);
            Player.Run(0.5f);
            Assert.False(list.parentLayout.GetComponentInChildren<CancipnPlaceholderScript>().estrella1.activeSelf);
            // Tapping the item opens its sheet scene with FromPopUp set.
            list.parentLayout.GetComponentInChildren<CancipnPlaceholderScript>().clickSong();
            Assert.True(Player.RunUntil(() => Player.Scene == "Ahorcado", 1f));
            Assert.True(GameState.Instance.FromPopUp);
            Assert.Equal("C1F2", GameState.Instance.CurrenCard.FolderName);
            Assert.Empty(Player.Exceptions);
        }
        finally { File.Delete(thumb); }
    }

    /// <summary>What ActividadesInteractivasScene holds: the list, its layout, an item template and the closing element.</summary>
    static CancionesControllerScript ListScene()
    {
        // Builds the list scene, whose layout and last element start inactive.
        var list = Make<CancionesControllerScript>("ActividadesInteractivas");
        list.titleTxt = Make<Text>("title", list.gameObject);
        list.btnReiniciar = Make<Text>("reiniciar", list.gameObject);
        list.parentLayout = new GameObject("layout");
        list.parentLayout.transform.SetParent(list.transform);
        list.lastElement = new GameObject("last");
        list.lastElement.SetActive(false);
        var item = Make<CancipnPlaceholderScript>("item", list.gameObject);
        item.gameObject.AddComponent<Image>();
        item.mini = Make<Image>("mini", item.gameObject);
        item.estrella1 = new GameObject("e1"); item.estrella2 = new GameObject("e2"); item.estrella3 = new GameObject("e3");
        foreach (var star in new[] { item.estrella1, item.estrella2, item.estrella3 }) { star.transform.SetParent(item.transform); star.SetActive(false); }
        // The item is kept inactive and used only as the template the list copies from.
        item.gameObject.SetActive(false);
        list.m_ThumbnailItemPrefab = item.gameObject;
        return list;
    }
}
