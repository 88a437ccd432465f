/*
 * Fades a full-screen image. goToScene fades it to opaque over fadeTime, 0.5 s, and then loads the
 * scene; OnLevelWasLoaded fades it back out from opaque.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelFade : MonoBehaviour
{
	public Image fadeImage;

	private float alpha = 1.0f;
	private int fadeDir = 1;
	private float fadeTime = 0.5f;

	private bool canFade = false;

	void Awake()
	{
		fadeImage.color = new Color (1, 1, 1, 1);
		fadeImage.gameObject.SetActive (true);
	}


	void OnLevelWasLoaded(int level) {

		alpha = 1.0f;
		beginFade(-1);
	}


	public void beginFade(int direction)
	{
		fadeImage.gameObject.SetActive (true);
		fadeDir = direction;

		canFade = true;
	}

	public IEnumerator goToScene(string sceneName){
		alpha = 0.0f;
		beginFade(1);
		yield return new WaitForSeconds (fadeTime);
		SceneManager.LoadScene (sceneName);
	}

	void Update()
	{
		if (canFade) {

			if (this.gameObject.GetComponentInChildren<RawImage> (true) != null) {
				this.gameObject.GetComponentInChildren<RawImage> (true).gameObject.SetActive (true);

			}


			// Alpha moves by deltaTime / 0.5 each frame, so a full fade takes half a second.
			// Fading stops at 0 or 1, and the image is hidden at 0.
			alpha += fadeDir * Time.deltaTime / fadeTime;
			alpha = Mathf.Clamp01 (alpha);

			fadeImage.color = new Color (fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);

			if (fadeImage.color.a <= 0 || fadeImage.color.a >= 1) {
				canFade = false;
			}

			if (fadeImage.color.a <= 0f) {
				fadeImage.gameObject.SetActive (false);
			}

		}
	}
}
