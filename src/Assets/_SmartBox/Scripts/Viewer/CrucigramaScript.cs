/*
 * Runs a crossword-style game over one page of a card. Start sets up the card, pages, counter and
 * info box, and records the container's resting height. showElements places the page's statics and
 * touchables and builds one row of letter cells for each touchable, with one random letter shown
 * as a hint. Releasing a touchable selects it and opens the keyboard. KeyboardScript's static
 * events then feed onKeyPressed, which fills the cells through a cursor; when the row is full,
 * checkWord either clears it or marks it solved and adds counter time. Keyboard show and hide
 * scroll the container, and a finished hide clears the selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class CrucigramaScript : ViewerController
{
	public KeyboardScript keyboardController;
	public AudioSource audioSourceCountDown;
	public AudioSource audioSourceResalte;

	public GameObject containerCrucigrama;
	[HideInInspector] public GameObject selectedTouchable;

	private const int kStaticsToRemove = 0;
	/// <summary>
	/// Indexes into the current page's statics list, filled by populateRandomIndexList and read by
	/// removeIndexFromList.
	/// </summary>
	List<int> listIndexStaticsToRemove = new List<int>();
	/// <summary>
	/// Positions read from the current page's touchables by readPositions.
	/// </summary>
	List<Vector3> listPositionsWord = new List<Vector3>();
	/// <summary>
	/// Free slots from the page's position prefabs; showElements removes one random slot for each
	/// touchable it places.
	/// </summary>
	List<Vector3> listAvailablePositions = new List<Vector3>();

	private float posYcelda;
	/// <summary>
	/// Cursor into the selected touchable's cells, from 0 to Count; Count means every cell is
	/// filled and further letters are ignored.
	/// </summary>
	private int indexCurrentCelda;
	/// <summary>
	/// The container's local Y at start, which scrollContainer uses to return the container to
	/// rest.
	/// </summary>
	private float posYContainer;

	private bool pagePassed;

	// Use this for initialization
	void Start()
	{
		initCard();
		initPages();

		initCounter(kCounterInitTime, true, false);

		showInfoBox();

		// Read after setup, so later scrolls can work out the offset back to this height.
		posYContainer = containerCrucigrama.transform.localPosition.y;
	}

	void initPages()
	{
		selectRandomPages(0);
		// A new list object holding the same Page references.
		listPages = new List<Page>(listPages);

		currentPage = listPages[0];
		currentPage.Showing = true;

		// The page indicator is shown only when there is more than one page to move between.
		if (listPages.Count > 1) {
			pagesIndicator.SetActive(true);
		}
		else {
			pagesIndicator.SetActive(false);
		}
	}

	/// <summary>
	/// Checks run in order: splash showing, then game over (stop the counter and sound, show the
	/// result), then paused; base.Update runs only when none of these returned.
	/// </summary>
	public override void Update() {
		if (SuccessSplashShowing) {
			return;
		}
		
		if (GameState.Instance.getGameOver()) {
			counterPrefab.GetComponent<CounterScript>().pauseCounter();
			stopAudioCountDown();
			showExitoSplash();
			return;
		}

		if (GameState.Instance.getGamePaused()) {
			return;
		}

		if (counterPrefab != null) {
			if (counterPrefab.GetComponent<CounterScript>().isActiveAndEnabled) {
				// Called every frame under 15 seconds, but playAudioCountDown starts the clip only
				// when it is not already playing, so one playback continues.
				if (counterPrefab.GetComponent<CounterScript>().getCounter() < 15.0f) {
					playAudioCountDown();
				}
				else {
					stopAudioCountDown();
				}
			}
		}

		base.Update();
	}

	/// <summary>
	/// True on the last page, for example with 3 pages when NumPage is 2.
	/// </summary>
	protected bool checkCompletedCard() { 
		Debug.Log("currentPage.NumPager    ------------------>          " + currentPage.NumPage);
		Debug.Log("listPages.Count    ------------------>          " + listPages.Count);

		return (currentPage.NumPage == (listPages.Count - 1));
	}

	void readPositions()
	{  
		foreach (var item in currentPage.ListTouchablesPrefabs)
		{  
			float posX = item.GetComponent<TouchableScript>().Touchable.PosInitialX;
			float posY = item.GetComponent<TouchableScript>().Touchable.PosInitialY;
			float posZ = item.GetComponent<TouchableScript>().Touchable.PosInitialZ;

			// posZ is adjusted here, but the stored vector below always gets Z 1.
			if(posZ.Equals(0))
			{  
				posZ = 1;
			}

			Vector3 pos = new Vector3(posX,posY,1);
			listPositionsWord.Add(pos);
		}

		// Rebuilt on every call, so the slots always come from the current page.
		listAvailablePositions = new List<Vector3>();

		Debug.Log("Num posciciones Prefabs: " + currentPage.ListPositionsPrefabs.Count);

		foreach (var item in currentPage.ListPositionsPrefabs)
		{  
			// With colliders off, the position prefabs can't be hit by touches.
			item.GetComponent<BoxCollider>().enabled = false;

			Vector3 pos = new Vector3(item.GetComponent<PositionScript>().Position.PosInitialX,
			                          item.GetComponent<PositionScript>().Position.PosInitialY,
			                          0);
			listAvailablePositions.Add(pos);

			Debug.Log("Num posciciones: " + listAvailablePositions.Count);
		}
	}

	protected override void showElements()
	{
		// Must run first so that listAvailablePositions is filled before the loop below removes
		// slots from it.
		readPositions();

		int index = 0;

		posYcelda = currentPage.ElementCellDefault.PosInitialY;

		foreach (GameObject staticPrefab in currentPage.ListStaticsPrefabs) {
			staticPrefab.GetComponent<StaticScript>().MainController = controller;
			staticPrefab.SetActive(true);
			staticPrefab.GetComponent<StaticScript>().showStaticAtPosition(new Vector3(staticPrefab.GetComponent<StaticScript>().Static.PosInitialX,
			                                                                           staticPrefab.GetComponent<StaticScript>().Static.PosInitialY,
			                                                                           staticPrefab.GetComponent<StaticScript>().Static.PosInitialZ));
			// Each page's objects go under a container child named "Pagina" plus the page number.
			staticPrefab.transform.SetParent(containerCrucigrama.transform.Find("Pagina" + currentPage.NumPage));
		}

		int positionTag;

		positionTag = UnityEngine.Random.Range(0, (currentPage.ListTouchablesPrefabs.Count) - 1);

		// Rows follow the string order of the image-name part before the first underscore, so
		// "10_..." sorts before "2_...".
		currentPage.ListTouchablesPrefabs = currentPage.ListTouchablesPrefabs.OrderBy(go => go.GetComponent<TouchableScript>().Touchable.ImageName.Split('_')[0]).ToList();

		for (int i = 0; i < currentPage.ListTouchablesPrefabs.Count; ++i) {
			GameObject touchablePrefab = currentPage.ListTouchablesPrefabs.ElementAt(i);

			touchablePrefab.SetActive(true);
			touchablePrefab.GetComponent<TouchableScript>().MainController = controller;
			touchablePrefab.SetActive(true);

			Debug.Log("listAvailablePositions.Count: " + listAvailablePositions.Count);

			// The int Random.Range excludes its upper bound, so the result lies from 0 to Count-1.
			// There must be at least as many position prefabs as touchables, or RemoveAt fails on
			// the empty list.
			int random = UnityEngine.Random.Range(0, listAvailablePositions.Count);

			if (random == listAvailablePositions.Count) {
				random = listAvailablePositions.Count - 1;
			}

			// The touchable appears at its own initial position; the random slot is only taken out
			// of the free list.
			touchablePrefab.GetComponent<TouchableScript>().showTouchableAtPosition(new Vector3(touchablePrefab.GetComponent<TouchableScript>().Touchable.PosInitialX,
			                                                                                    touchablePrefab.GetComponent<TouchableScript>().Touchable.PosInitialY,
			                                                                                    touchablePrefab.GetComponent<TouchableScript>().Touchable.PosInitialZ));
			
			listAvailablePositions.RemoveAt(random);

			touchablePrefab.transform.SetParent(containerCrucigrama.transform.Find("Pagina" + currentPage.NumPage));
			// index is the row, so each touchable's word gets its own line of cells.
			createCeldasForTouchableAndRow(touchablePrefab, index, currentPage);
			// Set again on each pass; after the loop it equals the touchable count.
			currentPage.SuccessGoals = currentPage.ListTouchablesPrefabs.Count;

			index++;
		}
	}

	/// <summary>
	/// Builds one cell per label character in a row. For example, with a cell width of 40, ValueTag
	/// 2, row 1, a cell height of 30 and the default at (0,0), the first cell lands at (80, -30.5)
	/// and the second at (120, -30.5). The label must not be empty, because the hint step indexes
	/// the first cell list entry.
	/// </summary>
	private void createCeldasForTouchableAndRow(GameObject touchablePrefab, int row, Page itemPagina)
	{  
		string labelString = touchablePrefab.GetComponent<TouchableScript>().Touchable.getLabelForLanguage(GameState.Instance.ActiveUserLanguaje);

		float posX = currentPage.ElementCellDefault.PosInitialX;
		float posY = currentPage.ElementCellDefault.PosInitialY;

		float sizeX = 0;
		float sizeY = 0;
		// Vertical space added between rows.
		float gap = 0.5f;

		for (int i = 0; i < labelString.Length; i++)
		{
			GameObject celda = Instantiate(Resources.Load("Prefabs/Viewer/CeldaCrucigramaPrefab", typeof(GameObject)))
				as GameObject;

			tk2dSprite spriteSelected = celda.transform.Find("sprBackgroundSelected")
				.GetComponent<tk2dSprite>();
			// The selected background uses the substitution image and the unselected one uses the
			// normal image; successWord later copies the selected sprite onto the unselected one.
			spriteSelected.SetSprite(spriteCollectionData,
			                         UtilitiesViewers.stringWithoutExtension(currentPage.ElementCellDefault.ImageSustitucionName));
			spriteSelected.SortingOrder = 2;

			tk2dSprite spriteUnSelected = celda.transform.Find("sprBackgroundUnSelected")
				.GetComponent<tk2dSprite>();
			spriteUnSelected.SetSprite(spriteCollectionData,
			                           UtilitiesViewers.stringWithoutExtension(currentPage.ElementCellDefault.ImageName));
			spriteUnSelected.SortingOrder = 2;

			// The collider is sized to the unselected sprite, so the touch area matches the
			// visible cell.
			celda.GetComponent<BoxCollider>().size = new Vector3(spriteUnSelected.GetBounds().size.x,
			                                                     spriteUnSelected.GetBounds().size.y, 
			                                                     spriteUnSelected.GetBounds().size.z);
			sizeX = spriteUnSelected.GetBounds().size.x;
			sizeY = spriteUnSelected.GetBounds().size.y;

			// Only the first cell jumps by ValueTag cell widths and drops by the row height; the
			// later cells just step one width to the right.
			if (i == 0)
			{
				posX += (sizeX) * touchablePrefab.GetComponent<TouchableScript>().Touchable.ValueTag;
				posY -= row * (sizeY + gap);
			}
			else
			{
				posX += sizeX;
			}

			celda.transform.localPosition = new Vector3(posX,
			                                            posY,
			                                            currentPage.ElementCellDefault.PosInitialZ);
			celda.GetComponent<CeldaCrucigrama>().letterGoal = Convert.ToString(labelString[i]);
			celda.GetComponent<CeldaCrucigrama>().touchablePrefab = touchablePrefab;
			celda.transform.SetParent(containerCrucigrama.transform.Find("Pagina" + itemPagina.NumPage));
			touchablePrefab.GetComponent<TouchableScript>().listCeldasCrucigrama.Add(celda);
		}

		// The hint cell index runs from 0 to Length-1. Its letter is shown as faint black, and it
		// is flagged isHint so that typing and resetWord treat it differently.
		int index = UnityEngine.Random.Range(0, labelString.Length);

		touchablePrefab.GetComponent<TouchableScript>().listCeldasCrucigrama[index].GetComponent<CeldaCrucigrama>().txtLetter.text =
			touchablePrefab.GetComponent<TouchableScript>().listCeldasCrucigrama[index].GetComponent<CeldaCrucigrama>().letterGoal;
		touchablePrefab.GetComponent<TouchableScript>().listCeldasCrucigrama[index].GetComponent<CeldaCrucigrama>().txtLetter.color =
			new Color(0, 0, 0, 0.45f);
		touchablePrefab.GetComponent<TouchableScript>().listCeldasCrucigrama[index].GetComponent<CeldaCrucigrama>().isHint = true;

		// The touchable's own label is hidden, so the word appears only through the cells.
		touchablePrefab.GetComponent<TouchableScript>().txtLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// The keyboard events are static, so each subscription needs the matching removal in
	/// OnDisable; otherwise a disabled instance would still get key presses.
	/// </summary>
	private void OnEnable()
	{
		Debug.Log("Pongo el listener...");
		KeyboardScript.onKeyPressed += KeyboardController_onKeyPressed;
		KeyboardScript.onHide += KeyboardController_onHide;
		KeyboardScript.onShow += KeyboardController_onShow;
		KeyboardScript.onCompleteShow += KeyboardController_onCompleteShow;
		KeyboardScript.onCompleteHide += KeyboardController_onCompleteHide;
	}

	private void OnDisable()
	{
		Debug.Log("Quito el listener...");
		KeyboardScript.onKeyPressed -= KeyboardController_onKeyPressed;
		KeyboardScript.onHide -= KeyboardController_onHide;
		KeyboardScript.onShow -= KeyboardController_onShow;
		KeyboardScript.onCompleteShow -= KeyboardController_onCompleteShow;
		KeyboardScript.onCompleteHide -= KeyboardController_onCompleteHide;
	}

	/// MESSAGE: onReleaseTouchableCrucigrama Recibe el lanzamiento de un touchable CRUCIGRAMA
	public void onReleaseTouchableCrucigrama(GameObject touchablePrefab) {
		if (keyboardController.isMoving()) {
			return;
		}

		StartCoroutine(touchablePrefab.GetComponent<TouchableScript>().selectCeldasCrucigrama());
		
		playAudioResalte();

		selectedTouchable = touchablePrefab;
		iTween.ScaleTo(selectedTouchable, iTween.Hash("x", 1.2f, "y", 1.2f, "z", selectedTouchable.transform.localScale.z, "easetype", iTween.EaseType.easeOutElastic, "time", 0.5f));
		iTween.ScaleTo(selectedTouchable, iTween.Hash("x", 1f, "y", 1f, "z", selectedTouchable.transform.localScale.z, "easetype", iTween.EaseType.linear, "time", 0.2f, "delay", 0.5f));

		indexCurrentCelda = 0;

		keyboardController.show();
	}

	private void checkForScroll() {
		// Uses the world Y of the row's first cell to decide whether the row would sit under the
		// keyboard.
		float celdaPosY = selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama[0].transform.position.y;

		float selectedPosY = selectedTouchable.transform.position.y;

		Debug.Log("celdaPosY: " + celdaPosY);
		
		// Below 390 the container moves up by 384 - y + 120; for example, y = 300 gives 204.
		// Otherwise it moves back by the gap to its resting Y.
		if (celdaPosY < 390) {
			float scrollValue = 384 - celdaPosY + 120;

			Debug.Log("scrollValue: " + scrollValue);

			scrollContainer(scrollValue);
		}
		else {
			scrollContainer(posYContainer - containerCrucigrama.transform.localPosition.y);
		}
	}

	/// <summary>
	/// MoveBy moves relative to the current position over 0.3 s.
	/// </summary>
	private void scrollContainer(float value) {
		iTween.MoveBy(containerCrucigrama, iTween.Hash("x", 0.0f, "y", value, "z", 0.0f, "easetype", iTween.EaseType.easeInSine, "time", 0.3f));
	}

	/// <summary>
	/// An empty string means delete. At index 0 a delete does nothing. Otherwise it hides the
	/// marker on the current cell if one exists, steps back, clears that cell (hint cells too) and
	/// marks it. Any other string fills the current cell and advances. For a 4-letter word, the
	/// fourth key brings the cursor to 4 and calls checkWord.
	/// </summary>
	public void onKeyPressed(string letter) {
		if (indexCurrentCelda == selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama.Count && letter.Length > 0) {
			return;
		}

		if (letter.Length == 0) {
			if (indexCurrentCelda > 0) {
				if (indexCurrentCelda < selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama.Count) {
					selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama[indexCurrentCelda].GetComponent<CeldaCrucigrama>().hideMarcador();
				}
				indexCurrentCelda--;
				selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama[indexCurrentCelda].GetComponent<CeldaCrucigrama>().txtLetter.text = letter;
				selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama[indexCurrentCelda].GetComponent<CeldaCrucigrama>().showMarcador();
			}
		}
		else { 
			selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama[indexCurrentCelda].GetComponent<CeldaCrucigrama>().txtLetter.text = letter;
			selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama[indexCurrentCelda].GetComponent<CeldaCrucigrama>().txtLetter.color = new Color(0, 0, 0, 1f);
			selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama[indexCurrentCelda].GetComponent<CeldaCrucigrama>().hideMarcador();

			// Hint letters typed over turn white instead of black.
			if (selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama[indexCurrentCelda].GetComponent<CeldaCrucigrama>().isHint) {
				selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama[indexCurrentCelda].GetComponent<CeldaCrucigrama>().txtLetter.color = new Color(1f, 1f, 1f, 1f);
			}

			indexCurrentCelda++;

			if (indexCurrentCelda < selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama.Count) {
				selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama[indexCurrentCelda].GetComponent<CeldaCrucigrama>().showMarcador();
			}
			else {
				checkWord();
			}
		}
	}

	/// <summary>
	/// Stops at the first wrong cell and resets the whole row; only a fully correct row counts and
	/// scrolls the container back to rest.
	/// </summary>
	private void checkWord() {
		foreach (var celda in selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama) {
			if (!celda.GetComponent<CeldaCrucigrama>().isLetterCorrect()) {
				StartCoroutine(resetWord());
				return;
			}
		}

		StartCoroutine(successWord());
		scrollContainer(posYContainer - containerCrucigrama.transform.localPosition.y);
	}

	/// <summary>
	/// Counts the success, adds counter time and pops a check mark at the touchable. It then
	/// disables the touchable and hides the keyboard, and gives each cell its selected sprite with
	/// a pulse, 0.1 s apart.
	/// </summary>
	private IEnumerator successWord() {
		currentPage.SuccessCounter++;

		counterPrefab.GetComponent<CounterScript>().increaseCounter(getCounterTimeToAddWhenSuccess());
		playAudioSuccess();

		GameObject checkPrefab = Instantiate(Resources.Load("Prefabs/Viewer/CheckPrefab", typeof(GameObject)))
										as GameObject;
		checkPrefab.transform.SetParent(containerCrucigrama.transform.Find("Pagina" + currentPage.NumPage));
		checkPrefab.transform.localPosition = selectedTouchable.transform.localPosition;
		checkPrefab.transform.localScale = new Vector3(0, 0, checkPrefab.transform.localScale.z);
		iTween.ScaleTo(checkPrefab, iTween.Hash("x", 1f, "y", 1f, "z", checkPrefab.transform.localScale.z, "easetype", iTween.EaseType.easeOutElastic, "time", 0.3f));

		selectedTouchable.GetComponent<TouchableScript>().Enabled = false;
		keyboardController.hide();


		// The foreach reads the cell list once at its start, so KeyboardController_onCompleteHide
		// clearing selectedTouchable during the waits doesn't break this loop.
		foreach (var celda in selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama) {
			celda.GetComponent<CeldaCrucigrama>().sprBackgroundUnSelected.SetSprite(celda.GetComponent<CeldaCrucigrama>().sprBackgroundSelected.spriteId);
			iTween.ScaleTo(celda, iTween.Hash("x", 1.1f, "y", 1.1f, "z", celda.transform.localScale.z, "easetype", iTween.EaseType.easeOutElastic, "time", 0.3f));
			iTween.ScaleTo(celda, iTween.Hash("x", 1f, "y", 1f, "z", celda.transform.localScale.z, "easetype", iTween.EaseType.easeOutElastic, "time", 0.3f, "delay", 0.3f));

			yield return new WaitForSeconds(0.1f);
		}
	}

	private IEnumerator resetWord() {
		// The delay leaves the last typed letter visible before the row is cleared.
		yield return new WaitForSeconds(0.3f);

		playAudioFail();

		foreach (var celda in selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama) {
			// Non-hint cells are emptied, and hint cells get their letter back as faint white.
			if (!celda.GetComponent<CeldaCrucigrama>().isHint) {
				celda.GetComponent<CeldaCrucigrama>().txtLetter.text = "";
			}
			else {
				celda.GetComponent<CeldaCrucigrama>().txtLetter.text = celda.GetComponent<CeldaCrucigrama>().letterGoal;
				celda.GetComponent<CeldaCrucigrama>().txtLetter.color = new Color(1f, 1f, 1f, 0.3f);
			}
		}

		// Puts the cursor and the marker back on the first cell so that typing can start again.
		indexCurrentCelda = 0;
		selectedTouchable.GetComponent<TouchableScript>().listCeldasCrucigrama[0].GetComponent<CeldaCrucigrama>().showMarcador();
	}

	private void populateRandomIndexList()
	{
		// The int Random.Range excludes its upper bound, so the indexes lie from 0 to Count-2.
		// Only indexes not already in the list are added.
		int randomIndex = UnityEngine.Random.Range(0, currentPage.ListStaticsPrefabs.Count - 1);
		listIndexStaticsToRemove.Add(randomIndex);

		bool keepSearching = true;
		bool alreadyExist = false;

		while (keepSearching)
		{
			randomIndex = UnityEngine.Random.Range(0, currentPage.ListStaticsPrefabs.Count - 1);

			foreach (var index in listIndexStaticsToRemove)
			{
				if (index == randomIndex)
				{
					alreadyExist = true;
				}
			}

			if (!alreadyExist)
			{
				listIndexStaticsToRemove.Add(randomIndex);
				if (listIndexStaticsToRemove.Count == 0)
				{
					keepSearching = false;
				}
			}
			else
			{
				alreadyExist = false;
			}
		}

		foreach (var item in listIndexStaticsToRemove)
		{
		}
	}

	private void removeIndexFromList(List<int> listIndexes)
	{   
		// GameObjects are collected before any removal, because removing by index one at a time
		// would shift later indexes. For example, with [1,3] on five statics, removing item 1
		// first would make index 3 point to the old item 4.
		List<GameObject> listStaticsToRemove = new List<GameObject>();

		foreach (var item in listIndexes)
		{
			listStaticsToRemove.Add(currentPage.ListStaticsPrefabs[item]);
		}

		foreach (var item in listStaticsToRemove)
		{  
			currentPage.ListStaticsPrefabs.Remove(item);
			Destroy(item);
		}
	}

	/// <summary>
	/// Also stores the result in stars. With 5 goals: 5 successes give 3 stars, 2 to 4 give 2 (5/2
	/// is 2 in integer division), 1 gives 1 and 0 gives 0.
	/// </summary>
	private int calculateStars() {

		if (currentPage.SuccessCounter == currentPage.SuccessGoals) {
			stars = 3;
			return stars;
		}
		else {
			if (currentPage.SuccessCounter >= (currentPage.SuccessGoals / 2)) {
				stars = 2;
				return stars;
			}
			else {
				if (currentPage.SuccessCounter > 0) {
					stars = 1;
					return stars;
				}
				else {
					stars = 0;
					return stars;
				}
			}
		}
	}

	protected override void showExitoSplash()
	{
		Debug.Log("Aver a ver aver.........adsfasdf asdf asdf");
		// The stars are worked out now, and 1.5 is passed as the delay.
		StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.5f));
	}

	public void clickInfoBoxNew()
	{
		// A parameterless entry point; clickInfoBox doesn't use its item, so null is passed.
		clickInfoBox(null);
	}

	public void clickInfoBox(tk2dUIItem item)
	{
		hideInfoBox();
		resumeCounter();
	}

	public void playAudioSuccess()
	{
		audioSourceSuccess.Play();
	}

	public void playAudioFail()
	{
		audioSourceFail.Play();
	}

	public void playAudioResalte()
	{
		audioSourceResalte.Play();
	}

	public void playAudioCountDown()
	{
		if (!audioSourceCountDown.isPlaying)
		{
			audioSourceCountDown.Play();
		}
	}

	public void stopAudioCountDown()
	{   
		if (audioSourceCountDown.isPlaying)
		{
			audioSourceCountDown.Stop();
		}
	}

	void KeyboardController_onKeyPressed(string letter)
	{
		Debug.Log("Estoy en el main. Se ha pulsado la tecla: " + letter);
		onKeyPressed(letter);
	}

	void KeyboardController_onHide() {
		checkForScroll();
	}
	void KeyboardController_onShow() {
		checkForScroll();
	}
	void KeyboardController_onCompleteShow() {
	}
	/// <summary>
	/// Runs after the hide animation ends. It unhighlights the row and clears the selection, so
	/// selectedTouchable must still be set when it runs.
	/// </summary>
	void KeyboardController_onCompleteHide()
	{
		// Unselect touchable
		StartCoroutine(selectedTouchable.GetComponent<TouchableScript>().unselectCeldasCrucigrama());
		selectedTouchable = null;
	}
}
