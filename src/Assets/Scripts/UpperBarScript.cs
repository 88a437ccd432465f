/*
 * Runs the top navigation bar. It colors the unit tabs by language, hides the flute tab for ages 2
 * and under, highlights the tab for GameState.ActiveUserUnit whenever it changes, and routes taps
 * to the main view, the index or other scenes. minis and textos are indexed by unit number, with
 * 12 used for the index tab and 13 for the activities tab. Start reopens the interactive
 * activities scene when FromPopUp is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class UpperBarScript : MonoBehaviour {

    public Image colorSuperior;
    public Image colorInferior;
    public GameObject metronomoScreen;
    public GameObject initElement;
    public GameObject flautaPestanya;
    public RawImage indexBtn;
    public RawImage actividadesBtn;
    public RawImage falutaBtn;
    public List<Text> textos;
    public List<Image> minis;
    /// <summary>
    /// Last unit handled by Update; -1 means the index or activities tab is selected.
    /// </summary>
    int activeunit;
    public PanelFade fadeController;
    public MainViewScript parent;
    public bool isDemo;
    bool metronomeActive;
	void Start () {

   
        if (GameState.Instance.ActiveUserLanguaje.Contains("ES_ES"))
        {
            colorInferior.color = new Color(0f, 122f / 255f, 47f / 255f, 1f);
            colorSuperior.color = new Color(0f, 122f / 255f, 47f / 255f, 1f);
            // Recolors minis 1 to 13 only; index 0 keeps its editor color until desselect runs.
            for (int i = 1; i < 14; i++)
            {
                minis[i].color = new Color(0f, 73f / 255f, 28f / 255f, 1f);
            }
            flautaPestanya.GetComponent<Image>().color = new Color(0f, 73f / 255f, 28f / 255f, 1f);
        }

        if ((GameState.Instance.ActiveUserAge>2)) { flautaPestanya.SetActive(true); }
        else { flautaPestanya.SetActive(false); }
		
        if (GameState.Instance.FromPopUp) {
			goInteractivas();
		}
	}


	public void IsDemoVersion () {
        isDemo = true;
		// Dims and disables minis 2 to 11 and the flute tab; desselect calls this again because it
		// resets those colors.
		for (int i = 2; i<12; i++)
        {
            minis[i].color = new Color(1f,1f,1f,0.5f);
            minis[i].gameObject.GetComponent<Button>().enabled=false;

        }
		flautaPestanya.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
        flautaPestanya.gameObject.GetComponent<Button>().enabled = false;

        for (int i = 2; i < 12; i++)
        {
            textos[i].color = new Color(1f, 1f, 1f, 0.5f);

        }
    }


	public void goMetronomo () {
        // A time of 0 makes iTween apply the full scale at once, which shows the metronome screen.
        iTween.ScaleTo(metronomoScreen, iTween.Hash("x", 1f, "y", 1f, "time", 0f));


    }

	void Update () {
        // Compares against the cached value so the tab colors are rebuilt only on a change; a
        // value of -1 is cached but highlights nothing.
        if (activeunit != GameState.Instance.ActiveUserUnit)
        {
            activeunit = GameState.Instance.ActiveUserUnit;
            if (activeunit == -1)
                return;
            desselect();
            minis[activeunit].color = new Color(1f, 1f, 1f, 1f);
            textos[activeunit].color = new Color(0f, 0f, 0f, 1f);

        }
        
    }
    public void desselect () {
        
        foreach (Text tex in textos)
        {
            tex.color = new Color(1f, 1f, 1f, 0.8f);

        }

        foreach (Image img in minis)
        {
            if (GameState.Instance.ActiveUserLanguaje.Contains("ES_ES"))
            {
                img.color = new Color(0f, 73f / 255f, 28f / 255f, 1f);
            }
            else
            {
                img.color = new Color(107f / 255f, 1f / 255f, 75f / 255f, 1f);
            }
            
        }
        indexBtn.color = new Color(1f, 1f, 1f, 1f);
        actividadesBtn.color = new Color(1f, 1f, 1f, 1f);
        falutaBtn.color = new Color(1f, 1f, 1f, 1f);
		if (isDemo) {
			IsDemoVersion ();
		}
    }


    public void touched (GameObject tocado)
    {
        // The tab label decides the unit: "P" is 0, "AC" is 11, and any other label is parsed as a
        // number after spaces are removed, e.g. " 5" gives 5; a non-numeric label throws.
        if (tocado.GetComponentInChildren<Text>().text.Equals("P"))
        {
            GameState.Instance.ActiveUserUnit = 0;
        
        }
        else if (tocado.GetComponentInChildren<Text>().text.Equals("AC"))
        {
            GameState.Instance.ActiveUserUnit = 11;

        }
        else {
            GameState.Instance.ActiveUserUnit = int.Parse(tocado.GetComponentInChildren<Text>().text.Replace(" ", ""));

        }
        // The unit's page from IndexesScript is stored in GameState before the main view jumps to
        // it.
        IndexesScript index = new IndexesScript();
        GameState.Instance.CurrentPageBookSelected = index.getPageForUnit(GameState.Instance.ActiveUserUnit);
       
        parent.goToPage(GameState.Instance.CurrentPageBookSelected);
        
    }

    public void touchedIndex(GameObject tocado)
    {
       
        Debug.Log("Tocado index ");
        desselect();
        // Both the shared unit and the cached unit are set to -1, so Update sees no change and
        // keeps this tab's highlight.
        GameState.Instance.ActiveUserUnit = -1;
		activeunit = -1;
        minis[12].color = new Color(1f, 1f, 1f, 1f);
        if (GameState.Instance.ActiveUserLanguaje.Contains("ES_ES"))
        {
            indexBtn.color = new Color(0f, 73f / 255f, 28f / 255f, 1f);
        }
        else {
            indexBtn.color = new Color(107f / 255f, 1f / 255f, 75f / 255f, 1f);
        }

        parent.goToIndex();




    }


    public void touchedInteractivos(GameObject tocado)
    {

        Debug.Log("touchedInteractivos ");
        desselect();
        GameState.Instance.ActiveUserUnit = -1;
		activeunit = -1;
        minis[13].color = new Color(1f, 1f, 1f, 1f);
        if (GameState.Instance.ActiveUserLanguaje.Contains("ES_ES"))
        {
            actividadesBtn.color = new Color(0f, 73f / 255f, 28f / 255f, 1f);
        }
        else {
            actividadesBtn.color = new Color(107f / 255f, 1f / 255f, 75f / 255f, 1f);
        }

    }

    public void goBack()
    {
        StartCoroutine(fadeController.goToScene("AgeSelectorScene"));


    }

    public void goPentagrama()
    {
        SceneManager.LoadScene("PentagramaScene", LoadSceneMode.Single);
    }

    public void goInteractivas()
    {
        // The additive load keeps this scene underneath, and CancionesControllerScript.goBack
        // unloads the added scene.
        SceneManager.LoadScene("ActividadesInteractivasScene", LoadSceneMode.Additive);
    }









}
