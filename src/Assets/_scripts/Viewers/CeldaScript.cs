/*
 * Drives one letter cell of a word-search grid (the controller on mainController is a SopaScript).
 * Pressing a cell through onDown starts a selection on that controller. While a selection is
 * active, Update tests the pointer against each unselected cell every frame and adds every cell it
 * passes over. onRelease hands control back to the controller. Deselection, the sound and the
 * scale and sorting tweens are triggered from outside through the public methods, and
 * mainController must be assigned before any of them run.
 */
using UnityEngine;

public class CeldaScript : MonoBehaviour
{
	public tk2dSprite sprBackgroundSelected;
	public tk2dSprite sprBackgroundUnSelected;
	public tk2dTextMesh txtLetter;
	public AudioSource audioSourceSelected;
	ViewerController viewerController;
	GameObject mainController;
	string letter;
	bool selected;
	bool isSolution;
	string strImageName;
	string strImageSelectedName;
	ElementCelda elementCelda;
	Vector3 touchCurrent;
	public string letra;

	void Start ()
	{

	}
	/// <summary>
	/// Only unselected cells poll the pointer, so each cell is added to a selection at most once
	/// until deselectCelda clears the flag.
	/// </summary>
	void Update ()
	{
		if (!selected) {
			touchCurrent = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			if (checkCelda (touchCurrent)) {
				selectCelda ();
			}

		}
	}

	/// <summary>
	/// Returns false on every path. A hit is acted on here instead: the cell is selected and
	/// registered with the controller. Hit-testing is skipped entirely unless mainController
	/// carries a ViewerController and its SopaScript has a selection in progress.
	/// </summary>
	bool checkCelda (Vector3 touch)
	{
		if (mainController.GetComponent<ViewerController> () == null) {
			return false;
		}
		SopaScript sopaController = mainController.GetComponent<SopaScript> ();
		if (!sopaController.isSelecting) {
			return false;
		}
		// The hit box is the untrimmed sprite size centred on the transform. For example, x 100
		// and width 40 give a range of 80 to 120, edges included.
		float minX = gameObject.transform.position.x - sprBackgroundUnSelected.GetUntrimmedBounds ().size.x * 0.5f;
		float maxX = gameObject.transform.position.x + sprBackgroundUnSelected.GetUntrimmedBounds ().size.x * 0.5f;
		float maxY = gameObject.transform.position.y + sprBackgroundUnSelected.GetUntrimmedBounds ().size.y * 0.5f;
		float minY = gameObject.transform.position.y - sprBackgroundUnSelected.GetUntrimmedBounds ().size.y * 0.5f;
		if (touch.x <= maxX && touch.x >= minX && touch.y <= maxY && touch.y >= minY) {
			selectCelda ();
			sopaController.addSelectedCelda (gameObject);
		}
		return false;
	}

	void selectCelda ()
	{
		playAudioSelected ();
		selected = true;
		sprBackgroundSelected.GetComponent<Renderer> ().enabled = true;
		sprBackgroundUnSelected.GetComponent<Renderer> ().enabled = false;
	}

	/// <summary>
	/// Solution cells keep their selected background after deselection, so found words stay
	/// highlighted.
	/// </summary>
	public void deselectCelda ()
	{
		selected = false;
		if (!isSolution) {
			sprBackgroundSelected.GetComponent<Renderer> ().enabled = false;
			sprBackgroundUnSelected.GetComponent<Renderer> ().enabled = true;
		}

	}

	/// <summary>
	/// Starts a selection only if none is active anywhere in the grid. The first cell is flagged,
	/// then the controller is marked as selecting, so from then on other cells' Update calls pick
	/// up the drag.
	/// </summary>
	public void onDown ()
	{
		if (!selected && !mainController.GetComponent<SopaScript> ().isSelecting) {
			Debug.Log ("Selecciono la celda..." + getCeldaLetter ());
			selectCelda ();
			mainController.GetComponent<SopaScript> ().isSelecting = true;
			mainController.GetComponent<SopaScript> ().addSelectedCelda (gameObject);
		}

	}

	public void onRelease ()
	{
		Debug.Log ("Release de la celda..." + getCeldaLetter ());
		mainController.GetComponent<SopaScript> ().onCeldaRelease ();
	}

	public string getCeldaLetter ()
	{
		// Reads the text of the child object named "txtLetter", not the txtLetter field.
		return gameObject.transform.Find ("txtLetter").GetComponent<tk2dTextMesh> ().text;
	}

	public void effectScaleUpDown (float scaleUp, float time)
	{

		// iTween calls the completion method by its string name on this object, so renaming
		// onCompleteEffectScaleUpDown silently drops the return to scale 1.
		iTween.ScaleTo (gameObject, iTween.Hash ("x", scaleUp, "y", scaleUp, "time", time, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", gameObject, "oncomplete", "onCompleteEffectScaleUpDown"));
	}

	public void onCompleteEffectScaleUpDown ()
	{
		float newZoom = 1f; 
		iTween.ScaleTo (gameObject, iTween.Hash ("x", newZoom, "y", newZoom, "time", 0.2f));
	}

	public void effectWordCorrectWithDelay (float delay)
	{
		// Sorting is raised by one so the enlarged cell draws over its neighbours.
		// onCompleteEffectWordCorrect lowers it by one, so each call must be matched by exactly
		// one completion, or the order drifts.
		sprBackgroundSelected.SortingOrder += 1;
		txtLetter.SortingOrder += 1;
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 1.2, "y", 1.2, "time", 0.5, "easeType", iTween.EaseType.easeOutElastic, "delay", delay, "oncompletetarget", gameObject, "oncomplete", "onCompleteEffectWordCorrect"));
	}

	public void onCompleteEffectWordCorrect ()
	{
		sprBackgroundSelected.SortingOrder -= 1;
		txtLetter.SortingOrder -= 1;
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 1.0, "y", 1.0, "time", 0.2f));
	}

	public void playAudioSelected ()
	{
		audioSourceSelected.Play ();
	}

	public bool Selected {
		get {
			return this.selected;
		}
		set {
			selected = value;
		}
	}

	public bool IsSolution {
		get {
			return this.isSolution;
		}
		set {
			isSolution = value;
		}
	}

	public string ImageName {
		get {
			return this.strImageName;
		}
		set {
			strImageName = value;
		}
	}

	public string ImageSustitucionName {
		get {
			return this.strImageSelectedName;
		}
		set {
			strImageSelectedName = value;
		}
	}

	public ElementCelda ElementCelda {
		get {
			return this.elementCelda;
		}
		set {
			elementCelda = value;
		}
	}

	public GameObject MainController {
		get {
			return this.mainController;
		}
		set {
			mainController = value;
		}
	}


	
}
