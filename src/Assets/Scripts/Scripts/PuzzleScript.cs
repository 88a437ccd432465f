/*
 * Runs a puzzle screen as a ViewerController subclass. On Start it loads the card, makes the first
 * page current, hides the counter, works out the fail allowance and shows the info box.
 * showElements lays out every page's containers, draggables and statics, optionally adds faint
 * placeholder copies, and can shuffle the draggables among their own starting spots.
 * calculateMaxFails and calculateStars turn the pages' fails into a star count, while the audio
 * methods, Fails and getListContainersUsed serve the draggable pieces.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PuzzleScript : ViewerController {
	
	private List<Vector3> listAvailablePositions = new List<Vector3>();
	private List<GameObject> listContainersUsed = new List<GameObject>();

	private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();

	private int zOrder;
	
	private const int kPagesToShow = 0;
	private const float kPlaceHolderOpacity = 0.1f;

	/**
	 * OBJECT VARS
	 */
	private int fails;
	private int maxFailsFor3Stars;
	
	// Use this for initialization
	void Start () {
		Debug.Log ("Start de PuzzleScript");
		initCard ();
		initPages ();
		counterPrefab.SetActive (false);

		calculateMaxFails ();

		showInfoBox ();
	}

	private void initPages (){

		selectRandomPages (kPagesToShow);

		// Replaces listPages with a new list holding the same pages; reading index 0 below needs
		// at least one page.
		listPages = new List<Page>(listPages);

		currentPage = listPages[0];
		currentPage.Showing = true;


	}

	public void  showInfoBoxHijo (){
		showInfoBox ();
	}

	
	// Update is called once per frame
	public override void Update () {
		// While the success splash is up, the base per-frame logic is skipped entirely.
		if (SuccessSplashShowing) {
			return;
		}
		base.Update();
	}
	
	protected override void showElements(){

		Debug.Log ("Entra en ShowElements ");
		foreach (Page pageItem in listPages) {
			Debug.Log ("Recorriendo item pagina: " + pageItem.NumPage);
			// Pages that are not showing are deactivated, but their elements are still prepared
			// below.
			if (!pageItem.Showing) {
				pageItem.PageContainer.SetActive (false);
			}

			//mostramos los contenedores
			listAvailablePositions.Clear ();
			foreach (GameObject item in pageItem.ListContainersPrefabs) {
				item.GetComponent<ContainerScript> ().showContainer ();
				zOrder = item.GetComponent<tk2dSprite> ().SortingOrder;
			}
			//mostramos los draggables

			foreach (GameObject item in pageItem.ListDraggablesPrefabs) {
				item.GetComponent <DraggableScript>().MainController = controller;
				Vector3 pos = new Vector3(item.GetComponent <DraggableScript>().Draggable.PosInitialX, item.GetComponent <DraggableScript>().Draggable.PosInitialY, 0f);
				//guardamos posiciones para usarlas en la random de los elementos draggables
				listAvailablePositions.Add(pos);
				//fix android position quirk.
				item.transform.localPosition = pos; 
				item.GetComponent<DraggableScript>().showDraggable();
				
				
				//hacer el placeholder
				if (card.CreatePlaceholderDraggableElements > 0f) {

					GameObject placeHolder = new GameObject();
					placeHolder.name = "DraggablePlaceHolder";

					tk2dSprite sprite = placeHolder.AddComponent<tk2dSprite>();
					sprite.SetSprite(spriteCollectionData, 
					                 UtilitiesViewers.stringWithoutExtension(item.GetComponent <DraggableScript>().Draggable.ImageName));
							
					sprite.color = new Color(1.0f,1.0f,1.0f, card.CreatePlaceholderDraggableElements);
					
					placeHolder.transform.parent = item.transform.parent;
					//Fix local pos rounding for android
					placeHolder.transform.localPosition = item.transform.localPosition;
					// Sorting order 0 puts the placeholder behind the draggables.
					sprite.SortingOrder = 0;
					
					//Anadimos a la lsita para eliminar al finalizar el puzle
					listPlaceHoldersSprites.Add(placeHolder);
					item.GetComponent<DraggableScript>().PlaceHolderPrefab=placeHolder;
				}

				if (item.GetComponent <DraggableScript>().Draggable.Label != null && item.GetComponent <DraggableScript>().Draggable.Label.Count > 0) {
					item.GetComponent <DraggableScript>().showLabel ();
				}
			}

			 if (card.DraggableRandom) {
				showDraggablesAtRandomPositionsAtPage(pageItem);
			}

			foreach (GameObject item in pageItem.ListStaticsPrefabs) {
				item.GetComponent<StaticScript>().MainController = controller;
				item.GetComponent<StaticScript>().showStatics();
			}
		}


	
	}

	/// <summary>
	/// Each draggable takes a random remaining position, which is then removed so no spot is used
	/// twice; with 3 spots the picks come from 3, then 2, then 1. There are as many positions as
	/// draggables, because showElements adds one per draggable just before.
	/// </summary>
	private void showDraggablesAtRandomPositionsAtPage(Page pageItem){
		int indexPositions;

		int cuantos = 0;
		foreach (GameObject item in pageItem.ListDraggablesPrefabs) {

			// Random.Range with int arguments excludes the upper bound.
			indexPositions = Random.Range(0, listAvailablePositions.Count);
			//por si acaso
			if (indexPositions == listAvailablePositions.Count) {
				indexPositions = listAvailablePositions.Count - 1;
			}
			item.GetComponent<DraggableScript>().showDraggableAtPosition(listAvailablePositions[indexPositions]);
			
			listAvailablePositions.RemoveAt(indexPositions);
			cuantos ++;
		}
		
	}

	private void calculateMaxFails(){
		int maxFailsAux = 0;
		foreach (Page pageItem in listPages) {
			
			// Each page allows 20% of its goals, truncated, with a minimum of 1, and the totals
			// are summed; goals of 12 and 3 give 2 + 1 = 3.
			maxFailsAux = (int)(pageItem.SuccessGoals * 0.2f);
			if (maxFailsAux == 0) {
				maxFailsAux = 1;
			}
			// Adds onto the field, so the result holds only if this runs once, from Start.
			maxFailsFor3Stars = maxFailsFor3Stars+maxFailsAux;
		}
	}
	
	
	private int calculateStars(){
		int failsAux = 0;

		foreach (Page pageItem in listPages) {

			failsAux = failsAux + pageItem.Fails;
		}

		// With an allowance of 3, up to 3 fails gives 3 stars, up to 6 gives 2, up to 9 gives 1,
		// and more gives 0.
		if (failsAux <= maxFailsFor3Stars) {
			stars = 3;
			return stars;
		} else if (failsAux <= maxFailsFor3Stars * 2 ) {
			stars = 2;
			return stars;
		} else if (failsAux <= maxFailsFor3Stars * 3) {
			stars = 1;
			return stars;
		} else {
			stars = 0;
			return stars;
		}
	}

	protected override void showExitoSplash( ) {

		// Set first so Update stops running the base logic while the splash shows.
		successSplashShowing = true;

		// Loaded from Resources by path, so the prefab must exist there.
		exitoSplashPrefab = Instantiate (Resources.Load ("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject))) as GameObject; 
		
		
		StartCoroutine (exitoSplashPrefab.GetComponent<ExitoScript>().showExito ());

		StartCoroutine (this.stopAllStaticsAudios ());
	}

	public List<GameObject> getListContainersUsed(){
		return listContainersUsed;
	}

	public void clickInfoBox(tk2dUIItem item){
		hideInfoBox ();
	}

	public void playAudioSuccess(){
		audioSourceSuccess.Play ();
	}
	
	public void playAudioFail(){
		audioSourceFail.Play ();
	}

	public void playAudioBounce(){
		audioSourceBounce.Play ();
	}
	
	/**
	 * Properties
	 */
	public int Fails {
		get {
			return fails;
		}
		set {
			fails = value;
		}
	}
}
