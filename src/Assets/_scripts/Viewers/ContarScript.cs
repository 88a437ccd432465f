/*
 * Controls a counting activity. showElements builds one answer cell per digit of each static's
 * Result, groups the cells by the static's index and sets the page goal to the total number of
 * cells. A dropped number goes to releaseNumber, which marks the cell it lands on, grades a group
 * once every cell in it is filled, plays feedback and destroys the dropped number. Star scoring
 * compares the failures on all pages with the number of statics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContarScript : GeneralControllerScript
{
	public AudioSource audioSourceNumeros;
	List<GameObject> listContainersUsed = new List<GameObject> ();
	public List<GameObject> listNumeros = new List<GameObject> ();
	public List<GameObject> listContenedores = new List<GameObject> ();
	const float kPlaceHolderOpacity = 0.1f;
	List<GameObject> listPlaceHoldersSprites = new List<GameObject> ();
	int fails;
	int numObjetivos;
	int kMaxFailsFor3Stars;

	void Start ()
	{
		// Card and pages are set up before the counter prefab is switched off and cleared.
		initCard ();
		initPages ();
		counterPrefab.SetActive (false);
		counterPrefab = null;
		showInfoBox ();
		kMaxFailsFor3Stars = 1;

	}

	public override void Update ()
	{
		// The base update is skipped while the success splash is showing.
		if (SuccessSplashShowing) {
			return;
		}
		base.Update ();
	}

	/// <summary>
	/// All the work runs synchronously before the single yield at the end.
	/// </summary>
	public IEnumerator releaseNumber (GameObject numero)
	{
		bool isCollision = false;
		foreach (GameObject prefabContenedor in listContenedores) {
			if (!prefabContenedor.GetComponent<ResultadoPrefabScript> ().solved) {
				// A number counts only on an unsolved cell whose collider contains its position. A
				// matching digit also raises the page's success count.
				if (prefabContenedor.GetComponent<BoxCollider> ().bounds.Contains (numero.transform.position)) {
					isCollision = true;
					if (prefabContenedor.GetComponent<ResultadoPrefabScript> ().number == numero.GetComponent<PrefabNumeroArrastreContarScript> ().numero) {
						prefabContenedor.GetComponent<ResultadoPrefabScript> ().setNumber (true, numero.GetComponent<PrefabNumeroArrastreContarScript> ().numero);
						currentPage.SuccessCounter++;
					} else {
						prefabContenedor.GetComponent<ResultadoPrefabScript> ().setNumber (false, numero.GetComponent<PrefabNumeroArrastreContarScript> ().numero);
					}
				}
			}
		}

		int isCorrect = -1;
		for (int i = 0; i <= currentPage.ListStaticsPrefabs.Count; i++) {
			int countContainersReleased = 0;
			int numRequired = 0;
			foreach (GameObject prefabContenedor in listContenedores) {
				if (prefabContenedor.GetComponent<ResultadoPrefabScript> ().ocupied && prefabContenedor.GetComponent<ResultadoPrefabScript> ().identifier == i) {
					countContainersReleased++;
					numRequired = prefabContenedor.GetComponent<ResultadoPrefabScript> ().numCells;
				}
			}
			Debug.Log ("Identifier: " + i + ", containersRellenos: " + countContainersReleased + ", numnecesario: " + numRequired);
			// A group is graded when its occupied cells equal its numCells and both are non-zero.
			// For example, for Result 42, both cells filled gives 2 == 2.
			if (countContainersReleased == numRequired && countContainersReleased != 0 && numRequired != 0) {
				Debug.Log ("Identifier: " + i);
				foreach (GameObject prefabContenedor in listContenedores) {
					if (prefabContenedor.GetComponent<ResultadoPrefabScript> ().identifier == i && !prefabContenedor.GetComponent<ResultadoPrefabScript> ().solved) {
						Debug.Log ("corregir Identifier: " + i);
						bool wasOk = prefabContenedor.GetComponent<ResultadoPrefabScript> ().corregir ();
						// isCorrect stays -1 if nothing was graded. Once any cell fails it stays
						// 0, and otherwise it is 1. So cells ok then failed end at 0.
						if (isCorrect != 0) {
							if (!wasOk) {
								isCorrect = 0;
							} else {
								isCorrect = 1;
							}
						}
					}
				}
			}
		}
		// The dropped number is destroyed in both branches. A miss gets no sound and no fail.
		if (!isCollision) {
			DestroyImmediate (numero);
		} else {  
			if (isCorrect == 1) {
				playAudioSuccess ();
			} else if (isCorrect == 0) {
				currentPage.Fails++;
				playAudioFail ();
			}

			DestroyImmediate (numero);
		}

		yield return 0;
	}

	protected override void showElements ()
	{
		listContenedores = new List<GameObject> ();
		if (card.ImageBackGround.Length > 0) {
			sprBackground.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension (card.ImageBackGround));
			sprBackground.SortingOrder = 0;
			sprBackground.gameObject.transform.GetComponent<MeshRenderer> ().enabled = true;
		}
		foreach (GameObject prefabButton in currentPage.ListButtonsPrefabs) {
			prefabButton.GetComponent<ButtonScript> ().showButton ();
		}
		foreach (GameObject prefabContainer in currentPage.ListContainersPrefabs) {
			prefabContainer.GetComponent<ContainerScript> ().showContainer ();
		}
		int identifer = 0;
		foreach (GameObject prefabStatic in currentPage.ListStaticsPrefabs) {
			prefabStatic.GetComponent<StaticScript> ().MainController = controller;
			prefabStatic.GetComponent<StaticScript> ().showStatics ();

			int resultLength = prefabStatic.GetComponent<StaticScript> ().Static.Result.ToString ().Length;
			string resultText = prefabStatic.GetComponent<StaticScript> ().Static.Result.ToString ();
			float posX = 0;
			float spaceBetween = 5;

			// Cells are built only for the "DERECHA" position. The identifier still advances for
			// every static, so it always equals the static's index.
			if (prefabStatic.GetComponent<StaticScript> ().Static.ResultPosition.Equals ("DERECHA")) {
				// The first cell sits 40 units past the static's right edge, and each next cell
				// adds the cell width minus 2 plus 5. For example, a static at 100 with width 60
				// and cells of width 50 gives cells at 170 and 223.
				posX = prefabStatic.transform.position.x + prefabStatic.GetComponent<BoxCollider> ().size.x * 0.5f + 40;
				for (int i = 0; i < resultLength; i++) {
					GameObject goContenedor = (GameObject)Instantiate (Resources.Load ("Prefabs/Viewer/resultado", typeof(GameObject)));
					goContenedor.transform.position = new Vector3 (posX + (goContenedor.GetComponent<BoxCollider> ().size.x - 2 + spaceBetween) * i, prefabStatic.transform.position.y, prefabStatic.transform.position.z);
					goContenedor.transform.parent = prefabStatic.transform;
					resultText = prefabStatic.GetComponent<StaticScript> ().Static.Result.ToString ();
					// Each cell expects one digit of the result, taken by its position in the
					// number's text.
					goContenedor.GetComponent<ResultadoPrefabScript> ().number = int.Parse (resultText.ToCharArray () [i].ToString ());
					goContenedor.GetComponent<ResultadoPrefabScript> ().identifier = identifer;
					goContenedor.GetComponent<ResultadoPrefabScript> ().numCells = resultLength;
					goContenedor.GetComponent<ResultadoPrefabScript> ().contarController = gameObject.GetComponent<ContarScript> ();
					listContenedores.Add (goContenedor);
				}


			}

			identifer++;

		}

		currentPage.SuccessGoals = listContenedores.Count;


	}

	public void checkSuccessWhenErrorEnabled ()
	{
	}

	public void onDown ()
	{

	}

	public void clickInfoBoxNew ()
	{
		clickInfoBox (null);
	}

	public void clickInfoBox ()
	{
		hideInfoBox ();
	}

	public void goPause ()
	{
	}

	public void clickPauseBox ()
	{
		
	}

	int calculateStars ()
	{
		int fails = 0;
		int goals = 0;
		// Goals are the number of statics on every page, not the number of cells.
		foreach (Page page in listPages) {
			fails += page.Fails;
			goals += page.ListStaticsPrefabs.Count;			
		}
		// With 4 goals, 0 fails earns 3 stars, 1 earns 2, 2 or 3 earn 1, and 4 or more earn 0. The
		// result is also stored in the stars field.
		if (fails <= 0) {
			stars = 3;
		} else if (fails < goals * 0.5f) {
			stars = 2;
		} else if (fails < goals) {
			stars = 1;

		} else if (fails >= goals) {
			stars = 0;
		}
		return stars;
	}


	protected override void showExitoSplash ()
	{
		Debug.Log ("showExitoSplash!!!");
		StartCoroutine (showExitoSplashWithStarsAndDelay (calculateStars (), 1.0f));
	}

	public int Fails {
		get {
			return fails;
		}
		set {
			fails = value;
		}
	}

	public void playAudioSuccess ()
	{
		audioSourceSuccess.Play ();
	}

	public void playAudioFail ()
	{
		audioSourceFail.Play ();
	}

	public void playAudioBounce ()
	{
		audioSourceBounce.Play ();
	}

	public AudioClip clipCorrecto;
	public AudioClip clipIncorrecto;
	public AudioClip clipDestroy;
	public AudioClip clipDown;

	public void playAudioCorrecto ()
	{
		// The single source is stopped before its clip is swapped, so a new effect cuts off the
		// previous one.
		if (audioSourceNumeros.isPlaying) {
			audioSourceNumeros.Stop ();
		}
		audioSourceNumeros.clip = clipCorrecto;
		audioSourceNumeros.Play ();
	}

	public void playAudioIncorrecto ()
	{
		if (audioSourceNumeros.isPlaying) {
			audioSourceNumeros.Stop ();
		}
		audioSourceNumeros.clip = clipIncorrecto;
		audioSourceNumeros.Play ();
	}

	public void playAudioDestroy ()
	{
		if (audioSourceNumeros.isPlaying) {
			audioSourceNumeros.Stop ();
		}
		audioSourceNumeros.clip = clipDestroy;
		audioSourceNumeros.Play ();
	}

	public void playAudioDown ()
	{
		if (audioSourceNumeros.isPlaying) {
			audioSourceNumeros.Stop ();
		}
		audioSourceNumeros.clip = clipDown;
		audioSourceNumeros.Play ();
	}
}
