/*
 * Plays a video track over a background, with one tab per track. loadData sets the titles, shows
 * the background image at its native pixel size, and creates tabs. Each tab holds a video URL and
 * a still image path taken from the "pistas" and "fondos" entries with the same key. loadSong
 * downloads the video as a MovieTexture, uses its audio clip, and loads the still into a
 * placeholder sized to fit. tooglePlay starts or pauses video and audio together, and
 * closeActivityLineat stops playback and shrinks the panel before destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class VideoPentagramaScript : MonoBehaviour
{
    public Text tituloCancion;
    public Text subTitulo;
    public RawImage fondoImagen;
    public RawImage imgVideo;
    public RawImage placeholder;
    public Image batonPlay;
    public Image fondoTextura;
    public Image miniatura;
	public Image cartela;
    public GameObject audioTool;
    public GameObject pestanyaEfecto;
    public GameObject pestanyaPrefab;

    //sprites
    public Sprite btnPause;
    public Sprite btnPlay;
	public Sprite indicadorS2;
	public Sprite cartelaS2;

    /// <summary>
    /// Set by loadSong and null until the first video loads, which is why revButton and
    /// closeActivityLineat check it.
    /// </summary>
    MovieTexture movie;
    public AudioSource audio;

    private List<PestanyaVideoPentagramaScript> pestanyas;
    private float tiempoMov = 0.5f;

    // Use this for initialization
    void Start()
    {
        audioTool.SetActive(false);
        pestanyaEfecto.transform.localScale = new Vector3(0,0,0);
    }

    public IEnumerator loadData(IDictionary gameData)
    {
        // The video image stays hidden until play is pressed.
        imgVideo.gameObject.SetActive(false);
        pestanyas=new List<PestanyaVideoPentagramaScript>();
        tituloCancion.text=(string)gameData["titulo"];
        subTitulo.text=(string) gameData["subTitulo"];
        string urlFondo = Application.persistentDataPath +"/"+GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+"/"+(string)gameData["fondo"];

        Texture2D tex = null;
        if (System.IO.File.Exists(urlFondo))
        {
            byte[] fileData;
            fileData = System.IO.File.ReadAllBytes(urlFondo);
            tex = new Texture2D(2,2);
            tex.LoadImage(fileData);
            fondoImagen.texture=tex;
            // The background keeps its native pixel dimensions, with no fitting box.
            fondoImagen.GetComponent<RectTransform>().sizeDelta = new Vector2(tex.width,tex.height);
        }

        foreach (string key in ((IDictionary)gameData["pistas"]).Keys)
		{
			string urlVideo = "file://"+ Application.persistentDataPath+ "/" + GameState.Instance.ActiveUserAge+"_"+ GameState.Instance.ActiveUserLanguaje + "/" + (string)((IDictionary)gameData["pistas"])[key];
            urlVideo = urlVideo.Replace(" ", "%20");
            // Each track key needs a matching key in "fondos", which supplies the still shown with
            // that video.
            string urlImgaFondo = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + (string)((IDictionary)gameData["fondos"])[key];
            PestanyaVideoPentagramaScript pestanya=null;
            GameObject go = Instantiate(pestanyaPrefab.gameObject);
            pestanya = go.GetComponent<PestanyaVideoPentagramaScript>();
            go.transform.SetParent(pestanyaPrefab.transform.parent,false);
            go.SetActive(true);
            pestanya.tituloPestanya.text=key;
            pestanya.urlVideo=urlVideo;
            pestanya.urlImage=urlImgaFondo;
            pestanyas.Add(pestanya);
        }

        // With one track its tab is hidden and the video loads directly; otherwise the first tab
        // loads itself and is shown as selected.
        if(pestanyas.Count < 2)
        {
            pestanyas[0].gameObject.SetActive(false);
            StartCoroutine(loadSong(pestanyas[0].urlVideo, pestanyas[0].urlImage));
        }else{
            pestanyas[0].loadThisSong();
		}

		iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov));
        yield return 0;
    }

    public void desselec(){		
		foreach (PestanyaVideoPentagramaScript p in pestanyas) {
			p.desselect ();
		}
	}

    public IEnumerator loadSong(string url, string urlImage)
    {
        // These calls run before the first yield, so the calling tab's highlight, set afterwards,
        // survives desselec.
        revButton();
        desselec();
        audioTool.SetActive(false);
        WWW www = new WWW(url);
        yield return www;

        // wait until the download is done
        while (!www.isDone)
        {
            yield return 0;
        }
      
        // check for errors
        if (www.error != null)
        {
            Debug.Log("Error: Can't laod movie! - " + www.error);
            www.Dispose();
            yield break;
        }

        // assign texture
        movie=www.GetMovieTexture();
        www.Dispose();
        imgVideo.texture = movie;
        // The audio source plays the movie's own clip, so the sound is started, paused and stopped
        // alongside the movie.
        audio.clip = movie.audioClip;
        // The still for this track goes into the placeholder, and the video image gets the same
        // fitted size.
        loadImage(urlImage);
        audioTool.SetActive(true);
    }

    public void tooglePlay()
    {
        
        // The video image is visible only while playing, and it is hidden again on pause.
        if (movie.isPlaying)
        {
            imgVideo.gameObject.SetActive(false);
            movie.Pause();
            audio.Pause();
            batonPlay.sprite = btnPlay;
        }
        else
        {
            imgVideo.gameObject.SetActive(true);
            movie.Play();
            audio.Play();
            batonPlay.sprite = btnPause;
        }
    }

    public void revButton()
    {
        // Hides the video and shows the play sprite; playback is stopped only once a movie exists.
        imgVideo.gameObject.SetActive(false);
        batonPlay.sprite = btnPlay;

        if (movie != null)
        {
            audio.Stop();
            movie.Stop();
        }
    }

    public void closeActivityLineat()
    {
        if (movie != null)
        {
            if (movie.isPlaying)
            {
                audio.Stop();
                movie.Stop();
            }
        }
        StartCoroutine(closeActivity());
    }

    IEnumerator closeActivity()
    {
        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 0f, "y", 0f, "time", tiempoMov));
        yield return new WaitForSeconds(tiempoMov+0.2f);
        Destroy(gameObject);
    }

    public void loadImage(string filePath)
    {
        Texture2D tex = null;
		if (System.IO.File.Exists(filePath))
		{
			byte[] fileData;
        
            fileData = System.IO.File.ReadAllBytes(filePath);
			tex = new Texture2D(2,2);
			tex.LoadImage(fileData);
        
            // Frees the previous still before replacing it.
            Destroy(placeholder.texture);
            placeholder.texture=tex;

            // Fits inside 1820x1056 keeping the aspect ratio. For example, for 1280x720 the
            // factors are 1.421875 and about 1.467, so 1.421875 is used, giving about 1820x1024.
            Vector2 newSize = new Vector2(1820, 1056);

			Vector2 size;
			if(newSize.x/tex.width < newSize.y/tex.height) {
                size = new Vector2(newSize.x/tex.width, newSize.x/tex.width);
			}else{
                size = new Vector2(newSize.y/tex.height, newSize.y/tex.height);
			}

            var placeholderRT = placeholder.GetComponent<RectTransform>();
            placeholderRT.sizeDelta = new Vector2(tex.width*size.x, tex.height*size.y);
            // The scale is reset to one so the fitted sizeDelta is the on-screen size.
            placeholderRT.localScale = new Vector3(1, 1, 1);

            // The video image is given the same size as the still, so the two cover the same area.
            imgVideo.GetComponent<RectTransform>().sizeDelta = new Vector2(tex.width*size.x, tex.height*size.y);
        }
    }
}
