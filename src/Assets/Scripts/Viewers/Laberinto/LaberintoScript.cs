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

    private const int kNumMoves3Stars = 30;

    private const int kPagesToShow = 0;

    private int couples;

    private int maxSuccessFor3Stars;

    void Start()
    {
        Debug.Log("Start del laberinto");
        initCard();
        initPages();
        this.createCells();
        this.showElements();
        StartCoroutine(showInfoBoxWithDelay((0.2f * couples) * 2));
    }
    public void createCells()
    {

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
        currentPage = listPages[0];
        currentPage.Showing = true;
    }

    public override void Update()
    {
        if (!infoBoxPrefab.activeInHierarchy)
        {
            this.startCounter();
        }
        if (SuccessSplashShowing)
        {
            return;
        }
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
        
        GameObject tempMatrix = currentPage.ListMatrixCellPrefabs[1];
        tempMatrix.GetComponent<MatrixCellScript>().MainController = controller;
        tempMatrix.SetActive(true);
        tempMatrix.GetComponent<MatrixCellScript>().showMatrixCell();
        (tempMatrix.GetComponent(typeof(RectTransform)) as RectTransform).sizeDelta = new Vector2(100, 100);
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
        return false;
    }

    protected override void showExitoSplash()
    {
    }

    private void playSoundShowCards(float delay)
    {
    }

    private void playSoundReverseCards(float delay)
    {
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
}
