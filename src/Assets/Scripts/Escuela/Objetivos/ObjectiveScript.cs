/*
 * Drives one objective sprite during play, built on ElementScript and its Prefab. The
 * showObjective variants place the prefab, each in its own way, using the positions and depth
 * stored in the assigned ElementObjective, so Objective must be set before any of them is called.
 * playSound and loadSoundAndPlay play the narration for the active user language, loading the clip
 * from streaming assets the first time it is needed. hideClue shrinks an unfound objective toward
 * the top centre of the screen, and the showing flag keeps it from running twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ObjectiveScript : ElementScript
{
	/// <summary>
	/// The narration source has no clip until loadSoundAndPlay assigns one. After that, playSound
	/// replays the loaded clip without fetching the file again.
	/// </summary>
	public	AudioSource audioSourceNarration;


	private	bool			enabled=true;
	/// <summary>
	/// When true, hideClue leaves the objective where it is.
	/// </summary>
	private bool found;


	/// <summary>
	/// Supplies the positions, depths and per-language sound names. Every show and sound method
	/// reads it without a null check.
	/// </summary>
	private	ElementObjective	eObjective;
	
	/// <summary>
	/// Starts true and is cleared by hideClue, so a second hideClue call does nothing.
	/// </summary>
	private bool showing = true;


	// Use this for initialization
	void Start ()
	{
	}
	

	public	ElementObjective	Objective
	{
		get{ return eObjective; }
		set{ eObjective=value; }
	}

	public	bool	Enabled
	{
		get{ return enabled; }
		set{ enabled=value; }
	}

	public	bool Found {
		get {
			return found;
		}
		set {
			found = value;
		}
	}

	#region USERMETHODS
	//-----USER METHODS-----//
	public	void	showObjective()
	{
		Prefab.SetActive(true);
		tk2dSprite	sprite=Prefab.GetComponent<tk2dSprite>();
		// The depth is negated, so a larger Z draws further back: PosInitialZ 3 gives SortingOrder
		// -3.
		sprite.SortingOrder=eObjective.PosInitialZ*-1;
		sprite.scale=new Vector2(1,1);
		Prefab.transform.localPosition=new Vector3(eObjective.PosInitialX,eObjective.PosInitialY,0);
		showLabel();
	}

	public	void	showObjectiveWithFirstTimeScaleEffect()
	{
		tk2dSprite	sprite=Prefab.GetComponent<tk2dSprite>();
		sprite.SortingOrder=eObjective.PosFinalZ*-1;
		// Centred horizontally, with its centre 0.65 of this object's sprite height below the top
		// of the design resolution. The bounds are read from this gameObject's sprite, while the
		// position is set on Prefab.
		Prefab.transform.localPosition=new Vector3(UtilitiesViewers.getDesignResolutionWidth()*.5f,UtilitiesViewers.getDesignResolutionHeight() - this.gameObject.GetComponent<tk2dSprite>().GetBounds().size.y*.65f,0);
		// Elastic pop up to full scale over one second. The object's scale must already be below 1
		// for the effect to show.
		iTween.ScaleTo(gameObject,iTween.Hash("x",1f,"y",1f,"z",1f,"time",1f,"easeType",iTween.EaseType.easeOutElastic));
		showLabel();
	}

	public	void	showObjectiveFromTop()
	{
		Prefab.SetActive(true);
		tk2dSprite 	sprite=Prefab.GetComponent<tk2dSprite>();
		sprite.SortingOrder=2;
		// Starts one untrimmed sprite height above the top edge, so it begins off-screen.
		Prefab.transform.localPosition=new Vector3(eObjective.PosInitialX,UtilitiesViewers.getDesignResolutionHeight()+sprite.GetUntrimmedBounds().size.y,eObjective.PosInitialZ);
		// Slides the object down to its initial position in 0.5 s. Here Z is used as a position,
		// not as a sorting order.
		iTween.MoveTo(gameObject,iTween.Hash("x",eObjective.PosInitialX,"y",eObjective.PosInitialY,"z",eObjective.PosInitialZ,"time",.5f,"easeType",iTween.EaseType.easeInSine));
	}

	public	void	showLabel()
	{
		showLabel(eObjective);
	}
	#endregion

	public void hideClue()
	{
		// Runs at most once while showing is true, and never for an objective already found.
		if (showing && !found)
		{
			iTween.ScaleTo(gameObject,iTween.Hash("x",.4f,"y",.4f,"time",0.3f));
			// Both tweens last 0.3 s. The target is the top centre, 0.3 of the sprite height below
			// the top edge.
			iTween.MoveTo(gameObject,iTween.Hash("x",UtilitiesViewers.getDesignResolutionWidth()*.5f,"y",UtilitiesViewers.getDesignResolutionHeight() - this.gameObject.GetComponent<tk2dSprite>().GetBounds().size.y*.3f, "time",0.3f));
			showing = false;
		}
	}

	public	void	playSound()
	{
		// Does nothing when the objective has no sound name for the current language, even though
		// loadSoundAndPlay can fall back to an auto sound.
		if (eObjective.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length > 0) {
			if (!audioSourceNarration.isPlaying) {
				// A clip that is already loaded is replayed directly. Otherwise the file is loaded
				// first and then played.
				if (audioSourceNarration.clip) {
					audioSourceNarration.Play();
				}
				else
				{
					Debug.Log ("cargamos");
					StartCoroutine (loadSoundAndPlay());
				}
			}else{
				Debug.Log("ya esta sonando");
			}
		}else{
			Debug.Log("no tiene audio");
		}
	}
	
	public	IEnumerator loadSoundAndPlay ()
	{
		// When a clip is already assigned, this waits one frame and then carries on loading.
		if (audioSourceNarration.clip) {
			yield return null;
		}
		string soundFile = eObjective.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		if (soundFile.Length <= 0) {
			// With no explicit sound for the language, the auto sound name is used instead.
			soundFile = eObjective.getAutoSoundForLanguage (GameState.Instance.ActiveUserLanguaje);
		}
		if (soundFile.Length > 0) {
			string auidioPath = ("file://" + Application.streamingAssetsPath + "/Resources/" + GameState.Instance.CurrentNotebookCode +"/"+GameState.Instance.CurrenCard.FolderName+"/"+soundFile).Replace(" ", "%20");
			// Looks only at the last four characters. "intro.mp3" becomes "intro.ogg", "intro.ogg"
			// stays as it is, and "intro" or "intro.wav" gets ".ogg" appended.
			string sufix = auidioPath.Substring (auidioPath.Length - 4, 4);
			if (sufix.Equals (".mp3")) {
				auidioPath = auidioPath.Replace (".mp3", ".ogg");
			} else if (!sufix.Equals (".ogg")) {
				auidioPath += ".ogg";
			}

			auidioPath = auidioPath.Replace(" ", "%20");
			WWW www = new WWW(auidioPath);
			Debug.Log("auidioPath   -------->  "+auidioPath);
			// Waits until the WWW download finishes before the clip is read.
			yield return www;
			audioSourceNarration.clip = www.GetAudioClip ();
			if(audioSourceNarration.clip==null) {
				yield return 0;
			}
			else
			{
				// Polls once per frame until the clip's data leaves the Unloaded state, then
				// starts playback.
				while (audioSourceNarration.clip.loadState == AudioDataLoadState.Unloaded) {
					Debug.Log("cargando audio: "+audioSourceNarration.clip.loadState);
					yield return 0;
				}
				audioSourceNarration.Play ();
				yield return 0;
			}
			// Disposed only after playback has started or the clip came back null.
			www.Dispose();

		}
	}

	#region UPDATE
	//--------UPDATE METHODS----------//
	void Update ()
	{
	}
	#endregion
}
