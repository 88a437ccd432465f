/*
 * Runs a memory pairs game. Start takes couples cards from the first page, clones each one into a
 * pair and deals the shuffled set into a grid, face down. It then shows the info box once the deal
 * is roughly done. When clickInfoBox runs with infoShow false, it unlocks the cards and starts
 * ReverseCards. ReverseCards waits 1 s, then shows every face for 2 s with the game paused, after
 * which Update flips them back and starts the main counter. Page goals are set to the pair count
 * before calculateMaxSuccess sums them. The splash stars weigh fails against hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MemoryScript : GeneralControllerScript {

    public AudioSource audioSourceFlipCards;
    public AudioSource audioSourceCountDown;
    public AudioSource audioSourceShowCards;
    public AudioClip audioClipShowCards;
    public AudioClip audioClioReverseCards;
    /// <summary>
    /// counter holds the seconds left before the cards turn back. lastTime is the Time.time of the
    /// previous tick while that countdown runs.
    /// </summary>
    private float counter, endTime, lastTime;
    private bool counterToReverseStarted = false;
    private const float kTimeToReverse = 2.0f;
    private const int kNumMoves3Stars = 30;
    private const int kPagesToShow = 0;
    /// <summary>
    /// Number of pairs, taken from Card.NumCouples. The page deals twice this many cards.
    /// </summary>
    private int couples;

    private int maxSuccessFor3Stars = 0;
    private List<GameObject> randomList = new List<GameObject>();

    // Use this for initialization
    void Start () {

        initCard();
        initPages();
        this.couples = this.Card.NumCouples;
        this.initCounter(kCounterInitTime, true, false);
        // showElements must run before calculateMaxSuccess. The deal coroutine sets the page's
        // SuccessGoals to the pair count before its first yield, and the sum reads that value.
        this.showElements();
        // This plays through the same audio source as the reverse sound started inside
        // showElements, so this clip replaces it.
        playSoundShowCards(0.0f);
        this.calculateMaxSuccess();
        // Waits 0.4 s per pair, which is roughly when the deal ends. For example, 6 pairs show the
        // info box at 2.4 s, while the twelfth card starts moving about 1.8 s in.
        StartCoroutine(showInfoBoxWithDelay(0.20f * couples * 2));
    }

    private IEnumerator showInfoBoxWithDelay(float time)
    {
        yield return new WaitForSeconds(time);
        audioSourceFlipCards.Pause();
        showInfoBox();
    }

    private void initPages()
    {
        this.selectRandomPages(kPagesToShow);
        this.listPages = new List<Page>(this.listPages);
        this.currentPage = this.listPages[0];
        this.currentPage.Showing = true;
    }

    public override void Update()
    {
        // Checked before the splash, game-over and pause returns below. showRealImageCards pauses
        // the game, and the flip back must still fire while paused.
        if (this.counterToReverseStarted)
        {
            // While lastTime is still 0, the first tick subtracts the whole Time.time from
            // Time.time plus the delay, which leaves roughly the delay. For example, a 2 s delay
            // started at 5 s leaves 1.98 after a tick at 5.02 s.
            this.counter -= Time.time - this.lastTime;
            lastTime = Time.time;
            if ( this.counter <= 0)
            {
                Debug.Log("showReverseCards");
                this.counterToReverseStarted = false;
                this.showReverseCards();
                // If the info box is still up, the main counter stays stopped here and
                // clickInfoBox resumes it.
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
        // Below ten seconds the countdown sound is left as it is; from ten seconds up it is
        // stopped.
        if (counterPrefab != null)
            if (counterPrefab.GetComponent<CounterScript>().isActiveAndEnabled)
                if (counterPrefab.GetComponent<CounterScript>().getCounter() < 10)
                {
                }
                else
                    stopAudioCountDown();
        base.Update();
    }


    public void initCounterToReverse(float startTime, bool visible)
    {
        this.counter = Time.time + startTime;
        this.counterToReverseStarted = true;

    }

    private void showRealImageCards()
    {
        Debug.Log("ESTOY EN showRealImageCards");
        float kTimeToNextShow = 0.12f;
        int i = 0;
        // The game stays paused until unPauseGame runs after the flip back, so Update skips the
        // counter meanwhile.
        GameState.Instance.setGamePaused(true);
        foreach (GameObject touchablePrefab in randomList)
        {
            // Faces appear 0.12 s apart; for example, the tenth card shows at 1.08 s.
            StartCoroutine(touchablePrefab.GetComponent<TouchableScript>().showTouchableImageWithDelay(kTimeToNextShow * i));
            i++;
        }
    }

    public void showReverseCards()
    {
        Debug.Log("ESTOY EN SHOWREVERSECARDS");
        float kTimeToNextShow = 0.06f;
        int i = 0;
        foreach (GameObject touchablePrefab in randomList)
        {
            StartCoroutine(touchablePrefab.GetComponent<TouchableScript>().showCeldaImageWithDelay(kTimeToNextShow * i));
            i++;
        }
        playSoundReverseCards(0.0f);
        // Backs appear 0.06 s apart, and the game unpauses as the last one starts. For example, 12
        // cards unpause after 0.72 s.
        StartCoroutine(unPauseGame(kTimeToNextShow * randomList.Count));
    }

    private IEnumerator unPauseGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameState.Instance.setGamePaused(false);
    }

    private void showElements()
    {
        // The background is looked up by file name without its extension; an empty name skips this
        // step.
        if (card.ImageBackGround.Length > 0)
        {
            this.sprBackground.SetSprite(this.spriteCollectionData, UtilitiesViewers.stringWithoutExtension(this.card.ImageBackGround));
            this.sprBackground.SortingOrder = 0;
            this.sprBackground.GetComponent<MeshRenderer>().enabled = true ;
        }

        if (!currentPage.Showing)
            currentPage.PageContainer.SetActive(false);
        // This value is overwritten with the pair count as soon as showMemoryTouchables starts.
        currentPage.SuccessGoals = currentPage.ListTouchablesPrefabs.Count;
        createParityCards(currentPage);
        StartCoroutine(this.showMemoryTouchables(currentPage));
        // randomList is already set at this point, because the deal coroutine assigns it before
        // its first yield. This call turns every card to its back straight away.
        this.showReverseCards();
    }

    private void createParityCards(Page page)
    {

        List<GameObject> newListTouchables = new List<GameObject>();
        // Shuffles the cards, then keeps the first couples cards as a new list. A page with fewer
        // than couples cards makes GetRange throw.
        page.ListTouchablesPrefabs = this.sortListRandom(page.ListTouchablesPrefabs);
        page.ListTouchablesPrefabs = page.ListTouchablesPrefabs.GetRange(0,couples);
        foreach (GameObject touchablePrefab in page.ListTouchablesPrefabs)
        {
            // Each clone gets a fresh ElementTouchable with the image, initial position, sound,
            // solution and cell copied from the original. The clone is also pointed at itself, at
            // this card and at this controller.
            GameObject pairCard = GameObject.Instantiate(touchablePrefab);
            ElementTouchable touchable = new ElementTouchable();

            touchable.ImageName = touchablePrefab.GetComponent<TouchableScript>().Touchable.ImageName;
            touchable.PosInitialX = touchablePrefab.GetComponent<TouchableScript>().Touchable.PosInitialX;
            touchable.PosInitialY = touchablePrefab.GetComponent<TouchableScript>().Touchable.PosInitialY;
            touchable.PosInitialZ = touchablePrefab.GetComponent<TouchableScript>().Touchable.PosInitialZ;
            touchable.DictSound = touchablePrefab.GetComponent<TouchableScript>().Touchable.DictSound;
            touchable.DictSolution = touchablePrefab.GetComponent<TouchableScript>().Touchable.DictSolution;
            touchable.Celda = touchablePrefab.GetComponent<TouchableScript>().Touchable.Celda;
            pairCard.GetComponent<TouchableScript>().Touchable = touchable;
            pairCard.GetComponent<TouchableScript>().Prefab = pairCard;
            pairCard.GetComponent<TouchableScript>().Card = this.Card;
            pairCard.GetComponent<TouchableScript>().MainController = this.gameObject;
            newListTouchables.Add(pairCard);
        }
        // Clones are appended after the loop, so the page ends with the originals followed by
        // their copies, 2 × couples cards in all.
        foreach (GameObject prefab in newListTouchables)
        {
            page.ListTouchablesPrefabs.Add(prefab);
        }
    }

    IEnumerator showMemoryTouchables(Page page)
    {
        int touchablesSize = page.ListTouchablesPrefabs.Count;
        int elementsInRow = this.Card.NumColumnas;

        // Half the dealt cards, which equals the number of pairs. For example, 12 cards give 6
        // goals.
        page.SuccessGoals = touchablesSize / 2;

        tk2dSprite spriteElement;
        spriteElement = page.ListTouchablesPrefabs[0].GetComponent<tk2dSprite>();
        float elementWidth = spriteElement.GetUntrimmedBounds().size.x;
        float elementHeight = spriteElement.GetUntrimmedBounds().size.y;

        // Slots are spaced by the first card's size plus the card's Increment. For example, a
        // width of 100 and an Increment of 10 put columns 110 apart.
        float offsetX = elementWidth + this.card.Increment;
        float offsetY = elementHeight + this.card.Increment;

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
        // The page list is shuffled in place, so it and randomList are the same object.
        this.randomList = this.sortListRandom(page.ListTouchablesPrefabs);
        float delay = 0.15f;
        foreach (GameObject prefab in randomList)
        {
            // Cards are placed one per frame. Each starts off screen at local (512, -800) and
            // tweens over 0.2 s, with the delay growing by 0.15 s per card.
            yield return 0;
            prefab.transform.localPosition = new Vector2(512, -800); // que no se ve al principio
            prefab.GetComponent<TouchableScript>().MainController = this.gameObject;
            iTween.MoveTo(prefab, iTween.Hash("x", currentPos.x, "y", currentPos.y, "time", 0.2f, "delay", delay));
            delay += 0.15f;
            tk2dSprite tmpSpriteT = prefab.GetComponent<tk2dSprite>();
            tmpSpriteT.SortingOrder = 2;
            tmpSpriteT.scale = new Vector3(1, 1);
            prefab.gameObject.SetActive(true);
            index++;
            // Every elementsInRow cards, x returns to the first card's cell and y drops by one
            // row. For example, with 4 columns the fifth card starts row two.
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
            prefab.GetComponent<TouchableScript>().enabled = false;
            // Colliders stay off after the deal until unlockCards, called from clickInfoBox, turns
            // them back on.
            prefab.GetComponent<BoxCollider>().enabled = false;
           StartCoroutine(prefab.GetComponent<TouchableScript>().loadSound());
        }
    }

    /// <summary>
    /// Sums each page's SuccessGoals as they stand at call time.
    /// </summary>
    private void calculateMaxSuccess()
    {
        foreach (Page page in this.listPages)
        {
            this.maxSuccessFor3Stars += page.SuccessGoals;
        }
    }

    private int calculateStars()
    {
        int successCount = 0;
        int falseCounter = 0;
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

        // Fails are checked first. No fails gives 3 stars, more fails than hits gives 1, and fails
        // of at least half the hits gives 2. Only when some fails are below half the hits do the
        // goal checks apply: all goals hit gives 3, at least half gives 2, and any hit gives 1.
        // For example, 6 hits out of 6 goals with 0, 2, 3 or 7 fails give 3, 3, 2 and 1 stars.
        if (falseCounter == 0)
        {
            return 3;
        }
        else if (falseCounter > successCount)
        {
            return 1;
        }
        else if (falseCounter >= (successCount * 0.5))
        {
            return 2;
        }
        else if (successCount == this.maxSuccessFor3Stars)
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

        // Removes random cards until at most couples remain.
        while (page.ListTouchablesPrefabs.Count > couples)
        {
            int indexToDelete = Random.Range(0, page.ListTouchablesPrefabs.Count);

            page.ListTouchablesPrefabs.RemoveAt(indexToDelete);
        }
    }

    public List<GameObject> sortListRandom(List<GameObject> list)
    {
        List<GameObject> randomList = list;
        // A Fisher-Yates shuffle in place: each slot swaps with a random slot at or after it, and
        // the same list is returned.
        for (int i = 0; i < randomList.Count; ++i)
        {
            GameObject tmpObject = randomList[i];
            int rnd = Random.Range(i, randomList.Count);
            randomList[i] = randomList[rnd];
            randomList[rnd] = tmpObject;
        }

        return randomList;
    }

    public IEnumerator ReverseCards()
    {
        // After 1 s, starts the 2 s countdown to the flip back and shows every face with the game
        // paused.
        yield return new WaitForSeconds(1.0f);

        this.initCounterToReverse(kTimeToReverse,false);
        this.showRealImageCards();
    }

    public bool isCounterToReverseStarted()
    {
        return this.counterToReverseStarted;
    }

    private void playSoundShowCards(float delay)
    {
        audioSourceShowCards.clip = audioClipShowCards;
        audioSourceShowCards.PlayDelayed(delay);

    }

    private void playSoundReverseCards(float delay)
    {
        // Both sound methods use audioSourceShowCards, so each call replaces the clip the other
        // one started.
        audioSourceShowCards.clip = audioClioReverseCards;
        audioSourceShowCards.PlayDelayed(delay);
    }

    private void lockCards()
    {
        foreach (GameObject prefab in this.randomList)
        {
            prefab.GetComponent<BoxCollider>().enabled = false;
        }
    }

    private void unlockCards()
    {
        foreach (GameObject prefab in this.randomList)
        {
            prefab.GetComponent<BoxCollider>().enabled = true;
        }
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
        // With infoShow false, this starts the face-up preview and enables the card colliders;
        // otherwise it only resumes the main counter. The info box is hidden in both cases.
        if (!infoShow)
        {
            StartCoroutine(ReverseCards());
            this.unlockCards();
        }
        else
        {
            this.resumeCounter();
        }
        this.hideInfoBox();
    }

    protected override void showExitoSplash()
    {
        // Stars are computed now and passed to the base splash, which shows them after a 1.5 s
        // delay.
        StartCoroutine(base.showExitoSplashWithStarsAndDelay(this.calculateStars(), 1.5f));
    }
}
