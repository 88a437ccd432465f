/*
 * A tab button. Selecting it asks its parent to load this tab's video and image and shows the tab
 * at full brightness, while desselect dims it to grey.
 */
using UnityEngine;
using UnityEngine.UI;

public class PestanyaVideoPentagramaScript : MonoBehaviour {

	public Text tituloPestanya;
	public Image pestanyaImg;
	public string urlVideo;
	public string urlImage;

	public VideoPentagramaScript parent;

	public void loadThisSong(){
		// The coroutine runs on this tab's component, so disabling or destroying this tab's
		// GameObject stops the parent's loading midway.
		StartCoroutine (parent.loadSong (urlVideo, urlImage));

		pestanyaImg.color = new Color(1f,1f,1f,1f);
	}



	public void desselect(){
		pestanyaImg.color = new Color(0.4666667f,0.4666667f,0.4666667f,1f);
	}
}
