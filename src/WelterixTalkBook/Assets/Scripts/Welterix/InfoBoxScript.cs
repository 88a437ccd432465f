/*
 * Pop-up with a title, a description and narrated instructions. show pauses the game, scales the
 * child "Box" up from the zero scale set in Start, and plays the open sound and then the
 * narration. hide scales the box down, unpauses the game and deactivates the object. The outside
 * flag, set 0.5 s after show starts, and the clicked flag keep hide from acting before the box is
 * open or from running twice.
 */
using UnityEngine;
using System.Collections;

public class InfoBoxScript : MonoBehaviour 
{
	public tk2dTextMesh txtTitle;
	public tk2dTextMesh txtDescription;
	public tk2dTiledSprite sprLayerBackground;

	public AudioSource audioSourceInfoBox;
    public AudioSource audioInstruccionesFicha;
	
	public AudioClip audioShow;
	public AudioClip audioHide;

	private float timeIn = 0.3f;
	private float timeOut = 0.2f;
	
	private bool outside = false;
	private bool clicked = false;

	void Start() 
	{
		gameObject.transform.Find("Box").localScale = new Vector3( 0f, 0f, 1f);
	}

	void Update () 
	{

	}

	public void setTitle(string text)
	{
		txtTitle.text = text.ToUpper();
	}

    /// <summary>
    /// Spaces become %20 before the WWW request. If no clip comes back, the coroutine ends at once;
    /// otherwise it waits frame by frame until the clip is no longer Unloaded.
    /// </summary>
    public IEnumerator setTitleNarration(string text)
    {
        Debug.Log("setTitleNarration: " + text);

		if (text.Equals(""))
		{
			yield break;
		}

		string auidioPath = text.Replace(" ", "%20");
		
        Debug.Log("auidioPath : " + auidioPath );

	    WWW audioLink = new WWW( auidioPath);  

		audioInstruccionesFicha.clip = audioLink.GetAudioClip();

		if (audioInstruccionesFicha.clip == null)
        {
			yield break;
        }

        do
        {
			yield return null;
		}while(audioInstruccionesFicha.clip.loadState == AudioDataLoadState.Unloaded);
    }

	public void setDescription(string text)
	{
		txtDescription.text = text;
	}
	
	public void clickHide()
	{	
		StartCoroutine( hide() );
	}

	public IEnumerator hide()
	{
		GameObject box = gameObject.transform.Find("Box").gameObject;

		// Acts only when the box is fully open, with outside set and x scale exactly 1, which the
		// 0.3 s show tween reaches; otherwise it only clears clicked.
		if(outside == true && box.transform.localScale.x == 1)
		{
            iTween.ScaleTo(box, iTween.Hash("x", 0.0f, "y", 0.0f, "z", 0.0f, "easetype", iTween.EaseType.easeInSine, "time", timeOut));

            sprLayerBackground.gameObject.SetActive(true);
            playInfoHide();
			
			yield return new WaitForSeconds(0.8f);
			
			outside = false;

			GameState.Instance.setGamePaused(false);
			gameObject.SetActive(false);
		}

		clicked = false;
		yield return 0;
	}

	public IEnumerator show()
	{
		GameState.Instance.setGamePaused(true);
		gameObject.SetActive(true);
		
        iTween.ScaleTo(gameObject.transform.Find("Box").gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "z", 1.0f, "easetype", iTween.EaseType.easeInSine, "time", timeIn));
        
        StartCoroutine(playInfoShow());
        yield return new WaitForSeconds(0.5f);
		outside = true;
	}


    public void showInfoBox()
    {
		
		Debug.Log("showInfoBox");
		StartCoroutine(show());
    }
	
	
	/// <summary>
	/// The instructions narration starts 0.5 s after the open sound.
	/// </summary>
	private IEnumerator playInfoShow()
    {
		Debug.Log("playInfoShow");
		audioSourceInfoBox.clip = audioShow;
		audioSourceInfoBox.Play();
		yield return new WaitForSeconds(0.5f);
        audioInstruccionesFicha.Play();
    }
	
	private void playInfoHide()
    {
        audioSourceInfoBox.clip = audioHide;
        audioSourceInfoBox.Play();
		
    }
	
	/// <summary>
	/// clicked blocks further clicks until hide finishes and resets it.
	/// </summary>
	public void click(tk2dUIItem item){
		
		if(clicked == true)
			return;
		
		clicked = true;
		
		
		StartCoroutine(hide());
		
	}
}
