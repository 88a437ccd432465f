/*
 * Maze-tracing game viewer. Each page holds a MatrixScript of groups of strokes, and the player
 * traces the current stroke by touching cells: from a start cell, through any forced cells in
 * their order, to an end cell. Start creates one cell object per matrix element, counts each
 * page's strokes as its success goal and totals them for the star rating. MatrixCellScript reports
 * presses and drags to touchMatrixCell and releases to clearStroke. A finished stroke adds a
 * success and advances to the next stroke or group, and Update runs the countdown sound and shows
 * the result splash on game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaberintoScript : ViewerController
{
    public AudioSource audioSourceFlipCards;
    public AudioSource audioSourceCountDown;
    public AudioClip audioClipShowCards;
    public AudioClip audioClioReverseCards;

    private List<GameObject> randomList = new List<GameObject>();

    private const float kTimeToReverse = 2.0f;

    /// <summary>
    /// A run that completes every stroke with at most this many accepted cell touches earns three
    /// stars.
    /// </summary>
    private const int kNumMoves3Stars = 30;

    private const int kPagesToShow = 0;

    private int couples;

    private int maxSuccessFor3Stars;

    /// <summary>
    /// Counts every accepted cell touch, including touches in strokes that are later cleared.
    /// </summary>
    private int moves;
    /// <summary>
    /// True while a stroke is being traced: an accepted press on a start cell sets it, and
    /// finishing or clearing the stroke resets it.
    /// </summary>
    private bool tracing;

    void Start()
    {
        Debug.Log("Start del laberinto");
        initCard();
        initPages();
        initCounter(kCounterInitTime, true, false);
        this.createCells();
        this.showElements();
        // Must run after createCells, which fills in each page's SuccessGoals.
        calculateMaxSuccess();
        // The info box delay grows by 0.4 s per couple.
        StartCoroutine(showInfoBoxWithDelay((0.2f * couples) * 2));
    }
    public void createCells()
    {
        foreach (Page page in listPages)
        {
            // On a fresh matrix the group index is 0, so this selects group "1" and, through
            // nextGroup, its stroke "1". A matrix without a group "1" is left with no current
            // group.
            page.Matrix.hasNextGroup();
            foreach (MatrixGroupScript group in page.Matrix.Groups.Values)
            {
                // Each stroke counts as one success, so a page whose groups have 2 and 3 strokes
                // needs 5.
                page.SuccessGoals += group.Strokes.Count;
            }
            foreach (ElementMatrixCell element in page.Matrix.AllElements)
            {
                GameObject cell = Instantiate(Resources.Load("Prefabs/Viewer/MatrixCellPrefab", typeof(GameObject))) as GameObject;
                cell.GetComponent<MatrixCellScript>().MatrixCell = element;
                cell.GetComponent<MatrixCellScript>().Prefab = cell;
                cell.GetComponent<MatrixCellScript>().Card = card;
                cell.transform.parent = page.PageContainer.transform;
                // Cells start inactive; showElements activates the current page's cells.
                cell.SetActive(false);
                page.ListMatrixCellPrefabs.Add(cell);
            }
        }
    }

    //Celda tocada: el trazo actual empieza en un start, pasa por los touch (los forced en su orden) y acaba en un end
    public void touchMatrixCell(ElementMatrixCell cell, bool down)
    {
        MatrixStrokeScript stroke = currentPage.Matrix.CurrentGroup.CurrentStroke;
        ElementMatrixCell element = null;
        // Matches by NumCell, taking the first hit in the stroke's order: start, touch, end,
        // clear, then forced elements of every order.
        foreach (ElementMatrixCell candidate in stroke.AllElements)
        {
            if (candidate.NumCell == cell.NumCell)
            {
                element = candidate;
                break;
            }
        }
        // A cell outside the current stroke wipes an active trace; clearStroke does nothing when
        // no trace is active.
        if (!GameState.Instance.getGamePaused() && element == null)
        {
            clearStroke();
        }
        // Already-tapped cells are skipped, so dragging over the same cell again neither counts a
        // move nor fails.
        if (GameState.Instance.getGamePaused() || element == null || element.Tapped)
        {
            return;
        }
        // A press has to land on a start element to begin a trace.
        if (down && !stroke.StartElements.Contains(element))
        {
            return;
        }
        // Drag reports only count once a trace has begun.
        if (!down && !tracing)
        {
            return;
        }
        tracing = true;
        moves++;
        element.Tapped = true;
        // Only the forced set for the current order matches here. A forced cell of a later order
        // is not in this list and falls through to the checks below.
        if (stroke.CurrentForcedElements.Contains(element))
        {
            stroke.increaseForcerOrder();
        }
        else if (stroke.EndElements.Contains(element) && stroke.CurrentForcedElements.Count == 0)
        {
            tracing = false;
            currentPage.SuccessCounter++;
            audioSourceSuccess.Play();
            // hasNextStroke already moves to the next stroke when one exists, so this line both
            // tests and advances. Only when the group has no more strokes does hasNextGroup move
            // to the next group and its first stroke.
            if (!checkCompletedPage(currentPage) && !currentPage.Matrix.CurrentGroup.hasNextStroke())
            {
                currentPage.Matrix.hasNextGroup();
            }
        }
        else if (!stroke.StartElements.Contains(element) && !stroke.TouchElements.Contains(element))
        {
            clearStroke();
        }
    }

    //Celda equivocada o dedo levantado antes del final: se borra el trazo
    public void clearStroke()
    {
        // Every release reaches here, so a release after a finished stroke, when tracing is
        // already false, costs no fail.
        if (!tracing)
        {
            return;
        }
        tracing = false;
        currentPage.Fails++;
        audioSourceFail.Play();
        // Resets forced progress and untaps every element so the stroke can be retried from a
        // start cell.
        currentPage.Matrix.CurrentGroup.CurrentStroke.ForcedOrder = 0;
        foreach (ElementMatrixCell element in currentPage.Matrix.CurrentGroup.CurrentStroke.AllElements)
        {
            element.Tapped = false;
        }
    }


    public IEnumerator showLaberinto()
    {
        yield return new WaitForSeconds(1.0f);
    }

    private IEnumerator showInfoBoxWithDelay(float time)
    {
        yield return new WaitForSeconds(time);
        showInfoBox();
    }

    //Inicializacion de las paginas
    private void initPages()
    {
        selectRandomPages(kPagesToShow);
        listPages = new List<Page>(listPages);
        // The first page in the list becomes the visible one.
        currentPage = listPages[0];
        currentPage.Showing = true;
    }

    public override void Update()
    {
        // Once the info box is no longer active, the counter starts and the flag is cleared so
        // this happens only once.
        if (infoShow && !infoBoxPrefab.activeInHierarchy)
        {
            this.startCounter();
            infoShow = false;
        }
        if (SuccessSplashShowing)
        {
            return;
        }
        // Game over pauses the counter, silences the countdown and opens the splash. Later frames
        // stop at the SuccessSplashShowing check once it is set.
        if (GameState.Instance.getGameOver())
        {
            this.pauseCounter();
            this.stopAudioCountDown();
            this.showExitoSplash();
            return;
        }
        if (GameState.Instance.getGamePaused())
        {
            return;
        }
        if (this.counterPrefab != null && this.counterPrefab.GetComponent<CounterScript>().isActiveAndEnabled)
        {
            // Under 10 seconds left the countdown sound plays.
            if (this.counterPrefab.GetComponent<CounterScript>().getCounter() < 10)
            {
                this.playAudioCountDown();
            }
            else
            {
                this.stopAudioCountDown();
            }
        }
        base.Update();
    }

    private IEnumerator unPauseGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameState.Instance.setGamePaused(false);
    }


    private void showElements()
    {
        int ImagesNumber = card.ImageBackGround.Length;

        if (!currentPage.Showing)
        {
            currentPage.PageContainer.SetActive(false);
        }
        
        // Each cell gets the controller that receives its touches, is moved to its matrix position
        // and is sized 100 by 100, which MatrixCellScript.Update uses as its hit box.
        foreach (GameObject cellPrefab in currentPage.ListMatrixCellPrefabs)
        {
            cellPrefab.GetComponent<MatrixCellScript>().MainController = controller;
            cellPrefab.SetActive(true);
            cellPrefab.GetComponent<MatrixCellScript>().showMatrixCell();
            (cellPrefab.GetComponent(typeof(RectTransform)) as RectTransform).sizeDelta = new Vector2(100, 100);
        }
    }


    //CALCULATE MAX SUCCESS FOR 3 STARS
    private void calculateMaxSuccess()
    {
        //Recorrer sacando de las paginas el numero de success y sumarlo a maxSuccessFo3Stars
        foreach (Page p in listPages)
        {
            maxSuccessFor3Stars += p.SuccessGoals;
        }
    }

    protected bool checkCompletedPage(Page page)
    {
        Debug.Log("checkCompletedPage HIJO");
        // A page is complete exactly when its successes equal its goal.
        return page.SuccessCounter == page.SuccessGoals;
    }

    private int calculateStars()
    {
        int success = 0;
        foreach (Page page in listPages)
        {
            success += page.SuccessCounter;
        }
        // Example with 12 goals: 12 successes in 28 moves give 3 stars, 12 in 35 moves give 2, 5
        // successes give 1 and none give 0.
        if (success < maxSuccessFor3Stars)
        {
            if (success > 0)
            {
                stars = 1;
            }
            else
            {
                stars = 0;
            }
        }
        else if (moves <= kNumMoves3Stars)
        {
            stars = 3;
        }
        else
        {
            stars = 2;
        }
        return stars;
    }

    protected override void showExitoSplash()
    {
        StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.5f));
    }

    private void playSoundShowCards(float delay)
    {
    }

    private void playSoundReverseCards(float delay)
    {
    }

    public void playAudioCountDown()
    {
        // The isPlaying guard lets Update call this every frame without restarting the sound.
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
}
