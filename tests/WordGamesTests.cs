/*
 * Plays four word games through the viewer host. Each test writes a sheet definition with Sheet,
 * opens the matching viewer, and builds the scene objects the viewer looks up by name. It then
 * drives the game with simulated taps, drags and elapsed time through Player. Finally it checks
 * page counters, sprites, the success splash and the stars DBManager stored. Helpers turn game
 * state into gestures or strings for the assertions, and every test ends by requiring that Player
 * recorded no exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WordGamesTests : ViewerHost
{
    /// <summary>
    /// Lets a second pass on both sides of the tap on the info box, so timed changes around it
    /// finish before the test plays; callers do this before any game input.
    /// </summary>
    void CloseInfoBox(ViewerController v) { Player.Run(1f); Player.Tap(v.infoBoxPrefab); Player.Run(1f); }

    // The cells of the grid (rows x cols) that spell a word along a row or a column.
    static List<GameObject> Find(List<GameObject> cells, int rows, int cols, string word)
    {
        // Cells are row-major, so row r, column c is index r*cols+c (in a 3x4 grid, row 1 column 2
        // is index 6). All rows are searched before all columns, each read forward only, with no
        // diagonals.
        var lines = Enumerable.Range(0, rows).Select(r => Enumerable.Range(0, cols).Select(c => cells[r * cols + c]).ToList())
            .Concat(Enumerable.Range(0, cols).Select(c => Enumerable.Range(0, rows).Select(r => cells[r * cols + c]).ToList()));
        foreach (var line in lines)
        {
            // GetRange with word.Length treats each cell as one character of the joined text, so
            // the match position is also the index of the word's first cell.
            int at = string.Concat(line.Select(c => c.GetComponent<CeldaScript>().txtLetter.text)).IndexOf(word);
            if (at >= 0) return line.GetRange(at, word.Length);
        }
        // With no match the caller gets null, and later use of the result throws inside the test.
        return null;
    }

    static void Drag(List<GameObject> cells)
    {
        // Presses the first cell, moves through the rest in list order and releases on the last;
        // an empty list throws at cells[0].
        Player.Press(cells[0]);
        foreach (var c in cells.Skip(1)) Player.Move(c);
        Player.Release(cells.Last());
    }

    [Fact]
    public void AWordSearchIsPlayedByDraggingAcrossTheHiddenWords()
    {
        // numFilas 3 and numColumnas 4 give the 12 cells checked below. txtWordsToResolve:2 with
        // three touchables means only two of the three words are hidden and shown.
        Sheet("C00001F01", "Wordsearch", "{numFilas:3,numColumnas:4,txtWordsToResolve:2,Pages:{1:{CellElements:[{imageName:'cell.png',imagenSustitucion:'lit.png'}],"
            + "TouchableElements:[{imageName:'w1.png',labelText:{ES_ES:'sol'}},{imageName:'w2.png',labelText:{ES_ES:'Mar'}},{imageName:'w3.png',labelText:{ES_ES:'pez'}}]}}}");
        var v = Viewer<SopaScript>();
        var counter = Counter(v);
        CloseInfoBox(v);
        var page = v.getListAvalaiblePages()[0];
        var cells = page.ListCellsPrefabs;
        Assert.Equal(12, cells.Count);
        // The counter stays hidden, so this game runs without a clock.
        Assert.False(counter.gameObject.activeSelf);
        var words = v.getListWordsSopa();
        Assert.Equal(2, words.Count);
        Assert.Equal(2, page.ListTouchablesPrefabs.Count(t => t.activeSelf));
        var first = Find(cells, 3, 4, words[0]);
        var second = Find(cells, 3, 4, words[1]);

        // Half a word counts as one fail, plays the fail sound and leaves every cell
        // unhighlighted.
        Drag(first.Take(2).ToList());
        Assert.Equal(1, page.Fails);
        Assert.True(v.audioSourceFail.isPlaying);
        Assert.All(cells, c => Assert.False(c.GetComponent<CeldaScript>().sprBackgroundSelected.GetComponent<Renderer>().enabled));

        // The full word highlights its cells and marks exactly one touchable with resalteSopa.
        Drag(first);
        Assert.Equal(1, page.SuccessCounter);
        Assert.All(first, c => Assert.True(c.GetComponent<CeldaScript>().sprBackgroundSelected.GetComponent<Renderer>().enabled));
        Assert.Single(page.ListTouchablesPrefabs, t => t.GetComponent<TouchableScript>().resalteSopa.gameObject.activeSelf);
        // The second word dragged from its last cell back to its first is still accepted. With
        // both words found, 2.5 seconds let the splash appear, and it shows three stars despite
        // the earlier fail.
        Drag(Enumerable.Reverse(second).ToList());
        Player.Run(2.5f);
        var splash = Object.FindObjectOfType<ExitoScript>();
        Assert.True(splash.estrella3.activeSelf);
        Assert.Equal(3, new DBManager().getScore(Code, "C00001F01").Stars);
        Assert.Empty(Player.Exceptions);
    }

    // Hangman: the scene's letter keys (tk2dUIItems with a "TextMesh" child) and its gallows "horca", "ahorcado1".."ahorcado8".
    AhorcadoScript Hangman(string words)
    {
        // Builds one objective per comma-separated word, named pic0, pic1… with the word as its
        // ES_ES solution. It also sets txtWordsToResolve to the word count: "Piñón,sol" gives
        // pic0/'Piñón', pic1/'sol' and 2.
        Sheet("C00001F01", "Ahorcado", "{txtWordsToResolve:" + words.Split(',').Length + ",Pages:{1:{CellElements:[{imageName:'cell.png'}],ObjectiveElements:["
            + string.Join(",", words.Split(',').Select((w, i) => "{imageName:'pic" + i + ".png',solution:{ES_ES:'" + w + "'}}")) + "]}}}");
        var v = Viewer<AhorcadoScript>();
        // Only these letters get keys; Keys with any other letter throws in First.
        foreach (char c in "PINÑOSLZBCDFGHJ")
        {
            // Each key is named "key" plus its letter, carries a TextMesh child with the letter,
            // and calls letterPressed on the viewer when tapped.
            var key = Make<tk2dSprite>("key" + c).gameObject;
            Make<tk2dTextMesh>("TextMesh", key).text = c.ToString();
            Item(key, v.gameObject, "letterPressed");
            v.teclado.Add(key);
        }
        // The gallows objects are created before the info box closes, ahead of any letter being
        // judged.
        new GameObject("horca");
        for (int i = 1; i <= 8; i++) new GameObject("ahorcado" + i);
        CloseInfoBox(v);
        Player.Run(0.5f);
        return v;
    }

    static void Keys(AhorcadoScript v, string letters) { foreach (char c in letters) Player.Tap(v.teclado.First(k => k.name == "key" + c)); }
    /// <summary>
    /// Reads the displayed word by ordering letter cells left to right and writing "_" for empty
    /// ones. With P and N typed into PIÑÓN it gives "P___N".
    /// </summary>
    static string Word() { return string.Concat(Object.FindObjectsOfType<CeldaScript>().OrderBy(c => c.transform.position.x).Select(c => c.txtLetter.text == "" ? "_" : c.txtLetter.text)); }
    /// <summary>
    /// A gallows part counts as shown only when its local x scale is exactly 1.
    /// </summary>
    static bool Shown(int part) { return GameObject.Find("ahorcado" + part).transform.localScale.x == 1; }

    [Fact]
    public void AHangmanGameIsWonLetterByLetterIgnoringAccentsButNotTheTilde()
    {
        var v = Hangman("Piñón,sol");
        var pics = v.getListAvalaiblePages()[0].ListObjectivesPrefabs;
        bool solFirst = pics[1].activeSelf;   // the words come in a random order
        if (solFirst)
        {
            Assert.Equal("___", Word());
            // Z is wrong, S, O and L solve "sol", and J arrives while the next word is coming; the
            // word list then moves on, hiding pics[1].
            Keys(v, "ZSOLJ");   // a wrong letter while the next word comes changes nothing
            Player.Run(1.5f);
            Assert.False(pics[1].activeSelf);
        }
        Assert.Equal("_____", Word());
        Assert.True(pics[0].activeSelf);
        Assert.Equal("pic0", pics[0].GetComponent<tk2dSprite>().CurrentSprite.name);
        Assert.False(Shown(1));
        Keys(v, "PN");
        Assert.Equal("P___N", Word());
        var n = v.teclado.First(k => k.name == "keyN");
        // A used key is dimmed to half alpha.
        Assert.Equal(0.5f, n.GetComponent<tk2dSprite>().color.a);
        // One wrong letter reveals part 1 only.
        Keys(v, "Z");
        Assert.True(Shown(1));
        Assert.False(Shown(2));
        // O fills the accented Ó, but Ñ needs its own key.
        Keys(v, "ÑIOJ");
        Assert.Equal("PIÑÓN", Word());
        if (!solFirst)
        {
            // The next word resets the gallows and brings the dimmed key back to full alpha.
            Player.Run(1.5f);
            Assert.Equal("___", Word());
            Assert.False(Shown(1));
            Assert.Equal(1f, n.GetComponent<tk2dSprite>().color.a);
            Assert.False(pics[0].activeSelf);
            Assert.True(pics[1].activeSelf);
            Keys(v, "SOL");
        }
        Player.Run(2.5f);
        Assert.True(Object.FindObjectOfType<ExitoScript>().estrella3.activeSelf);
        Assert.Equal(3, new DBManager().getScore(Code, "C00001F01").Stars);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void AHangmanGameIsLostAtTheSeventhWrongLetter()
    {
        var v = Hangman("sol");
        // Six wrong letters reveal six parts without ending the game.
        Keys(v, "BCDFGH");
        Assert.True(Shown(6));
        Assert.Null(Object.FindObjectOfType<ExitoScript>());
        Keys(v, "J");
        Assert.True(Shown(7));
        Player.Run(2.5f);
        var splash = Object.FindObjectOfType<ExitoScript>();
        // The seventh wrong letter leads to the failing text and zero stored stars.
        Assert.Equal("PUEDES MEJORAR.", splash.texto.text);
        Assert.False(splash.estrella1.activeSelf);
        Assert.Equal(0, new DBManager().getScore(Code, "C00001F01").Stars);
        Assert.Empty(Player.Exceptions);
    }

    // Crossword: the scene's keyboard (its layer slides up and down; one key per letter, "" erases) and the page containers.
    [Fact]
    public void ACrosswordIsFilledFromItsCluesAgainstTheClock()
    {
        // Both pages share this cell and two position elements; only their clues differ.
        string cell = "CellElements:[{imageName:'cell.png',imagenSustitucion:'lit.png',initialX:100,initialY:300}],PositionElements:[{imageName:'p.png'},{imageName:'p.png'}],";
        // Page 1 holds SOL and MAR and page 2 holds PEZ, which gives the two page indicators
        // checked below.
        Sheet("C00001F01", "Crucigrama", "{Pages:{1:{" + cell + "TouchableElements:[{imageName:'1_sol.png',labelText:{ES_ES:'SOL'}},{imageName:'2_mar.png',labelText:{ES_ES:'MAR'}}]},"
            + "2:{" + cell + "TouchableElements:[{imageName:'1_pez.png',labelText:{ES_ES:'PEZ'}}]}}}");
        var v = Viewer<CrucigramaScript>();
        var counter = Counter(v);
        // The viewer's and keyboard's audio, layer and accent buttons are assigned before the
        // first Run, which precedes any frame using them.
        v.audioSourceCountDown = Audio("countDown", v.gameObject);
        new GameObject("Pagina1").transform.SetParent(v.containerCrucigrama.transform);
        var kb = v.keyboardController;
        kb.layer = new GameObject("layer");
        kb.acentoBtn = Make<tk2dSprite>("acento").gameObject;
        kb.dieresisBtn = Make<tk2dSprite>("dieresis").gameObject;
        kb.audioSourceKeyboard = Audio("keyboard", kb.gameObject);
        // One key per letter plus an erase key with an empty letter; a repeated letter in "SOLMAR"
        // would make ToDictionary throw.
        var keys = "SOLMAR".Select(c => c.ToString()).Append("").ToDictionary(c => c, c =>
        {
            var key = Make<Keyboard_Key_Script>("key" + c);
            key.letter = c;
            Item(key.gameObject, kb.gameObject, "keyPressed");
            return key.gameObject;
        });
        // Waits 0.2 seconds after each tap so each key press is handled before the next.
        System.Action<string> type = letters => { foreach (char c in letters) { Player.Tap(keys[c.ToString()]); Player.Run(0.2f); } };
        Player.Run(1f);
        Assert.Equal(2, v.pagesIndicator.GetComponent<PagesIndicatorScript>().listIndicators.Count);
        // The clock shows 60 and, a second after the info box closes, holds between 58.5 and 59.5.
        Assert.Equal("60", counter.txtCounter.text);
        Player.Tap(v.infoBoxPrefab);
        Player.Run(1f);
        Assert.InRange(counter.getCounter(), 58.5f, 59.5f);

        var sol = v.currentPage.ListTouchablesPrefabs[0].GetComponent<TouchableScript>();
        var cells = sol.listCeldasCrucigrama.Select(c => c.GetComponent<CeldaCrucigrama>()).ToList();
        // Exactly one cell starts filled, with its own goal letter as a hint.
        var hint = cells.Single(c => c.txtLetter.text != "");
        Assert.Equal(hint.letterGoal, hint.txtLetter.text);
        Assert.Equal("SOL", string.Concat(cells.Select(c => c.letterGoal)));
        // Tapping a clue opens the keyboard, raising its layer to y 877, and highlights the clue's
        // cells.
        Player.Tap(sol.gameObject);
        Player.Run(0.5f);
        Assert.True(kb.showing);
        Assert.Equal(877f, kb.layer.transform.position.y);
        Assert.All(cells, c => Assert.True(c.sprBackgroundSelected.GetComponent<Renderer>().enabled));

        // A wrong word plays the fail sound and clears every cell but the hint.
        type("SOM");
        Player.Run(0.3f);
        Assert.True(v.audioSourceFail.isPlaying);
        Assert.Equal(cells.Select(c => c == hint ? c.letterGoal : ""), cells.Select(c => c.txtLetter.text));
        // After S, the erase key empties the first cell again.
        type("S");
        Player.Tap(keys[""]);
        Assert.Equal("", cells[0].txtLetter.text);
        float left = counter.getCounter();
        // Solving adds more than 4 seconds to the clock, hides the keyboard and spawns a
        // CheckPrefab clone.
        type("SOL");
        Assert.Equal(1, v.currentPage.SuccessCounter);
        Assert.True(counter.getCounter() > left + 4f);
        Assert.False(kb.showing);
        Assert.NotNull(GameObject.Find("CheckPrefab(Clone)"));

        // The countdown sound starts with 14 to 15 seconds left, and 18 more seconds end the game
        // with two stars rather than three.
        Assert.True(Player.RunUntil(() => v.audioSourceCountDown.isPlaying, 60f));
        Assert.InRange(counter.getCounter(), 14f, 15f);
        Player.Run(18f);
        Assert.True(GameState.Instance.getGameOver());
        Assert.True(Object.FindObjectOfType<ExitoScript>().estrella2.activeSelf);
        Assert.False(Object.FindObjectOfType<ExitoScript>().estrella3.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    // Maze: cell i of a 3x3 grid (100 units a cell), of a stroke's list.
    static string E(params int[] cells) { return "[" + string.Join(",", cells.Select(i => "{posX:" + i % 3 * 100 + ",posY:" + -(i / 3) * 100 + ",matrixElementType:'x',index:" + i + "}")) + "]"; }

    [Fact]
    public void AMazeIsTracedStrokeByStrokeAgainstTheClock()
    {
        // Entry 1 starts at cell 0 and ends at 5, with 1 to touch, 2 forced and 3 and 4 clear.
        // Entry 2 runs from 5 to 8 with 7 clear.
        Sheet("C00001F01", "Laberinto", "{Pages:{1:{matrix:{"
            + "1:{1:{startElements:" + E(0) + ",touchElements:" + E(1) + ",forcedElementsDic:{1:" + E(2) + "},endElements:" + E(5) + ",clearElements:" + E(3, 4) + "}},"
            + "2:{1:{startElements:" + E(5) + ",touchElements:" + E() + ",forcedElementsDic:{},endElements:" + E(8) + ",clearElements:" + E(7) + "}}}}}}");
        var v = Viewer<LaberintoScript>();
        var counter = Counter(v);
        v.audioSourceCountDown = Audio("countDown", v.gameObject);
        Player.Run(1f);
        var page = v.currentPage;
        var cells = page.ListMatrixCellPrefabs;
        Assert.Equal(9, cells.Count);
        // Cell 5 is column 5%3=2 and row 5/3=1, so it sits at (200, -100).
        Assert.Equal(new Vector3(200, -100, 0), cells.First(c => c.GetComponent<MatrixCellScript>().MatrixCell.NumCell == 5).transform.position);
        Assert.Equal("60", counter.txtCounter.text);
        Player.Tap(v.infoBoxPrefab);
        Player.Run(2f);
        Assert.InRange(counter.getCounter(), 58.5f, 59.5f);

        System.Action<int[]> trace = path =>
        {
            var go = path.Select(i => cells.First(c => c.GetComponent<MatrixCellScript>().MatrixCell.NumCell == i)).ToList();
            Player.Press(go[0]);
            foreach (var c in go.Skip(1)) Player.Move(c);
            Player.Release(go.Last());
        };
        var stroke = page.Matrix.CurrentGroup.CurrentStroke;
        // Each of these strokes fails in its own way: 0-1-4 crosses clear cell 4, 0-1-5 skips
        // forced cell 2, and 0-1 stops short. Every failed stroke leaves no element tapped.
        trace(new[] { 0, 1, 4 });
        Assert.Equal(1, page.Fails);
        Assert.True(v.audioSourceFail.isPlaying);
        Assert.DoesNotContain(stroke.AllElements, e => e.Tapped);
        trace(new[] { 0, 1, 5 });
        Assert.Equal(2, page.Fails);
        trace(new[] { 0, 1 });
        Assert.Equal(3, page.Fails);

        // The countdown sound starts with 9 to 10 seconds left.
        Assert.True(Player.RunUntil(() => v.audioSourceCountDown.isPlaying, 60f));
        Assert.InRange(counter.getCounter(), 9f, 10f);
        // The full stroke taps every element but the clear cells, and the group moves on to its
        // next stroke.
        trace(new[] { 0, 1, 2, 5 });
        Assert.Equal(1, page.SuccessCounter);
        Assert.All(stroke.AllElements.Where(e => e.NumCell != 3 && e.NumCell != 4), e => Assert.True(e.Tapped));
        Assert.NotSame(stroke, page.Matrix.CurrentGroup.CurrentStroke);
        trace(new[] { 5, 4, 8 });   // cell 4 is off the second stroke: a wall
        Assert.Equal(4, page.Fails);
        // Cell 7 is clear on this stroke, so 5-8 directly is accepted. The game ends with the
        // countdown stopped and three stars despite four fails.
        trace(new[] { 5, 8 });
        Player.Run(2.5f);
        Assert.True(GameState.Instance.getGameOver());
        Assert.False(v.audioSourceCountDown.isPlaying);
        Assert.True(Object.FindObjectOfType<ExitoScript>().estrella3.activeSelf);
        Assert.Equal(3, new DBManager().getScore(Code, "C00001F01").Stars);
        Assert.Empty(Player.Exceptions);
    }
}
