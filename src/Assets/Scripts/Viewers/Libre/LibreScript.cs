/*
 * Free-play viewer. It loads the card and pages, puts the pages container under the background
 * sprite so both move together, shows the background and the info box, and on game over opens a
 * success splash with three stars. showElements displays the current page's touchables, statics,
 * buttons, draggables and containers, giving each the controller it reports to. doScroll chains
 * three iTween moves through named completion callbacks: the background pans right, then across to
 * the left, then back to center, and finally the game is unpaused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LibreScript : ViewerController
{
    public GameObject sprBackground;
    private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();
    int zOrder;
    private bool backgroundScrolling = false;

    void Start()
    {
        initCard();
        initPages();
        // After reparenting, page elements follow the background whenever it scrolls.
        GameObject.Find(kPagesContainerName).transform.parent = this.sprBackground.transform;
        showBackground();
        initCounter(kCounterInitTime, true, false);
        showInfoBox();

    }

    public override void Update()
    {
        if (SuccessSplashShowing)
        {
            return;
        }
        // On game over the splash is requested and base.Update is skipped for that frame.
        if (GameState.Instance.getGameOver())
        {
            this.showExitoSplash();
            return;
        }
        base.Update();
    }


    private void showBackground()
    {
        // An empty image name leaves the background sprite as it is.
        if (card.ImageBackGround.Length > 0)
        {
            sprBackground.GetComponent<tk2dSprite>().SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
            sprBackground.GetComponent<tk2dSprite>().GetComponent<MeshRenderer>().enabled = true;
            // A sorting order of -1 draws the background behind sprites with a higher order.
            sprBackground.GetComponent<tk2dSprite>().SortingOrder = -1;
        }
        if (this.HasScroll)
        {
            // Only scrolling cards get a collider; doScroll and onCompleteScroll switch it off and
            // on.
            sprBackground.AddComponent<BoxCollider>();
        }
    }

    protected override void showElements()
    {
        showTouchables();
        showStatics();
        showButtons();
        showDragables();
        showContainers();
    }

    private void showContainers()
    {
        foreach (GameObject container in currentPage.ListContainersPrefabs)
        {
            container.GetComponent<ContainerScript>().showContainer();
        }
    }

    private void showDragables()
    {
        foreach (GameObject draggable in currentPage.ListDraggablesPrefabs)
        {
            draggable.GetComponent<DraggableScript>().MainController = controller;
            draggable.GetComponent<DraggableScript>().showDraggable();
            // Draggables are reset to unit scale after they are shown.
            draggable.transform.localScale = new Vector2(1, 1);
        }
    }

    private void showStatics()
    {
        foreach (GameObject staticItem in currentPage.ListStaticsPrefabs)
        {
            staticItem.GetComponent<StaticScript>().MainController = controller;
            staticItem.GetComponent<StaticScript>().showStatics();
        }
    }

    private void showTouchables()
    {
        foreach (GameObject touchable in currentPage.ListTouchablesPrefabs)
        {
            touchable.GetComponent<TouchableScript>().MainController = controller;
            touchable.GetComponent<TouchableScript>().showTouchable();
        }
    }

    private void showButtons()
    {
        foreach (GameObject buttonItem in currentPage.ListButtonsPrefabs)
        {
            buttonItem.GetComponent<ButtonScript>().MainController = controller;
            buttonItem.GetComponent<ButtonScript>().showButton();
        }
    }

    private IEnumerator doScroll()
    {
        yield return new WaitForSeconds(1);
        // The collider is off during the pan, so the background can't be clicked while it moves.
        this.sprBackground.GetComponent<BoxCollider>().enabled = false;
        // With design width W the pan goes +0.5W over 1 s, then -W over 2 s after 0.5 s, then
        // +0.5W over 1 s after 0.5 s. The net move is zero, and the whole sequence takes about 6 s
        // including the first wait.
        iTween.MoveBy(sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth() * 0.5, "y", 0f, "time", 1f, "easeType", iTween.EaseType.linear,
                   "oncompletetarget", this.gameObject, "oncomplete", "scrollToRight"));
    }

    private void scrollToRight()
    {
        iTween.MoveBy(sprBackground, iTween.Hash("x", -UtilitiesViewers.getDesignResolutionWidth(), "y", 0f, "time", 2f, "easeType", iTween.EaseType.linear,
                   "oncompletetarget", this.gameObject, "oncomplete", "scrollToCenter", "delay", 0.5f));
    }

    private void scrollToCenter()
    {
        iTween.MoveBy(sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth() * 0.5f, "y", 0f, "time", 1f, "easeType", iTween.EaseType.linear,
                   "oncompletetarget", this.gameObject, "oncomplete", "onCompleteScroll", "delay", 0.5f));

    }

    private void onCompleteScroll()
    {
        this.sprBackground.GetComponent<BoxCollider>().enabled = true;
        // The game becomes playable only once the background is back at center.
        GameState.Instance.setGamePaused(false);
    }

    //Activa los containers de los touchables
    private void activateContainers()
    {
        Debug.Log("activateContainers");
        // Activates every touchable of the current page.
        foreach (GameObject touchablePref in currentPage.ListTouchablesPrefabs)
        {
            touchablePref.SetActive(true);
        }
    }

    public void clickInfoBox(tk2dUIItem item)
    {
        this.hideInfoBox();
        this.resumeCounter();
    }

    private int calculateStars()
    {
        // This viewer always awards three stars.
        stars = 3;
        return stars;
    }

    public void playAudioSuccess()
    {
        this.audioSourceSuccess.Play();
    }

    public void playAudioFail()
    {
        Debug.Log("REPRODUCE SONIDO FALLO");
        this.audioSourceFail.Play();
    }

    public bool isBackgroundScrolling()
    {
        // Only stored and returned here; nothing in this class reads it.
        return backgroundScrolling;
    }

    public void setBackgroundScrolling(bool value)
    {
        backgroundScrolling = value;
    }

    public bool isObjetivoUnicoCard()
    {
        return this.HasObjetivoUnico;
    }

    protected override void showExitoSplash()
    {
        Debug.Log("showExitoSplash del memory");
        StartCoroutine(showExitoSplashWithStarsAndDelay(this.calculateStars(), 0.25f));
    }
}
