/*
 * Drives a painting card screen: on start it loads the card and its pages, hangs the pages
 * container under the background sprite, shows the background, starts the counter and opens the
 * info box. When the base controller calls showElements, each touchable, static and button on the
 * current page gets the shared controller object and is shown. Update defers to the base class
 * until the game state reports game over, then starts the success splash, which always scores
 * three stars. A chain of iTween callbacks can pan the background right, left and back with its
 * collider off, and unpauses the game when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * Viewer for the "Pintar" blackboard.
 * */

public class PaintScript : ViewerController
{
    public GameObject sprBackground;
    int zOrder = 0;

	bool backgroundScrolling = false;

    // Use this for initialization
    void Start()
    {
        initCard();
        initPages();

        // Reparenting the pages container under the background makes every page element follow the
        // background when the scroll tween moves it.
        GameObject.Find(kPagesContainerName).transform.parent = sprBackground.transform;

        showBackground();

        initCounter(kCounterInitTime, true, false);

        showInfoBox();
    }

    List<GameObject> listPlaceHoldersSprites = new List<GameObject>();

    public override void Update()
    {
        // Once the splash is showing nothing else runs, and game over starts the splash before the
        // base update gets a turn.
        if(SuccessSplashShowing)
        {
            return;
        }
        
        if (GameState.Instance.getGameOver()) 
		{
			showExitoSplash();
			return ;
		}

        base.Update();
    }

    void showBackground()
	{
		// An empty image name leaves the background sprite untouched; sorting order -1 keeps the
		// background behind elements drawn at higher orders.
		if (card.ImageBackGround.Length > 0) 
		{
			sprBackground.GetComponent<tk2dSprite>().SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension (card.ImageBackGround));
			sprBackground.GetComponent<tk2dSprite>().GetComponent<MeshRenderer>().enabled = true;
			sprBackground.GetComponent<tk2dSprite>().SortingOrder = -1;
		}
		if (HasScroll)
		{
			sprBackground.AddComponent<BoxCollider>();
		}
	}

    protected override void showElements()
	{
        showTouchables();

        showStatics();
        
        showButtons();
    }

    void showStatics()
    {
        foreach(GameObject prefab in currentPage.ListStaticsPrefabs)
        {
			prefab.GetComponent<StaticScript> ().MainController = controller;
			prefab.GetComponent<StaticScript>().showStatics();
        } 
    }
    
	void showTouchables()
	{
        foreach(GameObject prefab in currentPage.ListTouchablesPrefabs)
        {
            prefab.GetComponent<TouchableScript>().MainController = controller;
    		prefab.GetComponent<TouchableScript>().showTouchable();
        } 
	}

    void showButtons()
	{
        foreach(GameObject prefab in currentPage.ListButtonsPrefabs)
        {
            prefab.GetComponent<ButtonScript>().MainController = controller;
    		prefab.GetComponent<ButtonScript>().showButton();
		} 
	}

    /// <summary>
    /// Pans half a design width right, a full width left, then half right again, a net move of
    /// zero: with a width of 1024 that is +512, -1024, +512. The collider stays off until
    /// onCompleteScroll.
    /// </summary>
    IEnumerator doScroll()
	{
		yield return new WaitForSeconds (1f);
		sprBackground.GetComponent<BoxCollider>().enabled = false;
		iTween.MoveBy(sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth()*0.5, "y", 0f, "time",1f, "easeType",iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "scrollToRight" ));
	}

	void scrollToRight()
	{
		iTween.MoveBy(sprBackground, iTween.Hash("x", -UtilitiesViewers.getDesignResolutionWidth(), "y", 0f, "time",2f, "easeType",iTween.EaseType.linear,  "oncompletetarget", gameObject, "oncomplete", "scrollToCenter", "delay", 0.5f));
	}

	void scrollToCenter()
	{
		iTween.MoveBy(sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth()*0.5f, "y", 0f, "time",1f, "easeType",iTween.EaseType.linear,  "oncompletetarget", gameObject, "oncomplete", "onCompleteScroll", "delay", 0.5f));
	}

	void onCompleteScroll()
	{
		sprBackground.GetComponent<BoxCollider>().enabled = true;
		GameState.Instance.setGamePaused(false);
	}

	void activateContainers()
	{
		Debug.Log ("activateContainers");
		foreach(GameObject prefab in currentPage.ListTouchablesPrefabs)
		{
			prefab.SetActive (true);
		}
    }

	public void clickInfoBox(tk2dUIItem item)
	{
        hideInfoBox();
        resumeCounter();
    }

    /// <summary>
    /// Returns 3 whatever the fails, so every success splash on this screen shows three stars.
    /// </summary>
    int calculateStars()
	{
        stars = 3;
		return stars;
	}

	public void playAudioSuccess()
	{
		audioSourceSuccess.Play ();
	}

	public void playAudioFail()
	{
        Debug.Log("REPRODUCE SONIDO FALLO");
		audioSourceFail.Play ();
	}

	public bool isBackgroundScrolling()
	{
		return this.backgroundScrolling;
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
        StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.5f));
	}
}
