/*
 * Controller for one vocabulary item built by VocabularyScript. It holds the item's card, static
 * element and root prefab, places the prefab, and plays the static's sound for the active user
 * language. A press followed by a release on this item plays the sound: the clip is loaded from
 * the card folder on first use and reused afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VocabularyPrefabScript : MonoBehaviour
{
	private Card card;
	private GameObject prefab;
	private ElementStatic eStatic;
	private GameObject mainController;
	/// <summary>
	/// This field hides the component's own enabled, so Enabled reads and writes only this flag.
	/// </summary>
	private bool enabled = true;
	private bool down;

	public AudioSource audioSourceStatic;

	public tk2dSprite sprImagen;
	public tk2dTextMesh txtFonetica;
	public tk2dTextMesh txtTraduccion;
	public tk2dSprite sprCaja;
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	public GameObject Prefab
	{
		get{ return prefab; }
		set{ prefab = value; }
	}

	public ElementStatic Static
	{
		get{ return eStatic; }
		set{ eStatic = value; }
	}

	public GameObject MainController
	{
		get{ return mainController; }
		set{ mainController = value; }
	}

	public bool Enabled
	{
		get{ return enabled; }
		set{ enabled = value; }
	}

	public Card Card
	{
		get{ return card; }
		set{ card = value; }
	}

	public void showStatics(){
		
		prefab.transform.localPosition = new Vector3 (eStatic.PosInitialX, eStatic.PosInitialY, eStatic.PosInitialZ);
		
	}

	public void showStaticAtPosition(Vector3 position){
		
		prefab.transform.localPosition = position;
		
	}

	public void onDown(){
		down = true;
	}

	/// <summary>
	/// The down flag makes a release count only after a press on this item, and clearing it means
	/// one press plays at most once.
	/// </summary>
	public void onRelease(){
		if (!down) return;
		down = false;

		// Si el idioma actualmente seleccionado está disponible con este estático, reproducimos el sonido pertinente.
		if(eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length>0)
		{
			sprCaja.gameObject.GetComponent<ButtonScript>().effectScale(prefab, false);
			playSound();
		}
		else{
			Debug.Log("No hay sonido...");
		}
	}

	public IEnumerator loadSound(){
		
		if(audioSourceStatic.clip){
			yield break;
		}
		
		string sound = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		if (sound.Length>0)
		{
			// If the request fails, the clip stays empty, so a later playSound tries to load it
			// again.
			WWW www = new WWW ("file://" + card.FolderLocation + "/" + sound);
			
			while(!www.isDone){
				yield return null;
			}
			
			if(www.error == null){
				audioSourceStatic.clip = www.GetAudioClip(false);
			}
			www.Dispose();
		}
	}

	public IEnumerator loadSoundAndPlay(){
		
		if(audioSourceStatic.clip){
			yield return null;
		}
		
		string sound = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		if (sound.Length>0)
		{
			WWW www = new WWW ("file://" + card.FolderLocation + "/" + sound);
			
			while(!www.isDone){
				yield return null;
			}
			
			if(www.error == null){
				audioSourceStatic.clip = www.GetAudioClip(false);
			}
			www.Dispose();
			
			audioSourceStatic.Play();
		}
	}

	
	public void playSound(){
		
		// Returns early when the language has no sound or the clip is already playing, so repeated
		// taps do not restart it; the first tap loads the clip and then plays it.
		if(eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length==0) return;
		
		if(audioSourceStatic.isPlaying) return;
		
		if(!audioSourceStatic.clip){
			StartCoroutine(loadSoundAndPlay());
		}else{
			audioSourceStatic.Play();
		}
	}
	
	public IEnumerator playSoundWithDelay(float delay){
		
		yield return new WaitForSeconds(delay);
		
		// After the delay, this plays only a clip that is already loaded and never interrupts one
		// that is playing.
		if(audioSourceStatic.clip && !audioSourceStatic.isPlaying){
			audioSourceStatic.Play();
		}
	}
	
	public void stopSound(){
		if(audioSourceStatic.isPlaying){
			audioSourceStatic.Stop();
		}
	}
}
