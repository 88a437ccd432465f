/*
 * Runs a selection card in which the player taps touchables that match an objective.
 * setSelectionType chooses each page's mode from its objective count. With one objective, every
 * touchable linked to it is marked CorrectOne at once. With several, objectives are drawn one at a
 * time at random, each removed from the page's list once shown, and the touchables are re-marked
 * for each one. selectedIsCorrect takes the result of each tap and advances SuccessCounter, Fails
 * and the objective sequence, while Update recomputes the page's goal count every frame and opens
 * the success splash on game over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;
using System.Linq;
using Extensions;

public class SeleccionObjetivosScript : ViewerController
{

    /// <summary>
    /// Background sprite. Start reparents the pages container under it, so moving the background
    /// moves the whole page.
    /// </summary>
    public GameObject sprBackground;
    public GameObject objetivosCounter;

    /// <summary>
    /// Number of goals on the page: the linked touchable count in single-objective mode, the
    /// objective count in multi-objective mode.
    /// </summary>
    public int kNumObjetivosToShow = 6; // Num objetivos en la card
    int maxFailsFor3Stars = 1; // Para calcular estrellas

    List<Vector3> listAvailablePositions = new List<Vector3>();
    List<GameObject> listPlaceHoldersSprites = new List<GameObject>();

    int zOrder;
    ElementObjective objetivo;
    /// <summary>
    /// Objective currently displayed in multi-objective mode; it is null until the first one is
    /// drawn.
    /// </summary>
    GameObject objetivoPrefab;

    int fails = 0;
    bool backgroundScrolling;

    /// <summary>
    /// Correct taps toward the current objective in MarkAllObjectives mode. It is changed through
    /// CountCorrect and reset whenever an objective is completed.
    /// </summary>
    int countCorrect;

    bool nextObjective;

	// Use this for initialization
	void Start()
	{
        initCard();
        initPages();
        // Set pages parent container's parent to backgroundSprite that contains scrolling effect
        GameObject.Find(kPagesContainerName).transform.parent = sprBackground.transform;
        showBackground();
	    calculateMaxFails();
        showInfoBox();
	}

	// Update is called once per frame
	public override void Update()
	{
		if (SuccessSplashShowing) {
			return;
		}

        // On game over, the success splash opens instead of the base update running.
        if (GameState.Instance.getGameOver())
        {
            showExitoSplash();
            return;
        }

        base.Update();

        // The goal count is recomputed every frame, after the base update.
        calculateGoals();
	}

    /// <summary>
    /// In single-objective mode with MarkAllObjectives, every linked touchable is a goal (4 linked
    /// ids give 4); without it, one tap suffices. Multi-objective mode uses kNumObjetivosToShow as
    /// set in showElements.
    /// </summary>
    private void calculateGoals()
    {
        if (HasObjetivoUnico)
        {
            objetivo = (currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().Objective);
            if (card.MarkAllObjectives)
            {
                kNumObjetivosToShow = objetivo.ListTouchablesIds.Count;
            }
            else kNumObjetivosToShow = 1;
            currentPage.SuccessGoals = kNumObjetivosToShow;
        }
        else currentPage.SuccessGoals = kNumObjetivosToShow;
    }



    void showBackground()
    {
        if (card.ImageBackGround.Length>0) {
            sprBackground.GetComponent<tk2dSprite>().SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
            sprBackground.GetComponent<tk2dSprite>().GetComponent<MeshRenderer> ().enabled = true;
            sprBackground.GetComponent<tk2dSprite>().SortingOrder = -1;
        }

        // The background gets a collider only on scrolling cards; doScroll disables it while
        // moving and onCompleteScroll enables it again.
        if (HasScroll)
            sprBackground.AddComponent<BoxCollider> ();
    }

    /// <summary>
    /// Draws each touchable, wires it to this viewer and the main controller, and records its
    /// initial position. On scrolling cards the touchables stay inactive until activateContainers.
    /// Random placement then shuffles them among the recorded positions.
    /// </summary>
    void showTouchables()
    {
		foreach (GameObject prefab in currentPage.ListTouchablesPrefabs) {
			prefab.GetComponent<TouchableScript>().showTouchable();
			zOrder = prefab.GetComponent<tk2dSprite>().SortingOrder;
			prefab.GetComponent<TouchableScript>().viewerController = this;
			prefab.GetComponent<TouchableScript>().MainController = controller;

			Vector3 destination = new Vector3(prefab.GetComponent<TouchableScript>().Touchable.PosInitialX, prefab.GetComponent<TouchableScript>().Touchable.PosInitialY, 0);
			listAvailablePositions.Add(destination);
			if (HasScroll)
				prefab.SetActive (false);

			if (prefab.GetComponent<TouchableScript> ().Touchable.Label != null && prefab.GetComponent<TouchableScript> ().Touchable.Label.Count > 0) {
				prefab.GetComponent<TouchableScript> ().showLabel ();
			}
		}

        Debug.Log("card.TouchablesRandom" + card.TouchablesRandom);
        if (card.TouchablesRandom)
        {
            Debug.Log("card.TouchablesRandom" + card.TouchablesRandom);
            showTouchablesAtRandomPositionsAtPage(currentPage);
        }
        
    }

    /// <summary>
    /// Shows and voices the page's only objective and disables its collider so it cannot be tapped.
    /// It sets the goal count to the number of linked touchables and marks every touchable whose Id
    /// is in the objective's list as CorrectOne. An objective with no linked ids only produces a
    /// log entry.
    /// </summary>
    void showObjective()
    {
        GameObject objPrefab = currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().Prefab;
        objetivo = (currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().Objective);
        currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().showObjective();
        currentPage.ListObjectivesPrefabs[0].GetComponent<ObjectiveScript>().playSound();
        kNumObjetivosToShow = objetivo.ListTouchablesIds.Count;
        currentPage.ListObjectivesPrefabs[0].gameObject.GetComponent<BoxCollider>().enabled = false;


        if (objetivo.ListTouchablesIds.Count > 0)
        {                                                                   // Estamos en el caso de un objetivo único para toda la página
            foreach (GameObject itemTouchable in currentPage.ListTouchablesPrefabs)
            {                                                           // Recorremos todos los touchables buscando los asociados a el objetivo prefab creado           
                foreach (string touchableObjId in objetivo.ListTouchablesIds)
                {
                    if (itemTouchable.GetComponent<TouchableScript>().Touchable.Id.Equals(touchableObjId))        // Si corresponde al objetivo marcamos los booleanos para comparar
                    {
                        itemTouchable.GetComponent<TouchableScript>().CorrectOne = true;

                    }
                }
            }
        }

        else
            Debug.Log("*** ATENCION!!! HAY UN OBJETIVO SIN TOUCHABLE ASOCIADOS. ESTO ES UN ERROR. ***");
    }

	void showStatics() {

        foreach (GameObject prefab in currentPage.ListStaticsPrefabs) {

            prefab.GetComponent<StaticScript>().MainController = controller;
			prefab.GetComponent<StaticScript>().showStatics();

			// Keeps x and y and sets the local z to 1.
			prefab.transform.localPosition = new Vector3(prefab.transform.localPosition.x, prefab.transform.localPosition.y, 1 );
		}

	}

	void showButtons()
	{
        foreach (GameObject prefab in currentPage.ListButtonsPrefabs)
        {
			prefab.GetComponent<ButtonScript>().showButton();
			zOrder = prefab.GetComponent<tk2dSprite>().SortingOrder;
			prefab.GetComponent<ButtonScript>().viewerController = this;
			prefab.GetComponent<ButtonScript>().MainController = controller;

			Vector3 destination = new Vector3(prefab.GetComponent<ButtonScript>().Button.PosInitialX, prefab.GetComponent<ButtonScript>().Button.PosInitialY, 0);
			listAvailablePositions.Add(destination);
			if (HasScroll)
				prefab.SetActive (false);
			if (prefab.GetComponent<ButtonScript> ().Button.Label != null && prefab.GetComponent<ButtonScript> ().Button.Label.Count > 0) {
				prefab.GetComponent<ButtonScript> ().showLabel ();
			}

            // A Forward button becomes buttonNextPage and starts hidden, with its tapped flag
            // cleared.
            if (prefab.GetComponent<ButtonScript>().Button.Action.Equals("Forward"))
            {
                string pagesAmount = prefab.GetComponent<ButtonScript>().Button.ActionValue;
                buttonNextPage = prefab;
                buttonNextPageTapped = false;
                buttonNextPage.SetActive(false);
                
            }
		}
	}

	protected override void showElements()
	{
        // Must run first, because the mode it sets decides both the goal count and which objective
        // path follows.
        setSelectionType();
        listAvailablePositions.Clear();
        showTouchables();


        if (HasObjetivoUnico) {                                 //Coddigo para tipo  objetivo unico
            showObjective();                                    // Se muestra el objetivo
		}
		else {                                                  //Codigo para card tipo memory
			// In multi-objective mode every objective is a goal. The counter is reset after 0.5 s.
			// Pages after the first show their first objective after 0.5 s from here; the first
			// page's comes from clickInfoBox or onCompleteScroll.
			kNumObjetivosToShow = currentPage.ListObjectivesPrefabs.Count;
			StartCoroutine (resetObjetivosCounter (.5f));
			if (currentPage.NumPage > 1) {
				countCorrect = 0;
				StartCoroutine (showFirstObjetivo (.5f));
			}

		}
		showStatics();
		showButtons();
	}

	/// <summary>
	/// Plays the scroll preview. After 1 s the background moves right by half the design width,
	/// scrollToRight moves it left by a full width, and scrollToCenter moves it right by half
	/// again, so it ends where it started (+0.5W −W +0.5W = 0). Each step starts the next through
	/// iTween's oncomplete callback, and the background collider stays off for the whole sequence.
	/// </summary>
	IEnumerator doScroll()
	{
		yield return new WaitForSeconds (1);

		sprBackground.GetComponent<BoxCollider> ().enabled = false;
		iTween.MoveBy(sprBackground, iTween.Hash("x", (UtilitiesViewers.getDesignResolutionWidth () * .5), "y", 0f, "time", 1f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "scrollToRight"));
	}

	void scrollToRight()
	{
		iTween.MoveBy(sprBackground, iTween.Hash("x", -(UtilitiesViewers.getDesignResolutionWidth ()), "y", 0f, "time", 2f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "scrollToCenter", "delay", .5f));
	}

	void scrollToCenter()
	{
		iTween.MoveBy(sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth () * .5f, "y", 0f, "time", 1f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "onCompleteScroll", "delay", .5f));
	}

	/// <summary>
	/// Ends the scroll: re-enables the background collider, shows the first objective and unpauses
	/// the game.
	/// </summary>
	void onCompleteScroll()
	{
		sprBackground.GetComponent<BoxCollider> ().enabled = true;
		StartCoroutine (showFirstObjetivo (0f));
        GameState.Instance.setGamePaused(false);
	}

	void activateContainers()
	{
		Debug.Log("activateContainers") ;
		foreach (GameObject prefab in currentPage.ListTouchablesPrefabs) {
			prefab.SetActive (true);
		}
	}

	/// <summary>
	/// Handles a tap result. A wrong tap counts a page fail. A correct tap in single-objective mode
	/// always adds one success. In multi-objective mode with MarkAllObjectives, success needs
	/// countCorrect to reach the current objective's linked count, so 3 linked touchables need
	/// countCorrect 3. Without MarkAllObjectives, each correct tap completes the objective.
	/// </summary>
	public IEnumerator selectedIsCorrect(bool correct)
	{
        // Any sound on the multi source is paused before the feedback sound plays.
        audioSourceMulti.Pause();

        if (!correct)
		{
			currentPage.Fails++;
			playAudioFail();
			yield break;
		}
		
        playAudioSuccess();
        currentPage.SuccessGoals = kNumObjetivosToShow;
		
        if (!HasObjetivoUnico)
        {
			nextObjective = true;
			if (card.MarkAllObjectives) {
				nextObjective = false;
				int repeats = objetivoPrefab.GetComponent<ObjectiveScript>().Objective.ListTouchablesIds.Count;

				if (this.countCorrect == repeats) {
					currentPage.SuccessCounter++; 				// Add goal to success
					nextObjective = true; 						// Show new objective
				}

			} else {
                currentPage.SuccessCounter++;
            }

			// Only if page has MORE goals than success and selected touchable is correct show new goal
			if (nextObjective) {
				// When an objective is completed: reset the tap count, update the visible counter
				// and mark the objective Found. The next objective is drawn only while goals
				// remain.
				countCorrect = 0;

				if (objetivosCounter.activeInHierarchy) {
					objetivosCounter.GetComponent<ObjetivosCounterScript> ().addObjetivoConseguido ();
				}

				objetivoPrefab.GetComponent<ObjectiveScript>().Found = true;
				
				if (currentPage.SuccessGoals > currentPage.SuccessCounter)
                StartCoroutine (getNewRandomObjetivo());				
			}
		} else
        {
			currentPage.SuccessCounter++;
			Debug.Log("SuccessCounter   -------------->    ");
		}

		yield break;
	}


	/// <summary>
	/// Hides the previous objective, picks one at random and, after 1.1 s, shows it in front. It
	/// then clears CorrectOne on every touchable and sets it only on those linked to the new
	/// objective, bringing them forward to local z -5. The chosen objective is removed from the
	/// page's list so it is never drawn again; 4 objectives shrink to 3 after the first draw.
	/// </summary>
	public IEnumerator getNewRandomObjetivo(){		
		// Remove previous goal
		if (objetivoPrefab) {
			objetivoPrefab.SetActive (false);
		}
		
        int randomIndex = UnityEngine.Random.Range(0, currentPage.ListObjectivesPrefabs.Count);
		objetivoPrefab = currentPage.ListObjectivesPrefabs [randomIndex];

		yield return new WaitForSeconds (1.1f);
		
		objetivoPrefab.SetActive(true);
        objetivoPrefab.GetComponent<ObjectiveScript>().showObjectiveWithFirstTimeScaleEffect();
        objetivoPrefab.GetComponent<tk2dSprite>().SortingOrder = 5;
        objetivoPrefab.transform.position = new Vector3(objetivoPrefab.GetComponent<ObjectiveScript>().Objective.PosInitialX, objetivoPrefab.GetComponent<ObjectiveScript>().Objective.PosInitialY, -2);
        objetivo = (objetivoPrefab.GetComponent<ObjectiveScript>().Objective);

        // Disable all touchables
        foreach (GameObject item in currentPage.ListTouchablesPrefabs)
        {
            item.GetComponent<TouchableScript>().CorrectOne = false;
        }

        // Enable objectives touchables
        foreach (GameObject itemTouchable in  currentPage.ListTouchablesPrefabs)
        {                                                           // Recorremos todos los touchables buscando los asociados a el objetivo prefab creado           
            foreach (string touchableObjId in objetivoPrefab.GetComponent<ObjectiveScript>().Objective.ListTouchablesIds)
            {
                if (itemTouchable.GetComponent<TouchableScript>().Touchable.Id.Equals(touchableObjId))        // Si corresponde al objetivo marcamos los booleanos para comparar
                {
                    itemTouchable.GetComponent<TouchableScript>().CorrectOne = true;
                        itemTouchable.transform.localPosition = new Vector3(
                            itemTouchable.transform.localPosition.x, 
                            itemTouchable.transform.localPosition.y, -5);
                }
             }
        }
        objetivoPrefab.GetComponent<ObjectiveScript>().playSound();
        // Removal happens after use, and the list is not changed in between, so randomIndex still
        // points at the chosen entry.
        currentPage.ListObjectivesPrefabs.Remove(currentPage.ListObjectivesPrefabs[randomIndex]);

        yield return 0;
	}

	/// <summary>
	/// Moves each touchable to a random remaining entry of listAvailablePositions and removes that
	/// entry, so no two touchables share a position. It sets transform.position from the recorded
	/// initial coordinates.
	/// </summary>
	void showTouchablesAtRandomPositionsAtPage(Page pageItem)
	{
		Debug.Log("showTouchablesAtRandomPositionsAtPage");
		// Muestra los touchables en posiciones aleatorias a partir de una lista de posiciones disponibles
		int count = 0;
		foreach (GameObject itemTouchable in pageItem.ListTouchablesPrefabs) {
			Debug.Log("pageItem.ListDraggables: " + pageItem.ListTouchablesPrefabs.Count + ", listAvailablePositions.Count: " + listAvailablePositions.Count);
			int randomIndex = Random.Range(0, listAvailablePositions.Count);
			if (randomIndex == listAvailablePositions.Count)
				randomIndex = listAvailablePositions.Count - 1;

            
            itemTouchable.transform.position = new Vector3(listAvailablePositions[randomIndex].x, listAvailablePositions[randomIndex].y, listAvailablePositions[randomIndex].z);
            
			listAvailablePositions.RemoveAt(randomIndex);
			count++;
		}
	}

	/// <summary>
	/// Waits, then sizes the objectives counter to the page's SuccessGoals if the counter is
	/// active.
	/// </summary>
	IEnumerator resetObjetivosCounter(float delay){

		yield return new WaitForSeconds(delay);
		if (objetivosCounter.activeInHierarchy) {
			objetivosCounter.GetComponent<ObjetivosCounterScript> ().initWithTotalObjetivos(currentPage.SuccessGoals);
		}
	}

	// Devuelve una lista de índices aleatorios no repetidos cuya longitud es
	// el número de draggables menos el número de objetivos.
	List<int> populateRandomDraggablesIndexList()
	{
		Debug.Log ("populateRandomDraggablesIndexList");

		List<int> listIndexes = new List<int> ();
		int randomIndex;
		bool randomIndexRepeated = false;

		while (listIndexes.Count != currentPage.ListDraggablesPrefabs.Count - kNumObjetivosToShow)
		{
			// Integer Random.Range excludes its upper bound, so candidates run from 0 to Count-2.
			// The loop redraws until it has enough distinct values; 8 draggables and 6 objectives
			// need 2 distinct indices from 0–6.
			randomIndex = UnityEngine.Random.Range(0, currentPage.ListDraggablesPrefabs.Count - 1);
			foreach (int index in listIndexes) {
				if (index == randomIndex) {
					randomIndexRepeated = true;
				}
			}

			if (!randomIndexRepeated)
				listIndexes.Add (randomIndex);
			else
				randomIndexRepeated = false;
		}

		return listIndexes;
	}

	// Recibe una lista de índices y elimina de la lista de objetivos los que
	// coincidan con dichos índices.
	void removeIndexFromObjectivesList(List<int> listIndexes)
	{
		Debug.Log ("removeIndexFromObjectivesList");

		// Objects are collected first and removed afterwards, so removing one does not shift the
		// indices of the others.
		List<GameObject> objectivesToRemove = new List<GameObject> ();
		foreach (int index in listIndexes) {
			objectivesToRemove.Add (currentPage.ListObjectivesPrefabs [index]);

		}

		foreach (GameObject objectiveToRemove in objectivesToRemove) {
			currentPage.ListObjectivesPrefabs.Remove (objectiveToRemove);
			Destroy (objectiveToRemove);
		}
	}

	public GameObject getObjetivoPrefab()
	{
		return objetivoPrefab;
	}


	IEnumerator showFirstObjetivo(float delay)
	{
		yield return new WaitForSeconds (delay);

		// NO mostramos si hay un objetivo unico
		if (!HasObjetivoUnico) {
			StartCoroutine(getNewRandomObjetivo ());
			activateContainers ();
		}
	}

	public void clickInfoBoxNew ()
	{
		clickInfoBox (null);
	}

	public void clickInfoBox(tk2dUIItem item)
	{
		// The first objective is shown only when infoShow is false; the box is hidden either way.
		if (!infoShow) {
			StartCoroutine(showFirstObjetivo (.5f));
		}

        hideInfoBox();
	}

	/// <summary>
	/// Sums a per-page allowance into maxFailsFor3Stars: 20% of SuccessGoals, truncated. A 0
	/// becomes 1 only on even-numbered pages with more than 3 touchables. Page 2 with 4 goals and 5
	/// touchables gives 1; page 3 with the same gives 0.
	/// </summary>
	private void calculateMaxFails ()
	{
		int fallosMaximos = 0;
		int pageNumber = 1;

		foreach (var pagina in listPages)
		{
			// 20% de fallos de la página
			fallosMaximos = (int)(pagina.SuccessGoals * 0.2f);
			// Nunca menor de 1
			if (fallosMaximos == 0 && pagina.ListTouchablesPrefabs.Count > 3 && pageNumber % 2 == 0)
				fallosMaximos = 1;

			pageNumber++;
			maxFailsFor3Stars += fallosMaximos;
		}
	}
	
	/// <summary>
	/// Rates the card by the total page fails against the total number of touchables. With 8
	/// touchables, 0 fails give 3 stars, 1–3 give 2, 4–7 give 1, and 8 or more give 0.
	/// </summary>
	int calculateStars()
	{
        // > 50% Fallos = 1 Estrella
        // < 50% Fallos = 2 Estrellas
        // 0 Fallos = 3 Estrellas
        int totalFails = 0;
		int totalDraggables = 0;

		// Contabilizar fallos totales
		foreach (var pagina in listPages)
		{
			totalDraggables += pagina.ListTouchablesPrefabs.Count;
			totalFails += pagina.Fails;
		}
		Debug.Log( "Fallos totales: " + totalFails );
		Debug.Log( "totalSuccess totales: " + totalDraggables );
		if ( totalFails <= 0 ) { stars = 3; } //Sin fallos 3
		else if ( totalFails < totalDraggables * 0.5f ) { stars = 2; } // hasta 1/2 equivocaciones 2
		else if ( totalFails >= totalDraggables ) { stars = 0; } // más fallos que el número de elementos,
		else { stars = 1; } // entre 1/2 y num elementos 1

		return stars;
	}


    #region Audio Methods

    public void playAudioSuccess()
    {

        audioSourceSuccess.Play();
    }

    public void playAudioFail()
    {
        Debug.Log("REPRODUCE SONIDO FALLO");
        audioSourceFail.Play();

    }
    #endregion

    public int Fails {
		get {
			return fails;
		}
		set {
			fails = value;
		}
	}

	/// <summary>
	/// Lets callers advance countCorrect; selectedIsCorrect compares it to the current objective's
	/// linked count.
	/// </summary>
	public int CountCorrect {
		get {
			return countCorrect;
		}
		set {
			countCorrect = value;
		}
	}

	public bool isBackgroundScrolling()
	{
		return backgroundScrolling;
	}
	public void setBackgroundScrolling(bool value)
	{
		backgroundScrolling = value;
	}

	public bool isObjetivoUnicoCard()
	{
		return HasObjetivoUnico;
	}

	/// <summary>
	/// More than one objective means multi-objective mode; zero or one means single-objective mode.
	/// </summary>
	private void setSelectionType(){
		if (currentPage.ListObjectivesPrefabs.Count > 1)
			HasObjetivoUnico = false;
		else HasObjetivoUnico = true;
	}

	protected override void showExitoSplash()
	{
		// calculateStars runs twice, once for the log and once for the splash; both calls give the
		// same value because it only reads the page counters.
		Debug.Log("showExitoSplash del memory : " + calculateStars());
        StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.5f));
	}
}
