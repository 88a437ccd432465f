/*
 * Lets the user pick a region and a language, stores the choice in GameState.ActiveUserLanguaje,
 * saves it through DBManager, and moves on to the age selector scene. Two of the region handlers
 * set ES_ES at once. The Valencia handler instead opens a menu whose buttons set VAL, EN, or ES
 * plus the stored suffix. Start and Update adjust the button sprites and the title to the current
 * language; the value undefined means no language has been chosen yet.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;





public class LanguajeSelectorScript : MonoBehaviour {

    public GameObject atrasBtn;
    public GameObject imgGrande;
    public GameObject menu;
    public GameObject valencianoButon;
    public List<GameObject> listaProvincias;
    public List<Image> listaBotones;
    public Text titulo;
    public Text tituloCartela;

    public Sprite spriteSelec;
    public Sprite spriteUnsel;
    public Sprite btnVal;
    public Sprite btnEsp;
    public Sprite btnEng;

    public Image valenciano;
    public Image espanyol;
    public Image english;


    /// <summary>
    /// castBtn appends this suffix. It becomes _VAL once the Valencia region is touched and stays
    /// so for the life of this component, so castBtn gives ES_VAL after that touch and plain ES
    /// before it.
    /// </summary>
    private string postPos = "";





	private void Start ()
    {
        tituloCartela.text = "Tutti crescendo";
        // The checks are independent. A code such as ES_VAL contains ES and swaps only the Spanish
        // button, while VAL starts with VAL and swaps only that button.
        if (GameState.Instance.ActiveUserLanguaje.Contains("ES"))
        {
            espanyol.sprite = btnEsp;
        }
		if (GameState.Instance.ActiveUserLanguaje.StartsWith("VAL")) {
			valenciano.sprite = btnVal;
		}
		if (GameState.Instance.ActiveUserLanguaje.Contains("EN")) {
			english.sprite = btnEng;
		}

    }


    void Update () {


        // Runs every frame. While the language is undefined, the back button stays hidden and the
        // title is fixed text instead of the localized one.
        if (GameState.Instance.ActiveUserLanguaje.Equals("undefined"))
        {
            atrasBtn.SetActive(false);
            titulo.text = "Escoge versión";
        }
        else

        {
            atrasBtn.SetActive(true);
            titulo.text = Utilities.getLocalizedMessage("Titulo_Escoje_Idioma");
        }
    }



    public void tocadaProvincia(GameObject tocado)
    {
        Debug.Log("tocadaProvincia");
        foreach (GameObject selec in listaProvincias)
        {
            selec.GetComponent<Image>().enabled = true;
        }

        tocado.GetComponent<Image>().enabled = false;
        imgGrande.transform.position = tocado.transform.position;
        imgGrande.SetActive(true);
        valencianoButon.SetActive(false);
        // The menu is shown and then hidden again in the same call, so it ends up hidden before
        // the scene change.
        menu.SetActive(true);
        tituloCartela.text = "Tutti crescendo";
        menu.SetActive(false);



        GameState.Instance.ActiveUserLanguaje = "ES_ES";
        goBack();
   
    }
    public void tocadaProvinciaAndalucia(GameObject tocado)
    {
        Debug.Log("tocadaProvincia");
        foreach (GameObject selec in listaProvincias)
        {
            selec.GetComponent<Image>().enabled = true;
        }

        tocado.GetComponent<Image>().enabled = false;
        imgGrande.transform.position = tocado.transform.position;
        imgGrande.SetActive(true);
        valencianoButon.SetActive(false);
        menu.SetActive(true);
        tituloCartela.text = "Tutti crescendo";
        menu.SetActive(false);
        
        GameState.Instance.ActiveUserLanguaje = "ES_ES";
        goBack();
    }
    public void tocadaValenciaProvincia(GameObject tocado)
    {
        Debug.Log("tocadaValenciaProvincia");
        postPos = "_VAL";
        foreach (GameObject selec in listaProvincias)
        {
            selec.GetComponent<Image>().enabled = true;
        }
        tocado.GetComponent<Image>().enabled = false;
        imgGrande.transform.position = tocado.transform.position;
        imgGrande.SetActive(true);
        // Unlike the other region handlers, this one leaves the menu open and changes no language;
        // the choice waits for one of the language buttons.
        valencianoButon.SetActive(true);
        menu.SetActive(true);
        tituloCartela.text = "Andantino";

    }
    public void valBtn(Image tocado)
    {
        GameState.Instance.ActiveUserLanguaje = "VAL";
        goBack();
    }

    public void castBtn(Image tocado)
    {
        GameState.Instance.ActiveUserLanguaje = "ES" + postPos;
        goBack();
    }
	public void englBtn(Image tocado)
	{
		GameState.Instance.ActiveUserLanguaje = "EN";
		goBack();
	}

	public void goBack(){
		DBManager dbManager = new DBManager ();
		dbManager.updateLanguaje ();

		SceneManager.LoadScene ("AgeSelectorScene");
	}


}
