/*
 * Drives the selection viewer through a two-page sheet, checking the info box, page dots, fails,
 * the next-page button, the stored stars, the back button, the countdown counter and per-page
 * memory cells. Each test writes its sheet with Sheet, builds the scene with Viewer, and then
 * advances it with Player taps and timed runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SheetViewerTests : ViewerHost
{
    /// <summary>
    /// Page 1 has objective t1 and distractor t2, and page 2 has objective t3 and distractor t4.
    /// The header adds narration "intro.mp3", while Sheet fills in the title and statement.
    /// </summary>
    const string TwoPages = "{Cabecera:{narration:{ES_ES:'intro.mp3'}},Pages:{"
        + "1:{ObjectiveElements:[{imageName:'goal1.png',touchableIds:['t1']}],TouchableElements:[{imageName:'cat.png',touchableId:'t1',initialX:100,initialY:50},{imageName:'dog.png',touchableId:'t2',initialX:200,initialY:50}]},"
        + "2:{ObjectiveElements:[{imageName:'goal2.png',touchableIds:['t3']}],TouchableElements:[{imageName:'sun.png',touchableId:'t3'},{imageName:'moon.png',touchableId:'t4'}]}}}";

    /// <summary>
    /// Finds a page's touchable by its id. First throws when no touchable has that id.
    /// </summary>
    static GameObject Touchable(ViewerController v, int page, string id)
    {
        return v.getListAvalaiblePages()[page].ListTouchablesPrefabs.First(t => t.GetComponent<TouchableScript>().Touchable.Id == id);
    }

    [Fact]
    public void ASheetRunsPageByPageToTheSuccessSplashAndSavesItsStars()
    {
        Sheet("C00001F01", "Seleccion", TwoPages);
        var v = Viewer<SeleccionObjetivosScript>();
        // The info box appears within this first second.
        Player.Run(1f);

        var info = v.infoBoxPrefab.GetComponent<InfoBoxScript>();
        Assert.True(v.infoBoxPrefab.activeSelf);
        // The "Title" that Sheet writes into the header is expected upper-cased.
        Assert.Equal("TITLE", info.txtTitle.text);
        Assert.Equal("Statement", info.txtDescription.text);
        Assert.Equal("intro", info.audioInstruccionesFicha.clip.name);
        Assert.True(GameState.Instance.getGamePaused());
        var pages = v.getListAvalaiblePages();
        Assert.Equal(2, pages.Count);
        Assert.True(pages[0].PageContainer.activeSelf);
        Assert.False(pages[1].PageContainer.activeSelf);
        var dots = v.pagesIndicator.GetComponent<PagesIndicatorScript>().listIndicators;
        // The current page's dot shows sprite 8 and the other dot shows 9.
        Assert.Equal(new[] { 8, 9 }, dots.Select(d => d.GetComponent<tk2dSprite>().spriteId));
        v.pagesIndicator.GetComponent<PagesIndicatorScript>().enablePreviousIndicator(true);   // on the first dot: it stays there
        Assert.Equal(new[] { 8, 9 }, dots.Select(d => d.GetComponent<tk2dSprite>().spriteId));
        Assert.Equal("cat", Touchable(v, 0, "t1").GetComponent<tk2dSprite>().CurrentSprite.name);

        // While the info box holds the game paused, tapping the objective adds no success.
        Player.Tap(Touchable(v, 0, "t1"));
        Assert.Equal(0, pages[0].SuccessCounter);
        // Tapping the box and running one second hides it and unpauses the game.
        Player.Tap(v.infoBoxPrefab);
        Player.Run(1f);
        Assert.False(v.infoBoxPrefab.activeSelf);
        Assert.False(GameState.Instance.getGamePaused());

        // t2 is not in the objective, so the tap counts as a fail.
        Player.Tap(Touchable(v, 0, "t2"));
        Assert.Equal(1, pages[0].Fails);
        Player.Tap(Touchable(v, 0, "t1"));
        Assert.True(v.audioSourceSuccess.isPlaying);
        // One second after the success the first page is still shown, and it has switched by two
        // seconds.
        Player.Run(1f);
        Assert.True(pages[0].PageContainer.activeSelf);
        Player.Run(1f);
        Assert.False(pages[0].PageContainer.activeSelf);
        Assert.True(pages[1].PageContainer.activeSelf);
        // The marks have swapped, so the second dot now shows the current page.
        Assert.Equal(new[] { 9, 8 }, dots.Select(d => d.GetComponent<tk2dSprite>().spriteId));

        Player.Tap(Touchable(v, 1, "t3"));
        Player.Run(2.5f);
        var splash = Object.FindObjectOfType<ExitoScript>();
        Assert.Equal("¡BIEN HECHO!", splash.texto.text);
        Assert.True(splash.estrella2.activeSelf);
        Assert.False(splash.estrella3.activeSelf);
        // One fail over the sheet gives two stars, stored under this notebook code and folder.
        Assert.Equal(2, new DBManager().getScore(Code, "C00001F01").Stars);

        // Once the splash finishes, the viewer is expected to load the main scene within five
        // seconds.
        Assert.True(Player.RunUntil(() => Player.Scene == "PrinvipalViewerScene", 5f));
        Assert.Empty(Player.Exceptions);
    }

    /// <summary>
    /// The first second lets the box finish coming out, since an earlier tap leaves it in place.
    /// The second second lets it hide.
    /// </summary>
    void CloseInfoBox(ViewerController v)
    {
        Player.Run(1f);
        Player.Tap(v.infoBoxPrefab);
        Player.Run(1f);
    }

    [Fact]
    public void ANextPageButtonWaitsForItsTapAndTheBestScoreIsKept()
    {
        // A General page with a Forward button makes the viewer wait for that button instead of
        // turning the page by itself.
        Sheet("C00001F01", "Seleccion", TwoPages.Replace("Pages:{", "Pages:{General:{ButtonElements:[{imageName:'next.png',actionsButton:['Forward']}]},"));
        var v = Viewer<SeleccionObjetivosScript>();
        // A stored record of three stars sets the best score before this run.
        new DBManager().SaveRecordScore(new RecordScore { Workbook = Code, Sheet = "C00001F01", Stars = 3, Level = 3 });
        CloseInfoBox(v);
        var pages = v.getListAvalaiblePages();
        Assert.False(v.buttonNextPage.activeSelf);

        Player.Tap(Touchable(v, 0, "t1"));
        // Two seconds after the page is done, the page stays shown and the next-page button
        // appears.
        Player.Run(2f);
        Assert.True(v.buttonNextPage.activeSelf);
        Assert.True(pages[0].PageContainer.activeSelf);
        Player.Tap(v.buttonNextPage);
        Assert.True(pages[1].PageContainer.activeSelf);
        Assert.False(v.buttonNextPage.activeSelf);

        Player.Tap(Touchable(v, 1, "t4"));
        Player.Tap(Touchable(v, 1, "t3"));
        Player.Run(2f);
        // With the last page done, the game does not end until the button is tapped.
        Assert.False(GameState.Instance.getGameOver());
        Player.Tap(v.buttonNextPage);
        Player.Run(2.5f);
        Assert.Equal("¡BIEN HECHO!", Object.FindObjectOfType<ExitoScript>().texto.text);
        // The earlier three-star record stays in place after this run.
        Assert.Equal(3, new DBManager().getScore(Code, "C00001F01").Stars);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TheInfoBoxHidesOnItsOwnClickAfterAnEarlyOneAndWhenShownAgain()
    {
        Sheet("C00001F01", "Seleccion", TwoPages);
        var v = Viewer<SeleccionObjetivosScript>();
        // The click is sent to the box's own "click" method instead of the viewer's clickInfoBox.
        var item = v.infoBoxPrefab.GetComponent<tk2dUIItem>();
        item.sendMessageTarget = v.infoBoxPrefab;
        item.SendMessageOnClickMethodName = "click";
        Player.Run(0.2f);
        Player.Tap(v.infoBoxPrefab);   // still coming out: the box stays
        CloseInfoBox(v);
        Assert.False(v.infoBoxPrefab.activeSelf);
        // The pause button brings the box back, and closing it again must unpause the game.
        v.clickPauseButton();
        CloseInfoBox(v);
        Assert.False(v.infoBoxPrefab.activeSelf);
        Assert.False(GameState.Instance.getGamePaused());
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TheBackButtonFadesToTheMainView()
    {
        Sheet("C00001F01", "Seleccion", TwoPages);
        var v = Viewer<SeleccionObjetivosScript>();
        CloseInfoBox(v);
        Player.Tap(Back);
        // The back tap pauses the game at once, and the fade reaches the main scene within a
        // second.
        Assert.True(GameState.Instance.getGamePaused());
        Assert.True(Player.RunUntil(() => Player.Scene == "PrinvipalViewerScene", 1f));
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ACounterCountsDownWhilePlayingAndEndsTheSheetAtZero()
    {
        Sheet("C00001F01", "Seleccion", TwoPages);
        var v = Viewer<SeleccionObjetivosScript>();
        var counter = Counter(v);
        // Start runs on this frame, after the counter is set, so the viewer holds the counter.
        Player.Frame();
        counter.initCounter(3f, true, false);
        CloseInfoBox(v);
        Assert.Equal("3", counter.txtCounter.text);
        counter.startCounter();
        Player.Run(1.5f);
        // With 1.5 s of the 3 s left, the counter reads 1.
        Assert.Equal("1", counter.txtCounter.text);
        Assert.False(GameState.Instance.getGameOver());
        Player.Run(3.5f);
        Assert.Equal("0", counter.txtCounter.text);
        // Reaching zero ends the game and brings up the splash.
        Assert.True(GameState.Instance.getGameOver());
        Assert.NotNull(Object.FindObjectOfType<ExitoScript>());
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void EachPageKeepsItsOwnCellsAndATouchableItsOwnSound()
    {
        // A memory sheet where each page holds one cell. The first touchable carries touch and
        // success sounds keyed by "ES".
        Sheet("C00001F01", "Memory", "{areImages:true,txtMemColumns:2,txtMemCouples:1,Pages:{"
            + "1:{CellElements:[{imageName:'back1.png'}],TouchableElements:[{imageName:'cat.png',touchSound:{ES:'meow.ogg'},successSound:{ES:'yay.ogg'}}]},"
            + "2:{CellElements:[{imageName:'back2.png'}],TouchableElements:[{imageName:'sun.png'}]}}}");
        var v = Viewer<MemoryScript>();
        // The memory viewer needs a counter object.
        Counter(v);
        Player.Run(1f);
        Assert.True(v.Card.SonImagenes);
        var pages = v.getListAvalaiblePages();
        Assert.Equal(new[] { "back1.png", "back2.png" }, pages.Select(p => p.ListCellsPrefabs.Single().GetComponent<CeldaMemoryScript>().ElementCelda.ImageName));
        // Each cell hangs under its own page's container.
        Assert.All(pages, p => Assert.Equal(p.PageContainer.transform, p.ListCellsPrefabs[0].transform.parent));
        // The touch sound is loaded into the hint audio source, named by its file without the
        // extension.
        Assert.Equal("meow", pages[0].ListTouchablesPrefabs[0].GetComponent<TouchableScript>().audioSourceShowHint.clip.name);
        Assert.Empty(Player.Exceptions);
    }
}
