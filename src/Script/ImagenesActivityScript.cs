/*
 * Shows a gallery of still images with previous and next buttons and an "n de total" counter.
 * loadData maps each "fondos" key to a local path and shows key "0". It shows the Next button and
 * the counter only when there are two or more images. goNext and goPrev shift index and look
 * images up by index.ToString(), so the keys must be consecutive integers starting at "0".
 * closeActivityLineat shrinks the panel and then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

using System;

public class ImagenesActivityScript : MonoBehaviour
{
	public Text tituloCancion;
    public Text subTitulo;
	public Text indicador;
    public RawImage fondoImagen;
    public GameObject pestanyaEfecto;
	public GameObject botonePre;
	public GameObject botonNext;
    float tiempoMov=0.5f;

	/// <summary>
	/// Position of the image on display; its dictionary key is index.ToString().
	/// </summary>
	int index = 0;
	//Json data
    Dictionary<string,string> imagenes;

    // Use this for initialization
    void Start()
    {
        pestanyaEfecto.transform.localScale = new Vector3(0,0,0);
    }

    public IEnumerator loadData(IDictionary gameData)
    {
        tituloCancion.text=(string)gameData["titulo"];
        subTitulo.text=(string) gameData["subTitulo"];

        //Carga imagenes
        imagenes = new Dictionary<string,string>();
        foreach (string key in ((IDictionary)gameData["fondos"]).Keys)
		{
			string urlImg = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge+"_"+ GameState.Instance.ActiveUserLanguaje + "/" + (string)((IDictionary)gameData["fondos"])[key];
            imagenes.Add(key, urlImg);
        }

        // With one image neither button nor counter appears. Otherwise Prev starts hidden because
        // the first image is shown.
        if( ((IDictionary)gameData["fondos"]).Keys.Count < 2)
        {
            botonePre.SetActive(false);
            botonNext.SetActive(false);
            indicador.text = "";
        }else{
            botonePre.SetActive(false);
            botonNext.SetActive(true);

            // For example, 4 images shows "1 de 4".
            indicador.text = ""+1 +" de "+imagenes.Keys.Count;
        }
        loadImage(imagenes["0"]);
        index = 0;

        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov));
        yield return 0;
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
        
            fondoImagen.texture=tex;

            // Fits inside 1972x1116 keeping the aspect ratio. For example, 800x600 gives factors
            // 2.465 and 1.86, so 1.86 is used, giving 1488x1116.
            Vector2 newSize = new Vector2(1972, 1116);

            Vector2 size;
            if(newSize.x/tex.width < newSize.y/tex.height) {
                size = new Vector2(newSize.x/tex.width, newSize.x/tex.width);
            }else{
                size = new Vector2(newSize.y/tex.height, newSize.y/tex.height);
            }

            fondoImagen.GetComponent<RectTransform>().sizeDelta = new Vector2(tex.width*size.x, tex.height*size.y);
        }

        // The counter is rewritten only when there is more than one image, so a single-image
        // gallery keeps it blank.
        if( imagenes.Keys.Count > 1 )
        {
		    indicador.text = ""+(index+1) +" de "+imagenes.Keys.Count;
        }
    }

	public void goNext()
	{
		index ++;
		botonePre.SetActive(true);
		// index is incremented before loading, because loadImage reads it for the counter.
		loadImage(imagenes[index.ToString()]);

		// For example, with 3 images, reaching index 2 hides Next, since 2 >= 3-1.
		if(index >= imagenes.Keys.Count-1){
			botonNext.SetActive(false);
		}
	}

	public void goPrev()
	{
		index --;
		botonNext.SetActive(true);
		loadImage(imagenes[index.ToString()]);
		// Prev is hidden again once the first image is reached.
		if(index <= 0){
			botonePre.SetActive(false);
		}
	}

	public void closeActivityLineat()
    {
    	StartCoroutine(closeActivity());
    }

    IEnumerator closeActivity()
    {
        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 0f, "y", 0f, "time", tiempoMov));
        yield return new WaitForSeconds(tiempoMov+0.2f);
        Destroy(gameObject);
    }
}
