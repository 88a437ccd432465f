using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class FreeStaticPrefabScript : MonoBehaviour 
{
	private bool enabled = true;

	private Card card;
	private GameObject prefab;
	private ElementStatic eStatic;
	private GameObject mainController;

	private bool down;

	public AudioSource audioSourceStatic;
    
    
	void Start () 
	{
		
	}
	
	void Update () 
	{
	}

	public void showStatics()
	{
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();
		
		// Sorting order is the negated initial Z, so an element with PosInitialZ 3 gets order -3,
		// below one with Z 1 at -1.
		sprite.SortingOrder = eStatic.PosInitialZ * -1;
		sprite.scale = new Vector3(1f,1f,1f);
		prefab.transform.localPosition = new Vector3(eStatic.PosInitialX, eStatic.PosInitialY,0);
		
	}

	public void showStaticAtPosition(Vector3 position)
	{
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();
		
		sprite.SortingOrder = eStatic.PosInitialZ * -1;
		sprite.scale = new Vector3(1f,1f,1f);
		prefab.transform.localPosition = new Vector3(position.x, position.y, 0);
		
	}
	
	public void onDown()
	{
		down = true;
	}
	
	/// <summary>
	/// A release that was not preceded by onDown on this object is ignored.
	/// </summary>
	public void onRelease()
	{
		if(!down)
		{
			return;
		}
		down = false;
		
		//sólo tiene efecto si se le ha añadido un sonido
		if(eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length > 0)
		{
			prefab.GetComponent<ButtonScript>().effectScale(prefab, false);
			playSound();
		}
	}

	public bool Enabled 
	{
		get 
		{
			return this.enabled;
		}

		set 
		{
			enabled = value;
		}
	}

	public GameObject Prefab 
	{
		get 
		{
			return this.prefab;
		}
		set 
		{
			prefab = value;
		}
	}

	public Card Card 
	{
		get 
		{
			return this.card;
		}

		set 
		{
			card = value;
		}
	}

	public ElementStatic Static 
	{
		get 
		{
			return this.eStatic;
		}
		set 
		{
			eStatic = value;
		}
	}

	public GameObject MainController 
	{
		get 
		{
			return this.mainController;
		}

		set 
		{
			mainController = value;
		}
	}

	public IEnumerator loadSound()
    {
        if (audioSourceStatic.clip)
        {
			yield return null;
        }

        string soundPath = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		if (soundPath.Length > 0)
		{
			WWW www = new WWW( "file://" + card.FolderLocation + "/" + soundPath);  
			
			while(!www.isDone){
				yield return null;
			}
			audioSourceStatic.clip = www.GetAudioClip(false);
			www.Dispose();
		}
    }

	public IEnumerator loadSoundAndPlay()
    {
        if (audioSourceStatic.clip)
        {
			yield return null;
        }

        string soundPath = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		if (soundPath.Length > 0)
		{
			WWW www = new WWW( "file://" + card.FolderLocation + "/" + soundPath);  
			
			while(!www.isDone){
				yield return null;
			}
			audioSourceStatic.clip = www.GetAudioClip(false);
			www.Dispose();
			audioSourceStatic.Play();
		}
    }

	/// <summary>
	/// Returns without playing when the element has no sound for the language or the clip is
	/// already playing. Without a stored clip it loads and plays in a coroutine, so the sound
	/// starts some frames later.
	/// </summary>
	public void playSound()
    {
		if(eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length == 0)
			return;

		if(audioSourceStatic.isPlaying)
			return;

        if (!audioSourceStatic.clip)
        {
            StartCoroutine( loadSoundAndPlay() );
			return;
        }
		audioSourceStatic.Play();
    }

	/// <summary>
	/// Plays only a clip that is already loaded; it never starts a load.
	/// </summary>
	public IEnumerator playSoundWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);


		if(audioSourceStatic.clip && !audioSourceStatic.isPlaying)
		{
			audioSourceStatic.Play();
		}
	}

	public void stopSound()
	{
		if(audioSourceStatic.isPlaying)
		{
			audioSourceStatic.Stop();
		}
	}
}
