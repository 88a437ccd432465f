/*
 * Runs a colour selection card where the player must pick the touchables that match a shown
 * objective. showElements first decides from the objective count whether the page has one
 * objective or several, then marks the correct touchables and places touchables and buttons,
 * optionally shuffling touchables over the recorded start positions. With several objectives,
 * selectedIsCorrect counts successes and, once an objective is complete, draws the next one at
 * random from the page list until SuccessGoals is reached. Update copies kNumObjetivosToShow into
 * SuccessGoals every frame, and the fails stored on each page decide the stars on the success
 * splash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/*
 * Viewer for the "Pintar" blackboard.
 * */

public class PintarSeleccionScript : ViewerController
{
    public GameObject sprBackground;
    public GameObject objetivosCounter;
    int zOrder = 0;

    Color colorSelected;

    ElementObjective objetivo;
    GameObject objetivoPrefab;

    /// <summary>
    /// Start positions of the touchables and buttons on the current page, used as the pool for
    /// random touchable placement; emptied at the start of showElements.
    /// </summary>
    List<Vector3> listAvailablePositions = new List<Vector3>();

    /// <summary>
    /// Sum over all pages of the fails still allowed for three stars, filled by calculateMaxFails
    /// at start and possibly raised by calculateStars.
    /// </summary>
    int maxFailsFor3Stars = 0;
    int fails = 0;
    /// <summary>
    /// Number of successes the current page needs; showObjective sets it and calculateGoals copies
    /// it into the page on every Update.
    /// </summary>
    int kNumObjetivosToShow = 6;

	bool backgroundScrolling = false;

    /// <summary>
    /// Buttons whose action is Paint, each holding the colour parsed from its action value.
    /// </summary>
    List<GameObject> paletaList = new List<GameObject>();
    public GameObject selectedButton;

    // Use this for initialization
    void Start()
    {
        initCard();
        initPages();

        // Parenting the pages under the background makes them move with it during the scroll
        // tween.
        GameObject.Find(kPagesContainerName).transform.parent = sprBackground.transform;

        showBackground();

        // Runs after initPages because it reads every page in listPages.
        calculateMaxFails();

        showInfoBox();
    }

    public override void Update()
    {
        if(SuccessSplashShowing)
        {
            return;
        }
    
        base.Update();

        calculateGoals();
    }

    protected override void showElements()
	{
		// Must run first, because the counter reset and showObjective both branch on
		// HasObjetivoUnico.
		setSelectionType();

        if(!HasObjetivoUnico)
        {
            // The half-second wait lets Update copy the goal count that showObjective sets below
            // into SuccessGoals before the counter is initialised from it.
            StartCoroutine(resetObjetivosCounter(0.5f));
        }

        // showTouchables and showButtons both append start positions, so a list left from an
        // earlier page would mix positions from two pages.
        listAvailablePositions.Clear();

        showObjective();

        showTouchables();

        showButtons();
        
        showStatics();
    }

    void calculateGoals()
    {
        currentPage.SuccessGoals = kNumObjetivosToShow;
    }

    void showBackground()
	{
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

	void showButtons()
	{
        foreach(GameObject prefab in currentPage.ListButtonsPrefabs)
        {
    		prefab.GetComponent<ButtonScript>().showButton();
    		zOrder = prefab.GetComponent<tk2dSprite>().SortingOrder;
            prefab.GetComponent<ButtonScript>().viewerController = this;
            prefab.GetComponent<ButtonScript>().MainController = controller;

            Vector3 positionAvailable = new Vector3(prefab.GetComponent<ButtonScript>().Button.PosInitialX, prefab.GetComponent<ButtonScript>().Button.PosInitialY, 0);
            listAvailablePositions.Add(positionAvailable);

            // With a scrolling background the buttons stay hidden; activateContainers later
            // re-enables touchables only.
            if(HasScroll)
            {
                prefab.SetActive(false);
            }

            if(prefab.GetComponent<ButtonScript>().Button.Label != null && prefab.GetComponent<ButtonScript>().Button.Label.Count > 0)
            {
                prefab.GetComponent<ButtonScript>().showLabel();
            }

            if(prefab.GetComponent<ButtonScript>().Button.Action.Equals("Paint"))
            {
                // The action value is upper-cased before hexToColor parses it.
                prefab.GetComponent<ButtonScript>().Button.Color = UtilitiesViewers.hexToColor(prefab.GetComponent<ButtonScript>().Button.ActionValue.ToUpper());
                paletaList.Add(prefab);
		    }
        } 

        // When TouchablesRandom is set, showTouchables has already used up the touchable
        // positions, so this call places the touchables again over the button start positions
        // added in the loop above.
        if(card.TouchablesRandom)
        {
            showTouchablesAtRandomPositionsAtPage();
        }
	}

    void showTouchables()
	{
        foreach(GameObject prefab in currentPage.ListTouchablesPrefabs)
        {
    		prefab.GetComponent<TouchableScript>().showTouchable();
    		zOrder = prefab.GetComponent<tk2dSprite>().SortingOrder;
            prefab.GetComponent<TouchableScript>().viewerController = this;
            prefab.GetComponent<TouchableScript>().MainController = controller;

            Vector3 positionAvailable = new Vector3(prefab.GetComponent<TouchableScript>().Touchable.PosInitialX, prefab.GetComponent<TouchableScript>().Touchable.PosInitialY, 0);
            listAvailablePositions.Add(positionAvailable);

            if(HasScroll)
            {
                prefab.SetActive(false);
            }

            if(prefab.GetComponent<TouchableScript>().Touchable.Label != null && prefab.GetComponent<TouchableScript>().Touchable.Label.Count > 0)
            {
                prefab.GetComponent<TouchableScript>().showLabel();
            }
		} 

        // Runs before showButtons, so the pool holds only touchable start positions here and each
        // touchable takes one of them at random.
        if(card.TouchablesRandom)
        {
            showTouchablesAtRandomPositionsAtPage();
        }
	}

	void showObjective()
	{
        // El que indicamos
        objetivo = currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().Objective;
        // With a single objective the goal is the number of touchables it lists, so an objective
        // naming 4 touchables needs 4 correct picks; with several objectives the goal is the
        // number of objective prefabs.
        kNumObjetivosToShow = objetivo.ListTouchablesIds.Count;
        if(!HasObjetivoUnico)
        {
            kNumObjetivosToShow = currentPage.ListObjectivesPrefabs.Count;
        }
        currentPage.ListObjectivesPrefabs[0].gameObject.GetComponent<BoxCollider>().enabled = false;

        // Los touchables que pertenecen al objetivo, asi no buscaremos por aplicar los de color en cada ronda

        if(objetivo.ListTouchablesIds.Count > 0)
        {
            // Sets CorrectOne on every touchable whose Id the objective lists, so a pick can be
            // judged without searching the objective again.
            foreach(GameObject prefab in currentPage.ListTouchablesPrefabs)
            {
                foreach(string touchableId in objetivo.ListTouchablesIds)
                {
                    if(prefab.GetComponent<TouchableScript>().Touchable.Id.Equals(touchableId))
                    {
                        prefab.GetComponent<TouchableScript>().CorrectOne = true;
                    }
                }
            }
        }
        else
        {
            Debug.Log("*** ATENCION!!! HAY UN OBJETIVO SIN TOUCHABLE ASOCIADOS. ESTO ES UN ERROR. ***");
        }
	}

    void showStatics()
    {
        foreach(GameObject prefab in currentPage.ListStaticsPrefabs)
        {
            prefab.GetComponent<StaticScript>().MainController = controller;
            prefab.GetComponent<StaticScript>().showStatics();

            // Statics are moved to local z 1, further along z than the touchables that
            // getNewRandomObjetivo moves to z -5.
            prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, 1);
        } 
    }

    public void hideSelectedImage()
    {
    }

	/// <summary>
	/// Pans the background half a design width right, a full width left, then half right again, a
	/// net move of zero; a width of 1024 gives +512, -1024, +512. The collider is off until
	/// onCompleteScroll, which then draws the first objective and unpauses the game.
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
        StartCoroutine(showFirstObjetivo(0f));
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

	/// <summary>
	/// Judges one pick. A correct pick plays the success sound and adds to SuccessCounter unless
	/// wasPainted is true; a wrong pick adds one to the page's Fails, which calculateStars sums
	/// across pages. Nothing here yields, so the whole body runs on the coroutine's first step.
	/// </summary>
	public IEnumerator selectedIsCorrect(bool correct, bool wasPainted)
	{
        // La seleccion ha sido correcta
        if (correct)
		{
			playAudioSuccess();

			if(!wasPainted)
            {
                currentPage.SuccessCounter++;
            }

			if(!HasObjetivoUnico)
			{
				Debug.Log("HasObjetivoUnico");
				bool allCorrect = true;
				
				// Chequeo que el acierto tambien tenga todos sus objetivos, si tiene que tenerlos
				if(card.MarkAllObjectives)
				{
					// With MarkAllObjectives, the objective counts as complete only when every
					// touchable it lists has its tk2dUIItem disabled, and showCheck runs on each
					// listed touchable on every correct pick. For an objective listing 3
					// touchables with 2 disabled, allCorrect stays false.
					allCorrect = false;

					int numAciertosObjetivo = objetivoPrefab.GetComponent<ObjectiveScript>().Objective.ListTouchablesIds.Count;
					int numAciertosIdentificados = 0;

					foreach(string touchableId in objetivoPrefab.GetComponent<ObjectiveScript>().Objective.ListTouchablesIds)
					{
						foreach(GameObject prefab in currentPage.ListTouchablesPrefabs)
						{
							if(prefab.GetComponent<TouchableScript>().Touchable.Id.Equals(touchableId))
							{
								// Check que tambien se ha acertado
								prefab.GetComponent<TouchableScript>().showCheck();
								if(!prefab.gameObject.GetComponent<tk2dUIItem>().enabled)
								{
									numAciertosIdentificados++;
								}
							}
						}	
					}

					if(numAciertosIdentificados == numAciertosObjetivo)
					{
						allCorrect = true;
					}
				}

				// Estamos en una representación M a N, tenemos que pasar al siguiente objetivo y dejar en otra posición.
				if(allCorrect)
				{
                    if(objetivosCounter.activeInHierarchy)
                    {
                        objetivosCounter.GetComponent<ObjetivosCounterScript>().addObjetivoConseguido();
                    }
                    objetivoPrefab.GetComponent<ObjectiveScript>().Found = true;
					// A new objective is drawn only while SuccessCounter is below SuccessGoals;
					// once they are equal, no further objective appears.
					if(currentPage.SuccessGoals > currentPage.SuccessCounter)
					StartCoroutine (getNewRandomObjetivo ());
				}
			} 
		}
        // El fallo equivale a un intento fallido
		else
		{
            currentPage.Fails++;
            playAudioFail();
		}     
		yield break;
    }

	/// <summary>
	/// Hides the previous objective and picks a remaining one at random, then after 1.1 seconds
	/// shows it at its start position with sorting order 5 and z -2 and plays its sound. CorrectOne
	/// is cleared on every touchable and set again only on those the new objective lists, which
	/// move to local z -5. The list must not be empty when this runs.
	/// </summary>
	public IEnumerator getNewRandomObjetivo()
	{
		if (objetivoPrefab)
        {
            objetivoPrefab.SetActive(false);
        }

		// The integer form of Random.Range excludes its upper bound, so the index lies inside the
		// list whenever the list has items.
		int randomIndex = UnityEngine.Random.Range (0, currentPage.ListObjectivesPrefabs.Count);
		objetivoPrefab = currentPage.ListObjectivesPrefabs[randomIndex];

        yield return new WaitForSeconds(1.1f);

        objetivoPrefab.SetActive(true);
        objetivoPrefab.GetComponent<ObjectiveScript>().showObjectiveWithFirstTimeScaleEffect();

        objetivoPrefab.GetComponent<tk2dSprite>().SortingOrder = 5;
        objetivoPrefab.transform.position = new Vector3(objetivoPrefab.GetComponent<ObjectiveScript>().Objective.PosInitialX, objetivoPrefab.GetComponent<ObjectiveScript>().Objective.PosInitialY, -2);

        objetivo = objetivoPrefab.GetComponent<ObjectiveScript>().Objective;
		objetivoPrefab.GetComponent<ObjectiveScript>().playSound();

		// Hay un objetivo por cada touchable y los touchable tienen su componente en base al objetivo
        foreach(GameObject prefab in currentPage.ListTouchablesPrefabs)
        {
            prefab.GetComponent<TouchableScript>().CorrectOne = false;
        }

        foreach(GameObject prefab in currentPage.ListTouchablesPrefabs)
        {
            foreach(string touchableId in objetivoPrefab.GetComponent<ObjectiveScript>().Objective.ListTouchablesIds)
            {
                if(prefab.GetComponent<TouchableScript>().Touchable.Id.Equals(touchableId))
                {
                    prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, -5);
                    prefab.GetComponent<TouchableScript>().CorrectOne = true;
                }
            }
        }

        // Removing the chosen prefab means no objective is drawn twice on a page.
        currentPage.ListObjectivesPrefabs.Remove(currentPage.ListObjectivesPrefabs[randomIndex]);

        yield return 0;
    }

    void showTouchablesAtRandomPositionsAtPage()
    {
        int nextPosition;
        int count = 0;

        foreach(GameObject prefab in currentPage.ListTouchablesPrefabs)
        {
            // Each touchable takes a random remaining position, which is then removed, so no two
            // touchables share one; the pool needs at least as many positions as there are
            // touchables.
            nextPosition = UnityEngine.Random.Range(0, listAvailablePositions.Count);
            
            prefab.transform.position = new Vector3(listAvailablePositions[nextPosition].x, listAvailablePositions[nextPosition].y, listAvailablePositions[nextPosition].z);
            listAvailablePositions.RemoveAt(nextPosition);
            count++;
        }
    }

    /// <summary>
    /// Starts the objectives counter from SuccessGoals after the delay, and only if the counter
    /// object is active in the hierarchy.
    /// </summary>
    IEnumerator resetObjetivosCounter(float delay)
    {
    	yield return new WaitForSeconds(delay);

        if(objetivosCounter.activeInHierarchy)
        {
    	    objetivosCounter.GetComponent<ObjetivosCounterScript>().initWithTotalObjetivos(currentPage.SuccessGoals);
        }
    }

    /// <summary>
    /// Looks up every object first and removes them by reference afterwards, so earlier removals
    /// don't shift later indexes: indexes 0 and 2 of A, B, C remove and destroy A and C.
    /// </summary>
    void removeIndexFromObjectivesList(List<int> listIndexes)
    {
        Debug.Log("removeIndexFromObjectivesList");

        List<GameObject> listToRemove = new List<GameObject>();

        foreach(int indexToRemove in listIndexes)
        {
            listToRemove.Add(currentPage.ListObjectivesPrefabs[indexToRemove]);
        }

        foreach(GameObject objectiveToRemove in listToRemove)
        {
            currentPage.ListObjectivesPrefabs.Remove(objectiveToRemove);
            Destroy(objectiveToRemove);
        }
    }

	public GameObject getObjetivoPrefab()
	{
		return this.objetivoPrefab;
    }

	/// <summary>
	/// activateContainers runs right after the draw is started, so the touchables become active
	/// before the 1.1-second wait inside getNewRandomObjetivo ends.
	/// </summary>
	IEnumerator showFirstObjetivo(float delay)
	{
		yield return new WaitForSeconds (delay);

		StartCoroutine (getNewRandomObjetivo ());
        
        activateContainers();
    }


	public void clickInfoBox(tk2dUIItem item)
	{
        // The first objective is drawn here only when infoShow is false, and it appears half a
        // second later.
        if(!infoShow)
        {
            StartCoroutine (showFirstObjetivo(0.5f));
        }

        hideInfoBox();
    }

	/// <summary>
	/// For each page the allowed fails are 20% of SuccessGoals rounded down, so 6 goals give 1 and
	/// 4 goals give 0. A page still at 0 gets 1 if it has more than 3 touchables and is
	/// even-numbered, counting from 1. Each result is added to maxFailsFor3Stars without resetting
	/// it first.
	/// </summary>
	void calculateMaxFails()
	{
		int maxFails = 0;

        int pageNumber = 1;
        foreach(Page page in listPages)
        {
		    maxFails = (int)(page.SuccessGoals*0.2f);
            
            if(maxFails == 0 && page.ListTouchablesPrefabs.Count > 3 && pageNumber % 2 == 0)
            {
                maxFails = 1;
            }

            pageNumber++;
            
            maxFailsFor3Stars += maxFails;
        }
    }

    /// <summary>
    /// Sums Fails over all pages: at most maxFailsFor3Stars gives three stars, at most twice that
    /// gives two, at most three times gives one, else none. With a limit of 2, 3 fails give 2
    /// stars, 5 give 1 and 7 give 0.
    /// </summary>
    int calculateStars()
    {
        int totalFails = 0;

        foreach(Page page in listPages)
        {
            totalFails += page.Fails;
        }
        
        Debug.Log("Fallos totales: " + totalFails);

        if(totalFails <= maxFailsFor3Stars)
        {
            stars = 3;
            return stars;
        }

        // With a zero limit any fail would score no stars, so the limit becomes one fail per page:
        // with 3 pages, 4 fails give 2 stars and 8 give 1. The field keeps the new value.
        if(maxFailsFor3Stars == 0)
        {
            // Cada página tiene un fallo además.
            maxFailsFor3Stars = listPages.Count;
        }

        if(totalFails <= maxFailsFor3Stars*2)
        {
            stars = 2;
            return stars;
        }

        if(totalFails <= maxFailsFor3Stars*3)
        {
            stars = 1;
            return stars;
        }

        stars = 0;
        return stars;
	}

	IEnumerator showSplashWithDelay(float time)
	{
        yield return new WaitForSeconds(time);

        // The splash prefab is loaded by its Resources path and given the star count before its
        // animation starts.
        exitoSplashPrefab = Instantiate(Resources.Load("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject))) as GameObject;
        exitoSplashPrefab.GetComponent<ExitoScript>().starts = calculateStars();
        StartCoroutine(exitoSplashPrefab.GetComponent<ExitoScript>().showExito());

        StartCoroutine(stopAllStaticsAudios());
    }

	protected override void showExitoSplash()
	{
        // The flag is set before the one-second delay rather than when the splash appears.
        successSplashShowing = true;

        StartCoroutine(showSplashWithDelay(1f));
	}

	public void playAudioSuccess()
	{
		audioSourceSuccess.Play ();
	}

	public void playAudioFail()
	{
		audioSourceFail.Play ();
	}

	/// <summary>
	/// calculateStars does not read this value; it sums Fails from each page instead.
	/// </summary>
	public int Fails
	{
		set { fails = value;}
		get { return fails;}
	}

	public Color ColorSelected
	{
		set { this.colorSelected = value;}
		get { return this.colorSelected;}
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

	void setSelectionType()
	{
		// More than one objective prefab means several objectives; zero or one counts as a single
		// objective.
		if(currentPage.ListObjectivesPrefabs.Count > 1)
		{
			HasObjetivoUnico = false;
		}
		else
		{
			HasObjetivoUnico = true;
		}
	}
}
