/*
 * Runs the end-of-card success screen. showExito activates the panel and grows the success image.
 * If GameState allows it, the star count is saved through DBManager and the star animation plays.
 * A message and sound are then picked for the star count, and after four seconds the main viewer
 * scene loads. onRelease pauses the game and loads that scene after one frame. The public starts
 * field drives the saved record, the stars shown and the message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExitoScript : MonoBehaviour 
{
	public tk2dTextMesh texto;
	public AudioSource sonidoEstrella;
	public AudioSource audioSourceExito;
	public AudioSource audioSourceFallo;
	public AudioSource clip1Estrella;
	public AudioSource clip2Estrellas;
	public AudioSource clip3Estrellas;

	public AudioClip est0;
	public AudioClip est1;
	public AudioClip est2;
	public AudioClip est3;

	public GameObject exitoPrefab;
	public GameObject estrellas0Go;
	public GameObject imageExito;
	public GameObject particulasPrefab;

	private float timeToShow = 1f;


	/// <summary>
	/// Star count read by saveDB, showWithStars and selectLanguageImage; only the values 0 to 3
	/// have cases.
	/// </summary>
	public int starts;

	PList hsPlist;

	private int minis;


	public GameObject estrella1;
	public GameObject estrella2;
	public GameObject estrella3;


	void Start()
	{

	}

    public void onRelease()
    {
        Debug.Log( "On release del exito..." );
		GameState.Instance.setGamePaused(true);

		StartCoroutine(goToMainView());
    }

    /// <summary>
    /// Yields one frame before loading, so the current frame finishes first.
    /// </summary>
    private IEnumerator goToMainView ()
    {
        Debug.Log( "On release del exito... "+starts ); 
        yield return 0;
        Application.LoadLevel("PrinvipalViewerScene");
	}

	private void goNext(int num)
	{
	}

	/// <summary>
	/// The key defaults to ES, and VAL is tested after EN, so a language string containing both
	/// picks VAL; any other language gets the Spanish text.
	/// </summary>
	public void selectLanguageImage()
	{
		string languageKey = "ES";
		if(GameState.Instance.ActiveUserLanguaje.Contains("EN"))
		{
			languageKey = "EN";
		}
		if(GameState.Instance.ActiveUserLanguaje.Contains("VAL"))
		{
			languageKey = "VAL";
		}
        // Raising starts to 1 makes case 0 unreachable, so a zero score gets the "improve" message
        // and the fail sound. A value above 3 matches no case and leaves texto and the sound
        // untouched.
        if (starts < 1)
        {
            starts = 1;
        }
		Debug.Log(" selectLanguageImage(): "+starts);
		switch(starts)
		{
		case 0:
		case 1:
			imageExito.SetActive(true);
			if(languageKey=="ES")
			{
				texto.text = "PUEDES MEJORAR.";
			}
			if(languageKey=="EN")
			{
				texto.text = "YOU CAN DO IT BETTER.";
			}
			
			if(languageKey=="VAL")
			{
				texto.text = "POTS MILLORAR.";
			}
			playSoundFallo();
			break;
		case 2:
			imageExito.SetActive(true);
			if(languageKey=="ES")
			{
				texto.text = "¡BIEN HECHO!";
			}
			if(languageKey=="EN")
			{
				texto.text = "WELL DONE!";
			}
			
			if(languageKey=="VAL")
			{
				texto.text = "BEN FET!";
			}	
			playSoundExito();
			break;
		case 3:
			imageExito.SetActive(true);
			if(languageKey=="ES")
			{
				texto.text = "¡INMEJORABLE!";
			}
			if(languageKey=="EN")
			{
				texto.text = "SUPER!";
			}
			
			if(languageKey=="VAL")
			{
				texto.text = "IMMILLORABLE!";
			}
			playSoundExito();
			break;
		}	

		texto.text = texto.text.ToUpper();
	}

	/// <summary>
	/// Stores one score row for the active user, notebook, card folder and age, with starts as it
	/// is at call time.
	/// </summary>
	private void saveDB()
	{
		DBManager db = new DBManager();
		RecordScore record = new RecordScore();
		record.UserID = GameState.Instance.ActiveUserID;
		record.Workbook = GameState.Instance.CurrentNotebookCode;
		record.Sheet = GameState.Instance.CurrenCard.FolderName;
		record.Stars = this.starts;

		record.Level = GameState.Instance.ActiveUserAge;
		db.SaveRecordScore(record);
		Debug.Log("starts: "+starts);
	}

	/// <summary>
	/// Order matters here. saveDB runs, and showWithStars runs up to its first wait, before
	/// selectLanguageImage raises starts to 1. So a score of 0 is saved as 0 and shows no stars,
	/// even though the message treats it as 1.
	/// </summary>
	public IEnumerator showExito()
	{	
		Debug.Log(" showExito()");
		exitoPrefab.SetActive(true);
		iTween.ScaleTo(imageExito, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", timeToShow, "easeType", iTween.EaseType.easeOutElastic));

		if(GameState.Instance.SaveStars){
			saveDB();
		}
		

		if(GameState.Instance.ShowStars){
			StartCoroutine(showWithStars());
		}

		selectLanguageImage();

		yield return new WaitForSeconds(4f);


		StartCoroutine(goToMainView());

		yield return 0;
	}

	private void playSoundExito()
	{	
		Debug.Log(" playSoundExito()");
		audioSourceExito.Play();
	}

	private void playSoundFallo()
	{	
		audioSourceFallo.Play();
	}

	/// <summary>
	/// Each star appears 0.3 seconds after the previous one and has its own audio source, so three
	/// stars start at 0.3, 0.6 and 0.9 seconds.
	/// </summary>
	private IEnumerator showWithStars()
	{	
		Debug.Log(" showWithStars()");
		switch(starts) 
		{
		case 1:
			
			yield return new WaitForSeconds(.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella1.GetComponent<tk2dSprite>(), .5f));
			clip1Estrella.Play();
			
			break;
		case 2:

			yield return new WaitForSeconds(.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella1.GetComponent<tk2dSprite>(), .5f));
			clip1Estrella.Play();
			yield return new WaitForSeconds(.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella2.GetComponent<tk2dSprite>(), .5f));
			clip2Estrellas.Play();

			break;
		case 3:

			yield return new WaitForSeconds(.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella1.GetComponent<tk2dSprite>(), .5f));
			clip1Estrella.Play();
			
			yield return new WaitForSeconds(.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella2.GetComponent<tk2dSprite>(), .5f));
			clip2Estrellas.Play();

			yield return new WaitForSeconds(.3f);
			StartCoroutine(enableEstrellaWithEffect(estrella3.GetComponent<tk2dSprite>(), .5f));
			clip3Estrellas.Play();
			
			break;
		case 0:
		default:
			break;
		}	
	
		yield return null;
		
	}

	/// <summary>
	/// The delay argument is the tween duration. The star starts at scale zero and grows to 1 over
	/// that time, with a particle system instantiated at its position.
	/// </summary>
	private IEnumerator enableEstrellaWithEffect(tk2dSprite estrella,float delay)
	{
		estrella.transform.localScale = new Vector2(0f, 0f);
		estrella.gameObject.SetActive(true);
		
		GameObject particulas = (GameObject) Instantiate(particulasPrefab);
		particulas.transform.position = estrella.gameObject.transform.position;
		particulas.SetActive(true);
		particulas.GetComponent<ParticleSystem>().Play();
		
		iTween.ScaleTo(estrella.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", delay, "easeType", iTween.EaseType.easeOutElastic));
		
		yield return null;
	}
}
