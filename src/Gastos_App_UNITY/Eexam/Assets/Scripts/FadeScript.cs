using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Full-screen overlay whose collider blocks input while a fade runs.
/// </summary>
public class FadeScript : MonoBehaviour 
{
	public tk2dTiledSprite fadeSprite;
	//where it will be gone
	int zOrder=-1000;
	//alpha value of the sprite
	float alpha = 1;
	//direction that it will fade, 1 = in, -1 = out
	int fadeDir = 1;
	//how long it will take to fade
	float fadeTime = .5f;
	//if it can start fade or not
	bool canFade = false;
	bool moving = false;

	/// <summary>
	/// Starts fully opaque with the collider enabled. Nothing fades until beginFade is called. A
	/// GameObject named "MainCamera" must exist.
	/// </summary>
	void Start () 
	{
		gameObject.GetComponent<BoxCollider>().enabled = true;
		fadeSprite.color = new Color(fadeSprite.color.r,fadeSprite.color.g,fadeSprite.color.b,1) ;
		gameObject.GetComponent<tk2dCameraAnchor>().AnchorCamera = GameObject.Find("MainCamera").gameObject.GetComponent<Camera>();
	}

	void Update()
	{
		//if its allowed to fade, then do it
		// the same as fade out or fade in, depending the fadeDiretion
		if (canFade)
		{
			// With fadeTime 0.5 and a 0.02 s frame, alpha moves 0.04 per frame, so a full fade
			// takes about 25 frames.
			alpha += fadeDir * Time.deltaTime / fadeTime;
			alpha = Mathf.Clamp01(alpha);
			fadeSprite.color = new Color(fadeSprite.color.r,fadeSprite.color.g,fadeSprite.color.b,alpha) ;
			//when the fade is done, desactivate its colider, so the user interaction will work for everything else
			if (fadeSprite.color.a <= 0 || fadeSprite.color.a >=1)
			{
				canFade=false;
				this.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	//permiso para desaparecer
	public void beginFade(int direction)
	{
		fadeDir = direction;
		canFade = true;
	}

	/// <summary>
	/// moving stops a second call from loading twice; it is cleared again in OnLevelWasLoaded.
	/// </summary>
	public IEnumerator goToScene(string sceneName)
	{
		if (moving)
		{
			yield break;
		}
		moving = true;
		alpha = 0;
		beginFade(1);
		yield return new WaitForSeconds(fadeTime);
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);

	}


	public IEnumerator goToSceneGame(string sceneName)
	{
		if (moving)
		{
			yield break;
		}
		// Unlike goToScene, this starts loading before the fade instead of after it.
		Instantiate(Resources.Load("Prefabs/spinner", typeof(GameObject)));
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
		moving = true;
		alpha = 0;
		beginFade(1);
		yield return new WaitForSeconds(fadeTime);
		
	}
	
	public IEnumerator goToScene(string sceneName, AudioSource sonido)
	{
		if (moving)
		{
			yield break;
		}
		moving = true;
		alpha = 0;
		beginFade(1);
		yield return new WaitForSeconds(fadeTime);
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName, UnityEngine.SceneManagement.LoadSceneMode.Single);
		
	}
	
	/// <summary>
	/// After a level loads, clear the guard and fade out from fully opaque.
	/// </summary>
	private void OnLevelWasLoaded()
	{
		moving = false;
		alpha = 1;
		beginFade(-1);
	}


}
