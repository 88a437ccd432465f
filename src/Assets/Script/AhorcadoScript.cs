/*
 * Runs a hangman round over the objectives of the current page. showElements takes a run of
 * wordsToShowAhorcado objectives at a random start and puts them in randomList. Closing the info
 * box starts getNewPalabra, which resets the board, draws and removes one word, and builds one
 * letter cell per character of its localized solution. letterPressed reveals matching cells and
 * counts hits; a miss goes to failAction, which shows the next gallows piece. The game ends with
 * the success splash after the last word, after kMaxFails misses on one word, or on game over in
 * Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using tk2dRuntime.TileMap;
using UnityEngine.UI;

public class AhorcadoScript : ViewerController
{
    public AudioSource audioSourceFlipCards;
    public AudioSource audioSourceCountDown;

    public AudioSource aciertoAudio;
    public AudioSource falloAudio;

    public AudioClip audioClipShowCards;
    public AudioClip audioClioReverseCards;

    private float counter;
    private float endTime;
    private float lastTime;

    private const int kPagesToShow = 0;
    /// <summary>
    /// Misses on the current word only, since resetAhoracado sets it back to 0. failAction also
    /// uses it to pick which "ahorcadoN" piece to show, and calculateStars reads it for the rating.
    /// </summary>
    private int fallos;
    /// <summary>
    /// Counts revealed cells, not distinct letters. With solution "CASA", one press of A reveals
    /// two cells and adds 2, so the word is complete when this equals solution.Length.
    /// </summary>
    private int aciertos;
    private string solution;
    /// <summary>
    /// Number of words started. letterPressed compares it with wordsToShowAhorcado to detect the
    /// last word, and resetAhoracado reads it to know whether objetivo has been set yet.
    /// </summary>
    private int wordsShown;

    /// <summary>
    /// Pool of words for this game. getNewPalabra removes each word it draws, so no word appears
    /// twice in one game.
    /// </summary>
    List<GameObject> randomList = new List<GameObject>();

    private  GameObject objetivo;

    /// <summary>
    /// Cell panels of the word on screen. letterPressed scans them for matches and resetAhoracado
    /// destroys them.
    /// </summary>
    List<GameObject> contenedoresPalabras = new List<GameObject>();
    public List<GameObject> teclado = new List<GameObject>();

    /// <summary>
    /// Starting world positions of the eight pieces, recorded while SuccessGoals is 0 and used
    /// later to put the pieces back.
    /// </summary>
    public List<Vector3> positions = new List<Vector3>();

    private ElementCelda celda;

    private string modeApp = kModeClassic;

    private static string kModeClassic = "kModeClassic";
    private static string kModeReverse = "kModeReverse";

    private static int kMaxFails = 7;

    private int maxSuccessFor3Stars;

    // Use this for initialization
    void Start()
    {
        initCard();
        initPages();
        showInfoBox();
    }

    public void resetAhoracado()
    {
        // Undoes the dimming and disabling that letterPressed applied to used keys.
        foreach (GameObject letter in teclado)
        {
            letter.gameObject.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
            letter.GetComponent<tk2dUIItem>().enabled = true;
           

        }

        // objetivo is first assigned in getNewPalabra, which also raises wordsShown, so this guard
        // skips the null objetivo before the first word.
        if (wordsShown > 0)
        {
            objetivo.GetComponent<ObjectiveScript>().Prefab.SetActive(false);
        }

        foreach (GameObject palabraContenedor in contenedoresPalabras)
        {
            // DestroyImmediate removes the old cells at once, before getNewPalabra builds the new
            // row in the same frame.
            DestroyImmediate(palabraContenedor);
        }

        contenedoresPalabras.Clear();

        fallos = 0;
        aciertos = 0;

        // Expects scene objects named ahorcado1 to ahorcado8; a missing one makes Find return null
        // and the next access throw.
        for (int i = 1; i <= 8; i++)
        {
           
            GameObject palo = GameObject.Find("ahorcado" + i);

            if (modeApp.Equals(kModeClassic))
            {
                // Classic mode hides every piece at scale zero; failAction sets them back to scale
                // 1 one per miss.
                palo.transform.localScale = new Vector2(0f, 0f);
            }
            else
            {

                Debug.Log("currentPage.SuccessGoals -> " + currentPage.SuccessGoals);
                // Later resets while SuccessGoals is still 0 append more entries, but
                // positions[i-1] only reads the first eight recorded.
                if (currentPage.SuccessGoals == 0) {

                    positions.Add(palo.transform.position);

                }
             
                if (currentPage.SuccessGoals > 0 )
                {

                    GameObject horca = GameObject.Find("horca");
                    palo.transform.localScale = new Vector2(0f, 0f);

                    palo.transform.position = positions[i-1];

                    iTween.ScaleTo(palo, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.5f));
                }

            }
        }
               
       
    }

    override protected void showElements()
    {
        // Random.Range on ints excludes the max, so the run always fits the list. With 10
        // objectives and 3 words, index is 0 to 7 and the last run is items 7 to 9. GetRange
        // throws if fewer than wordsToShowAhorcado objectives exist.
        int index = Random.Range(0, currentPage.ListObjectivesPrefabs.Count - wordsToShowAhorcado + 1);
        randomList = currentPage.ListObjectivesPrefabs.GetRange(index,wordsToShowAhorcado);

        celda = currentPage.ElementCellDefault;
    }
 
    public IEnumerator getNewPalabra()
    {
        yield return new WaitForSeconds(1.25f);

        resetAhoracado();

        // randomList must not be empty here; the same index is removed at the end of this method.
        int index = Random.Range(0, randomList.Count);
        objetivo = randomList[index];

        objetivo.transform.position = new Vector3(
            objetivo.GetComponent<ObjectiveScript>().Objective.PosInitialX,
            objetivo.GetComponent<ObjectiveScript>().Objective.PosInitialY,
            -5f);

        objetivo.GetComponent<ObjectiveScript>().Prefab.SetActive(true);

        solution = objetivo.GetComponent<ObjectiveScript>().Objective.getLocalizedSolution();

        float posX = celda.PosInitialX;
        float posY = celda.PosInitialY;
        float width = 0f;
        float height = 0f;
        float increment = 1;
        int longestWord = 0;

        // Holder created at the world origin. The cells are laid out around x 0 under it and the
        // whole row is moved afterwards.
        GameObject wordToParent = new GameObject();

        float widthWord = 0f;

        for (int i = 0; i < solution.Length; i++)
        {
            // Every character gets a cell, including any space or punctuation in the solution.
            GameObject panel = Instantiate(Resources.Load("Prefabs/Viewer/CeldaAhorcadoPrefab", typeof(GameObject))) as GameObject;

           
                tk2dSprite sprite = panel.transform.Find("sprBackgroundUnSelected").GetComponent<tk2dSprite>();
                sprite.SetSprite(this.spriteCollectionData, UtilitiesViewers.stringWithoutExtension(celda.ImageName));
                sprite.SortingOrder = 2;

                panel.GetComponent<BoxCollider>().size =
               new Vector3(sprite.GetBounds().size.x,sprite.GetBounds().size.y,sprite.GetBounds().size.z);
               

                width = sprite.GetBounds().size.x;
                height = sprite.GetBounds().size.y;


                // longestWord stays 0, so posY keeps celda.PosInitialY and the word occupies a
                // single row.
                if (i == 0)
                {
                    posX = 0;
                    posY -= longestWord * (height + increment);
                }
                else
                {
                    posX += width;
                }

                // widthWord is only written to the log.
                widthWord += width + card.Increment;

                // Centres the row on x 0. With width 60 and a five-letter word, posX runs 0 to 240
                // and the offset is 120, giving -120, -60, 0, 60, 120.
                panel.transform.localPosition = new Vector3(posX - (sprite.GetBounds().size.x * (solution.Length - 1) * .5f), posY, celda.PosInitialZ);

                panel.GetComponent<CeldaScript>().letra = System.Convert.ToString(solution[i]);
                panel.GetComponent<CeldaScript>().MainController = panel.GetComponent<CeldaScript>().gameObject;


                panel.transform.parent = wordToParent.transform;
                
                panel.SetActive(true);


            contenedoresPalabras.Add(panel);
        }

        this.wordsShown++;

        wordToParent.transform.parent = pageGO.transform;

        randomList.RemoveAt(index);
        Debug.Log("sizeWordPX: " + widthWord);

        // Places the row at local x 512 under the page, keeping its y and z.
        wordToParent.transform.localPosition =
            new Vector3(512f,
                wordToParent.transform.localPosition.y,
                wordToParent.transform.localPosition.z);

    }

    public void letterPressed(tk2dUIItem item)
    {
        // Presses are ignored while the splash shows and while a finished word waits the 1.25 s
        // before the next one.
        if (SuccessSplashShowing || aciertos == solution.Length)
        {
            return;
        }

        // Dimmed and disabled so the same key cannot count twice for this word.
        item.gameObject.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, .5f);
        item.enabled = false;
        string letter = item.gameObject.transform.Find("TextMesh").gameObject.GetComponent<tk2dTextMesh>().text;


        bool isCorrectLetter = false;
        foreach (GameObject palabraContenedor in contenedoresPalabras)
        {

            Debug.Log("letras palabra " + palabraContenedor.GetComponent<CeldaScript>().letra);

            // Cell letters are uppercased and stripped of accents, and key text is uppercased. A
            // cell "á" matches key "A", while "ñ" only matches "Ñ". The cell then shows its
            // original letter, accent included.
            if (RemoveDiacritics(palabraContenedor.GetComponent<CeldaScript>().letra.ToUpper()).Equals(letter.ToUpper()))
            {


                palabraContenedor.transform.Find("txtLetter").GetComponent<tk2dTextMesh>().text = palabraContenedor.GetComponent<CeldaScript>().letra;
                aciertos++;
                isCorrectLetter = true;

                aciertoAudio.Play();

                Debug.Log("Letra correcta");
            }

        }

        // A press that reveals no cell counts as exactly one miss.
        if (!isCorrectLetter)
        {
            failAction();
        }

        // The seventh miss ends the game, and calculateStars then returns 0.
        if (fallos == kMaxFails)
        {
            showExitoSplash();
        }

        // This check runs before the advance below, so finishing the last word ends the game
        // instead of requesting another word.
        if (wordsShown == wordsToShowAhorcado && aciertos == solution.Length)
        {
            showExitoSplash();
            return;
        }

        if (aciertos == solution.Length)
        {
            currentPage.SuccessGoals++;
            StartCoroutine(getNewPalabra());
        }
    }

    private void failAction()
    {
        // perder una fallada
        fallos++;

        // fallos is already incremented, so the first miss shows ahorcado1 and the seventh shows
        // ahorcado7.
        GameObject palo = GameObject.Find("ahorcado" + fallos);
 
        if (modeApp.Equals(kModeClassic))
        {
            palo.transform.localScale = new Vector2(1f, 1f);
        }
        else
        {
            GameObject horca = GameObject.Find("horca");

            // Drops the piece to the bottom edge of "horca": its y minus half its collider height,
            // plus a random offset from -10 to 9. x and z are kept, over 0.5 s.
            iTween.MoveTo(palo, iTween.Hash("x", palo.transform.position.x, "y", horca.transform.position.y - (horca.GetComponent<BoxCollider>().bounds.size.y *.5)
            + Random.Range(-10, 10), "z", palo.transform.position.z,
                     "time", 0.5f,
                     "easeType", iTween.EaseType.easeInSine));
        }

        falloAudio.Play();
        Debug.Log("Letra equivocada");
    }

    public override void Update()
    {
        if (SuccessSplashShowing)
        {
            return;
        }

        // Game over from outside this class also shows the splash, with stars still computed from
        // fallos.
        if (GameState.Instance.getGameOver())
        {
            pauseCounter();
            stopAudioCountDown();
            showExitoSplash();
            return;
        }

        if (GameState.Instance.getGamePaused())
        {
            return;
        }

        if (counterPrefab != null && counterPrefab.GetComponent<CounterScript>().isActiveAndEnabled)
        {
            // The warning sound runs below 10 s left. playAudioCountDown checks isPlaying, so
            // calling it every frame does not restart the sound.
            if (counterPrefab.GetComponent<CounterScript>().getCounter() < 10f)
            {
                playAudioCountDown();
            }
            else
            {
                stopAudioCountDown();
            }
        }

        base.Update();
    }

    // wait a little before it re-starts the timer
    IEnumerator unPauseGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameState.Instance.setGamePaused(false);
    }

    /// <summary>
    /// 7 misses give 0 stars, 5 or 6 give 2, and 0 to 4 give 3.
    /// </summary>
    private int calculateStars()
    {


        if (fallos == kMaxFails)
        {
            stars = 0;
            return stars;
        }

        if (fallos >= 5)
        {
            stars = 2;
            return stars;
        }

        stars = 3;
        return stars;
    }

    override protected void showExitoSplash()
    {
        StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.5f));
    }

    private void playSoundShowCards(float delay)
    {
        audioSourceFlipCards.clip = audioClipShowCards;
        audioSourceFlipCards.PlayDelayed(delay);
    }

    private void playSoundReverseCards(float delay)
    {
        audioSourceFlipCards.clip = audioClioReverseCards;
        audioSourceFlipCards.PlayDelayed(delay);
    }

    public void playAudioCountDown()
    {
        if (!audioSourceCountDown.isPlaying)
        {
            audioSourceCountDown.Play();
        }
    }

    public void stopAudioCountDown()
    {
        if (audioSourceCountDown.isPlaying)
        {
            audioSourceCountDown.Stop();
        }

    }

    public void clickInfoBox(tk2dUIItem item)
    {
        // When infoShow is false, closing the box starts the first word; otherwise it only resumes
        // the counter.
        if (!infoShow)
        {
            StartCoroutine(getNewPalabra());
            
        }
        else
        {
            resumeCounter();
        }

        hideInfoBox();
    }

    /// <summary>
    /// FormD splits a letter into its base and combining marks, and the marks are then dropped. "É"
    /// becomes "E".
    /// </summary>
    static string RemoveDiacritics(string text)
    {
        var normalizedString = text.Normalize(NormalizationForm.FormD);
        var stringBuilder = new StringBuilder();

        foreach (var c in normalizedString)
        {
            // Keeps the combining tilde U+0303, so "Ñ" is not reduced to "N".
            if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark || c == '\u0303')
                stringBuilder.Append(c);
        }

        // Recomposition turns N plus U+0303 back into the single character "Ñ".
        return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
    }



}
