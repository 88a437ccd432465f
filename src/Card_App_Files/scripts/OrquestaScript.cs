/*
 * Runs an orchestra-style player screen. loadData reads a game-data dictionary to set the titles,
 * fits a background image into a fixed box, collects time-keyed background images, and clones one
 * PestanyaOrquestaScript tab per audio track from pestanyaPrefab. Playback acts only on selected
 * tabs: they are played, paused and rewound together from the shared timeLine, which playing tabs
 * write back each frame. Update shows the audio tool while any tab is selected and swaps the
 * background when a selected track's time enters a new key interval. Start zeroes the effect
 * panel, loadData scales it up, and closeActivityLineat scales it down and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UI_Viewer;
using UnityEngine.UI;
using System.IO;

public class OrquestaScript : MonoBehaviour
{
  
    public Text tituloCancion;
    public Text subTitulo;
    public Text totes;
    public RawImage fondoImagen;
    /// <summary>
    /// Maps a time key to the full path of a background image; Update parses each key as a float
    /// and compares it with a track's time in seconds.
    /// </summary>
    private Dictionary<string, string> imagenes;

    public Image batonPlay;
    public GameObject audioTool;
    public GameObject pestanyaEfecto;
    public GameObject pestanyaPrefab;
    public Sprite btnPause;
    public Sprite btnPlay;
    /// <summary>
    /// Shared playback position in seconds, written by each playing tab's Update and used by
    /// tooglePlay and the tabs' loadThisSong to start tracks at the same point.
    /// </summary>
    public float timeLine = 0;
    private List<PestanyaOrquestaScript> pestanyas;

    public bool playing = false;

    public Slider slider;

    void Start()
    {
        audioTool.SetActive(false);
        // At zero scale the effect panel starts hidden, so the iTween scale-up at the end of
        // loadData grows it from nothing.
        pestanyaEfecto.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Length in seconds of both the open and the close scale animations.
    /// </summary>
    float tiempoMov = 0.5f;

    public IEnumerator loadData(IDictionary gameData)
    {
        pestanyas = new List<PestanyaOrquestaScript>();

        this.tituloCancion.text = (string)gameData["titulo"];
        this.subTitulo.text = (string)gameData["subTitulo"];
        this.totes.text = (string)gameData["totes"];

        // Content files live in a per-user folder under persistentDataPath, named from the active
        // user's age and language.
        string urlFondo = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + (string)gameData["fondo"];

        Texture2D pngTexture = null;

        if (System.IO.File.Exists(@urlFondo))
        {
            var bytes = System.IO.File.ReadAllBytes(@urlFondo);
            pngTexture = new Texture2D(2, 2);
            pngTexture.LoadImage(bytes);
            this.fondoImagen.texture = pngTexture;
            
            Vector2 widhtHeight = new Vector2(1920, 880);
            Vector2 drawedImageSize;

            // Fits the image inside a 1920x880 box, keeping its aspect ratio, by taking the
            // smaller of the two scale factors. Example: a 1000x500 image gives 1.92 across and
            // 1.76 down, so 1.76 is used and the rect becomes 1760x880.
            if (widhtHeight.x / pngTexture.width < widhtHeight.y / pngTexture.height)
            {
                drawedImageSize = new Vector2(widhtHeight.x / pngTexture.width, widhtHeight.x / pngTexture.width);
            }
            else
            {
                drawedImageSize = new Vector2(widhtHeight.y / pngTexture.height, widhtHeight.y / pngTexture.height);
            }
            
            fondoImagen.GetComponent<RectTransform>().sizeDelta = new Vector2(pngTexture.width * drawedImageSize.x, pngTexture.height * drawedImageSize.y);
        }

        this.imagenes = new Dictionary<string, string>();

        if (gameData.Contains("fondos"))
        {
            foreach (string item in ((IDictionary)gameData["fondos"]).Keys)
            {
                string url = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["fondos"])[item];
                
                this.imagenes.Add(item, url);
            }

            // The extra final key gives the last real time key an upper bound, because Update only
            // tests intervals between consecutive keys; it is added only when at least one image
            // was listed.
            if(this.imagenes.Count > 0)
            {
                //Añadimos la imagen del fondo
                this.imagenes.Add("999999", "urlfondos");
            }
            
            // The image under key "0" replaces the main background at load. Naming the texture
            // after its key lets Update tell which image is already showing. This pass fits the
            // image into a 1936x856 box, not 1920x880.
            if (imagenes.ContainsKey("0") && System.IO.File.Exists(@imagenes["0"]))
            {
                Texture2D pngTextureActual = null;

                var bytes = System.IO.File.ReadAllBytes(@imagenes["0"]);
                pngTextureActual = new Texture2D(2, 2);
                pngTextureActual.LoadImage(bytes);
                this.fondoImagen.texture = pngTextureActual;
                this.fondoImagen.texture.name = "0";
                
                Vector2 widhtHeight = new Vector2(1936, 856);
                Vector2 drawedImageSize;

                if (widhtHeight.x / pngTextureActual.width < widhtHeight.y / pngTextureActual.height)
                {
                    drawedImageSize = new Vector2(widhtHeight.x / pngTextureActual.width, widhtHeight.x / pngTextureActual.width);
                }
                else
                {
                    drawedImageSize = new Vector2(widhtHeight.y / pngTextureActual.height, widhtHeight.y / pngTextureActual.height);
                }
                
                fondoImagen.GetComponent<RectTransform>().sizeDelta = new Vector2(pngTextureActual.width * drawedImageSize.x, pngTextureActual.height * drawedImageSize.y);
            }
            
        }
    
        foreach(string key in ((IDictionary)gameData["pistas"]).Keys)
        { 
            string song = ("file://" + Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["pistas"])[key]).Replace(" ", "%20");
            
            // Appending an empty string turns a null name into an empty string.
            string nombre = ((IDictionary)gameData["nombres"])[key] + "";

            PestanyaOrquestaScript pestanya = null;
            pestanya = GameObject.Instantiate(pestanyaPrefab.gameObject).GetComponent<PestanyaOrquestaScript>();

            // Attach the new panel to the scrollListView
            pestanya.transform.SetParent(pestanyaPrefab.transform.parent, false);
            pestanya.gameObject.SetActive(true);

            pestanya.tituloPestanya.text = key;
            pestanya.urlVideo = song;
            
            // Image and audio loading run in their own coroutine per tab, so loadData does not
            // wait for the clips to arrive.
            StartCoroutine(pestanya.updateImage(key, nombre));


            pestanyas.Add(pestanya);
        }

        iTween.ScaleTo(pestanyaEfecto,  iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov)); 
        yield return 0;
    }

    public void desselec()
    {
        foreach (PestanyaOrquestaScript item in pestanyas)
        {
            item.desselect();
        }
    }
    
    /// <summary>
    /// Starting seeks every selected track to timeLine before Play, so they stay in step. Pausing
    /// leaves timeLine at the last value the tabs reported, so the next start resumes there.
    /// Unselected tracks are not touched in either direction.
    /// </summary>
    public void tooglePlay()
    {
        if (playing)
        {
            Debug.Log("Vamos a parar reproduciendo");
            foreach (PestanyaOrquestaScript item in pestanyas)
            {
                if (item.selected)
                {
                    item.audioSrc.Pause();
                }
            }
            batonPlay.sprite = btnPlay;
        }
        else
        {
            Debug.Log("Estamos reproduciendo");
            foreach (PestanyaOrquestaScript item in pestanyas)
            {
                if (item.selected)
                {
                    item.audioSrc.time = timeLine;
                    item.audioSrc.Play();
                }
            }
            batonPlay.sprite = btnPause;
        }
        playing = !playing;
    }

    /// <summary>
    /// Returns to the start: playing is cleared, timeLine and the slider go to 0, and only selected
    /// tracks are stopped.
    /// </summary>
    public void revButton()
    {
        playing = false;
        batonPlay.sprite = btnPlay;
        timeLine = 0;
        foreach (PestanyaOrquestaScript item in pestanyas)
        {
            if (item.selected)
            {
                item.audioSrc.Stop();
            }
        }
        slider.value = 0;
    }

    /// <summary>
    /// Selected tracks are stopped first, so no audio keeps playing while the panel shrinks.
    /// </summary>
    public void closeActivityLineat()
    {
        foreach (PestanyaOrquestaScript item in pestanyas)
        {
            if (item.selected)
            {
                item.audioSrc.Stop();
            }
        }
        StartCoroutine(closeActivity());
    }

    private IEnumerator closeActivity()
    {
        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 0f, "y", 0f, "time", tiempoMov));
        yield return new WaitForSeconds(tiempoMov + 0.2f);
        GameObject.Destroy(this.gameObject);
    }

    private string preKeu = "0";

    /// <summary>
    /// Each frame, every selected tab's track time is matched against consecutive pairs of image
    /// keys. With keys 0, 30 and the added final key, a time of 45 falls between 30 and the final
    /// key, so image 30 is loaded. The texture-name check avoids reloading the image already shown.
    /// </summary>
    private void Update()
    {
        bool canSeeAudioTool = false;
        foreach (PestanyaOrquestaScript item in pestanyas)
        {
            if (item.selected)
            {
                this.audioTool.SetActive(true);
                canSeeAudioTool = true;
                // Stopping at Count-1 keeps i+1 in range. Keys are taken in the dictionary's
                // enumeration order and parsed as floats, so they must be numeric strings.
                for (int i = 0; i < this.imagenes.Keys.Count-1; i++)
                {
                    float next = float.Parse(this.imagenes.Keys.ToList()[i + 1]);
                    if (float.Parse(this.imagenes.Keys.ToList()[i]) <= item.audioSrc.time && item.audioSrc.time <= next)
                    {
                        Debug.Log("Carga la imagen " + this.imagenes.Keys.ToList()[i] + ", time: " + item.audioSrc.time);
                        if (!this.fondoImagen.texture.name.Equals(this.imagenes.Keys.ToList()[i]))
                        {
                            loadNewImage(this.imagenes.Keys.ToList()[i]);
                        }
                    }
                }
            }
        }
        if (!canSeeAudioTool)
        {
            this.audioTool.SetActive(false);
        }
    }

    /// <summary>
    /// Forcing selected to false first makes the toggle in loadThisSong end with each tab selected
    /// and highlighted; a track tab also starts at timeLine if playback is running.
    /// </summary>
    public void selectAll()
    {
        foreach (PestanyaOrquestaScript item in pestanyas)
        {
            item.selected = false;
            item.loadThisSong();

        }
    }

    /// <summary>
    /// The mirror of selectAll: forcing selected to true makes the toggle leave each track tab
    /// unselected and gray. Every source is then stopped, and the transport resets to the start
    /// with the audio tool hidden.
    /// </summary>
    public void desSelectAll()
    {
        foreach (PestanyaOrquestaScript item in pestanyas)
        {
            item.selected = true;
            item.loadThisSong();
            item.audioSrc.Stop();
        }
        playing = false;
        timeLine = 0;
        batonPlay.sprite = btnPlay;
        this.audioTool.SetActive(false);
        slider.value = 0;
    }

    /// <summary>
    /// Acts on the pestanyaPrefab template's own component, not on the cloned tabs in pestanyas. It
    /// applies the same gray as desselect and clears that component's selected flag.
    /// </summary>
    public void deseleccItem()
    {
        Debug.Log("deseleccItem");
        this.pestanyaPrefab.gameObject.GetComponent<PestanyaOrquestaScript>().pestanyaImg.color = new Color(0.46666666666f, 0.46666666666f, 0.46666666666f, 1);
        this.pestanyaPrefab.gameObject.GetComponent<PestanyaOrquestaScript>().selected = false;
    }

    /// <summary>
    /// Destroys the previous texture before assigning the new one, so replaced backgrounds are not
    /// kept in memory. The new image is fitted into a 1936x856 box as in loadData, and named with
    /// its key for Update's check. If the file is missing, the current image stays.
    /// </summary>
    private void loadNewImage(string key)
    {
        if (System.IO.File.Exists(@imagenes[key]))
        {
            Texture2D pngTextureActual = null;

            var bytes = System.IO.File.ReadAllBytes(@imagenes[key]);
            pngTextureActual = new Texture2D(2, 2);
            pngTextureActual.LoadImage(bytes);
            Destroy(this.fondoImagen.texture);
            this.fondoImagen.texture = pngTextureActual;
            this.fondoImagen.texture.name = key;
            Vector2 widhtHeight = new Vector2(1936, 856);
            Vector2 drawedImageSize;

            if (widhtHeight.x / pngTextureActual.width < widhtHeight.y / pngTextureActual.height)
            {
                drawedImageSize = new Vector2(widhtHeight.x / pngTextureActual.width, widhtHeight.x / pngTextureActual.width);
            }
            else
            {
                drawedImageSize = new Vector2(widhtHeight.y / pngTextureActual.height, widhtHeight.y / pngTextureActual.height);
            }

            fondoImagen.GetComponent<RectTransform>().sizeDelta = new Vector2(pngTextureActual.width * drawedImageSize.x, pngTextureActual.height * drawedImageSize.y);
        }
    }
}
