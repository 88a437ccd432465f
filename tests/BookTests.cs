/*
 * Exercises the book viewer that BookHost builds. Book writes a PDF of the given page count plus
 * ejercicios.json, and Scene wires the scene and waits for the first pair. Pages are shown two at
 * a time: page index i puts labels i+2 and i+3 on screen, so index 0 shows "2" and "3", and 24
 * pages make 12 pairs, 12 dots and 12 thumbnails. The tests call MainViewScript, UpperBarScript,
 * the index and MentonomoScript directly, or send Player pointer input, then check texts, colours,
 * scales, scenes and GameState.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BookTests : BookHost
{
    /// <summary>
    /// The index tints the thumbnail of the pair on screen with this colour; the other thumbnails
    /// have alpha 0.
    /// </summary>
    static readonly Color Highlight = new Color(0f, 122f / 255f, 47f / 255f, 1f);

    /// <summary>
    /// The index of the left page of the pair on screen; its label is this value plus 2.
    /// </summary>
    int Page { get { return GameState.Instance.CurrentPageBookSelected; } }

    /// <summary>
    /// Activity buttons are placed as children of the page image that shows their page, so each
    /// page can be counted separately.
    /// </summary>
    CancipnPaginasPlaceholderScript[] Buttons(RawImage page) { return page.GetComponentsInChildren<CancipnPaginasPlaceholderScript>(); }

    [Fact]
    public void TheBookOpensAtItsFirstPairAndTurnsTwoPagesAtATime()
    {
        Book(24);
        Scene();

        Assert.Equal("3", main.p2.text);
        Assert.Equal(990, main.page1.texture.width);
        Assert.Equal(1306, main.page2.texture.height);
        // 24 pages make 12 pairs, so 12 dots.
        Assert.Equal(12, dots.transform.childCount);
        Assert.True(main.nextGo.activeSelf);
        Assert.False(main.prevGo.activeSelf);
        Assert.False(bar.isDemo);

        main.nextPage();
        Assert.Equal(new[] { "4", "5" }, new[] { main.p1.text, main.p2.text });
        Assert.True(main.prevGo.activeSelf);

        // Dot 5 opens pair 5, which starts at index 10 and has label "12". The unit is expected to
        // become 2.
        dots.transform.GetChild(5).GetComponent<ControBolaScript>().pulsadaParPaginas();
        Assert.Equal("12", main.p1.text);
        Assert.Equal(2, GameState.Instance.ActiveUserUnit);

        // On 24 pages, index 22 (labels 24 and 25) is the last pair. nextPage stays there and
        // hides the next arrow, and previusPage goes to index 20, whose label is "22".
        main.goToPage(22);
        main.nextPage();
        Assert.Equal(22, Page);
        Assert.False(main.nextGo.activeSelf);
        main.previusPage();
        Assert.Equal("22", main.p1.text);
        // At index 0 previusPage does not go below 0.
        main.goToPage(0);
        main.previusPage();
        Assert.Equal(0, Page);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void AnOddPageCountEndsOnItsLastPageAloneInTheBookAndTheIndex()
    {
        Book(25);
        Scene();
        // With 25 pages, nextPage from index 22 reaches index 24, labelled "26". That page is
        // shown alone, with no texture on the right.
        main.goToPage(22);
        main.nextPage();
        Assert.Equal(("26", 24), (main.p1.text, Page));
        Assert.Null(main.page2.texture);   // no page 25 to draw
        Assert.False(main.nextGo.activeSelf);

        // minis[12] is the index button. 25 pages give 12 full pairs plus the lone last page, so
        // 13 thumbnails, the last one with no right-hand image.
        bar.touchedIndex(bar.minis[12].gameObject);
        Player.Run(2.5f);
        var thumbs = main.index.GetComponentsInChildren<IndexPlaceholderScript>();
        Assert.Equal(13, thumbs.Length);
        Assert.Equal(89, thumbs[12].page1.texture.width);
        Assert.Null(thumbs[12].page2.texture);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ABookUnder20PagesIsTheDemoAndKeepsUnits2To11Locked()
    {
        // A 10-page book is treated as the demo: 5 dots, the flute tab disabled, tab 1 still
        // usable, and tabs 2 to 11 disabled and drawn at half alpha.
        Book(10);
        Scene();

        Assert.True(bar.isDemo);
        Assert.Equal(5, dots.transform.childCount);
        Assert.False(bar.flautaPestanya.GetComponent<Button>().enabled);
        bar.touched(bar.minis[1].gameObject);
        Player.Frame();
        Assert.Equal(Color.white, bar.minis[1].color);
        Assert.All(Enumerable.Range(2, 10), i =>
        {
            Assert.False(bar.minis[i].GetComponent<Button>().enabled);
            Assert.Equal(0.5f, bar.minis[i].color.a);
            Assert.Equal(0.5f, bar.textos[i].color.a);
        });
        Assert.True(bar.minis[0].GetComponent<Button>().enabled);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ActivityButtonsPopInOnTheirPagesAndGoWhenThePageTurns()
    {
        // Songs a (tipo 1) and b (tipo 7) are on label 2, so both go on page1; c is on label 3, so
        // it goes on page2. d is on label 5, which is shown only after nextPage moves to index 2
        // (labels 4 and 5), and there it carries the tip3 texture on page2.
        Book(24, Song("a", 1, 2, "10,20") + "," + Song("b", 7, 2, "0,0", ",\"tamanyo\":\"40,30\"") + ","
            + Song("c", 2, 3, "5,5") + "," + Song("d", 3, 5, "1,1"));
        Scene();

        var first = Buttons(main.page1);
        Assert.Equal(2, first.Length);
        Assert.Single(Buttons(main.page2));
        Assert.Same(btn.tip1, first[0].tipoActividad.texture);
        // Position "10,20" on the left page is expected to land at local (547, 760). b's tamanyo
        // becomes its sizeDelta.
        Assert.Equal(new Vector3(547f, 760f, 0f), first[0].transform.localPosition);
        Assert.Equal(new Vector2(40f, 30f), first[1].GetComponent<RectTransform>().sizeDelta);
        // Buttons appear at scale 0 and grow to scale 1 within two seconds.
        Assert.Equal(0f, first[1].transform.localScale.x);
        Player.Run(2f);
        Assert.Equal(Vector3.one, first[1].transform.localScale);

        main.nextPage();
        // Turning the page destroys the old buttons; Unity's == null is true for a destroyed
        // object.
        Assert.True(first[0] == null);
        Assert.Empty(Buttons(main.page1));
        Assert.Same(btn.tip3, Buttons(main.page2).Single().tipoActividad.texture);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TheIndexShowsEveryDoublePageAndOpensTheOneTouched()
    {
        Book(24);
        Scene();
        main.nextPage();

        // After nextPage, pair 1 is on screen, so thumbs[1] is the one highlighted. Its caption is
        // expected to read "2-3".
        bar.touchedIndex(bar.minis[12].gameObject);
        Player.Run(2.5f);
        var thumbs = main.index.GetComponentsInChildren<IndexPlaceholderScript>();
        Assert.Equal(12, thumbs.Length);
        Assert.False(main.paginas.activeSelf);
        Assert.All(thumbs, t => Assert.Equal(89, t.page2.texture.width));
        Assert.Equal("2-3", thumbs[1].texto.text);
        Assert.Equal(Highlight, thumbs[1].GetComponent<RawImage>().color);
        Assert.Equal(0f, thumbs[0].GetComponent<RawImage>().color.a);

        // thumbs[5] opens pair 5, labelled "12". The index collapses to scale 0 and the pages come
        // back.
        thumbs[5].goToPage();
        Assert.Equal("12", main.p1.text);
        Assert.Equal(0f, main.index.transform.localScale.x);
        Assert.True(main.paginas.activeSelf);

        // Reopening the index moves the highlight to the pair now on screen.
        bar.touchedIndex(bar.minis[12].gameObject);
        Assert.Equal(1f, main.index.transform.localScale.x);
        Assert.Equal(Highlight, thumbs[5].GetComponent<RawImage>().color);
        Assert.Equal(0f, thumbs[1].GetComponent<RawImage>().color.a);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void UnitTabsOpenTheirUnitAndTheBarOpensTheOtherScreens()
    {
        // With 48 pages, tab 3 opens at label "14". The chosen tab turns white with black text,
        // and unchosen tabs such as tab 1 take the dark green colour. Tab 11 ("AC") goes to index
        // 44 and tab 0 back to label "2".
        Book(48);
        Scene();

        bar.touched(bar.minis[3].gameObject);
        Player.Frame();
        Assert.Equal("14", main.p1.text);
        Assert.Equal(Color.white, bar.minis[3].color);
        Assert.Equal(Color.black, bar.textos[3].color);
        Assert.Equal(new Color(0f, 73f / 255f, 28f / 255f, 1f), bar.minis[1].color);
        bar.touched(bar.minis[11].gameObject);
        Assert.Equal(44, Page);
        bar.touched(bar.minis[0].gameObject);
        Assert.Equal("2", main.p1.text);

        // goMetronomo only scales the metronome up. goInteractivas loads the interactive scene,
        // and goPentagrama makes the staff scene the current one.
        bar.goMetronomo();
        Player.Frame();
        Assert.Equal(1f, metronome.transform.localScale.x);
        bar.goInteractivas();
        Player.Frame();
        Assert.True(SceneManager.GetSceneByName("ActividadesInteractivasScene").isLoaded);
        bar.goPentagrama();
        Player.Frame();
        Assert.Equal("PentagramaScene", Player.Scene);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void GoBackFadesToTheLevelScreen()
    {
        Book(24);
        Scene();
        bar.goBack();
        Assert.True(Player.RunUntil(() => Player.Scene == "AgeSelectorScene", 1f));
        Assert.Empty(Player.Exceptions);
    }

    [Theory]
    [InlineData(2, false)]
    [InlineData(3, true)]
    public void TheFluteTabShowsOnlyAboveAge2(int age, bool shown)
    {
        // The flute tab is hidden for age 2 and shown for age 3.
        Book(24, "", age);
        Scene();
        Assert.Equal(shown, bar.flautaPestanya.activeSelf);
    }

    [Fact]
    public void ASwipeLongerThanItsMinimumTurnsThePage()
    {
        Book(24);
        Scene();

        // A 200 px drag to the left turns forward, to label "4". A 10 px drag does nothing, and a
        // 100 px drag to the right turns back. So the minimum lies somewhere between 10 and 100
        // px.
        Player.Press(new Vector3(700f, 400f, 0f));
        Player.Move(new Vector3(600f, 400f, 0f));
        Player.Move(new Vector3(500f, 400f, 0f));
        Player.Release(new Vector3(500f, 400f, 0f));
        Assert.Equal("4", main.p1.text);

        Player.Press(new Vector3(300f, 400f, 0f));
        Player.Move(new Vector3(310f, 400f, 0f));
        Player.Release(new Vector3(310f, 400f, 0f));
        Assert.Equal(2, Page);

        Player.Press(new Vector3(300f, 400f, 0f));
        Player.Move(new Vector3(400f, 400f, 0f));
        Player.Release(new Vector3(400f, 400f, 0f));
        Assert.Equal("2", main.p1.text);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TheMetronomeTicksOnEachBeatAtTheTempoSet()
    {
        Book(24);
        Scene();
        bar.goMetronomo();
        // The dial opens at 60 and toogleOn turns the metronome on at that tempo. At 60 BPM beats
        // fall a second apart, while the 0.3 s tick has already ended by 0.6 s and is playing
        // again by 1.1 s. The needle is at 336° (−24°) and then at 24° one beat later.
        Assert.Equal("60", metronome.dial.text);
        Assert.Equal("Metrónomo", metronome.metronomoTxt.text);
        Assert.Equal("Activo", metronome.activoTxt.text);

        metronome.toogleOn();
        Assert.True(metronome.onBtn.activeSelf);
        Assert.False(metronome.offBtn.activeSelf);
        Assert.Equal("Andante", metronome.name.text);
        Assert.Equal(60, GameState.Instance.CurrentBPM);
        Player.Frame();
        Assert.True(metronome.sound.isPlaying);
        Player.Run(0.6f);
        Assert.False(metronome.sound.isPlaying);
        Assert.Equal(0f, metronome.luzActive.transform.localScale.x);
        Assert.Equal(336f, metronome.aguja.transform.eulerAngles.z, 1);
        Player.Run(0.5f);
        Assert.True(metronome.sound.isPlaying);
        Player.Run(0.5f);
        Assert.Equal(24f, metronome.aguja.transform.eulerAngles.z, 1);

        // Each upDial adds 2, so three take 60 to 66 ("Andantino"), and downDial takes it back to
        // 64.
        metronome.upDial(); metronome.upDial(); metronome.upDial();
        Assert.Equal("66", metronome.dial.text);
        Assert.Equal("Andantino", metronome.name.text);
        metronome.downDial();
        Assert.Equal(64, GameState.Instance.CurrentBPM);

        // Turning the metronome off writes -1 back to CurrentBPM, and no tick plays after that.
        metronome.toogleOn();
        Assert.Equal(-1, GameState.Instance.CurrentBPM);
        Assert.True(metronome.offBtn.activeSelf);
        Player.Run(2f);
        Assert.False(metronome.sound.isPlaying);
        metronome.quit();
        Player.Frame();
        Assert.Equal(0f, metronome.transform.localScale.x);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TheMetronomeComesBackOnAtItsKeptTempoAndGoesNoLowerThan18()
    {
        Book(24);
        // A tempo kept in GameState before Scene switches the metronome on at that tempo. From 20,
        // two downDial calls give 18 and then 18 again.
        GameState.Instance.CurrentBPM = 20;
        Scene();

        Assert.True(metronome.onBtn.activeSelf);
        Assert.Equal("20", metronome.dial.text);
        metronome.downDial();
        metronome.downDial();
        Assert.Equal("18", metronome.dial.text);
        Assert.Equal(18, GameState.Instance.CurrentBPM);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TheStaffScreenShowsItsTitleAndGoesBackToTheBook()
    {
        Book(24);
        // The staff screen is built on its own here, not reached through the bar. atras must go
        // back to the book scene.
        Player.Reset("PentagramaScene");
        var staff = Make<PentagramaScript>("Pentagrama");
        staff.titulo = Make<Text>("titulo", staff.gameObject);
        Player.Frame();
        Assert.Equal("PENTAGRAMA", staff.titulo.text);
        staff.atras();
        Player.Frame();
        Assert.Equal("PrinvipalViewerScene", Player.Scene);
        Assert.Empty(Player.Exceptions);
    }
}
