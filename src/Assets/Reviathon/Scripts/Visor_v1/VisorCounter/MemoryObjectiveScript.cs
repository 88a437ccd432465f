/*
 * Runs a memory-style board in which one objective on the page lists which cards are the right
 * ones. Start sets up the page and background, starts the countdown, sums the goals for the star
 * rating, shows the info box and starts ReverseCards. ReverseCards pauses the game and shows each
 * card's face image in turn. Update counts the reverse delay down, flips the cards back and
 * unpauses once the flip is under way. It then starts the main counter, unless the info box is
 * still up, in which case clickInfoBox resumes it. On game over a splash shows stars that compare
 * correct hits with the summed goals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MemoryObjectiveScript : ViewerController {

    public GameObject sprBackground;
    public AudioSource audioSourceFlipCards;
    public AudioSource audioSourceCountDown;
    public AudioClip audioClipShowCards;
    public AudioClip audioClioReverseCards;
    /// <summary>
    /// counter holds the seconds left before the cards flip back. lastTime is the Time.time of the
    /// previous Update tick while that countdown runs.
    /// </summary>
    private float counter, endTime, lastTime;
    private bool counterToReverseStarted = false;
    private const float kTimeToReverse = 2.0f;
    private const int kNumMoves3Stars = 30;
    private const int kPagesToShow = 0;
    private int couples;

    /// <summary>
    /// Sum of every page's SuccessGoals: the hit count that earns three stars.
    /// </summary>
    private int maxSuccessFor3Stars = 0;
    /// <summary>
    /// Shuffled card order used for dealing and for the staggered flips. After the deal it is the
    /// page's own list, shuffled in place.
    /// </summary>
    private List<GameObject> randomList = new List<GameObject>();
    public ElementObjective objetivo;

    // Use this for initialization
    void Start () {

       
        initCard();
        initPages();
        this.couples = this.Card.NumCouples;
        showBackground();
        initCounter(kCounterInitTime,true,false);
        this.calculateMaxSuccess();
        showInfoBox();
        StartCoroutine(this.ReverseCards());
    }

    private IEnumerator showInfoBoxWithDelay(float time)
    {
        yield return new WaitForSeconds(time);
        audioSourceFlipCards.Pause();
        showInfoBox();
    }

    private void initPages()
    {
        // At least one page must remain after selection, since the first one is read directly.
        this.selectRandomPages(kPagesToShow);
        this.listPages = new List<Page>(this.listPages);
        this.currentPage = this.listPages[0];
        this.currentPage.Showing = true;
    }

    public override void Update()
    {
        // This runs before the splash, game-over and pause returns below. showRealImageCards
        // pauses the game, and the flip back must still happen while paused.
        if (this.counterToReverseStarted)
        {
            // While lastTime is still 0, the first tick subtracts the whole Time.time from
            // Time.time plus the delay, which leaves roughly the delay. For example, a start at 5
            // s with a 2 s delay and a tick at 5.02 s leave 1.98.
            this.counter -= Time.time - this.lastTime;
            lastTime = Time.time;
            if (this.counter <= 0)
            {
                this.counterToReverseStarted = false;
                this.showReverseCards();
                // If the info box is still up, the main counter stays stopped here and
                // clickInfoBox resumes it later.
                if (!this.infoBoxPrefab.activeInHierarchy)
                {
                     this.startCounter();
                }
            }
        }
        if (this.SuccessSplashShowing)
            return;

        if (GameState.Instance.getGameOver())
        {
            this.pauseCounter();
            stopAudioCountDown();
            this.showExitoSplash();
            return;
        }
        if (GameState.Instance.getGamePaused())
            return;
        if (counterPrefab != null)
            if (counterPrefab.GetComponent<CounterScript>().isActiveAndEnabled)
            {
                // The countdown sound plays in the last ten seconds and stops otherwise. Both
                // calls check isPlaying, so repeated frames do not restart the clip.
                if (counterPrefab.GetComponent<CounterScript>().getCounter() < 10)
                {
                    playAudioCountDown();
                }
                else
                    stopAudioCountDown();
            }
           
        base.Update();
    }


    public void initCounterToReverse(float startTime, bool visible)
    {
        this.counter = Time.time + startTime;
        this.counterToReverseStarted = true;

    }

    private void showRealImageCards()
    {

        float kTimeToNextShow = 0.12f;
        int i = 0;
        // The game stays paused from here until unPauseGame runs after the flip back. Meanwhile
        // Update skips the counter checks and base logic.
        GameState.Instance.setGamePaused(true);
        foreach (GameObject touchablePrefab in randomList)
        {
            // Each card's face appears 0.12 s after the previous one; for example, the fifth card
            // shows at 0.48 s.
            StartCoroutine(touchablePrefab.GetComponent<TouchableScript>().showTouchableImageWithDelay(kTimeToNextShow * i));
            i++;
        }
    }

    public void showReverseCards()
    {
        float kTimeToNextShow = 0.06f;
        int i = 0;
        foreach (GameObject touchablePrefab in randomList)
        {
            // Colliders are switched on as the cards turn back, so the face-down cards can receive
            // touches.
            touchablePrefab.GetComponent<BoxCollider>().enabled=true;
            StartCoroutine(touchablePrefab.GetComponent<TouchableScript>().showCeldaImageWithDelay(kTimeToNextShow * i));
            i++;
        }
        playSoundReverseCards(0.0f);
        // Unpausing waits 0.06 s per card, which is when the last flip starts. For example, 12
        // cards unpause after 0.72 s.
        StartCoroutine(unPauseGame(kTimeToNextShow * randomList.Count));
    }

    private IEnumerator unPauseGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameState.Instance.setGamePaused(false);
    }

    private void showBackground()
    {
        if (card.ImageBackGround.Length > 0)
        {
            // The sprite is looked up by file name without its extension. A sorting order of -1
            // keeps it behind the cards, which the deal sets to 2.
            this.sprBackground.GetComponent<tk2dSprite>().SetSprite(this.spriteCollectionData, UtilitiesViewers.stringWithoutExtension(this.card.ImageBackGround));
            this.sprBackground.GetComponent<tk2dSprite>().GetComponent<MeshRenderer>().enabled = true;
            this.sprBackground.GetComponent<tk2dSprite>().SortingOrder = -1;
        }
        if(this.HasScroll)
        {
            this.sprBackground.AddComponent<BoxCollider>();
        }

    }

    protected override void showElements()
    {
        Debug.Log("Recorriendo item pagina: " + currentPage.NumPage.ToString() + ".ListTouchables.Count: " + currentPage.ListTouchablesPrefabs.Count);
        if (!currentPage.Showing)
            currentPage.PageContainer.SetActive(false);

        StartCoroutine(this.showMemoryTouchables(currentPage));
        this.showObjective();
        // Only the first objective on the page is used. SuccessGoals becomes the number of
        // touchable ids in that objective, and calculateMaxSuccess sums this value when it runs.
        this.objetivo = currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().Objective;
        currentPage.SuccessGoals = objetivo.ListTouchablesIds.Count;
        currentPage.PageContainer.SetActive(true);
    }

    private void showObjective()
    {
        objetivo = currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().Objective;
        currentPage.ListObjectivesPrefabs[0].gameObject.GetComponent<BoxCollider>().enabled = false;
        currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().showObjective();
        // Cards whose Touchable.Id matches any id in the objective are marked CorrectOne; the
        // other cards keep their current flag.
        if (objetivo.ListTouchablesIds.Count > 0)
        {
            foreach (GameObject tmpTouchablePrefab in currentPage.ListTouchablesPrefabs)
            {
                foreach (string tmpString in objetivo.ListTouchablesIds)
                {

                    if (tmpTouchablePrefab.GetComponent<TouchableScript>().Touchable.Id.Equals(tmpString))
                    {
                        tmpTouchablePrefab.GetComponent<TouchableScript>().CorrectOne = true;
                    }
                }
            }


        }
        else
        {
            Debug.Log("*** ATENCION!!! HAY UN OBJETIVO SIN TOUCHABLE ASOCIADOS. ESTO ES UN ERROR. ***");
        }
    }

    IEnumerator showMemoryTouchables(Page page)
    {
        int touchablesSize = page.ListTouchablesPrefabs.Count;
        int elementsInRow = this.Card.NumColumnas;
        tk2dSprite spriteElement;
        Debug.Log("Numero de tocables -> " + currentPage.ListTouchablesPrefabs.Count);
        // Card size is taken from the first card, so all cards are spaced as if they were that
        // size, with a 10% gap.
        spriteElement = page.ListTouchablesPrefabs[0].GetComponent<tk2dSprite>();
        float elementWidth = spriteElement.GetUntrimmedBounds().size.x;
        float elementHeight = spriteElement.GetUntrimmedBounds().size.y;

        float offsetX = elementWidth * 1.1f;
        float offsetY = elementHeight * 1.1f;

        float inc = elementsInRow * offsetX;
        int nElementsInRow = touchablesSize / elementsInRow;

        float minHeight = this.DownY + offsetY;
        float maxHeight = this.UpY + offsetY;
        float posXInitial = page.ListTouchablesPrefabs[0].GetComponent<TouchableScript>().Touchable.Celda.PosInitialX;
        float posYInitial = page.ListTouchablesPrefabs[0].GetComponent<TouchableScript>().Touchable.Celda.PosInitialY;
        float posX = posXInitial;
        float posY = posYInitial;

        Vector3 currentPos = new Vector3(posX, posY, 1);
        int index = 0;
        // The page's list is shuffled in place, so the page list and randomList end up as the same
        // object.
        this.randomList = sortListRandom(page.ListTouchablesPrefabs);
        float delay = 0.15f;

        foreach (GameObject prefab in randomList)
        {
            // Cards are placed one per frame. Each starts off screen at local (512, -800) and
            // tweens to its slot over 0.2 s, with delays of 0.15, 0.30, 0.45 s and so on.
            yield return 0;
            prefab.transform.localPosition = new Vector2(512, -800); // que no se ve al principio
            prefab.GetComponent<TouchableScript>().MainController = controller;
            iTween.MoveTo(prefab, iTween.Hash("x", currentPos.x, "y", currentPos.y, "time", 0.2f, "delay",delay));
            delay +=0.15f;
            tk2dSprite tmpSpriteT = prefab.GetComponent<tk2dSprite>();
            tmpSpriteT.SortingOrder = 2;
            tmpSpriteT.scale = new Vector3(1, 1);
            prefab.gameObject.SetActive(true);
            index++;
            // After every elementsInRow cards, x returns to the first card's cell position and y
            // drops by one offsetY. For example, with 4 columns the fifth card starts the second
            // row.
            if ((index % elementsInRow == 0) && index > 0)
            {
                posX = posXInitial;
                posY -= offsetY;

            }


            else
            {
                posX += offsetX;
            }

            currentPos = new Vector3(posX, posY, 1);
            // TouchableScript is switched off on each card once its slot is assigned.
            prefab.GetComponent<TouchableScript>().enabled = false;
        }
    }

    private void calculateMaxSuccess()
    {
        foreach (Page page in this.listPages)
        {
            // Adds each page's SuccessGoals as they stand at call time, so goals set afterwards
            // are not counted.
            this.maxSuccessFor3Stars += page.SuccessGoals;
        }
    }

    private int calculateStars()
    {
        int successCount = 0;
        int falseCounter = 0;
        // Hits and fails are totalled over every page. The currentPage branch applies only when
        // the page list is empty.
        if (this.listPages.Count > 0)
        {
            foreach (Page page in this.listPages)
            {
                successCount += page.SuccessCounter;
            }
            foreach (Page page in this.listPages)
            {
                falseCounter += page.Fails;
            }
        }
        else
        {
            successCount = this.currentPage.SuccessCounter;
            falseCounter = this.currentPage.Fails;
        }

        // Three stars require exactly the maximum number of hits. For example, with 8 goals, 8
        // hits give 3 stars, 4 to 7 give 2, 1 to 3 give 1, and 0 gives 0.
        if (successCount == this.maxSuccessFor3Stars)
        {
            this.stars = 3;
            return this.stars;
        }
        else if (successCount >= (this.maxSuccessFor3Stars * 0.5f))
        {
            this.stars = 2;
            return this.stars;
        }

        else if (successCount >= 1)
        {
            this.stars = 1;
            return this.stars;
        }

        else
        {
            this.stars = 0;
            return this.stars;
        }
    }

    public void DeleteRandomCards(Page page)
    {

        // Removes random cards until at most couples remain; a list that is already that small is
        // left unchanged.
        while (page.ListTouchablesPrefabs.Count > couples)
        {
            int indexToDelete = UnityEngine.Random.Range(0, page.ListTouchablesPrefabs.Count);
            Debug.Log("indexToDelete: " + indexToDelete + ", page.ListTouchables.: " + page.ListTouchablesPrefabs.Count);

            page.ListTouchablesPrefabs.RemoveAt(indexToDelete);
        }
    }

    public List<GameObject> sortListRandom(List<GameObject> list)
    {
        List<GameObject> randomList = list;
        // This is a Fisher-Yates shuffle: each slot swaps with a random slot at or after it, so
        // every order is equally likely. The list passed in is shuffled and returned; it is not
        // copied.
        for (int i = 0; i < randomList.Count; ++i)
        {
            GameObject tmpObject = randomList[i];
            int rnd = UnityEngine.Random.Range(i, randomList.Count);
            randomList[i] = randomList[rnd];
            randomList[rnd] = tmpObject;
        }

        return randomList;
    }

    public IEnumerator ReverseCards()
    {
        yield return new WaitForSeconds(0.0f);

        // Starts the 2 s countdown to the flip back, then shows every face with the game paused.
        this.initCounterToReverse(kTimeToReverse, false);
        this.showRealImageCards();
    }

    public bool isCounterToReverseStarted()
    {
        return this.counterToReverseStarted;
    }

    protected override void showExitoSplash()
    {
        this.successSplashShowing = true;
        // Setting successSplashShowing makes later Update calls return early, so the splash is
        // built only once. Its stars come from calculateStars.
        this.exitoSplashPrefab = Instantiate(Resources.Load("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject))) as GameObject;
        this.exitoSplashPrefab.GetComponent<ExitoScript>().starts = this.calculateStars();
        StartCoroutine(this.exitoSplashPrefab.GetComponent<ExitoScript>().showExito());
        StartCoroutine(stopAllStaticsAudios());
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
        if (!this.audioSourceCountDown.isPlaying)
        {
            this.audioSourceCountDown.Play();
        }
    }
    public void stopAudioCountDown()
    {
        if (this.audioSourceCountDown.isPlaying)
        {
            this.audioSourceCountDown.Stop();
        }
    }
    public void clickInfoBox(tk2dUIItem item)
    {
        // Closing the info box resumes the main counter, which Update left stopped if the box was
        // still showing at the flip.
        this.resumeCounter();
        this.hideInfoBox();
    }
}
