/*
 * Controls one objective in the selection game: where it appears, how it animates, and its
 * narration. It also removes itself once found is set. Prefab, Objective and Card must be assigned
 * before the show and sound methods are used; the sound methods read the file named for the active
 * language from Card.FolderLocation. loadSound only fetches the clip, and playSoundWithDelay plays
 * only a clip that is already loaded, so the two are meant to be used in that order. showClue and
 * hideClue toggle the showing flag, and Update calls dissapearClue while found is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjetivoSeleccionScript : MonoBehaviour {

	private		GameObject			prefab;
	public		GameObject			Prefab
	{
		get{ return prefab; }
		set{ prefab=value; }
	}

	private		ElementObjective	objective;
	public		ElementObjective	Objective
	{
		// Both accessors log the objective's ImageName, so they dereference it on every get and
		// set.
		get{ Debug.Log ("Devuelve el objetivo -> "+objective.ImageName); return objective; }
		set{ Debug.Log ("Guarda el objetivo -> "+value.ImageName);objective=value; }
	}

	private		Card				card;
	public		Card				Card
	{
		get{ return card; }
		set{ card=value; }
	}

	private		GameObject			mainController;
	public		GameObject			MainController
	{
		get{ return mainController; }
		set{ mainController=value; }
	}

	/// <summary>
	/// Setting this to true makes Update start the shrink-and-destroy animation.
	/// </summary>
	private bool found;
	public AudioSource audioSourceNarration;
	public bool Found {
		get {
			return found;
		}
		set {
			found = value;
		}
	}

	/// <summary>
	/// Starts true. hideClue clears it and showClue sets it again, so each of those two methods
	/// acts only from the opposite state.
	/// </summary>
	private bool showing = true;

	// Use this for initialization
	void Start ()
	{
	}

	#region USER METHODS
	public void showObjective()
	{
		// Uses the final Z for depth but the initial X/Y for position: PosFinalZ 2 gives
		// SortingOrder -2.
		prefab.GetComponent<tk2dSprite>().SortingOrder=objective.PosFinalZ*-1;
		prefab.transform.localPosition=new Vector3(objective.PosInitialX,objective.PosInitialY,0);
	}

	public void showObjectiveWithFirstTimeScaleEffect()
	{
		prefab.GetComponent<tk2dSprite>().SortingOrder=objective.PosFinalZ*-1;
		// Centred horizontally, with its centre 0.65 of the sprite height below the top edge. The
		// elastic scale to 1 below then takes one second.
		prefab.transform.localPosition=new Vector3	(UtilitiesViewers.getDesignResolutionWidth()*.5f, UtilitiesViewers.getDesignResolutionHeight() - this.gameObject.GetComponent<tk2dSprite>().GetBounds().size.y*.65f	,0);
		iTween.ScaleTo(gameObject,iTween.Hash("x",1f,"y",1f,"z",1f,"time",1f,"easeType",iTween.EaseType.easeOutElastic));
	}
	
	public void showObjectiveFromTop()
	{
		tk2dSprite 	sprite=prefab.GetComponent<tk2dSprite>();
		sprite.SortingOrder=2;
		// Starts one untrimmed sprite height above the screen, then moves down to the initial
		// position in 0.5 s.
		prefab.transform.localPosition=new Vector3(objective.PosInitialX,UtilitiesViewers.getDesignResolutionHeight()+sprite.GetUntrimmedBounds().size.y,objective.PosInitialZ);
		iTween.MoveTo(gameObject,iTween.Hash("x",objective.PosInitialX,"y",objective.PosInitialY,"z",objective.PosInitialZ,"time",.5f,"easeType",iTween.EaseType.easeInSine));
	}
	
	public IEnumerator loadSound()
	{
		// When a clip is already assigned, this only waits a frame before continuing.
		if (audioSourceNarration.clip) {
			yield return null;
		}
		string soundFile = objective.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		
		if (soundFile.Length > 0) {
			WWW www = new WWW ("file://" + card.FolderLocation + "/" + soundFile);
			// Polls isDone once per frame instead of yielding the WWW itself.
			while (!www.isDone)
				yield return null;
			
			// Loads the clip as a 2D sound (false) and does not play it. playSoundWithDelay relies
			// on this clip being present.
			audioSourceNarration.clip = www.GetAudioClip (false);
			www.Dispose();
		}
	}

	public IEnumerator loadSoundAndPlay()
	{
		if(audioSourceNarration.clip)
		{
			yield return null;
		}
		string soundFile=objective.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		
		if(soundFile.Length>0)
		{
			WWW			www=new WWW					("file://"+card.FolderLocation+"/"+soundFile);				
			while(!www.isDone)
				yield return null;
			
			audioSourceNarration.clip = www.GetAudioClip(false);
			www.Dispose();
			// Plays right after the clip is assigned, without checking its load state.
			audioSourceNarration.Play();

		}
	}
	
	public void	playSound()
	{
		// Without a sound for the current language, or while the source is already playing, the
		// call does nothing.
		if(objective.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length==0)
			return;
		if (audioSourceNarration.isPlaying)
			return;
		if(audioSourceNarration.clip)
		{
			audioSourceNarration.Play();
		}
		else
		{
			StartCoroutine (loadSoundAndPlay());
		}
	}
	
	/// <summary>
	/// Waits delay seconds and then plays only if a clip is already loaded and not playing. It
	/// never triggers a load itself.
	/// </summary>
	public	IEnumerator playSoundWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(audioSourceNarration.clip)
		{
			if(!audioSourceNarration.isPlaying)
			{
				audioSourceNarration.Play();
			}
		}
	}
	
	public void stopSound()
	{
		if(audioSourceNarration.isPlaying)
		{
			audioSourceNarration.Stop();
		}
	}

	public	void	onClick()
	{
		// Clicks are ignored once the game is over.
		if(GameState.Instance.getGameOver())
			return;
		
		if(objective.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length>0)
		{
			// The button scale feedback runs only when there is narration to play.
			prefab.GetComponent<ButtonScript>().effectScale(prefab,false);
			playSound();
		}
	}

	public void showClue()
	{
		if (!showing) {
			// Restores full scale and the initial position over one second, reversing hideClue.
			iTween.ScaleTo(gameObject,iTween.Hash("x",1f,"y",1f,"time",1f));
			iTween.MoveTo(gameObject,iTween.Hash("x",objective.PosInitialX,"y",objective.PosInitialY, "time",1f));
			showing = true;
		}
	}
	
	public void hideClue()
	{
		if (showing && !found)
		{
			iTween.ScaleTo(gameObject,iTween.Hash("x",.4f,"y",.4f,"time",0.3f));
			// Shrinks to 0.4 and moves to the top centre in 0.3 s. This is skipped once the
			// objective is found.
			iTween.MoveTo(gameObject,iTween.Hash("x",UtilitiesViewers.getDesignResolutionWidth()*.5f,"y",UtilitiesViewers.getDesignResolutionHeight() - this.gameObject.GetComponent<tk2dSprite>().GetBounds().size.y*.3f, "time",0.3f));
			showing = false;
		}
	}
	
	public void dissapearClue()
	{
		// iTween calls destroyClue by name on this gameObject when the tween completes, which is
		// why that method can be private.
		iTween.ScaleTo(gameObject,iTween.Hash("x",0f,"y",0f, "time",0.3f,"oncomplete","destroyClue"));
	}

	private void destroyClue(){
		// Removes the whole gameObject at once, ending Update's repeated calls.
		DestroyImmediate (this.gameObject);
	}

	#endregion
	
	#region UPDATE
	//--------UPDATE METHODS----------//
	void Update ()
	{
		// While found is true, the disappear tween is requested on every frame until destroyClue
		// removes the object.
		if(found)
			dissapearClue();
	}
	#endregion
}
