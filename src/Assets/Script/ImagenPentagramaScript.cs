/*
 * Plays an audio track while swapping a background image at set playback times. loadData sets the
 * titles and builds a map from time keys to image paths under the user's age_language folder. It
 * shows the key "0" image and creates one tab per track; a single track is loaded directly with
 * its tab hidden. loadSong fetches the clip and reveals the controls, and Update moves the slider
 * and shows the image whose time interval contains the playback position. onDown and onUp pause
 * slider updates while the user drags, then seek; closeActivityLineat stops audio and shrinks the
 * panel before destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.Linq;

public class ImagenPentagramaScript : MonoBehaviour
{
    public Text tituloCancion;
    public Text subTitulo;
    public RawImage fondoImagen;
    public Image batonPlay;
    public GameObject audioTool;
    public GameObject pestanyaEfecto;
    public GameObject pestanyaPrefab;

    //sprites
    public Sprite btnPause;
    public Sprite btnPlay;

    public AudioSource audio;

    /// <summary>
    /// Tabs created by loadData, one per track; desselec greys every one of them before a song
    /// loads.
    /// </summary>
    private List<PestanyaImagenPentagramaScript> pestanyas;
	/// <summary>
	/// Keys are playback times in seconds held as strings, since Update parses them with
	/// float.Parse. Values are full local paths to image files.
	/// </summary>
	Dictionary<string,string> imagenes;
    /// <summary>
    /// Duration in seconds of the open and close scale animations; closeActivity waits this plus
    /// 0.2 s before destroying the panel.
    /// </summary>
    private float tiempoMov = 0.5f;
    public Slider slider;
    private string preKeu = "0";

    /// <summary>
    /// False while the slider is held, so Update does not overwrite the value the user is dragging.
    /// </summary>
    private bool showProgress = true;

    // Use this for initialization
    void Start()
    {
        audioTool.SetActive(false);
        // The panel starts collapsed, and loadData scales it to full size once the data is in
        // place.
        pestanyaEfecto.transform.localScale = new Vector3(0,0,0);
    }

    public IEnumerator loadData(IDictionary gameData)
    {
        pestanyas = new List<PestanyaImagenPentagramaScript>();
        tituloCancion.text=(string)gameData["titulo"];
        subTitulo.text=(string) gameData["subTitulo"];

        imagenes = new Dictionary<string,string>();
        foreach (string key in ((IDictionary)gameData["fondos"]).Keys)
		{
			string urlImg = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + (string)((IDictionary)gameData["fondos"])[key];
			imagenes.Add(key, urlImg);
        }

        if(imagenes.Count > 0)
        {
            // Extra final entry gives the last real key an upper bound in Update's pairwise
            // interval check. When it enumerates last, that loop never loads it, because it only
            // loads the lower key of each pair.
            imagenes.Add("999999", "urlfondos");
        }
        // A missing key "0" yields an empty path, which File.Exists rejects, leaving the
        // background untouched.
        string current = imagenes.ContainsKey("0") ? imagenes["0"] : "";
        if(System.IO.File.Exists(current))
        {
            Texture2D tex = null;
			byte[] fileData;
            fileData = System.IO.File.ReadAllBytes(imagenes["0"]);
			tex = new Texture2D(2,2);
			tex.LoadImage(fileData);
			fondoImagen.texture=tex;
            // The texture name records the key on display, so Update can skip reloading an image
            // that is already shown.
            fondoImagen.texture.name = "0";
            Vector2 newSize = new Vector2(1972, 900);

            Vector2 size;
            // Fits the image inside 1972x900 keeping its aspect ratio by taking the smaller scale
            // factor. For example, a 1000x1000 image gives factors 1.972 and 0.9, so 0.9 is used
            // and the size becomes 900x900.
            if(newSize.x/tex.width < newSize.y/tex.height) {
                size = new Vector2(newSize.x/tex.width, newSize.x/tex.width);
            }else{
                size = new Vector2(newSize.y/tex.height, newSize.y/tex.height);
            }

            fondoImagen.GetComponent<RectTransform>().sizeDelta = new Vector2(tex.width*size.x, tex.height*size.y);
        }

        foreach (string key in ((IDictionary)gameData["pistas"]).Keys)
		{
			string urlVideo = "file://"+ Application.persistentDataPath+ "/" + GameState.Instance.ActiveUserAge+"_"+ GameState.Instance.ActiveUserLanguaje + "/" + (string)((IDictionary)gameData["pistas"])[key];
            urlVideo = urlVideo.Replace(" ", "%20");
            PestanyaImagenPentagramaScript pestanya=null;
            GameObject go = Instantiate(pestanyaPrefab.gameObject);
            pestanya = go.GetComponent<PestanyaImagenPentagramaScript>();
            // Passing false keeps the prefab's local layout values instead of preserving world
            // position.
            go.transform.SetParent(pestanyaPrefab.transform.parent,false);
            go.SetActive(true);
            pestanya.tituloPestanya.text=key;
            pestanya.urlVideo=urlVideo;
            pestanyas.Add(pestanya);
        }

        // With one track its tab is hidden and the song loads directly. With more, the first tab
        // loads its own song so that it is also shown as selected.
        if(pestanyas.Count < 2)
        {
            pestanyas[0].gameObject.SetActive(false);
            StartCoroutine(loadSong(pestanyas[0].urlVideo));
        }else{
            pestanyas[0].loadThisSong();
        }

		iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov));
        yield return 0;
    }

    public void desselec(){		
		foreach (PestanyaImagenPentagramaScript p in pestanyas) {
			p.desselect ();
		}
	}

    public IEnumerator loadSong(string url)
    {
        // These calls run synchronously when the coroutine starts, before its first yield, so a
        // highlight the caller sets after StartCoroutine is not undone by desselec.
        revButton();
        desselec();
        // The controls stay hidden until the new clip is assigned, and they remain hidden if the
        // download fails.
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

        audio.clip = www.GetAudioClip();
        www.Dispose();
        
        audioTool.SetActive(true);
    }

    public void tooglePlay()
    {
        
        // Toggles playback, and the button sprite switches to show the action that the next press
        // will take.
        if (audio.isPlaying)
        {
            audio.Pause();
            batonPlay.sprite = btnPlay;
        }
        else
        {
            audio.Play();
            batonPlay.sprite = btnPause;
        }
    }

    /// <summary>
    /// Returns to the start: the button shows play, the slider and time go to zero, and the key "0"
    /// image is shown again.
    /// </summary>
    public void revButton()
    {
        batonPlay.sprite = btnPlay;
        slider.value = 0;

        if (audio != null)
        {
            audio.Stop();
            loadNewImage("0");
        }
        audio.time = 0;
    }

    public void closeActivityLineat()
    {
        if (audio != null)
        {
            if (audio.isPlaying)
            {
                audio.Stop();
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

    public void onDown()
    {
        showProgress=false;
    }

    public void onUp()
    {
        // The slider holds a 0 to 1 fraction; for example, 0.25 on a 120 s clip seeks to 30 s.
        audio.time=Mathf.Clamp(slider.value,0f,1f)*audio.clip.length;
        showProgress=true;
    }

    void Update()
    {
        if(audio != null)
        {
            if(audio.isPlaying)
            {
                if(showProgress){
                    // This equals time divided by length; for example, 30 s into a 120 s clip
                    // gives 0.25.
                    slider.value = (audio.time*100/audio.clip.length)/100f;
                }

                // Walks consecutive key pairs in the dictionary's enumeration order. The image for
                // key i is shown when its time and the next key's time bracket the playback
                // position. Keys.ToList() builds a new list on every access.
                for (int i = 0; i < imagenes.Keys.Count - 1; i++)
                {
                    float next = float.Parse( imagenes.Keys.ToList()[i+1] );
                    if(float.Parse( imagenes.Keys.ToList()[i] ) <= audio.time && audio.time <= next)
                    {
                        Debug.Log("Carga la imagen "+imagenes.Keys.ToList()[i]+", time: "+audio.time);
                        // The image is reloaded from disk only when a different key is due.
                        if(!fondoImagen.texture.name.Equals(imagenes.Keys.ToList()[i]))
                        {
                            loadNewImage(imagenes.Keys.ToList()[i]);
                        }
                    }
                }
            }
        }
    }

    void loadNewImage(string key)
    {
        Texture2D tex = null;
        string current = imagenes.ContainsKey(key) ? imagenes[key] : "";
        if(System.IO.File.Exists(current))
        {
            byte[] fileData;
            fileData = System.IO.File.ReadAllBytes(imagenes[key]);
            tex = new Texture2D(2,2);
            tex.LoadImage(fileData);
            // Destroys the previous texture before replacing it, so each image change does not
            // keep the old one in memory.
            Destroy(fondoImagen.texture);
            fondoImagen.texture=tex;
            fondoImagen.texture.name = key;

            // The fitting box here is 1936x856, smaller than the 1972x900 used in loadData. As a
            // result, the key "0" image can end up a different size after a reload than on first
            // load.
            Vector2 newSize = new Vector2(1936, 856);

            Vector2 size;
            if(newSize.x/tex.width < newSize.y/tex.height) {
                size = new Vector2(newSize.x/tex.width, newSize.x/tex.width);
            }else{
                size = new Vector2(newSize.y/tex.height, newSize.y/tex.height);
            }

            fondoImagen.GetComponent<RectTransform>().sizeDelta = new Vector2(tex.width*size.x, tex.height*size.y);
        }
    }
}
