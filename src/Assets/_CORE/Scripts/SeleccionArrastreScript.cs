/*
 * Runs a drag-and-drop card whose pages hold containers, buttons, statics and draggables. Start
 * prepares the card and its pages, then adds up a fail allowance. showElements runs for each page:
 * it sets the page's goal count, draws each group of elements and places the draggables. While
 * doing so it records every draggable's initial position so the draggables can be shuffled among
 * those positions. selectedIsCorrect handles the outcome of each drop: it updates the page's
 * SuccessCounter or Fails, plays sounds and, depending on card flags, locks, hides, duplicates or
 * returns the draggable. showExitoSplash turns the fails of all pages into a star rating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using Extensions;

public class SeleccionArrastreScript : ViewerController
{
	/// <summary>
	/// Holds the initial positions of this page's draggables. createDraggale fills it and random
	/// placement consumes it. It is cleared at the start of every showElements, so positions from
	/// earlier pages never carry over.
	/// </summary>
	List<Vector3> listAvailablePositions = new List<Vector3>();
	List<GameObject> listContainersUsed = new List<GameObject>();
	List<GameObject> listPlaceHoldersSprites = new List<GameObject>();

	int zOrder;

	private const int kPagesToShow = 0;

	int fails = 0;

	// Maximo numero de fallos para obtener las 3 estrellas
	int maxFailsFor3Stars = 0;

	/// <summary>
	/// Position in currentPage.ListDraggablesPrefabs of the draggable shown in carousel mode.
	/// </summary>
	int index = 0;
	public tk2dSprite sprBackground;

	/// <summary>
	/// Last button on the page whose AutoSound has an entry for the active user language; it is
	/// played once the info box is closed.
	/// </summary>
	Element elementAutoSound;

	// Use this for initialization
	void Start()
	{
		initCard();
		initPages();
		counterPrefab.SetActive(false);
		counterPrefab = null;
		calculateMaxFails();
		showInfoBox();
	}

	/// <summary>
	/// Counts what must be achieved on a page. Puzzle gives one goal per container. Arrastre with
	/// consumable draggables gives one per draggable linked to at least one container id, e.g. 5
	/// draggables of which 3 list containers give 3. Arrastre otherwise gives one per container,
	/// and any other type yields 0.
	/// </summary>
	public int getNumGoals(Page itemPagina)
	{
		int ngoals = 0;
		if (card.Type.Equals("Puzzle")) {
			ngoals = itemPagina.ListContainersPrefabs.Count;
		}
		if (card.Type.Equals("Arrastre"))
        {
            if(card.DraggablesConsumibles) //In this case we need marked draggablesUsed ListDraggablesPrefabs[i].Draggable.ListContainersIds.Count>0
            {
                foreach (GameObject itemDraggale in itemPagina.ListDraggablesPrefabs)
                {
                    if (itemDraggale.GetComponent<DraggableScript>().Draggable.ListContainersIds.Count > 0)
                        ngoals++;
                }
            }
            else
            {
                ngoals = itemPagina.ListContainersPrefabs.Count;
            }
        }

		return ngoals;
	}

	// Update is called once per frame
	public override void Update()
	{
		// While the success splash is up, the base update is skipped entirely.
		if (SuccessSplashShowing) {
			return;
		}

		base.Update();
	}

	protected override void showElements()
	{
		currentPage.SuccessGoals = getNumGoals(currentPage);
		// Cleared before showDraggables refills it through createDraggale, so it holds only this
		// page's positions.
		listAvailablePositions.Clear();
		showBackground();
		showContainers();
		showButtons();
		showStatics();
		showDraggables();
	}



	void showBackground()
	{
		if (card.ImageBackGround.Length > 0) {
			sprBackground.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
			sprBackground.SortingOrder = -1;
			sprBackground.GetComponent<MeshRenderer>().enabled = true;
		}
	}

    /// <summary>
    /// Hooks a draggable to the main controller, moves it to its configured initial position and
    /// draws it, plus its label when one exists. The position is also stored in
    /// listAvailablePositions so random placement can reuse it.
    /// </summary>
    private void createDraggale(GameObject prefab)
    {
        prefab.GetComponent<DraggableScript>().MainController = controller;

        Vector3 iniPos = new Vector3 (prefab.GetComponent<DraggableScript>().Draggable.PosInitialX,
            prefab.GetComponent<DraggableScript>().Draggable.PosInitialY,
            0);

        listAvailablePositions.Add(iniPos);
        prefab.transform.localPosition = iniPos;
        prefab.GetComponent<DraggableScript>().showDraggable();
        
        if (prefab.GetComponent<DraggableScript>().Draggable.Label != null && prefab.GetComponent<DraggableScript>().Draggable.Label.Count > 0) {
            prefab.GetComponent<DraggableScript>().showLabel();
        }
    }

	void showDraggables()
	{
        if (card.DraggablesCarousel) // En caso de DraggableCarousel el array originaldraggable no se modifica
        {
            foreach (GameObject itemDraggale in currentPage.ListDraggablesPrefabs)
            {
                createDraggale(itemDraggale);
                itemDraggale.SetActive(false);
            }
            // Carousel mode draws every draggable and hides it, then shows one picked at random;
            // nextDraggable and previousDraggable step from that one. The return below skips
            // random placement.
            index = Random.Range(0, currentPage.ListDraggablesPrefabs.Count);
            currentPage.ListDraggablesPrefabs[index].SetActive(true);
            return;
        }
        else
        {
            foreach (GameObject itemDraggale in currentPage.ListDraggablesPrefabs)
            {
                createDraggale(itemDraggale);
            }
        }

        // Puzzle cards and cards with DraggableRandom swap their draggables among the recorded
        // initial positions.
        if(card.DraggableRandom || card.Type.Equals("Puzzle"))
		    showDraggablesAtRandomPositionsAtPage(currentPage);
	}



	void showContainers()
	{
		foreach (GameObject prefab in currentPage.ListContainersPrefabs) {
			prefab.GetComponent<ContainerScript>().showContainer();
			// zOrder ends up holding the sorting order of the last container drawn.
			zOrder = prefab.GetComponent<tk2dSprite>().SortingOrder;
		}
	}

	void showStatics() {


		foreach (GameObject prefab in currentPage.ListStaticsPrefabs) {
			prefab.GetComponent<StaticScript>().showStatics();
			zOrder = prefab.GetComponent<tk2dSprite>().SortingOrder;
		}

	}

	void showButtons()
	{

		foreach (GameObject itemButton in currentPage.ListButtonsPrefabs) {
			itemButton.GetComponent<ButtonScript>().MainController = controller;
			itemButton.GetComponent<ButtonScript>().showButton();
			// Add buttons with audio to play in next method
			if (itemButton.GetComponent<ButtonScript>().Button.AutoSound.ContainsKey(GameState.Instance.ActiveUserLanguaje)) {
				elementAutoSound = itemButton.GetComponent<ButtonScript>().Button;
			}
		}
	}

	/// <summary>
	/// Steps the carousel forward with wrap-around: with 3 draggables, index 2 moves to 0. The
	/// outgoing draggable is hidden only if it is not placed on a container, so placed ones stay
	/// visible.
	/// </summary>
	public void nextDraggable(){
		GameObject currentDraggable= currentPage.ListDraggablesPrefabs[index];
		if (!currentDraggable.GetComponent<DraggableScript>().IsPlacedOnContainer)
		{
				currentDraggable.SetActive(false);
		}
		index++;
		if (index == currentPage.ListDraggablesPrefabs.Count)
			index = 0;
		currentDraggable= currentPage.ListDraggablesPrefabs[index];
		currentDraggable.SetActive(true);
	}

	/// <summary>
	/// Works like nextDraggable but backwards: index 0 wraps to Count-1.
	/// </summary>
	public void previousDraggable(){
		GameObject currentDraggable= currentPage.ListDraggablesPrefabs[index];
		if (!currentDraggable.GetComponent<DraggableScript>().IsPlacedOnContainer)
		{
			currentDraggable.SetActive(false);
		}
		index--;
		if (index== -1)
			index = currentPage.ListDraggablesPrefabs.Count-1;
		currentDraggable= currentPage.ListDraggablesPrefabs[index];
		currentDraggable.SetActive(true);
	}

	/// <summary>
	/// Gives each draggable a random remaining entry of listAvailablePositions and removes that
	/// entry, so each position is used once. The draggables end up as a permutation of their own
	/// initial positions, since createDraggale added exactly one entry per draggable.
	/// </summary>
	void showDraggablesAtRandomPositionsAtPage(Page pageItem)
	{
		int count = 0;
		foreach (GameObject itemDraggable in pageItem.ListDraggablesPrefabs) {
			Debug.Log("pageItem.ListDraggables: " + pageItem.ListDraggablesPrefabs.Count + ", listAvailablePositions.Count: " + listAvailablePositions.Count);
			int randomIndex = Random.Range(0, listAvailablePositions.Count);
			if (randomIndex == listAvailablePositions.Count)
				randomIndex = listAvailablePositions.Count - 1;
			itemDraggable.GetComponent<DraggableScript>().showDraggableAtPosition(listAvailablePositions[randomIndex]);
			listAvailablePositions.RemoveAt(randomIndex);
			count++;
		}
	}



    /// <summary>
    /// Used on a wrong drop when ErrorEnabled is set. A clone with dragging, item and collider
    /// disabled stays where the draggable lies. The original gets its sprite reset and goes back to
    /// its initial position with dragging enabled again, ready for another try.
    /// </summary>
    private void duplicateElement(GameObject draggable)
    {
        GameObject draggableClone = Object.Instantiate(draggable); //Creo un nuevo objeto para el arrastrable

        draggableClone.GetComponent<tk2dUIDragItem>().enabled = false; // Deshabilitamos el script del drag y el boton para que no interfiera en la interaccion
        draggableClone.GetComponent<tk2dUIItem>().enabled = false;
        draggableClone.GetComponent<BoxCollider>().enabled = false;


        draggableClone.transform.parent = draggable.transform.parent;   //Lo hago hijo del mismo source que el antiguo para que se elimina todo junto

        //Situo el elemento original en la posición inicial y le pongo la sprite 
        draggable.gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension((draggable.GetComponent<DraggableScript>().Draggable.ImageName)));

        Vector3 iniPos = new Vector3(draggable.GetComponent<DraggableScript>().Draggable.PosInitialX, draggable.GetComponent<DraggableScript>().Draggable.PosInitialY, 0);
        draggable.transform.localPosition = iniPos;
        draggable.GetComponent<tk2dUIDragItem>().enabled = true; // Habilitamos el script del drag

    }


	/// <summary>
	/// Handles the outcome of a drop. A correct drop adds to the page's SuccessCounter. A wrong
	/// drop onto a container counts a page fail. A drop elsewhere only plays the bounce sound, and
	/// only if the draggable's own sound is not playing. It never yields a wait, so all of it runs
	/// in one step.
	/// </summary>
	public IEnumerator selectedIsCorrect(bool correct, GameObject draggable, bool movedToContainer)
	{

		if (correct) {
			currentPage.SuccessCounter++;
			draggable.GetComponent<tk2dUIDragItem>().enabled = true;
			draggable.GetComponent<DraggableScript>().audioSourceSound.Stop();

			playAudioSuccess();
			if (draggable.GetComponent<DraggableScript>().Draggable.SuccessSound.ContainsKey(GameState.Instance.ActiveUserLanguaje)) {
				draggable.GetComponent<DraggableScript>().playSound();
			}
			draggable.GetComponent<DraggableScript>().txtLabel.gameObject.SetActive(true);
			if (Card.Type.Equals("Puzzle"))
			{
				// Puzzle pieces are hidden once correctly placed.
				draggable.SetActive(false);
			}
            if(card.DraggablesConsumibles)                          // Despues de que  se coloca en el container lo deshabilitamos si es un elemento consumible
            {
                draggable.GetComponent<tk2dUIDragItem>().enabled = false;
                draggable.GetComponent<tk2dUIItem>().enabled = false;
                draggable.GetComponent<BoxCollider> ().enabled = false;
                Debug.Log("Deshabilito todo");
            }
        }
        else {

			if (movedToContainer)
            {
				playAudioFail();
				currentPage.Fails++;
                if(card.ErrorEnabled) // En caso de que se quiera duplicar el elemento , deshabilitar y dejar fijo
                {
                    duplicateElement(draggable);
                    // Leaving here skips the ReturnDraggable step, because duplicateElement has
                    // already sent the original back.
                    yield break;
                }
			    Debug.Log("Fallos en la pagina: " + currentPage.Fails);

            }
            else
            {
                if (!draggable.GetComponent<DraggableScript>().audioSourceSound.isPlaying)
                {
                    playAudioBounce();
                }
            }


			if (card.ReturnDraggable) {
				draggable.GetComponent<DraggableScript>().effectMoveToInitialPosition(.5f);
			}
		}

		yield break;
	}

	/// <summary>
	/// Sums a per-page allowance into maxFailsFor3Stars: 20% of the page's SuccessGoals, truncated,
	/// so 7 goals give 1 and 4 give 0. A 0 becomes 1 when the page has more than 3 draggables.
	/// </summary>
	private void calculateMaxFails()
	{
		int fallosMaximos = 0; 

		foreach (var pagina in listPages)
		{
			// 20% de fallos de la página
			fallosMaximos = (int)(pagina.SuccessGoals * 0.2f);
			// Nunca menor de 1
			if (fallosMaximos == 0 && pagina.ListDraggablesPrefabs.Count > 3) fallosMaximos = 1;
			maxFailsFor3Stars += fallosMaximos;
		}
	}

	/// <summary>
	/// Rates the card from the fails of every page against the total number of draggables. With 10
	/// draggables, 0 fails give 3 stars, 1–4 give 2, 5–9 give 1, and 10 or more give 0. The result
	/// is also stored in the inherited stars field.
	/// </summary>
	int calculateStars()
	{
        // > 50% Fallos = 1 Estrella
        // < 50% Fallos = 2 Estrellas
        // 0 Fallos = 3 Estrellas
        int totalFails = 0;
		int totalDraggables = 0;
		int totalSuccess = 0;

        // Contabilizar fallos totales
		foreach (var pagina in listPages)
		{
			totalFails +=pagina.Fails ;
			totalDraggables += pagina.ListDraggablesPrefabs.Count;
		}
		Debug.Log( "Fallos totales: " + totalFails + ", arrastravles: " + totalDraggables + ", aciertos: " + totalSuccess );

		if ( totalFails <= 0 ) { stars = 3; } //Sin fallos 3
		else if ( totalFails < totalDraggables * 0.5f ) { stars = 2; } // hasta 1/2 equivocaciones 2
		else if ( totalFails >= totalDraggables ) { stars = 0; } // más fallos que el número de elementos arrastrables,
		else { stars = 1; } // entre 1/2 y num arrastrables 1
		
		return stars;
	}

	protected override void showExitoSplash()
	{
		
		// Stars are computed at this moment, then passed to the splash with a 1.5 s delay.
		StartCoroutine( showExitoSplashWithStarsAndDelay( calculateStars(), 1.5f )   );
	}

	public List<GameObject> getListContainersUsed()
	{
		return listContainersUsed;
	}

	public void clickInfoBoxNew ()
	{
		clickInfoBox (null);
	}

	/// <summary>
	/// Closing the info box is what triggers the auto-play sound chosen in showButtons.
	/// </summary>
	public void clickInfoBox(tk2dUIItem item)
	{
		hideInfoBox ();

		checkElementsAutoSound ();
	}

	private void checkElementsAutoSound()
	{
		if (elementAutoSound != null) {
			Debug.Log ("checkElementsAutoSound" + elementAutoSound.AutoSound [(GameState.Instance.ActiveUserLanguaje).ToUpper ()]);
			StartCoroutine (loadSoundType (elementAutoSound, elementAutoSound.AutoSound));
		}
	}


    #region Audio Methods

    public void playAudioSuccess()
	{
		Debug.Log("playAudioSuccess...");
		audioSourceSuccess.Play();
	}

	public void playAudioFail()
	{
		Debug.Log("playAudioFail...");
		audioSourceFail.Play();

	}

	public void playAudioBounce()
	{
		Debug.Log("playAudioBounce...");
		audioSourceBounce.Play();
	}
	#endregion

	/// <summary>
	/// Exposes the fails field, which is separate from the per-page Fails counters that
	/// calculateStars reads.
	/// </summary>
	public int Fails {
		get {
			return fails;
		}
		set {
			fails = value;
		}
	}
}
