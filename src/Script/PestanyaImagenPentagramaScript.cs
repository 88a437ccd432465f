/*
 * Tab for one audio track in the image-and-score activity: it starts the parent's loadSong for its
 * URL and shows itself as either selected or greyed out.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class PestanyaImagenPentagramaScript : MonoBehaviour
{
	public Text tituloPestanya;
	public Image pestanyaImg;
	public string urlVideo;
	public ImagenPentagramaScript parent;
    
    //Genera sonido, cuando el usuario ha seleccionado la pestaña
    public void loadThisSong()
	{
		// loadSong greys every tab before its first yield, so setting white after this call keeps
		// this tab highlighted.
		StartCoroutine(parent.loadSong (urlVideo));

		pestanyaImg.color = new Color(1f, 1f, 1f, 1f);
	}

	public void desselect(){
		// Equal red, green and blue channels of 119/255 give an opaque grey for unselected tabs.
		pestanyaImg.color = new Color(119f/255f, 119f/255f, 119f/255f, 1f);
	}
}
