/*
 * Loads one activity card from its plist, builds a hidden GameObject per page filled with prefabs
 * for each element kind, and then runs play page by page. initCard calls loadCard, which reads the
 * plist and its Pages dictionary, loads the sprite atlas and then calls addPagesWithElements. For
 * each page that method sets currentPage and pageGO, which every get* parser writes into, so those
 * parsers work only while a page is being built. Card-type setup runs last, and then showNextPage
 * activates the first page and calls the virtual showElements hook. Each frame, Update polls
 * GameState, the counter and the current page's success count to advance pages or end the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base viewer controller: subclasses fill in showElements and showExitoSplash, and call initCard
/// or initPages to start a card.
/// </summary>
public class ViewerController : MonoBehaviour {
	public FadeScript fadeController;
	public GameObject counterPrefab;
	public GameObject infoBoxPrefab;

    public GameObject pagesIndicator;
    public GameObject controller;

    public AudioSource audioSourceSuccess;
	public AudioSource audioSourceFail;
	public AudioSource audioSourceBounce;

    public AudioSource audioSourceMulti;
    
    /// <summary>
    /// Handed to other scripts through getListWordsSopa; this class only creates the empty list.
    /// </summary>
    protected List<string> listWordsSopa = new List<string>();

    protected Card card;
    protected tk2dSpriteCollectionData spriteCollectionData;
    /// <summary>
    /// Handed out by getListTouchedTouchablesPrefabs; this class never adds to it.
    /// </summary>
    protected List<GameObject> listTouchedTouchablesPrefabs = new List<GameObject>();
	protected List<Page> listPages = new List<Page>();
	/// <summary>
	/// Has two roles. While loadCard runs it is the 1-based number given to each new page. After
	/// initCard resets it to 0, it is the index into listPages of the page on screen.
	/// </summary>
	protected int currentPageIndex = 1;
    /// <summary>
    /// Set from outside when the next-page button is tapped. Update reads it and clears it after it
    /// acts on a tap.
    /// </summary>
    public bool buttonNextPageTapped = true;

    protected int stars = 1;
    protected GameObject pauseBoxPrefab;
    protected bool infoShow=false;

    protected GameObject score;
    protected bool narrationOnObjetivo = false;
    protected bool HasObjetivoUnico = false;
    protected bool HasScroll = false;
    protected bool hasOrder = false;
    protected bool hasPages = false;

    protected GameObject exitoSplashPrefab;
    /// <summary>
    /// Zero makes selectRandomPages return at once, so every page read from the plist is kept.
    /// </summary>
    protected const int kPagesToShow = 0;
    /// <summary>
    /// While pages are loading, this is the page being filled by the get* parsers. After initCard
    /// it is the page on screen.
    /// </summary>
    public Page currentPage = null;
    public GameObject buttonNextPage;

    protected int wordsToShowAhorcado;
    
    protected bool successSplashShowing = false;
    /// <summary>
    /// Cleared before the delayed page change starts and set again at the end of showNextPage, so
    /// Update starts only one showNextPageDelayed at a time.
    /// </summary>
    private bool nextPageFinished = true;

    /// <summary>
    /// Latched by the first accepted back tap, so later taps cannot start a second scene change.
    /// </summary>
    private bool blockBackButton = false;

    /// <summary>
    /// Root GameObject of the page being built; the element parsers parent every prefab they create
    /// to it.
    /// </summary>
    protected GameObject pageGO;

    /// <summary>
    /// Whole card plist, kept after loading so the card-type loaders can read top-level keys such
    /// as increment or numFilas.
    /// </summary>
    private PList plist = null;
    /// <summary>
    /// The plist's "Pages" dictionary: one entry per page, plus a "General" entry whose elements
    /// are copied into every page.
    /// </summary>
    private Dictionary<object, object> pages;

    /// <summary>
    /// Returned by getCounterInitTime for other scripts to start the counter with.
    /// </summary>
    protected const float kCounterInitTime = 60f;

    protected const float kCounterTimeToAddWhenSuccess = 5f;

    protected const string kPagesContainerName = "ContainerPages";

    public tk2dTextMesh toolbarText;
    public GameObject toolbar;

    public float UpY = 668f;
    public float DownY = 100f;


    // Use this for initialization
    void Start () {

	}

    /// <summary>
    /// Tints the toolbar by language (one colour for codes containing ES_ES, another for all
    /// others), then selects the first page and marks it as showing. listPages must not be empty,
    /// or indexing [0] throws ArgumentOutOfRangeException.
    /// </summary>
    protected void initPages() {
        if(GameState.Instance.ActiveUserLanguaje.Contains("ES_ES")){
            toolbar.GetComponent<tk2dTiledSprite>().color = new Color(0f, 0.47843137f, 0.18431373f, 1f);
        }
        else{
            toolbar.GetComponent<tk2dTiledSprite>().color = new Color(0.67058825f, 0.18823530f, 0.44705883f, 1f);
        }

		selectRandomPages(kPagesToShow);
        // Copies the pages into a new list, so a list obtained earlier from getListAvalaiblePages
        // stops tracking later changes to listPages.
        listPages = new List<Page>(listPages);
		currentPage = listPages[0];
		currentPage.Showing = true;
    }
	
    /// <summary>
    /// Clears the game-over and paused flags before loading, so a card from an earlier session
    /// cannot end at once.
    /// </summary>
    protected void initCard(){
        GameState.Instance.setGameOver(false);
        GameState.Instance.setGamePaused(false);

		loadCard();
		// loadCard leaves the index at page count + 1, for example 4 after three pages. Resetting
		// it to 0 and currentPage to null makes showNextPage take its first-page branch.
		currentPageIndex = 0;
        currentPage = null;
		showNextPage();

        // The page indicator is shown only for cards with more than one page, and it gets one mark
        // per page.
        if (listPages.Count > 1)
        {
            pagesIndicator.SetActive(true);
            pagesIndicator.GetComponent<PagesIndicatorScript>().addIndicators(listPages.Count);
        }
        else 
        {
            pagesIndicator.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every frame. While the game is over, showExitoSplash is called again on every frame, so
    /// overrides must allow repeat calls; the two splash helpers here return early once
    /// exitoSplashPrefab exists.
    /// </summary>
    public virtual void Update(){
        if (GameState.Instance.getGameOver()) {
            GarbenorDebug.Log("Muestro Exito!!!");
            showExitoSplash();
        }
        else{
            if (GameState.Instance.getGamePaused()) {
                return;
            }
            // Only a count of exactly 0 ends the game here; the counter is paused first so it
            // stays at zero.
            if (counterPrefab != null && counterPrefab.GetComponent<CounterScript>().getCounter() == 0) {
                //hemos terminado
                counterPrefab.GetComponent<CounterScript>().pauseCounter();
                GameState.Instance.setGameOver(true);
            }

            // A page is finished when its success counter reaches its goal. After that, the card
            // ends on its last page, and on any other page the game moves on to the next page.
            if (checkCompletedPage(currentPage)) {
                if (checkCompletedCard()) {
                    // With a next button, the first frame after completion only shows the button
                    // and clears the tapped flag. The game ends on a later frame, once the button
                    // is active and buttonNextPageTapped has been set by a tap.
                    if (buttonNextPage != null)
                    {
                        GarbenorDebug.Log("Activamos el boton y marcamos pulsado como false");
                        if (buttonNextPage.activeSelf)
                        {
                            if (buttonNextPageTapped)
                            {
                                GarbenorDebug.Log("Ficha Paginada Completada!!!");
                                GameState.Instance.setGameOver(true);
                                // Only a time counter is paused when the card is completed; other
                                // counter kinds are left as they are.
                                if(counterPrefab != null && counterPrefab.GetComponent<CounterScript>().IsTimeCounter) {
                                        counterPrefab.GetComponent<CounterScript>().pauseCounter();
                                }
                            }
                        }
                        else
                        {
                            buttonNextPage.SetActive(true);
                            buttonNextPageTapped = false;
                        }
                    }
                    else
                    {
                        GarbenorDebug.Log("Ficha Paginada Completada!!!");
                        GameState.Instance.setGameOver(true);
                        if(counterPrefab != null && counterPrefab.GetComponent<CounterScript>().IsTimeCounter) {
                            counterPrefab.GetComponent<CounterScript>().pauseCounter();
                        }
                    }
                }
                else if (nextPageFinished) {
                    if (buttonNextPage != null) {
                        GarbenorDebug.Log("Activamos el boton y marcamos pulsado como false");
                        if (buttonNextPage.activeSelf)
                        {
                            if (buttonNextPageTapped)
                            {
                                // The button is hidden and the flag cleared after showing the
                                // page, so the next page's completion shows the button again.
                                showNextPage();
                                buttonNextPage.SetActive(false);
                                buttonNextPageTapped = false;
                            }
                        }
                        else
                        {
                            buttonNextPage.SetActive(true);
                            buttonNextPageTapped = false;
                        }
                    }
                    else
                    {
                        // Without a next button, pages change on their own after the 1.5 s delay
                        // in showNextPageDelayed.
                        nextPageFinished = false;
                        StartCoroutine(showNextPageDelayed());
                    }
                }
            }
        }
    }

	/// <summary>
	/// FindObjectsOfType returns only active objects. GameObject.ToString yields the name followed
	/// by " (UnityEngine.GameObject)", so this matches active objects named exactly
	/// "CheckPrefab(Clone)".
	/// </summary>
	public void hideAllChecks(){
		GameObject[] allObjects = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		foreach (GameObject ob in allObjects) {
			if (ob.ToString().Equals("CheckPrefab(Clone) (UnityEngine.GameObject)")) {
				ob.SetActive(false);
			
			}
		}

	}

    /// <summary>
    /// Gives the player 1.5 seconds on a completed page before it is replaced.
    /// </summary>
    public IEnumerator showNextPageDelayed(){
        yield return new WaitForSeconds(1.5f);
        showNextPage();
    }

	/// <summary>
	/// On the first call currentPage is null and page 0 is shown. On later calls the old page's
	/// checks and container are hidden before the index advances. The caller must make sure a next
	/// page exists: Update calls this only when checkCompletedCard is false, for example moving
	/// from index 0 to 1 on a three-page card.
	/// </summary>
	public void showNextPage(){
        if(currentPage == null){
			currentPage = listPages[0];
		}
		else{
			hideAllChecks();
			currentPage.PageContainer.SetActive(false);
			currentPageIndex++;
            currentPage = listPages[currentPageIndex];
            if (listPages.Count > 1) {
                pagesIndicator.GetComponent<PagesIndicatorScript>().enableNextIndicator(true);
            }

		}
		// Clears the shared clip so the next loadSoundType call assigns a fresh clip for the new
		// page.
		audioSourceMulti.clip = null;
        // The container is activated before showElements, so the elements parented to it can
        // become visible.
        currentPage.PageContainer.SetActive(true);
        showElements();
        
        nextPageFinished=true;
	}

	/// <summary>
	/// The result is read from currentPage, and callers pass currentPage. SuccessCounter must be
	/// above 0, so a page whose goal is 0 never counts as finished by a zero counter. Example:
	/// SuccessGoals 4 is met when SuccessCounter reaches 4.
	/// </summary>
	protected bool checkCompletedPage(Page page){ 
		bool completed = false;
        if(currentPage.SuccessCounter > 0 && currentPage.SuccessGoals == currentPage.SuccessCounter){
            completed = true;
        }
        return completed;
    }

    /// <summary>
    /// Page numbers start at 1, so the last page's NumPage equals the page count. Example: on a
    /// three-page card, NumPage 3 &gt;= 3 means the card is done.
    /// </summary>
    protected bool checkCompletedCard(){
        bool completed = false;
        if(currentPage.NumPage >= listPages.Count){
            completed = true;
		}
		return completed;
	}

    /// <summary>
    /// Returns early once a splash exists, so repeated calls from Update create only one. It
    /// instantiates the splash from Resources and starts its animation and the stop of static
    /// audio.
    /// </summary>
    protected virtual void showExitoSplashDelayed(){
        GarbenorDebug.Log("showExitoSplash");
        if(exitoSplashPrefab != null) {
            return;
        }

        successSplashShowing = true;

        exitoSplashPrefab = Instantiate(Resources.Load("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject))) as GameObject;

            exitoSplashPrefab.SetActive(true);

        StartCoroutine( exitoSplashPrefab.GetComponent<ExitoScript>().showExito());

        StartCoroutine(stopAllStaticsAudios());
    }

    protected virtual void showExitoSplash()
    {
    }

    /// <summary>
    /// The same guard as the method above, but it waits delay seconds before creating the splash,
    /// hands the star count to ExitoScript, and closes the splash through clickExitoSplash 5
    /// seconds after starting it.
    /// </summary>
    protected virtual IEnumerator showExitoSplashWithStarsAndDelay(int stars, float delay)
    {
        if (exitoSplashPrefab != null)
        {
            yield break;
        }

        // Raised before the wait, so SuccessSplashShowing is already true during the delay.
        successSplashShowing = true;
        yield return new WaitForSeconds(delay);
        exitoSplashPrefab = Instantiate(Resources.Load("Prefabs/Viewer/ExitoSplashPrefab", typeof(GameObject))) as GameObject;
         GameObject backgroundLayer = exitoSplashPrefab.transform.Find("backgroundLayer").gameObject;
        // Taps on the splash background are sent to this controller's GameObject.
        backgroundLayer.GetComponent<tk2dUIItem>().sendMessageTarget = gameObject;
        exitoSplashPrefab.SetActive(false);

        //estrellas
        exitoSplashPrefab.GetComponent<ExitoScript>().starts = stars;
        

        StartCoroutine(exitoSplashPrefab.GetComponent<ExitoScript>().showExito());

        StartCoroutine(stopAllStaticsAudios());

         yield return new WaitForSeconds(5);

        clickExitoSplash();
        

    }

    /// <summary>
    /// Returns if the box is already visible. Otherwise it pauses any counter and fills the box
    /// with the title, description and narration for the active language before starting its show
    /// coroutine.
    /// </summary>
    protected void showInfoBox(){
        
        if(infoBoxPrefab.activeInHierarchy){
			return;
		}
        if(counterPrefab != null){ 
	   		pauseCounter();
		}
		infoBoxPrefab.GetComponent<InfoBoxScript>().setTitle(getCardTitle());
		infoBoxPrefab.GetComponent<InfoBoxScript>().setDescription(getCardDescription());
        StartCoroutine(infoBoxPrefab.GetComponent<InfoBoxScript>().setTitleNarration(getCardTitleNarration()));
		
		StartCoroutine(infoBoxPrefab.GetComponent<InfoBoxScript>().show());
	}

    /// <summary>
    /// Starts the hide coroutine and then sets infoShow.
    /// </summary>
    protected void hideInfoBox()
    {
        StartCoroutine(infoBoxPrefab.GetComponent<InfoBoxScript>().hide());
        infoShow = true;
    }
	
	/// <summary>
	/// Looks the title up by the full active language code, for example "ES_ES". It returns an
	/// empty string when there is no card or no entry for that code.
	/// </summary>
	private string getCardTitle(){
    	if (card == null) {
            GarbenorDebug.Log("***ESTO ES UN ERROR *** No se encuentra la card para extraer el titulo del infobox.");
			return "";
		}
		Dictionary<object, object> dict = card.Title;
        if (dict.ContainsKey(GameState.Instance.ActiveUserLanguaje))
        { 
			return dict[GameState.Instance.ActiveUserLanguaje].ToString();
		}
		return  "";
    }
    private string getCardTitleNarration()
    {
        if (card == null)
        {
            return "";
        }
        Dictionary<object, object> _dict = card.Narration;

        if (_dict.ContainsKey(GameState.Instance.ActiveUserLanguaje))
        {
            if (_dict[GameState.Instance.ActiveUserLanguaje].ToString().Equals(""))
            {
                return "";
            }
            string _url = "file://"+ Application.streamingAssetsPath + "/Resources/" + GameState.Instance.CurrentNotebookCode + "/" + GameState.Instance.CurrenCard.FolderName + "/" + _dict[GameState.Instance.ActiveUserLanguaje].ToString();
            // Spaces are percent-encoded so the path is a valid URL.
            _url = _url.Replace(" ", "%20");
            string _extension = _url.Substring(_url.Length - 4, 4);
            if (_extension.Equals(".mp3")){
                _url = _url.Replace(".mp3", ".ogg");
            }
            else if(!_extension.Equals(".ogg")){
                _url = _url + ".ogg";
            }

            return _url;
        }
        else
        {
            GarbenorDebug.Log("******** ATENCION****** NO EXISTE EL IDIOMA EN EL PLIST -> " + GameState.Instance.ActiveUserLanguaje);
            return "";
        }
    }
    /// <summary>
    /// Unlike the title, descriptions are keyed by a short code taken from the active language. It
    /// is ES by default, EN if the code contains EN, and VAL if it contains VAL; VAL is checked
    /// last, so it wins when both match.
    /// </summary>
    private string getCardDescription(){
		if (card == null) {
            return "";
        }
		Dictionary<object, object> dict = card.Description;
		string index = "ES";
		if (GameState.Instance.ActiveUserLanguaje.Contains("EN"))
		{
			index = "EN";
		}
        if (GameState.Instance.ActiveUserLanguaje.Contains("VAL"))
        {
            index = "VAL";
        }
		if (dict.ContainsKey (index)) {
			return dict [index].ToString();
		}
		return  "";


	}

	/// <summary>
	/// The counter wrappers below require counterPrefab to be set and to carry a CounterScript.
	/// </summary>
	protected void initCounter(float counter,bool isTimer,bool startNow){
		counterPrefab.GetComponent<CounterScript> ().initCounter (counter, isTimer,startNow);
	}
	protected void pauseCounter(){
		counterPrefab.GetComponent<CounterScript> ().pauseCounter ();
	}
	protected void resumeCounter(){
		counterPrefab.GetComponent<CounterScript> ().resumeCounter ();
	}
	protected void startCounter(){
		counterPrefab.GetComponent<CounterScript> ().startCounter ();
	}


	/// <summary>
	/// Loads the card's sprite atlas from "&lt;FolderName&gt;/atlas" in the current notebook
	/// folder. It must run before any element parser, because they all call SetSprite with
	/// spriteCollectionData.
	/// </summary>
	public void createAtlas(){
		spriteCollectionData = UtilitiesViewers.getAtlasFromPersistentPathFichas(card.FolderName+ "/atlas",GameState.Instance.CurrentNotebookFolder);
	}

	/// <summary>
	/// Loads the current card from GameState and builds all its pages, then runs setup for the card
	/// type. Numbering restarts at 1 so the pages get NumPage 1..n.
	/// </summary>
	public void loadCard(){
        

        card = GameState.Instance.CurrenCard;
        GarbenorDebug.Log("Se ha cargado la ficha: " + card.FolderName + ", card.Type: " + card.Type);

        currentPageIndex = 1;

		plist = readPlist ();
		pages = readPages (plist);

		createAtlas ();

		addPagesWithElements ();

		// Drag cards that have an order or are free return here without extra setup; other drag
		// cards run loadCardArrastre.
		if (card.Type.Equals ("Arrastre")) {
            hasPages = true;
            if (card.HasOrder) {
                return;
            }
            if(card.isFree){
                return;
            }
            loadCardArrastre();
		}else if (card.Type.Equals ("Arrastre")) {
			hasPages = true;
			if (card.IsSeleccionObjetivos) {
			}


		} else if (card.Type.Equals ("Seleccion")) {
			hasPages = true;
			loadCardSeleccionObjetivos ();
		} else if (card.Type.Equals ("Memory")) {
			hasPages = true;
			// Memory cards use exactly one cell per page, and it must be set before
			// createCellPrefabsMemory, which creates NumCells cells per page.
			card.NumCells = 1;
			createCellPrefabsMemory ();
			loadCardMemory ();
		} else if (card.Type.Equals ("Laberinto")) {
			loadCardLaberinto ();
		} else if (card.Type.Equals ("SelectPaint")) {
			loadCardSelectPaint ();
		} else if (card.Type.Equals ("MemoryObjective")) {
			card.NumCells = 1;
			createCellPrefabsMemory ();
			loadCardMemory ();
		} else if (card.Type.Equals ("Wordsearch")) {
            GarbenorDebug.Log("Cargo la escena de Wordsearch...");
            hasPages = true;
			
			// loadCardWordsearch sets NumCells to rows × columns, which
			// createCellPrefabsWordsearch then uses as the number of cells per page.
			loadCardWordsearch();
			createCellPrefabsWordsearch();
		} else if (card.Type.Equals ("Crucigrama")) {

			// Crosswords build cells with the NumCells already on the card, since
			// loadCardCrucigrama only sets MuestraTexto.
			loadCardCrucigrama();
			createCellPrefabsWordsearch();
        }
        else if(card.Type.Equals ("Difference")){
            hasPages = true;
        }
		else if(card.Type.Equals ("Pintar")){
			loadCardPintar();
        }
        else if (card.Type.Equals("Count")){
            loadCardContar();
        }
        else if (card.Type.Equals("Ahorcado")){
            GarbenorDebug.Log("Es de ahorcado");
            loadCardAhorcado();
            // createCellPrefabHangman uses currentPage and pageGO, which still point to the last
            // page built by addPagesWithElements, so only that page gets the hangman cell.
            createCellPrefabHangman();

        }

        // Checked separately from the chain above: a Puzzle card is marked as paged, gets the drag
        // setup, and ends loading here.
        if(card.Type.Equals("Puzzle")){
            
            hasPages = true;
            loadCardArrastre();
            return;
        }

        if (card.Type.Equals("Translation")) {

            loadCardToqueOrdenado();

        }

    }



	
	/// <summary>
	/// For every page, clears its cell list and instantiates NumCells memory cells from the page's
	/// ElementCellDefault, which getCellElement sets only when the plist has CellElements. Each
	/// cell gets its own ElementCelda built from those defaults, is parented to the page container
	/// and starts inactive.
	/// </summary>
	private void createCellPrefabsMemory(){
		foreach (Page item in listPages) {
			GameObject pageContainer = item.PageContainer;
			item.ListCellsPrefabs.Clear ();
			for (int i = 1; i <= card.NumCells; i++) {
				GameObject _prefab = Instantiate(Resources.Load ("Prefabs/Viewer/CeldaMemoryPrefab", typeof(GameObject))) as GameObject;

				tk2dSprite spriteFirst = _prefab.transform.Find("sprBackgroundUnSelected").GetComponent<tk2dSprite> ();
				if (item.ElementCellDefault.ImageName.Length > 0) {
					spriteFirst.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension (item.ElementCellDefault.ImageName));
					spriteFirst.SortingOrder = 2;
				} else {
					GarbenorDebug.Log ("FALTA IMAGEN -> : " + item.ElementCellDefault.ImageSustitucionName);

				}

				// The collider takes the size of the unselected sprite's bounds, so the tap area
				// matches the drawn image.
				_prefab.GetComponent<BoxCollider> ().size = new Vector3 (spriteFirst.GetBounds ().size.x, spriteFirst.GetBounds ().size.y, spriteFirst.GetBounds ().size.z);


				ElementCelda _ElementCelda = new ElementCelda ();
				_ElementCelda.HasSolutionLetter = false;
				_ElementCelda.ContainterId = item.ElementCellDefault.ContainterId;

				_ElementCelda.ImageName = item.ElementCellDefault.ImageName;
				_ElementCelda.Result =  item.ElementCellDefault.Result;
				_ElementCelda.PosInitialX =  item.ElementCellDefault.PosInitialX;
				_ElementCelda.PosInitialY = item.ElementCellDefault.PosInitialY;
				_ElementCelda.PosInitialZ = item.ElementCellDefault.PosInitialZ;

				_prefab.GetComponent<CeldaMemoryScript> ().ElementCelda = _ElementCelda;

				_prefab.transform.parent = pageContainer.transform;


				_prefab.SetActive (false);
				item.ListCellsPrefabs.Add (_prefab);

			}
		}
	}

    /// <summary>
    /// Builds one inactive hangman cell from the current page's default cell data and parents it to
    /// pageGO. The cell is not added to ListCellsPrefabs.
    /// </summary>
    private void createCellPrefabHangman()
    {
        GameObject _prefab = Instantiate(Resources.Load("Prefabs/Viewer/CeldaAhorcadoPrefab", typeof(GameObject))) as GameObject;

        tk2dSprite spriteFirst = _prefab.transform.Find("sprBackgroundUnSelected").GetComponent<tk2dSprite>();
        if (currentPage.ElementCellDefault.ImageName.Length > 0)
        {
            spriteFirst.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(currentPage.ElementCellDefault.ImageName));
            spriteFirst.SortingOrder = 2;
        }
        else
        {
            GarbenorDebug.Log("FALTA IMAGEN -> : " + currentPage.ElementCellDefault.ImageSustitucionName);

        }

        _prefab.GetComponent<BoxCollider>().size = new Vector3(spriteFirst.GetBounds().size.x, spriteFirst.GetBounds().size.y, spriteFirst.GetBounds().size.z);


        ElementCelda _ElementCelda = new ElementCelda();
        _ElementCelda.HasSolutionLetter = false;
        _ElementCelda.ContainterId = currentPage.ElementCellDefault.ContainterId;

        _ElementCelda.ImageName = currentPage.ElementCellDefault.ImageName;
        _ElementCelda.Result = currentPage.ElementCellDefault.Result;
        _ElementCelda.PosInitialX = currentPage.ElementCellDefault.PosInitialX;
        _ElementCelda.PosInitialY = currentPage.ElementCellDefault.PosInitialY;
        _ElementCelda.PosInitialZ = currentPage.ElementCellDefault.PosInitialZ;

        _prefab.GetComponent<CeldaScript>().ElementCelda = _ElementCelda;

        _prefab.transform.parent = pageGO.transform;


        _prefab.SetActive(false);
    }

    /// <summary>
    /// Like the memory version, but for every page it creates NumCells word-search cells (for
    /// example 5 × 6 = 30), sets both the unselected and the replacement sprite, copies the
    /// replacement image name, and leaves the cells active.
    /// </summary>
    private void createCellPrefabsWordsearch(){
		foreach (Page item in listPages) {
			GameObject pageContainer = item.PageContainer;
			item.ListCellsPrefabs.Clear ();
			for (int i = 1; i <= card.NumCells; i++) {
				GameObject _prefab = Instantiate(Resources.Load ("Prefabs/Viewer/CeldaSopaPrefab", typeof(GameObject))) as GameObject;
                //image name
				tk2dSprite spriteFirst = _prefab.transform.Find("sprBackgroundUnSelected").GetComponent<tk2dSprite> ();
				if (item.ElementCellDefault.ImageName.Length > 0) {
					spriteFirst.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension (item.ElementCellDefault.ImageName));
					spriteFirst.SortingOrder = 2;
				} else {
					GarbenorDebug.Log ("FALTA IMAGEN -> : " + item.ElementCellDefault.ImageSustitucionName);

				}
                //imagen de sustitucion
                tk2dSprite spriteSecond = _prefab.transform.Find ("sprBackgroundSelected").GetComponent<tk2dSprite> ();
				if (item.ElementCellDefault.ImageSustitucionName.Length > 0) {
					spriteSecond.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension (item.ElementCellDefault.ImageSustitucionName));
					spriteSecond.SortingOrder = 2;
				} else {
					GarbenorDebug.Log ("FALTA IMAGEN DE SUSTITUCION -> : " + item.ElementCellDefault.ImageSustitucionName);

				}

				_prefab.GetComponent<BoxCollider> ().size = new Vector3 (spriteFirst.GetBounds ().size.x, spriteFirst.GetBounds ().size.y, spriteFirst.GetBounds ().size.z);
				ElementCelda _ElementCelda = new ElementCelda ();
				_ElementCelda.HasSolutionLetter = false;
				_ElementCelda.ContainterId = item.ElementCellDefault.ContainterId;

				_ElementCelda.ImageName = item.ElementCellDefault.ImageName;
				_ElementCelda.Result =  item.ElementCellDefault.Result;
				_ElementCelda.PosInitialX =  item.ElementCellDefault.PosInitialX;
				_ElementCelda.PosInitialY = item.ElementCellDefault.PosInitialY;
				_ElementCelda.PosInitialZ = item.ElementCellDefault.PosInitialZ;
				_ElementCelda.ImageSustitucionName = item.ElementCellDefault.ImageSustitucionName;
				_prefab.GetComponent<CeldaScript> ().ElementCelda = _ElementCelda;

				_prefab.transform.parent = pageContainer.transform;

				_prefab.SetActive (true);

				item.ListCellsPrefabs.Add (_prefab);

			}
		}
	}

	/// <summary>
	/// Reads only the first entry of CellElements into a new ElementCellDefault on currentPage;
	/// keys that are missing leave that field at its default.
	/// </summary>
	private void getCellElement( Dictionary<object,object> pageDic){
		if (pageDic.ContainsKey ("CellElements")) {
			List<System.Object> list = (List<System.Object>)pageDic ["CellElements"];
			if (list.Count < 1) {
				return;
			}
			PList dict = (PList)list.First ();


			currentPage.ElementCellDefault = new ElementCelda ();

			if (dict.ContainsKey ("containerId")) {

				currentPage.ElementCellDefault.ContainterId = (string)dict ["containerId"];
			}

			if (dict.ContainsKey ("imageName")) {
				
				currentPage.ElementCellDefault.ImageName = (string)dict ["imageName"];
			}
			if (dict.ContainsKey ("imagenSustitucion")) {
				
				currentPage.ElementCellDefault.ImageSustitucionName = (string)dict ["imagenSustitucion"];
			}

			if (dict.ContainsKey ("initialX")) {
				
				// Commas become dots and the value is parsed with the invariant culture, so "12,5"
				// and "12.5" both give 12.5. Unlike the other element parsers, initialZ here is
				// not negated.
				currentPage.ElementCellDefault.PosInitialX = float.Parse (dict["initialX"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
			}
			if (dict.ContainsKey ("initialY")) {
				currentPage.ElementCellDefault.PosInitialY = float.Parse (dict["initialY"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
			}
			if (dict.ContainsKey ("initialZ")) {
				currentPage.ElementCellDefault.PosInitialZ = int.Parse (dict["initialZ"].ToString());
			}



		}
	}

	/// <summary>
	/// Parses each ObjectiveElements entry into an ElementObjective and an inactive ObjectivePrefab
	/// under pageGO, appending it to currentPage's list. The returned list also holds objectives
	/// added by earlier calls for the same page, for example from the General entry.
	/// </summary>
	private List<GameObject> getObjectives(Dictionary<object,object> pageDic){
		if (pageDic.ContainsKey ("ObjectiveElements")) {

			List<System.Object> list = (List<System.Object>)pageDic ["ObjectiveElements"];

			if (list.Count < 1) {
                return currentPage.ListObjectivesPrefabs;
			}

			for (int i = 0; i < list.Count; i++) {
				Dictionary<object,object> dict = (Dictionary<object,object>)list[i];

				ElementObjective _ElementObjective = new ElementObjective ();
				if (dict.ContainsKey ("touchableIds")) {
					List<System.Object> touchableIds = (List<System.Object>)dict ["touchableIds"];
					for (int index = 0; index < touchableIds.Count; index++) {
						_ElementObjective.ListTouchablesIds.Add ((string)touchableIds [index]);
					}
				}
				if (dict.ContainsKey ("imageName")) {
					_ElementObjective.ImageName = (string)dict ["imageName"];
				}
				if (dict.ContainsKey ("initialX")) {
					_ElementObjective.PosInitialX = float.Parse(dict["initialX"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialY")) {
					_ElementObjective.PosInitialY = float.Parse(dict["initialY"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialZ")) {
					// Plist depth is negated, so initialZ 3 becomes -3. The other parsers do the
					// same, except getCellElement.
					_ElementObjective.PosInitialZ = int.Parse (dict["initialZ"].ToString())*-1;
				}

                if (dict.ContainsKey("labelText"))
                {
                    Dictionary<object, object> dictLabel = (Dictionary<object, object>)dict["labelText"];
                    _ElementObjective.Label = dictLabel;

                }
                if (dict.ContainsKey("touchSound"))
                {
                    Dictionary<object, object> dictSound = (Dictionary<object, object>)dict["touchSound"];
                    _ElementObjective.DictSound = dictSound;
                }
                else{
                    // An objective without a touchSound gets an explicit null sound dictionary.
                    _ElementObjective.DictSound = null;
                }

                if (dict.ContainsKey("labelAlign"))
                {
                    _ElementObjective.LabelAlign = (string)dict["labelAlign"];
                }

                if (dict.ContainsKey("labelPosition"))
                {
                    _ElementObjective.LabelPosition = (string)dict["labelPosition"];
                }

                if (dict.ContainsKey("autoSound"))
                {
                    Dictionary<object, object> dictAutoSound = (Dictionary<object, object>)dict["autoSound"];
                    _ElementObjective.AutoSound = dictAutoSound;
                }

                if (dict.ContainsKey("solution"))
                {
                    Dictionary<object, object> dictSolution = (Dictionary<object, object>)dict["solution"];
                    _ElementObjective.DictSolution = dictSolution;
                }
                
                if (dict.ContainsKey("valueTag"))
                {
                    _ElementObjective.ValueTag = int.Parse(dict["valueTag"].ToString());
                }

                GameObject _prefab = Instantiate(Resources.Load("Prefabs/Viewer/ObjectivePrefab", typeof(GameObject))) as GameObject;



				// The collider is sized to the sprite's bounds after the sprite is set, so it
				// matches the image from the atlas.
				tk2dSprite sprite = _prefab.GetComponent<tk2dSprite>();
				sprite.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension(_ElementObjective.ImageName));
				sprite.GetComponent<BoxCollider> ().size = new Vector3 (sprite.GetBounds().size.x, sprite.GetBounds().size.y, sprite.GetBounds().size.z);
                sprite.scale = new Vector2(1, 1);
                _prefab.GetComponent<ObjectiveScript>().Prefab = _prefab;
				_prefab.GetComponent<ObjectiveScript> ().Objective = _ElementObjective;
				_prefab.GetComponent<ObjectiveScript> ().Card = card;

				_prefab.transform.parent = pageGO.transform;

				_prefab.SetActive (false);

				currentPage.ListObjectivesPrefabs.Add(_prefab);



			}
		}

		return currentPage.ListObjectivesPrefabs;

	}
	/// <summary>
	/// Parses PositionElements into active PositionPrefab objects. The number of positions on a
	/// page becomes that page's SuccessGoals in addPagesWithElements.
	/// </summary>
	private List<GameObject> getPositions(Dictionary<object,object> pageDic){
		if (pageDic.ContainsKey ("PositionElements")) {

			List<System.Object> list = (List<System.Object>)pageDic ["PositionElements"];
			if (list.Count < 1) {
                return currentPage.ListPositionsPrefabs;
			}
		
			for (int i = 0; i < list.Count; i++) {
				Dictionary<object,object> dict = (Dictionary<object,object>)list[i];

				ElementPosition _ElementPosition = new ElementPosition ();

				if (dict.ContainsKey ("imageName")) {
					_ElementPosition.ImageName = (string)dict ["imageName"];
				}

				if (dict.ContainsKey ("initialX")) {
					_ElementPosition.PosInitialX = float.Parse(dict["initialX"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialY")) {
					_ElementPosition.PosInitialY = float.Parse(dict["initialY"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialZ")) {
					_ElementPosition.PosInitialZ = int.Parse (dict["initialZ"].ToString())*-1;
				}


				GameObject _prefab = Instantiate(Resources.Load("Prefabs/Viewer/PositionPrefab", typeof(GameObject))) as GameObject;


				tk2dSprite sprite = _prefab.GetComponent<tk2dSprite>();
				sprite.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension(_ElementPosition.ImageName));
				sprite.GetComponent<BoxCollider> ().size = new Vector3 (sprite.GetBounds().size.x, sprite.GetBounds().size.y, sprite.GetBounds().size.z);
				sprite.scale = new Vector2 (1, 1);
                _prefab.GetComponent<PositionScript>().Prefab=_prefab;
				_prefab.GetComponent<PositionScript> ().Position = _ElementPosition;
				_prefab.GetComponent<PositionScript> ().Card = card;








				_prefab.transform.parent = pageGO.transform;

				_prefab.SetActive (true);


				currentPage.ListPositionsPrefabs.Add (_prefab);
			}
		}

		return currentPage.ListPositionsPrefabs;

	}

	/// <summary>
	/// Parses ButtonElements into active ButtonPrefab objects. Only the first entry of
	/// actionsButton is kept, and txtActionValue is stored as text. The collider is not resized,
	/// and each button gets this GameObject as MainController.
	/// </summary>
	private List<GameObject> getButtons(Dictionary<object,object> pageDic){
		if (pageDic.ContainsKey ("ButtonElements")) {

			List<System.Object> list = (List<System.Object>)pageDic ["ButtonElements"];
			if (list.Count < 1) {
				return currentPage.ListButtonsPrefabs;
			}
			for (int i = 0; i < list.Count; i++) {
				Dictionary<object,object> dict = (Dictionary<object,object>)list[i];

				ElementButton _ElementButton = new ElementButton ();

				if (dict.ContainsKey ("imageName")) {
					_ElementButton.ImageName = (string)dict ["imageName"];
				}

				if (dict.ContainsKey ("replacementImage")) {
					_ElementButton.ImageSustitucionName = (string)dict ["replacementImage"];
				}

				if (dict.ContainsKey ("initialX")) {
					_ElementButton.PosInitialX = float.Parse(dict["initialX"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialY")) {
					_ElementButton.PosInitialY = float.Parse(dict["initialY"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialZ")) {
					_ElementButton.PosInitialZ = int.Parse (dict["initialZ"].ToString())*-1;
				}
				if (dict.ContainsKey ("touchSound")) {
					Dictionary<object,object> dictSound = (Dictionary<object,object>)dict["touchSound"];
					_ElementButton.DictSound = dictSound;
				}
				if (dict.ContainsKey ("autoSound")) {
					Dictionary<object,object> dictAutoSound = (Dictionary<object,object>)dict["autoSound"];
					_ElementButton.AutoSound = dictAutoSound;
				}
				if (dict.ContainsKey ("actionsButton")) {
					List<System.Object> actions = (List<System.Object>)dict ["actionsButton"];
					if (actions.Count > 0) {
						_ElementButton.Action = (string)actions [0];
					}
				}
				if (dict.ContainsKey ("txtActionValue")) {
					_ElementButton.ActionValue = dict ["txtActionValue"].ToString();
				}



				GameObject _prefab = Instantiate(Resources.Load("Prefabs/Viewer/ButtonPrefab", typeof(GameObject))) as GameObject;


				tk2dSprite sprite = _prefab.GetComponent<tk2dSprite>();
				sprite.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension(_ElementButton.ImageName));

                _prefab.GetComponent<ButtonScript>().Prefab=_prefab;
                
                _prefab.GetComponent<ButtonScript> ().Button = _ElementButton;
				_prefab.GetComponent<ButtonScript> ().Card = card;
				_prefab.GetComponent<ButtonScript> ().MainController = gameObject;


				_prefab.transform.parent = pageGO.transform;

				_prefab.SetActive (true);

				currentPage.ListButtonsPrefabs.Add (_prefab);
			}
		}

		return currentPage.ListButtonsPrefabs;

	}

	/// <summary>
	/// Returns early when there are no container elements. Each container gets its main sprite,
	/// plus a replacement sprite only when a replacement image name is given; otherwise
	/// sprSusticionImage is set to null. Containers start at zero sprite scale.
	/// </summary>
	private List<GameObject> getContainers(Dictionary<object,object> pageDic){
		if (!pageDic.ContainsKey ("ContainerElements")) {
			return currentPage.ListContainersPrefabs;
		}
		List<System.Object> list = (List<System.Object>)pageDic ["ContainerElements"];
		if (list.Count < 1) {
			return currentPage.ListContainersPrefabs;
		}
		for (int i = 0; i < list.Count; i++) {
			Dictionary<object,object> dict = (Dictionary<object,object>)list[i];

			ElementContainer _ElementContainer = new ElementContainer ();
			if(dict.ContainsKey ("containerId")) {
				_ElementContainer.Id = ((string)dict ["containerId"]);
			}

			if(dict.ContainsKey ("imageName")) {
				_ElementContainer.ImageName = (string)dict ["imageName"];
			}
			if(dict.ContainsKey ("imagenSustitucion")) {
				_ElementContainer.ImageSustitucionName = (string)dict ["imagenSustitucion"];
			}
			if (dict.ContainsKey ("initialX")) {
				_ElementContainer.PosInitialX = float.Parse(dict["initialX"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
			}
			if (dict.ContainsKey ("initialY")) {
				_ElementContainer.PosInitialY = float.Parse(dict["initialY"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
			}
			if (dict.ContainsKey ("initialZ")) {
				_ElementContainer.PosInitialZ = int.Parse (dict["initialZ"].ToString())*-1;
			}
			if(dict.ContainsKey ("result")) {
				_ElementContainer.Result = int.Parse(dict ["result"].ToString());
			}
			if(dict.ContainsKey ("imagenSustitucion")) {
				_ElementContainer.ImageSustitucionName = (string)dict ["imagenSustitucion"];
			}

            GameObject _prefab = Instantiate(Resources.Load("Prefabs/Viewer/ContainerPrefab", typeof(GameObject))) as GameObject;

			tk2dSprite sprite = _prefab.GetComponent<tk2dSprite>();


			sprite.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension(_ElementContainer.ImageName));
			_prefab.GetComponent<ContainerScript> ().sprImage = sprite;

			if (_ElementContainer.ImageSustitucionName.Length > 0) {
				tk2dSprite spriteSustitucion = _prefab.transform.Find ("sprImageSustitucion").GetComponent<tk2dSprite> ();
				spriteSustitucion.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension (_ElementContainer.ImageSustitucionName));
				_prefab.GetComponent<ContainerScript> ().sprSusticionImage = spriteSustitucion;
			} else {
				_prefab.GetComponent<ContainerScript> ().sprSusticionImage = null;
			}


			sprite.GetComponent<BoxCollider> ().size = new Vector3 (sprite.GetBounds().size.x, sprite.GetBounds().size.y, sprite.GetBounds().size.z);
            sprite.scale = new Vector2(0, 0);
            _prefab.GetComponent<ContainerScript>().Prefab=_prefab;
			_prefab.GetComponent<ContainerScript> ().Card = card;
			_prefab.GetComponent<ContainerScript> ().Container = _ElementContainer;

			_prefab.transform.parent = pageGO.transform;

			_prefab.SetActive (true);
			currentPage.ListContainersPrefabs.Add (_prefab);
        }

        return currentPage.ListContainersPrefabs;


	}

	/// <summary>
	/// Parses StaticElements into active StaticPrefab objects with optional label, sound and result
	/// data.
	/// </summary>
	private List<GameObject> getStatics(Dictionary<object,object> pageDic){
		if (pageDic.ContainsKey ("StaticElements")) {

			List<System.Object> list = (List<System.Object>)pageDic ["StaticElements"];

			if (list.Count < 1) {
				return currentPage.ListStaticsPrefabs;
			}
			for (int i = 0; i < list.Count; i++) {
				Dictionary<object,object> dict = (Dictionary<object,object>)list[i];

				ElementStatic _ElementStatic = new ElementStatic ();

				if (dict.ContainsKey ("imageName")) {
					_ElementStatic.ImageName = (string)dict ["imageName"];
				}

				if (dict.ContainsKey ("initialX")) {
					_ElementStatic.PosInitialX = float.Parse(dict["initialX"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialY")) {
					_ElementStatic.PosInitialY = float.Parse(dict["initialY"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialZ")) {
					_ElementStatic.PosInitialZ = int.Parse (dict["initialZ"].ToString())*-1;
				}

                if (dict.ContainsKey("touchSound")) {
                    Dictionary<object, object> dictSound = (Dictionary<object, object>)dict["touchSound"];
                    _ElementStatic.DictSound = dictSound;
                }

                if (dict.ContainsKey("labelText")) {
                    Dictionary<object, object> dictLabel = (Dictionary<object, object>)dict["labelText"];
                    _ElementStatic.Label = dictLabel;
                    GarbenorDebug.Log("GUARDADO EL LABEL");
                }

                if (dict.ContainsKey("labelAlign")) {
                    _ElementStatic.LabelAlign = (string)dict["labelAlign"];
                }

                if (dict.ContainsKey("labelPosition")) {
                    _ElementStatic.LabelPosition = (string)dict["labelPosition"];
                }
                
                if (dict.ContainsKey("result")) {
                    _ElementStatic.Result = int.Parse(dict["result"].ToString());
                }

                if (dict.ContainsKey("resultPosition")) {
                    Debug.Log(".ContainsKey(resultPosition) "+ (string)dict["resultPosition"]);
                    _ElementStatic.ResultPosition = (string)dict["resultPosition"];
                }

                GameObject _prefab = Instantiate(Resources.Load("Prefabs/Viewer/StaticPrefab", typeof(GameObject))) as GameObject;


				tk2dSprite sprite = _prefab.GetComponent<tk2dSprite>();
				sprite.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension(_ElementStatic.ImageName));
				sprite.GetComponent<BoxCollider> ().size = new Vector3 (sprite.GetBounds().size.x, sprite.GetBounds().size.y, sprite.GetBounds().size.z);
                _prefab.GetComponent<StaticScript>().Prefab=_prefab;
				_prefab.GetComponent<StaticScript> ().Static = _ElementStatic;
				_prefab.GetComponent<StaticScript> ().Card = card;


				_prefab.transform.parent = pageGO.transform;

				_prefab.SetActive (true);
				currentPage.ListStaticsPrefabs.Add (_prefab);
			}
		}

		return currentPage.ListStaticsPrefabs;


	}
	/// <summary>
	/// Parses DraggableElements, including the ids of the containers each item may be dropped on
	/// and its final position. Draggables start at zero sprite scale like containers.
	/// </summary>
	private List<GameObject> getDraggables(Dictionary<object,object> pageDic){
		if (pageDic.ContainsKey ("DraggableElements")) {

			List<System.Object> list = (List<System.Object>)pageDic ["DraggableElements"];

			if (list.Count < 1) {
                return currentPage.ListDraggablesPrefabs;
			}
			for (int i = 0; i < list.Count; i++) {
				Dictionary<object,object> dict = (Dictionary<object,object>)list[i];

				ElementDraggable _ElementDraggable = new ElementDraggable ();
				if (dict.ContainsKey ("containerIds")) {
					List<System.Object> containerIds = (List<System.Object>)dict ["containerIds"];
					for (int index = 0; index < containerIds.Count; index++) {
						_ElementDraggable.ListContainersIds.Add((string)containerIds[index]);
					}
				}
				if (dict.ContainsKey ("failImageName")) {
					_ElementDraggable.FailImageName = (string)dict ["failImageName"];
				}
				if (dict.ContainsKey ("succesImageName")) {
					_ElementDraggable.SuccessImageName = (string)dict ["succesImageName"];
				}
				if (dict.ContainsKey ("finalX")) {
					_ElementDraggable.PosFinalX = float.Parse(dict["finalX"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("finalY")) {
					_ElementDraggable.PosFinalY = float.Parse(dict["finalY"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("finalZ")) {
					_ElementDraggable.PosFinalZ = int.Parse (dict["finalZ"].ToString())*-1;
				}
				if (dict.ContainsKey ("initialX")) {
					_ElementDraggable.PosInitialX = float.Parse(dict["initialX"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialY")) {
					_ElementDraggable.PosInitialY = float.Parse(dict["initialY"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialZ")) {
					_ElementDraggable.PosInitialZ = int.Parse (dict["initialZ"].ToString())*-1;
				}
				if (dict.ContainsKey ("imageName")) {
					_ElementDraggable.ImageName = (string)dict ["imageName"];
				}

                if (dict.ContainsKey("labelText"))
                {
                    
                    Dictionary<object, object> dictLabel = (Dictionary<object, object>)dict["labelText"];
                    _ElementDraggable.Label = dictLabel;
                }

                if (dict.ContainsKey("touchSound"))
                {
                    Debug.Log("Tenemos audio");
                    Dictionary<object, object> dictSound = (Dictionary<object, object>)dict["touchSound"];
                    _ElementDraggable.DictSound = dictSound;
                }

                if (dict.ContainsKey("labelAlign"))
                {
                    _ElementDraggable.LabelAlign = (string)dict["labelAlign"];
                }

                if (dict.ContainsKey("labelPosition"))
                {
                    _ElementDraggable.LabelPosition = (string)dict["labelPosition"];
                }

                GameObject _prefab = Instantiate(Resources.Load("Prefabs/Viewer/DraggablePrefab", typeof(GameObject))) as GameObject;


				tk2dSprite sprite = _prefab.GetComponent<tk2dSprite>();
				sprite.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension(_ElementDraggable.ImageName));
				sprite.GetComponent<BoxCollider> ().size = new Vector3 (sprite.GetBounds().size.x, sprite.GetBounds().size.y, sprite.GetBounds().size.z);
                sprite.scale = new Vector2(0, 0);
                _prefab.GetComponent<DraggableScript>().Prefab=_prefab;
				_prefab.GetComponent<DraggableScript> ().Draggable = _ElementDraggable;
			
				_prefab.transform.parent = pageGO.transform;

				_prefab.SetActive (true);
				currentPage.ListDraggablesPrefabs.Add (_prefab);
			}
		}

		return currentPage.ListDraggablesPrefabs;


	}
	/// <summary>
	/// Parses TouchableElements. Translation cards whose answers are not images use the sliced text
	/// prefab without a collider resize; all other cards use the plain sprite prefab. Both kinds
	/// get this GameObject as MainController.
	/// </summary>
	private void getTouchables(Dictionary<object,object> pageDic){
		if (pageDic.ContainsKey ("TouchableElements")) {

			List<System.Object> list = (List<System.Object>)pageDic ["TouchableElements"];
			if (list.Count < 1) {
				return;
			}

			for (int i = 0; i < list.Count; i++) {
				Dictionary<object,object> dict = (Dictionary<object,object>)list[i];

				ElementTouchable _ElementTouchable = new ElementTouchable ();

				if (dict.ContainsKey ("imageName")) {
					_ElementTouchable.ImageName = (string)dict ["imageName"];
				}

				if (dict.ContainsKey ("initialX")) {
					_ElementTouchable.PosInitialX = float.Parse(dict["initialX"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialY")) {
					_ElementTouchable.PosInitialY = float.Parse(dict["initialY"].ToString().Replace(",","."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (dict.ContainsKey ("initialZ")) {
					_ElementTouchable.PosInitialZ = int.Parse (dict["initialZ"].ToString())*-1;
				}
				if (dict.ContainsKey ("touchableId")) {
					_ElementTouchable.Id = (string)dict ["touchableId"];
				}

				if (dict.ContainsKey ("succesImageName")) {
					_ElementTouchable.SuccessImageName = (string)dict ["succesImageName"];
				}

                if (dict.ContainsKey("labelAlign")){
                    _ElementTouchable.LabelAlign = (string)dict["labelAlign"];
                }

                if (dict.ContainsKey("labelPosition")){
                    _ElementTouchable.LabelPosition = (string)dict["labelPosition"];
                }

                if (dict.ContainsKey ("touchSound")) {
					Debug.Log ("tenemos audio");
					Dictionary<object,object> dictSound = (Dictionary<object,object>)dict["touchSound"];
					_ElementTouchable.DictSound = dictSound;
				}

                if (dict.ContainsKey("successSound"))
                {
                    Dictionary<object, object> dictSound = (Dictionary<object, object>)dict["successSound"];
                    _ElementTouchable.SuccessSound = dictSound;
                }

                

                if (dict.ContainsKey ("solution")) {
					Dictionary<object,object> dictSolution = (Dictionary<object,object>)dict["solution"];
					_ElementTouchable.DictSolution = dictSolution;
				}
				if (dict.ContainsKey ("orderSolution")) {
					_ElementTouchable.OrderSolution = int.Parse(dict["orderSolution"].ToString());
				}

				if (dict.ContainsKey ("labelText")) {
					Dictionary<object,object> dictLabel = (Dictionary<object,object>)dict["labelText"];
					_ElementTouchable.Label = dictLabel;
					
				}
                if (dict.ContainsKey("valueTag")) {
                    _ElementTouchable.ValueTag = int.Parse(dict["valueTag"].ToString());
                }

                GameObject _prefab;
                if (card.Type.Equals("Translation") && !card.SonImagenes) {
                    _prefab = Instantiate(Resources.Load("Prefabs/Viewer/TouchableTextPrefab", typeof(GameObject))) as GameObject;


                    tk2dSlicedSprite slicedSprite = _prefab.GetComponent<tk2dSlicedSprite>();
                    slicedSprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(_ElementTouchable.ImageName));


                    _prefab.GetComponent<TouchableScript>().Prefab = _prefab;
                    _prefab.GetComponent<TouchableScript>().Touchable = _ElementTouchable;
                    _prefab.GetComponent<TouchableScript>().Card = card;

                    _prefab.transform.parent = pageGO.transform;

                    _prefab.SetActive(true);
                }
                else {

                    _prefab = Instantiate(Resources.Load("Prefabs/Viewer/TouchablePrefab", typeof(GameObject))) as GameObject;


                    tk2dSprite sprite = _prefab.GetComponent<tk2dSprite>();
                    sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(_ElementTouchable.ImageName));
                    sprite.GetComponent<BoxCollider>().size = new Vector3(sprite.GetBounds().size.x, sprite.GetBounds().size.y, sprite.GetBounds().size.z);
                    sprite.scale = new Vector2(1, 1);


                    _prefab.GetComponent<TouchableScript>().Prefab=_prefab;
                    _prefab.GetComponent<TouchableScript>().Touchable = _ElementTouchable;
                    _prefab.GetComponent<TouchableScript>().Card = card;

                    _prefab.transform.parent = pageGO.transform;

                    _prefab.SetActive(true);
                }

                _prefab.GetComponent<TouchableScript>().MainController = gameObject;
                currentPage.ListTouchablesPrefabs.Add (_prefab);
			}
		}
        GarbenorDebug.Log("LA PAGINA "+currentPage.NumPage + " TIENE -> " +currentPage.ListTouchablesPrefabs.Count+ " TOCABLES");

    }

    /// <summary>
    /// Opens &lt;FolderLocation&gt;/&lt;FolderName&gt;.plist.
    /// </summary>
    private PList readPlist (){
		string  plistPath = card.FolderLocation + "/"+ card.FolderName  + ".plist";
		PList plist = new PList();
        if (UtilitiesViewers.cuadernosInStreamingAssets())
        {
            plist = new PList(plistPath);
        }
        else
        {
            plist = new PList(plistPath);
        }
		
		return plist;
	}

	/// <summary>
	/// The plist must have a "Pages" dictionary; a missing key or another type throws during the
	/// cast.
	/// </summary>
	private Dictionary<object,object> readPages(PList plist){
		return (Dictionary<object,object>)plist ["Pages"];
	}

	private void loadGeneralCard (){
	}

	/// <summary>
	/// Builds one Page for each Pages entry that has a numPage other than "General", in the
	/// dictionary's enumeration order. Example: after loadCard sets the index to 1, two pages
	/// become "Pagina1" (NumPage 1) and "Pagina2" (NumPage 2), and the index ends at 3.
	/// </summary>
	private void addPagesWithElements(){

		foreach (KeyValuePair<object,object> item in pages) {
            Dictionary<object,object> pageObject = (Dictionary<object,object>)item.Value;
			if (pageObject.ContainsKey("numPage") && !((string)pageObject["numPage"]).Equals("General")) {
				
				currentPage = new Page ();
				if (pageObject.ContainsKey ("matrix")) {
					currentPage.Matrix = getNewMatrix (pageObject);
				}

				pageGO = new GameObject ();


                pageGO.name = "Pagina" + currentPageIndex.ToString();
                // The page root is parented under ContainerPages only when that object exists in
                // the scene.
                if (GameObject.Find(kPagesContainerName))
                {pageGO.transform.parent = GameObject.Find(kPagesContainerName).transform;}
                

                currentPage.PageContainer = pageGO;
				currentPage.ListContainersPrefabs = new List<GameObject> ();
				currentPage.ListDraggablesPrefabs = new List<GameObject> ();
				currentPage.ListStaticsPrefabs = new List<GameObject> ();
				currentPage.ListCellsPrefabs = new List<GameObject> ();
				currentPage.ListTouchablesPrefabs = new List<GameObject> ();
				currentPage.ListPositionsPrefabs = new List<GameObject> ();
				currentPage.ListButtonsPrefabs = new List<GameObject> ();
				currentPage.ListObjectivesPrefabs = new List<GameObject> ();
				currentPage.ListMatrixCellPrefabs = new List<GameObject> ();

				currentPage.NumPage = currentPageIndex;
				currentPageIndex++;

				// The parsers run only after currentPage, pageGO and all element lists are set up,
				// because they write straight into them.
				getContainers (pageObject);
				getDraggables (pageObject);
				getStatics (pageObject);
				getTouchables (pageObject);
				getPositions (pageObject);
				getButtons (pageObject);
				getObjectives (pageObject);
				getCellElement (pageObject);
				// Counted before the General elements are added, so positions from General do not
				// raise the page's goal.
				currentPage.SuccessGoals = currentPage.ListPositionsPrefabs.Count;

				// Hiding the root hides every element under it, even elements that are active
				// themselves, until showNextPage activates the page.
				currentPage.PageContainer.SetActive (false);


				// Each page gets its own new copies of the General elements.
				addInfoToGeneralPage();
				listPages.Add (currentPage);

			}
		}
	}

	private void addInfoToGeneralPage(){
        // The Pages dictionary must have a "General" entry, or the indexer throws
        // KeyNotFoundException. Its CellElements, if present, replace the page's own default cell
        // because they are parsed after it.
        Dictionary<object, object> pageGeneral = (Dictionary<object, object>)pages["General"];
        string id = (string)pageGeneral["numPage"];
		getContainers (pageGeneral);
		getDraggables (pageGeneral);
		getStatics (pageGeneral);
		getTouchables (pageGeneral);
		getPositions (pageGeneral);
		getButtons (pageGeneral);
		getObjectives (pageGeneral);
		getCellElement (pageGeneral);

	} 

	/// <summary>
	/// Deactivates every element prefab on every page; the page containers are left as they are.
	/// </summary>
	protected void deactivateAllElements(){
		foreach(Page page in listPages) 
		{
			deactivateElementsInList(page.ListContainersPrefabs);
			deactivateElementsInList(page.ListDraggablesPrefabs);
			deactivateElementsInList(page.ListStaticsPrefabs);
			deactivateElementsInList(page.ListCellsPrefabs);
			deactivateElementsInList(page.ListTouchablesPrefabs);
			deactivateElementsInList(page.ListPositionsPrefabs);
			deactivateElementsInList(page.ListButtonsPrefabs);
			deactivateElementsInList(page.ListObjectivesPrefabs);
			deactivateElementsInList(page.ListMatrixCellPrefabs);
		}
	}

	protected void deactivateAllElementsInPage(Page page){ 
		deactivateElementsInList(page.ListContainersPrefabs);
		deactivateElementsInList(page.ListDraggablesPrefabs);
		deactivateElementsInList(page.ListStaticsPrefabs);
		deactivateElementsInList(page.ListCellsPrefabs);
		deactivateElementsInList(page.ListTouchablesPrefabs);
		deactivateElementsInList(page.ListPositionsPrefabs);
		deactivateElementsInList(page.ListButtonsPrefabs);
		deactivateElementsInList(page.ListObjectivesPrefabs);
		deactivateElementsInList(page.ListMatrixCellPrefabs);
	}

	/// <summary>
	/// Each list must be non-null; addPagesWithElements creates all nine lists for every page.
	/// </summary>
	protected void deactivateElementsInList(List<GameObject> list){
		foreach (GameObject item in list) {
			item.SetActive (false);
		}
	}

	private MatrixScript getNewMatrix(Dictionary<object,object> pageDic){
		Dictionary<object,object> matrixDic = (Dictionary<object,object>)pageDic["matrix"];

        return new MatrixScript(matrixDic);


	}

    /// <summary>
    /// Hook called at the end of showNextPage, so a subclass can lay out the elements of the page
    /// now shown.
    /// </summary>
    protected virtual void showElements()
    { }
    public void loadCardArrastre(){}
    public void loadCardPuzzle() { }
    public void loadCardToqueOrdenado() { }

    /// <summary>
    /// Links every touchable and static on each page to the ElementCelda of that page's first cell
    /// and hides the touchables. It then copies the grid size, couple count and increment from the
    /// plist; each of those values must be stored as an int for the unboxing casts to work.
    /// </summary>
    public void loadCardMemory(){
		foreach (Page item in listPages) {
			foreach (GameObject touchable in item.ListTouchablesPrefabs) {
				if (item.ListCellsPrefabs.Count > 0) {
					touchable.GetComponent<TouchableScript> ().Touchable.Celda = item.ListCellsPrefabs[0].GetComponent<CeldaMemoryScript>().ElementCelda;
					touchable.SetActive (false);
				} else {
					GarbenorDebug.Log ("OJOCUIDAO no hay Celda para asignar al Tocable en");
				}


			}
			foreach (GameObject _static in item.ListStaticsPrefabs) {
				_static.GetComponent<StaticScript> ().MainController = gameObject;
				if (item.ListCellsPrefabs.Count > 0) {
					_static.GetComponent<StaticScript> ().Static.Celda = item.ListCellsPrefabs[0].GetComponent<CeldaMemoryScript>().ElementCelda;
				}
			}
		}
        

	
		
		if(plist.ContainsKey("txtMemColumns")){
			card.NumColumnas = (int)plist["txtMemColumns"];
		}

		if(plist.ContainsKey("txtMemRows")){
			card.NumFilas = (int)plist["txtMemRows"];
		}
		if(plist.ContainsKey("txtMemCouples")){
			card.NumCouples = (int)plist["txtMemCouples"];
		}
		if(plist.ContainsKey("increment")){
			card.Increment = (int)plist["increment"];
		}

	}
	private void loadCardLaberinto (){
		
	}
	private void loadCardSelectPaint (){
		
	}
    
	/// <summary>
	/// MuestraTexto defaults to true when the plist lacks it. NumCells is rows × columns, for
	/// example 8 × 10 = 80; it is 0 when either value is missing and was not already set.
	/// </summary>
	private void loadCardWordsearch(){
        if (plist.ContainsKey("muestraTexto")){
            card.MuestraTexto = (bool)plist["muestraTexto"];
        }
        else {
            card.MuestraTexto = true;
        }
        if (plist.ContainsKey("numColumnas")){
		    card.NumColumnas = (int)plist ["numColumnas"];
		}

		if (plist.ContainsKey ("numFilas")) {
			card.NumFilas = (int)plist["numFilas"];
		}
		if (plist.ContainsKey ("increment")) {
			card.Increment = (int)plist["increment"];
		}
		if (plist.ContainsKey ("txtWordsToResolve")) {
			card.NumWords = (int)plist["txtWordsToResolve"];
		}
		card.NumCells = (card.NumFilas * card.NumColumnas);
		
	}


    private void loadCardAhorcado() {
        if (plist.ContainsKey("txtWordsToResolve")){
            wordsToShowAhorcado = (int)plist["txtWordsToResolve"];
        }
    }

 

    private void loadCardCrucigrama(){
        if (plist.ContainsKey("muestraTexto"))
        {
            card.MuestraTexto = (bool)plist["muestraTexto"];
        }
        else
        {
            card.MuestraTexto = true;
        }
	}

	public void loadCardContar (){
        GarbenorDebug.Log("loadCardContar");
	}

	public void loadCardSeleccionObjetivos (){

    } 

	public void loadCardPintar (){


	}

    /// <summary>
    /// Zero keeps all pages. Otherwise random pages are destroyed and removed until exactly
    /// numPagesToSelect remain; for example, 5 pages with a target of 3 lose two random pages. A
    /// list already at or below the target is left unchanged.
    /// </summary>
    protected void selectRandomPages(int numPagesToSelect){
        if(numPagesToSelect == 0) {
            return;
        } 
        int index = UnityEngine.Random.Range(0, listPages.Count);

        if (listPages.Count > numPagesToSelect) {
            while (listPages.Count > numPagesToSelect) {
                UnityEngine.Object.Destroy(listPages[index].PageContainer);
                listPages.RemoveAt(index);
                index = UnityEngine.Random.Range(0, listPages.Count);
            }
        }
    }

    public Card Card{
		get{ return card;}
		set{card = value;}
	}

	public List<string> getListWordsSopa(){
		return listWordsSopa;
	}
	/// <summary>
	/// Returns the live list, so callers see changes made later through listPages, up to the copy
	/// made in initPages.
	/// </summary>
	public List<Page> getListAvalaiblePages(){
		return listPages;
	}
	public List<GameObject> getListTouchedTouchablesPrefabs(){
		return listTouchedTouchablesPrefabs;
	}
	public tk2dSpriteCollectionData getSpriteCollectionData(){
		return spriteCollectionData;
	}
	public GameObject getCounterPrefab(){ 
		return counterPrefab;
	}

	public bool SuccessSplashShowing { 
		get{return successSplashShowing;}
		set{ successSplashShowing = value;}
	}
	public bool IsSeleccionArrastreOrdenado(){
		return hasOrder;
	}

	public float getCounterInitTime(){ 
		return kCounterInitTime;
	}
	public float getCounterTimeToAddWhenSuccess(){ 
		return kCounterTimeToAddWhenSuccess;
	}
    public Page getCurrentPage() { 
        return currentPage;
    }
    /// <summary>
    /// Waits one second, then stops the sound on each static of the current page that has a
    /// StaticScript or a FreeStaticPrefabScript.
    /// </summary>
    protected IEnumerator stopAllStaticsAudios(){
        yield return new WaitForSeconds(1f);
        foreach (GameObject _static in currentPage.ListStaticsPrefabs) {
            if(_static.GetComponent<StaticScript>() != null){
                _static.GetComponent<StaticScript>().stopSound();
            }
            if(_static.GetComponent<FreeStaticPrefabScript>() != null) {
                _static.GetComponent<FreeStaticPrefabScript>().stopSound();
            }
        }
    }

    /// <summary>
    /// Waits one frame before starting the fade to the main viewer scene.
    /// </summary>
    private IEnumerator goToMainView(){
		yield return 0;
		StartCoroutine(fadeController.goToSceneGame("PrinvipalViewerScene"));	
		
	}

    /// <summary>
    /// Ignored after the first accepted tap, or while the button is blocked. Otherwise it plays the
    /// scale effect, pauses the game so Update stops its checks, stops static audio and leaves for
    /// the main view.
    /// </summary>
    public void clickBackButton(tk2dUIItem item){

        if(blockBackButton){
            return;
        }
        if(item.GetComponent<ButtonScript>().getBlocked()){
            return;
        }
        item.GetComponent<ButtonScript>().effectScale(item.gameObject,true);

        GameState.Instance.setGamePaused(true);
        StartCoroutine(stopAllStaticsAudios());
        blockBackButton = true;
        StartCoroutine(goToMainView());
	}
	public void clickPauseButton(){
		showInfoBox();

	}
	public void clickInfoBox(){
		hideInfoBox();

	}
	/// <summary>
	/// With ActiveUserLesson at -1 the viewer returns to the main scene; in any other case only the
	/// info box object is hidden.
	/// </summary>
	public void clickExitoSplash(){
        if (GameState.Instance.ActiveUserLesson == -1) {
            GameState.Instance.setGamePaused(true);
            StartCoroutine(goToMainView());
        }
        else{
            infoBoxPrefab.SetActive(false);
        }
    }
	public void close(){ 
		Application.Quit();
	}

	// Metodo para cargar sonidos

	public IEnumerator loadSoundType(Element element, Dictionary<object,object> dict){
		// Loads the element's sound for the given dictionary from the card folder and plays it on
		// the shared audio source. An empty sound name makes this do nothing. The WWW request is
		// polled once per frame until it is done.
		string strAudio = element.getSoundForAudioType (dict);
		if(strAudio.Length > 0){
			WWW www = new WWW ("file://" + card.FolderLocation + "/" + strAudio); 
			while (!www.isDone) {
				yield return null;
			}
			// A cleared source takes the new clip named after its file; an existing clip is
			// replaced only when its name differs from the requested file.
			if (audioSourceMulti.clip == null) {
				audioSourceMulti.clip = www.GetAudioClip (false);
				audioSourceMulti.clip.name = strAudio;
				Debug.Log ("No existe un audioclip: " + www.GetAudioClip(false).name.ToString());
				audioSourceMulti.time = 0;
			}
			if (!audioSourceMulti.clip.name.Equals(strAudio)) {
				audioSourceMulti.clip = www.GetAudioClip (false);
				Debug.Log ("Es distinto o nuevo: audioclip: " + audioSourceMulti.clip.name.ToString()+", www:" + strAudio);
			}
			www.Dispose ();

			audioSourceMulti.Play ();
			Debug.Log ("reproduce el audio..." + strAudio);
		}
		yield return null;


	}
}
