/*
 * Runs one tappable element of a card viewer. It places and sizes the element's sprite, and on
 * release sends the tap to a handler chosen by the card's Type string. Whether the element is a
 * right answer comes from the correctOne flag, read through checkContainer, which refuses every
 * tap while the game is paused or over. Memory turns share the ViewerController's list of touched
 * prefabs: each accepted tap adds its prefab, and once two are present their image names are
 * compared and the list is cleared. Update stores the world point of each mouse-down raycast hit,
 * which checkPixelHasAlpha later reads for paint taps; feedback uses tk2d sprite swaps, iTween
 * tweens with named completion callbacks, and the serialized AudioSources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Card, Prefab, MainController, txtLabel and the showLabel overloads are used here but not
/// declared, so they come from ElementScript.
/// </summary>
public class TouchableScript : ElementScript
{
    /// <summary>
    /// Plays the flip sound when the element has no per-language sound; playSoundReverseCard and
    /// playSoundSuccessCard replace its clip before playing, so its clip is whichever of them ran
    /// last.
    /// </summary>
    public AudioSource audioSourceFlipCard;
    public AudioSource audioSourceSuccess;
    public AudioSource audioSourceFail;
    /// <summary>
    /// Holds the per-language clip filled by loadSound and is also used for the Wordsearch hint
    /// sound.
    /// </summary>
    public AudioSource audioSourceShowHint;
    public AudioClip audioClipShowCard;
    public AudioClip audioClipReverseCard;
    public AudioClip audioClipSuccessCard;

    /// <summary>
    /// Highlight strip shown on a Wordsearch tap, sized to the label's estimated text width plus 10
    /// by a height of 30.
    /// </summary>
    public tk2dTiledSprite resalteSopa;


    private ElementTouchable eTouchable;
    /// <summary>
    /// True when this element is a right answer; returned by checkContainer and cleared after a
    /// correct Seleccion tap.
    /// </summary>
    private bool correctOne = false;
    /// <summary>
    /// Set to true by each checkContainer call that gets past the pause and game-over test,
    /// whatever the answer.
    /// </summary>
    private bool cheked = false;
    public ViewerController viewerController;
    /// <summary>
    /// Tracks which of the two Libre sprites is showing; each Libre tap flips it.
    /// </summary>
    private bool successImageShowed = false;
    /// <summary>
    /// Passed to the paint controller before it is set, so the first successful paint reports false
    /// and every later one reports true.
    /// </summary>
    private bool wasPainted;
    /// <summary>
    /// Crossword cells of this word in order; element 0 receives the marker in
    /// selectCeldasCrucigrama, so the list must not be empty when that runs.
    /// </summary>
    public List<GameObject> listCeldasCrucigrama = new List<GameObject>();

    /// <summary>
    /// Gate read by the Memory, Crucigrama and Texto handlers; set through Enabled or
    /// setEnabledWithDelay.
    /// </summary>
    private bool enabled = true;
    /// <summary>
    /// Filled only for Texto cards from the label for the active language; its length bounds how
    /// many letters setText writes.
    /// </summary>
    public string solutionText = "";

	private void Start () {
	
	}

    /// <summary>
    /// Overwrites one character of the label at indexLetter and advances the index, so repeated
    /// calls fill the label left to right. Example: label "____", solutionText "CASA", indexLetter
    /// 1, letter "A" gives "_A__" and indexLetter 2. The label must be at least indexLetter+1
    /// characters long, or Remove throws.
    /// </summary>
    public void setText(string letter)
    {
        // A negative index is clamped to the first position.
        if (indexLetter < 0)
        {
            indexLetter = 0;
        }
        // Once the index reaches the solution length, further letters are dropped; with an empty
        // solutionText every call does nothing.
        if (indexLetter >= solutionText.Length)
        {
            return;
        }
        string labelText = txtLabel.text;
        labelText =  labelText.Remove(indexLetter, 1);
        labelText =  labelText.Insert(indexLetter, letter);
        txtLabel.text = labelText;

        indexLetter++;
    }

    public void showTouchable()
    {

        // Text-only Translation cards use a sliced sprite as a resizable button; every other case
        // uses a plain tk2dSprite.
        if (Card.Type.Equals("Translation") && !Card.SonImagenes) { //TRANSLATION
            tk2dSlicedSprite tSprite = Prefab.GetComponent<tk2dSlicedSprite>();
            // Sorting order is the negated initial Z, so an element with Z 3 gets order -3 and
            // draws behind one with Z 1.
            tSprite.SortingOrder = eTouchable.PosInitialZ * -1;

            tSprite.scale = new Vector2(1, 1);
            Prefab.transform.localPosition = new Vector3(eTouchable.PosInitialX, eTouchable.PosInitialY, 0);
        }
        else
        {
            tk2dSprite tSprite = Prefab.GetComponent<tk2dSprite>();
            tSprite.SortingOrder = eTouchable.PosInitialZ * -1;

            tSprite.scale = new Vector2(1, 1);
            Prefab.transform.localPosition = new Vector3(eTouchable.PosInitialX, eTouchable.PosInitialY, 0);
        }

        // Wordsearch keeps the label object active but scales it to zero, while Crucigrama
        // deactivates it outright.
        if (Card.Type.Equals("Wordsearch"))
        {
            txtLabel.gameObject.transform.localScale = new Vector3(0, 0, 0);
        }

        if(Card.Type.Equals("Crucigrama"))
        {
            txtLabel.gameObject.SetActive(false);
        }
		
		// Texto elements move to z -2, load their per-language solution and show the label through
		// showLabelText instead of showLabel.
		if(Card.Type.Equals("Texto"))
		{
			Prefab.transform.localPosition = new Vector3(eTouchable.PosInitialX, eTouchable.PosInitialY, -2);
			solutionText = eTouchable.getLabelForLanguage(GameState.Instance.ActiveUserLanguaje);
			
			showLabelText(eTouchable);
		
		}
		else
		showLabel();

        // Sizes the button from the rendered label. Example: an estimated text width of 100 gives
        // dimensions.x = (100 + 20) * 2 = 240 and a collider width of 120; the height is doubled
        // and halved the same way.
        if (Card.Type.Equals("Translation") && !Card.SonImagenes)
        {
            tk2dSlicedSprite botonRespuesta = Prefab.GetComponent<tk2dSlicedSprite>();
            botonRespuesta.dimensions = new Vector2((txtLabel.GetEstimatedMeshBoundsForString(txtLabel.text).size.x + 20) * 2, botonRespuesta.GetUntrimmedBounds().size.y * 2);
            botonRespuesta.SetBorder(0.2f, 0.1f, 0.5f, 0.1f);
            gameObject.GetComponent<BoxCollider>().size = new Vector2(botonRespuesta.dimensions.x * 0.5f, botonRespuesta.dimensions.y * 0.5f);
        }
    }

    /// <summary>
    /// Same placement as showTouchable but at the given position. It always calls showLabel and
    /// applies none of the per-type label handling.
    /// </summary>
    public void showTouchableAtPosition(Vector3 position)
    {

        if (Card.Type.Equals("Translation") && !Card.SonImagenes)
        { //TRANSLATION
            tk2dSlicedSprite tSprite = Prefab.GetComponent<tk2dSlicedSprite>();
            // Sorting order is computed from the previous PosInitialZ, since the new z is stored
            // only below.
            tSprite.SortingOrder = eTouchable.PosInitialZ * -1;

            tSprite.scale = new Vector2(1, 1);
            Prefab.transform.localPosition = new Vector3(position.x, position.y, 0);
        }
        else
        {
            tk2dSprite tSprite = Prefab.GetComponent<tk2dSprite>();
            tSprite.SortingOrder = eTouchable.PosInitialZ * -1;

            tSprite.scale = new Vector2(1, 1);
            Prefab.transform.localPosition = new Vector3(position.x, position.y, 0);
        }

        // Writing the position back makes later showTouchable calls reuse it; z is truncated to
        // int.
        eTouchable.PosInitialX = position.x;
        eTouchable.PosInitialY = position.y;
        eTouchable.PosInitialZ = (int)position.z;

        showLabel();

        if (Card.Type.Equals("Translation") && !Card.SonImagenes)
        {
            tk2dSlicedSprite botonRespuesta = Prefab.GetComponent<tk2dSlicedSprite>();
            botonRespuesta.dimensions = new Vector2((txtLabel.GetEstimatedMeshBoundsForString(txtLabel.text).size.x + 20) * 2, botonRespuesta.GetUntrimmedBounds().size.y * 2);
            botonRespuesta.SetBorder(0.2f, 0.1f, 0.5f, 0.1f);
            gameObject.GetComponent<BoxCollider>().size = new Vector2(botonRespuesta.dimensions.x * 0.5f, botonRespuesta.dimensions.y * 0.5f);
        }
    }

    public void onDown()
    {

    }

    /// <summary>
    /// Entry point for a release on this element; it dispatches once per release.
    /// </summary>
    public void onRelease()
    {
        if (GameState.Instance.getGamePaused() || GameState.Instance.getGameOver() )
        {
            return;
        }

        // Fetched again on each release because several handlers cast it to a specific subclass.
        viewerController = MainController.GetComponent<ViewerController>();

        // Translation is tested on this element's Card, while the other branches test the viewer
        // controller's Card.
        if (Card.Type.Equals("Translation"))
        {
            StartCoroutine(MainController.GetComponent<SeleccionOrdenadoScript>().selectedIsCorrect(gameObject));
            return;
        }else if (viewerController.Card.Type.Equals("Memory")) {

            // A third card cannot be turned while two are face up; onReleaseMemory applies the
            // same limit again.
            if (viewerController.getListTouchedTouchablesPrefabs().Count >= 2)
            {
                return;
            }

            StartCoroutine(onReleaseMemory());
        }
        else if (viewerController.Card.Type.Equals ("MemoryObjective")) {

           StartCoroutine(onReleaseMemoryObjectives());
        }
        else if (viewerController.Card.Type.Equals("Crucigrama"))
        {
            onReleaseCrucigrama();
        }
        else if (viewerController.Card.Type.Equals("Wordsearch"))
        {
            resalteSopa.gameObject.SetActive(true);
            resalteSopa.dimensions = new Vector2(txtLabel.GetEstimatedMeshBoundsForString(txtLabel.text).size.x + 10, 30);
            Debug.Log("Activo : ("+resalteSopa.dimensions.x+","+ resalteSopa.dimensions.y+")");
            onReleaseSopaLetras();
        }
        else if (viewerController.Card.Type.Equals("Difference")) {
            onReleaseDifference();
        }
        else if (viewerController.Card.Type.Equals("Seleccion"))
        {
            onReleaseSeleccionObjetivos();
        }
        else if (viewerController.Card.Type.Equals("SelectPaint"))
        {
            onReleaseSelectPaint();
        }
        else if (viewerController.Card.Type.Equals("Libre"))
        {
            onReleaseSelectLibre();
        }
		else if (viewerController.Card.Type.Equals("Texto"))
        {
            onReleaseSelectTexto();
        }
    }

    public ElementTouchable Touchable
    {
        get { return this.eTouchable; }
        set { this.eTouchable = value; }
    }

    public bool CorrectOne
    {
        get { return this.correctOne; }
        set { this.correctOne = value; }
    }

    /// <summary>
    /// Returns false in every case, so onReleaseDifference never stops here.
    /// </summary>
    private bool checkForScroll() {
        if (viewerController.Card.Type.Equals("Difference")) { 

        }
        return false;


    }

	/// <summary>
	/// Forwards the tap to TextoScript unless the element is disabled.
	/// </summary>
	void onReleaseSelectTexto() {
        if (!enabled) {
            return;
        }
		MainController.GetComponent<TextoScript>().onReleaseTouchableCrucigrama(this.gameObject);
	}
    /// <summary>
    /// Each tap swaps between the normal image and the success image, starting with the success
    /// image.
    /// </summary>
    void onReleaseSelectLibre()
    {
        if (successImageShowed)
        {
            gameObject.GetComponent<tk2dSprite >().SetSprite(UtilitiesViewers.stringWithoutExtension(eTouchable.ImageName));
        }
        else
        {
            gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(eTouchable.SuccessImageName));
        }

        successImageShowed = !successImageShowed;
    }

    /// <summary>
    /// A wrong tap reports false and shakes the element by 15 units for 0.5 s, leaving it tappable.
    /// A correct tap changes the visuals, counts once, reports true and disables both the UI item
    /// and the collider, so the element cannot be counted again.
    /// </summary>
    void onReleaseSeleccionObjetivos() {
        SeleccionObjetivosScript seleccionController = (SeleccionObjetivosScript)viewerController;

        if (!checkContainer()) {

            StartCoroutine(seleccionController.selectedIsCorrect(false));
            iTween.ShakePosition(gameObject, iTween.Hash("x", 15f, "y", 15f, "time", 0.5f, "easeType", iTween.EaseType.easeInOutElastic));
            return;
        }

        // With a success image the sprite is swapped; otherwise showCheck, which on this branch
        // always creates a check, is hidden after 1 s unless the card keeps checks.
        if (eTouchable.SuccessImageName.Length > 0)
        {
            gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(eTouchable.SuccessImageName));
        }
        else {
            showCheck();
            if (Card.KeepCheck == false) {
                StartCoroutine(hideCheckIn(1));
            }
            
        }
        correctOne = false;
        seleccionController.CountCorrect++;
        StartCoroutine(seleccionController.selectedIsCorrect(true));
        GetComponent<tk2dUIItem>().enabled = false;
        GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// The collider and UI item are disabled whether or not the tap was correct, so each difference
    /// element accepts a single tap.
    /// </summary>
    void onReleaseDifference() {
        if (checkForScroll()) {
            GarbenorDebug.Log("Hay scroll");
            return;
        }


        if (checkContainer())
        {
            DifferencesScript differencesController = (DifferencesScript)viewerController;

            StartCoroutine(differencesController.selectedIsCorrect(this.eTouchable.Id));
        }

        GetComponent<tk2dUIItem>().enabled = false;
        GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Success needs a correct element, a non-transparent texel under the tap and a selected colour
    /// with alpha above zero. Any other case reports false with the current wasPainted.
    /// </summary>
    void onReleaseSelectPaint()
    {
        PintarSeleccionScript pintarController = (PintarSeleccionScript)viewerController;
       
        if (this.checkContainer() && this.checkPixelHasAlpha())
        {
            Color color = pintarController.ColorSelected;

            if (color.a > 0)
            {
                this.GetComponent<tk2dSprite>().color = color;
                StartCoroutine(pintarController.selectedIsCorrect(true, this.wasPainted));

                this.wasPainted = true;
                return;
            }
        }

        StartCoroutine(pintarController.selectedIsCorrect(false, this.wasPainted));

    }


    void onReleaseSopaLetras() {
        showDescription();
    }

    public void onReleaseCrucigrama() {
        if (!enabled) {
            return;
        }
        MainController.GetComponent<CrucigramaScript>().onReleaseTouchableCrucigrama(this.gameObject);
    }

    /// <summary>
    /// Selects the cells 0.02 s apart, giving a sweep effect, then places the marker on the first
    /// cell.
    /// </summary>
    public IEnumerator selectCeldasCrucigrama() {
        foreach (GameObject celda in listCeldasCrucigrama) {
            celda.GetComponent<CeldaCrucigrama>().selectCelda();
            yield return new WaitForSeconds(0.02f);
        }

        listCeldasCrucigrama[0].GetComponent<CeldaCrucigrama>().showMarcador();
        
    }

    /// <summary>
    /// Reverses selectCeldasCrucigrama with the same 0.02 s step, also removing any marker.
    /// </summary>
    public IEnumerator unselectCeldasCrucigrama()
    {
        foreach (GameObject celda in listCeldasCrucigrama)
        {
            celda.GetComponent<CeldaCrucigrama>().unselectCelda();
            celda.GetComponent<CeldaCrucigrama>().hideMarcador();
            yield return new WaitForSeconds(0.02f);
        }

    }
    /// <summary>
    /// Finds check clones by comparing each scene object's ToString text and shrinks them to zero
    /// over 0.4 s without destroying them.
    /// </summary>
    public void hideLastCheck() {
        GameObject[] prefabs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject check in prefabs)
        {
            if (check.ToString().Equals("CheckPrefab(Clone) (UnityEngine.GameObject)"))
            {
                iTween.ScaleTo(check, iTween.Hash("x", 0f, "y", 0f, "z", check.transform.localScale.z, "easetype", iTween.EaseType.easeOutSine, "time", 0.4f));
            }
        }
    }

    /// <summary>
    /// Like hideLastCheck after a delay, but destroys each match. Matches are handled one after
    /// another, so n checks take 0.4 × n seconds after the delay.
    /// </summary>
    public IEnumerator hideCheckIn(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject[] prefabs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject check in prefabs)
        {
            if (check.ToString().Equals("CheckPrefab(Clone) (UnityEngine.GameObject)"))
            {
                iTween.ScaleTo(check, iTween.Hash("x",0f,"y",0f, "z", check.transform.localScale.z,"easetype",iTween.EaseType.easeOutSine,"time",0.4f));
                yield return new WaitForSeconds(0.4f);
                Destroy(check);
            }
        }

    }

    /// <summary>
    /// Maps the stored tap point to texture coordinates by subtracting the bottom-left of the
    /// renderer bounds, treating one world unit as one texel. Example: bounds 200×100 centred at
    /// (50,20) give left -50 and bottom -30, so a tap at (10,0) reads texel (60,30). It returns
    /// false only when alpha is exactly 0.
    /// </summary>
    public bool checkPixelHasAlpha()
    {
        Texture2D texture = UtilitiesViewers.getTexture2D(gameObject.GetComponent<tk2dSprite>());

        Vector3 canvasCenter = gameObject.GetComponent<Renderer>().bounds.center;
        int spriteWidth = (int)gameObject.GetComponent<Renderer>().bounds.size.x;
        int spriteHeight = (int)gameObject.GetComponent<Renderer>().bounds.size.y;
        int left = (int)(canvasCenter.x - (spriteWidth * 0.5));
        int bottom = (int)(canvasCenter.y - (spriteHeight * 0.5));
        int x = (int)tappedPosition.x - left;
        int y = (int)tappedPosition.y - bottom;


        float alpha = texture.GetPixel(x, y).a;

        if (alpha == 0)
            return false;

        return true;
    
    }
    /// <summary>
    /// Last raycast hit point recorded by Update; it may lie on any collider, not only this one.
    /// </summary>
    private Vector3 tappedPosition;

    /// <summary>
    /// Next label position setText will overwrite.
    /// </summary>
    public int indexLetter;

    /// <summary>
    /// Returns false while paused or over, without marking the element as checked; otherwise it
    /// marks it checked and returns correctOne.
    /// </summary>
    public bool checkContainer()
    {
        if (GameState.Instance.getGamePaused() || GameState.Instance.getGameOver() ) {
            return false;
        }

        cheked = true;
        return correctOne;
    }

    private void showSubstitutionImage() {

        gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(eTouchable.ImageSustitucionName));
    }

    /// <summary>
    /// Parents a check to the element, centres it and sorts it one above the sprite. It is hidden
    /// after 1 s unless the viewer's SeleccionObjetivosScript reports a single-objective card, so
    /// that component must exist on the viewer.
    /// </summary>
    public void showCheck(float posX, float posY, float posZ)
    {
        GarbenorDebug.Log ("Muestra el check");

        GameObject check = Instantiate(Resources.Load ("Prefabs/Viewer/CheckPrefab", typeof(GameObject))) as GameObject;

        check.transform.parent = Prefab.transform;

        check.GetComponent<tk2dSprite>().SortingOrder = Prefab.GetComponent<tk2dSprite>().SortingOrder+1;

        check.transform.localPosition = new Vector3(0f, 0f, 0f);

        check.GetComponent<CheckScript>().showWithElasticBounce();

		if (!viewerController.GetComponent<SeleccionObjetivosScript> ().isObjetivoUnicoCard ()) {
			check.GetComponent<CheckScript> ().hideWithDelay (1f);
		}

    }

    /// <summary>
    /// The new object has no parent, so this element's local position is used as its world
    /// position.
    /// </summary>
    public void showCircleAnimation() {
        GameObject circleAnimation = Instantiate(Resources.Load ("Prefabs/Viewer/AnimAciertoDiferenciasPrefab", typeof(GameObject))) as GameObject;

        circleAnimation.transform.localPosition = gameObject.transform.localPosition;


    }

    /// <summary>
    /// With a success image only the sprite changes. Otherwise an unparented check grows from zero
    /// to 0.7 scale in 0.3 s; hideLastCheck and hideCheckIn can later find it by its clone name.
    /// </summary>
    public void showCheck() {
        if (eTouchable.SuccessImageName.Length > 0)
        { //TIENE YA UN SPRITE DE SUSTITUCION DADO CON SOLO UN LABEL
            GarbenorDebug.Log("TIENE IMAGEN DE SUSTITUCION");
            gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(eTouchable.SuccessImageName));
        }
        else {
            GarbenorDebug.Log("MUESTRA EL CHECK");
            GameObject check = Instantiate(Resources.Load("Prefabs/Viewer/CheckPrefab", typeof(GameObject))) as GameObject;
            check.transform.localPosition = gameObject.transform.localPosition;
            check.transform.localScale = new Vector3(0, 0, check.transform.localScale.z);
            iTween.ScaleTo(check, iTween.Hash("x", 0.7f, "y", 0.7f, "z", check.transform.localScale.z, "easetype", iTween.EaseType.easeOutElastic, "time", 0.3f));

        }
        
    }

	/// <summary>
	/// Adds the card to the shared touched list and locks its collider before judging. A correct
	/// card raises SuccessCounter, plays its per-language success sound or the default, and shows
	/// its image. A wrong one counts a fail, unlocks the collider, shows the image for 1 s unless
	/// the solution is given by sound, turns every card back, plays the fail sound and resets
	/// SuccessCounter to 0.
	/// </summary>
	IEnumerator onReleaseMemoryObjectives() {
		playSoundShowCard ();
		MainController.GetComponent<ViewerController> ().getListTouchedTouchablesPrefabs ().Add (Prefab);
		Prefab.GetComponent<BoxCollider> ().enabled = false;

		if (checkContainer ()) {
			MainController.GetComponent<ViewerController> ().getCurrentPage ().SuccessCounter++;
			if (eTouchable.SuccessSound.ContainsKey (GameState.Instance.ActiveUserLanguaje)) {
				StartCoroutine (MainController.GetComponent<ViewerController>().loadSoundType(eTouchable, eTouchable.SuccessSound));
			} else {
				audioSourceSuccess.Play ();
			}
			showTouchableImage (Prefab.GetComponent<tk2dSprite>());
		} else {
			MainController.GetComponent<ViewerController> ().getCurrentPage ().Fails++;
			Prefab.GetComponent<BoxCollider> ().enabled = true;

			yield return (new WaitForSeconds (0.5f));
			if (!Card.SolutionBySound)
			{
				showCeldaImage(Prefab.GetComponent<tk2dSprite>());

				showTouchableImage(Prefab.GetComponent<tk2dSprite>());

				yield return new WaitForSeconds(1f);
			}
			
			MainController.GetComponent<MemoryObjectiveScript> ().showReverseCards ();
			playAudioFail ();
			MainController.GetComponent<ViewerController> ().getCurrentPage ().SuccessCounter = 0;
		}
		yield return new WaitForSeconds (0.5f);

	}

    /// <summary>
    /// The first accepted card is shown and locked. The second triggers the comparison: on a match,
    /// after 0.5 s, it adds time to the counter, keeps both colliders off and bounces both. On a
    /// mismatch, after 1 s, it counts a fail, unlocks both and restores their Celda images.
    /// </summary>
    IEnumerator onReleaseMemory() {

        // Rejects the tap when two cards are already up, the reverse countdown is running, or this
        // element is disabled.
        if (MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Count == 2 || MainController.GetComponent<MemoryScript>().isCounterToReverseStarted() || !enabled)
        {
            yield return 0; //NO PERMITIMOS QUE HAYA MAS DE DOS TARJETAS VISIBLES AL MISMO TIEMPO 
        }
        else
        {

            playSoundShowCard();

            MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Add(Prefab);

            Prefab.GetComponent<BoxCollider>().enabled = false;

			showTouchableImage (Prefab.GetComponent<tk2dSprite>());

            if (MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Count == 2)
            {
                GameObject prefab1 = MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs()[0];

                GameObject prefab2 = MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs()[1];

                if (checkMemoryParity(prefab1.GetComponent<TouchableScript>().Touchable, prefab2.GetComponent<TouchableScript>().Touchable))
                {
                    yield return new WaitForSeconds(0.5f);

                    MainController.GetComponent<ViewerController>().currentPage.SuccessCounter++;

                    MainController.GetComponent<ViewerController>().counterPrefab.GetComponent<CounterScript>().increaseCounter(
                        MainController.GetComponent<ViewerController>().getCounterTimeToAddWhenSuccess());
                    prefab1.GetComponent<BoxCollider>().enabled = false;


                    prefab2.GetComponent<BoxCollider>().enabled = false;

                    playAudioSuccess();

                    // Raising the order keeps the bouncing cards above their neighbours;
                    // onCompleteRestoreSortingOrder takes the 1 back off.
                    prefab1.GetComponent<tk2dSprite>().SortingOrder += 1;


                    prefab2.GetComponent<tk2dSprite>().SortingOrder += 1;

                    prefab1.GetComponent<TouchableScript>().effectScaleUpDown(1.2f, 0.5f);
                    prefab2.GetComponent<TouchableScript>().effectScaleUpDown(1.2f, 0.5f);
                }
                else
                {
                    yield return new WaitForSeconds(1f);
                    MainController.GetComponent<ViewerController>().currentPage.Fails++;

                    prefab1.GetComponent<BoxCollider>().enabled = true;


                    prefab2.GetComponent<BoxCollider>().enabled = true;

                    showCeldaImage(prefab1.GetComponent<tk2dSprite>());
                    showCeldaImage(prefab2.GetComponent<tk2dSprite>());

                    playAudioFail();
                }

                // Clearing happens only after the waits, so the count stays at 2 during the delay
                // and other taps are rejected meanwhile.
                MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Clear();
            }
        }
    }

    /// <summary>
    /// iTween sends the completion message by name to Prefab, so this private callback runs only if
    /// Prefab carries this script.
    /// </summary>
    public void effectScaleDownUp(float scaleDown, float time) {

        iTween.ScaleTo(gameObject, iTween.Hash("x", scaleDown, "y", scaleDown, "time", time,"easeType",iTween.EaseType.easeOutElastic,
            "oncompletetarget",this.Prefab,"oncomplete","onCompleteEffectScaleDownUp"));

    }

    private void onCompleteEffectScaleDownUp() {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2, "delay", 0.2f));
    }

    /// <summary>
    /// The grow, shrink-back and order restore are chained through two named iTween callbacks.
    /// </summary>
    public void effectScaleUpDown(float scaleUp, float time) {
        iTween.ScaleTo(gameObject, iTween.Hash("x", scaleUp, "y", scaleUp, "time", time, "easeType", iTween.EaseType.easeOutElastic,
            "oncompletetarget",this.Prefab,"oncomplete", "onCompleteEffectScaleUpDown"));
    }

    private void onCompleteEffectScaleUpDown()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2, "delay", 0.2f,
            "oncompletetarget",this.Prefab,"oncomplete", "onCompleteRestoreSortingOrder"));
    }
    /// <summary>
    /// Only Memory cards undo the sorting bump, matching the +1 that only onReleaseMemory applies.
    /// </summary>
    private void onCompleteRestoreSortingOrder() {
        if (MainController.GetComponent<ViewerController>().Card.Type.Equals("Memory"))
        {
            this.Prefab.GetComponent<tk2dSprite>().SortingOrder -= 1;
        }
    }

    /// <summary>
    /// Plays the hint, then grows the Prefab child named "txtDescription" from zero scale;
    /// descriptionHide shrinks it again after 1 s. That child must exist, or Find returns null.
    /// </summary>
    void showDescription() {
        playAudioShowHint();
        iTween.ScaleTo(this.gameObject, iTween.Hash("x",1f,"y",1f,"time",0.5f,"easeType", iTween.EaseType.easeOutElastic));
        GameObject txtDescription = Prefab.transform.Find("txtDescription").gameObject;
        txtDescription.GetComponent<Renderer>().enabled = true;
        txtDescription.transform.localScale = new Vector3(0, 0, 1);
        iTween.ScaleTo(txtDescription, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easeType", iTween.EaseType.easeOutElastic,
            "oncompletetarget",Prefab,"oncomplete","descriptionHide"));

    }

    void descriptionHide() {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "delay", 1.0f));
        GameObject txtDescription = Prefab.transform.Find("txtDescription").gameObject;
        iTween.ScaleTo(txtDescription, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "delay", 1.0f));
    }

    /// <summary>
    /// Elements with a per-language sound path use the hint source filled by loadSound; others play
    /// the flip sound.
    /// </summary>
    private void playSoundShowCard() {
        GarbenorDebug.Log("playSoundShowCard");

        if (eTouchable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length > 0)
        {
            audioSourceShowHint.Play();
        }
        else {
            audioSourceFlipCard.Play();
        }
       
    }

    /// <summary>
    /// Loads the per-language sound once; if a clip is already set it stops, so a later language
    /// change does not reload it. The file URL joins the card folder with the relative path, and
    /// the coroutine polls once per frame until loading finishes. An empty path leaves the clip
    /// unset.
    /// </summary>
    public IEnumerator loadSound()
    {
        if (audioSourceShowHint.clip) {
            Debug.Log("Ya hay audio...");
            yield break;
        }
        var pathToSound = eTouchable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
        Debug.Log("Hay audio..." + pathToSound);
        if (pathToSound.Length > 0)
        {
            WWW www = new WWW("file://" +this.Card.FolderLocation + "/" + pathToSound);
            Debug.Log("file://" + this.Card.FolderLocation + "/" + pathToSound);
            while (!www.isDone)
            {
                yield return null;
            }
            audioSourceShowHint.clip = www.GetAudioClip(false);
            www.Dispose();
        }

    }

    void playSoundReverseCard() {
        GarbenorDebug.Log("playSoundReverseCard");
        audioSourceFlipCard.clip = audioClipReverseCard;
        audioSourceFlipCard.Play();

    }
    void playSoundSuccessCard() {
        GarbenorDebug.Log("playSoundSuccessCard");
        audioSourceFlipCard.clip = audioClipSuccessCard;
        audioSourceFlipCard.Play();
    }
    public void playAudioFail() {
        GarbenorDebug.Log("playAudioFail");
        audioSourceFail.Play();
    }
    public void playAudioSuccess() {
        audioSourceSuccess.Play();
    }
    public void playAudioShowHint() {
        if (audioSourceShowHint != null)
        {
            audioSourceShowHint.Play();
        }
    }

    /// <summary>
    /// Shows the element's own image from the viewer's sprite collection, with its extension
    /// removed.
    /// </summary>
    public void showTouchableImage(tk2dSprite sprite) {
        sprite.SetSprite(MainController.GetComponent<ViewerController>().getSpriteCollectionData(), UtilitiesViewers.stringWithoutExtension(eTouchable.ImageName));
    }

    public IEnumerator showTouchableImageWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.showTouchableImage(Prefab.GetComponent<tk2dSprite>());
    }
    public IEnumerator showCeldaImageWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.showCeldaImage(Prefab.GetComponent<tk2dSprite>());
    }

    /// <summary>
    /// Shows the image of the element's Celda instead of its own image.
    /// </summary>
    public void showCeldaImage(tk2dSprite sprite) {
        sprite.SetSprite(MainController.GetComponent<ViewerController>().getSpriteCollectionData(), UtilitiesViewers.stringWithoutExtension(Touchable.Celda.ImageName));
    }

    /// <summary>
    /// Changes the gate only after the delay, so taps in between still see the old value.
    /// </summary>
    public IEnumerator setEnabledWithDelay(float delay, bool enabledValue)
    {
        yield return new WaitForSeconds(delay);
        this.enabled = enabledValue;
    }

    /// <summary>
    /// Two cards form a pair when their image names are equal under ordinal, case-sensitive
    /// comparison.
    /// </summary>
    public bool checkMemoryParity(ElementTouchable touchable1, ElementTouchable touchable2) {

        if (touchable1.ImageName.Equals(touchable2.ImageName))
        {
            GarbenorDebug.Log("Pareja");
            return true;
        }
        else {
            GarbenorDebug.Log("NO Pareja");
            return false;
        }
    }

    

    public void showLabel() {
        showLabel(eTouchable);
    }

    public bool Enabled {
        get {
            return enabled;
        }

        set {
            enabled = value;
        }
    }

    public bool Cheked
    {
        get
        {
            return cheked;
        }

        set
        {
            cheked = value;
        }
    }

    /// <summary>
    /// Every instance raycasts on each mouse-down, so all of them store the same hit point; a click
    /// that hits no collider leaves the previous point in place.
    /// </summary>
    private void Update() {

        if (Input.GetMouseButtonDown(0)) {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray,out hit)) {
                tappedPosition = hit.point;
            }
        }
    }
}
