/*
 * Builds a word-search page and scores it. showElements turns randomly chosen touchables' labels
 * in the active user's language into words. createLetters sets these words across or down in a
 * grid of random letters. Cells feed addSelectedCelda while dragged, and onCeldaRelease matches
 * their letters, forward or reversed, against listWordsSopa and counts a success or a fail on the
 * current page. listWordsSopa and listTouchablesWords stay index-aligned, because a matched index
 * picks the touchable to release.
 */
using UnityEngine;
using System.Collections.Generic;

public class SopaScript : ViewerController
{
	public bool isSelecting = false;

	/// <summary>
	/// Cells touched during the current drag, in arrival order and without repeats; their letters
	/// read in this order make the candidate word.
	/// </summary>
	private List<GameObject> selectedCeldas = new List<GameObject>();
	/// <summary>
	/// The touchable at each index holds the label that became the word at the same index of
	/// listWordsSopa.
	/// </summary>
	private List<GameObject> listTouchablesWords = new List<GameObject>();
	private List<string> listWordsFound = new List<string>();

	private const string kLetters = "ABCDEFGHIJKLMNÑOPQRSTUVWXYZ";
	private const int kTriesToPlaceWord = 100;

	// Use this for initialization
	void Start()
	{
		initCard();
		initPages();
		counterPrefab.SetActive(false);
		counterPrefab = null;
		showInfoBox();
	}

	public override void Update()
	{
		if (SuccessSplashShowing) {
			return;
		}
		base.Update();
	}

	protected override void showElements()
	{
		listWordsSopa.Clear();
		listWordsFound.Clear();
		listTouchablesWords.Clear();

		foreach (GameObject staticPrefab in currentPage.ListStaticsPrefabs) {
			staticPrefab.GetComponent<StaticScript>().MainController = gameObject;
			staticPrefab.SetActive(true);
			staticPrefab.GetComponent<StaticScript>().showStatics();
		}

		//las palabras de la pagina son las etiquetas de los tocables
		deactivateElementsInList(currentPage.ListTouchablesPrefabs);
		List<GameObject> touchables = new List<GameObject>(currentPage.ListTouchablesPrefabs);
		// Draws touchables at random without repeats until none are left or NumWords are taken; a
		// NumWords of zero or less takes every usable one.
		while (touchables.Count > 0 && (card.NumWords <= 0 || listTouchablesWords.Count < card.NumWords)) {
			GameObject touchablePrefab = touchables[Random.Range(0, touchables.Count)];
			touchables.Remove(touchablePrefab);
			// Upper-cased with spaces removed, so a label "ice cream" becomes "ICECREAM".
			string word = touchablePrefab.GetComponent<TouchableScript>().Touchable.getLabelForLanguage(GameState.Instance.ActiveUserLanguaje).ToUpper().Replace(" ", "");
			// A word longer than the larger grid side can never fit: in a 5 by 7 grid it may have
			// at most 7 letters, and then only across. Skipped touchables stay deactivated.
			if (word.Length == 0 || word.Length > Mathf.Max(card.NumFilas, card.NumColumnas)) {
				continue;
			}
			touchablePrefab.GetComponent<TouchableScript>().MainController = gameObject;
			touchablePrefab.SetActive(true);
			touchablePrefab.GetComponent<TouchableScript>().showTouchable();
			listTouchablesWords.Add(touchablePrefab);
			listWordsSopa.Add(word);
		}

		string[,] letters = createLetters();

		float posX = currentPage.ElementCellDefault.PosInitialX;
		float posY = currentPage.ElementCellDefault.PosInitialY;
		for (int i = 0; i < currentPage.ListCellsPrefabs.Count; i++) {
			GameObject celda = currentPage.ListCellsPrefabs[i];
			CeldaScript celdaScript = celda.GetComponent<CeldaScript>();
			// Cells are row-major: with 4 columns, cell 6 goes to row 1, column 2.
			int fila = i / card.NumColumnas;
			int columna = i % card.NumColumnas;
			Vector3 size = celdaScript.sprBackgroundUnSelected.GetBounds().size;
			celda.transform.localPosition = new Vector3(posX + columna * (size.x + card.Increment), posY - fila * (size.y + card.Increment), currentPage.ElementCellDefault.PosInitialZ);
			celdaScript.MainController = gameObject;
			celdaScript.letra = letters[fila, columna];
			celdaScript.txtLetter.text = letters[fila, columna];
			celdaScript.IsSolution = false;
			celdaScript.deselectCelda();
			celda.SetActive(true);
		}

		// Set after createLetters, which drops words it could not place, so the goal counts only
		// words in the grid.
		currentPage.SuccessGoals = listWordsSopa.Count;
	}

	//coloca las palabras en filas o columnas y rellena el resto con letras al azar
	private string[,] createLetters()
	{
		string[,] letters = new string[card.NumFilas, card.NumColumnas];
		// Runs from the last word down so RemoveAt leaves the indices still to visit unchanged,
		// and removes from both lists at once to keep them aligned.
		for (int w = listWordsSopa.Count - 1; w >= 0; w--) {
			if (!placeWord(letters, listWordsSopa[w])) {
				Debug.Log("No cabe la palabra " + listWordsSopa[w]);
				listWordsSopa.RemoveAt(w);
				listTouchablesWords[w].SetActive(false);
				listTouchablesWords.RemoveAt(w);
			}
		}
		for (int f = 0; f < card.NumFilas; f++) {
			for (int c = 0; c < card.NumColumnas; c++) {
				if (letters[f, c] == null) {
					letters[f, c] = kLetters[Random.Range(0, kLetters.Length)].ToString();
				}
			}
		}
		return letters;
	}

	private bool placeWord(string[,] letters, string word)
	{
		for (int i = 0; i < kTriesToPlaceWord; i++) {
			bool horizontal = Random.Range(0, 2) == 0;
			// Bounds the start so the word ends inside the grid: across in 6 columns, a 4-letter
			// word starts at column 0 to 2 (maxColumna 3, upper bound exclusive).
			int maxFila = horizontal ? card.NumFilas : card.NumFilas - word.Length + 1;
			int maxColumna = horizontal ? card.NumColumnas - word.Length + 1 : card.NumColumnas;
			if (maxFila <= 0 || maxColumna <= 0) {
				continue;
			}
			int fila = Random.Range(0, maxFila);
			int columna = Random.Range(0, maxColumna);
			bool fits = true;
			for (int l = 0; l < word.Length && fits; l++) {
				string letter = letters[horizontal ? fila : fila + l, horizontal ? columna + l : columna];
				// A cell already holding the same letter is accepted, so words can cross.
				fits = letter == null || letter == word[l].ToString();
			}
			if (fits) {
				for (int l = 0; l < word.Length; l++) {
					letters[horizontal ? fila : fila + l, horizontal ? columna + l : columna] = word[l].ToString();
				}
				return true;
			}
		}
		return false;
	}

	public void addSelectedCelda(GameObject celda)
	{
		if (!selectedCeldas.Contains(celda)) {
			selectedCeldas.Add(celda);
		}
	}

	public void onCeldaRelease()
	{
		isSelecting = false;

		string word = "";
		foreach (GameObject celda in selectedCeldas) {
			word += celda.GetComponent<CeldaScript>().getCeldaLetter();
		}
		char[] reversed = word.ToCharArray();
		System.Array.Reverse(reversed);

		// The reversed text lets a word be selected from either end, e.g. a drag that yields "LOS"
		// still matches "SOL".
		int index = listWordsSopa.IndexOf(word);
		if (index < 0) {
			index = listWordsSopa.IndexOf(new string(reversed));
		}

		// Only the first match of a word scores; a repeat falls to the fail branch.
		if (index >= 0 && !listWordsFound.Contains(listWordsSopa[index])) {
			listWordsFound.Add(listWordsSopa[index]);
			float delay = 0f;
			foreach (GameObject celda in selectedCeldas) {
				celda.GetComponent<CeldaScript>().IsSolution = true;
				celda.GetComponent<CeldaScript>().effectWordCorrectWithDelay(delay);
				delay += 0.1f;
			}
			playAudioSuccess();
			currentPage.SuccessCounter++;
			listTouchablesWords[index].GetComponent<TouchableScript>().onRelease();
		}
		else {
			currentPage.Fails++;
			playAudioFail();
		}

		foreach (GameObject celda in selectedCeldas) {
			celda.GetComponent<CeldaScript>().deselectCelda();
		}
		selectedCeldas.Clear();
	}

	private int calculateStars()
	{
		int failsCounter = 0;
		foreach (Page item in listPages) {
			failsCounter += item.Fails;
		}
		// Fails are summed over all pages: with 4 pages, up to 4 fails give 3 stars, 5 to 12 give
		// 2, more give 1; the inherited stars field is set too.
		if (failsCounter <= listPages.Count) {
			stars = 3;
		}
		else if (failsCounter <= listPages.Count * 3) {
			stars = 2;
		}
		else {
			stars = 1;
		}
		return stars;
	}

	protected override void showExitoSplash()
	{
		StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.5f));
	}

	public void clickInfoBox(tk2dUIItem item)
	{
		hideInfoBox();
	}

	public void playAudioSuccess()
	{
		audioSourceSuccess.Play();
	}

	public void playAudioFail()
	{
		audioSourceFail.Play();
	}
}
