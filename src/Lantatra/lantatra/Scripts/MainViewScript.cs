/*
 * Drives the two-page PDF reader. loadData opens the user's PDF and exercise JSON, chosen by age
 * and language, and then calls renderPage. renderPage draws the spread that starts at
 * GameState.CurrentPageBookSelected, places animated exercise buttons on both pages, and updates
 * the arrows, labels and unit help. nextPage, previusPage and goToPage (used by the bottom
 * paginator) change the shared current page and redraw. goToIndex swaps the page view for the
 * index view, which renderPage hides again.
 */
using System.Collections;
using System.Collections.Generic;
using Paroxe.PdfRenderer;
using UnityEngine;
using UnityEngine.UI;
using Paroxe;
using System.IO;
using System;
using MiniJSON;

public class MainViewScript : MonoBehaviour
{

    public UpperBarScript barraSuperior;
    public Text p1;
    public Text p2;

    public PDFDocument pdfDocument;
    public RawImage page1;
    public RawImage page2;
    public GameObject paginas, index, viewPort, pageContainer, nextGo, prevGo;
    public GameObject prefabBtn;

    /// <summary>
    /// Textures for the left and right pages. They are kept so the next render can destroy them
    /// before creating new ones.
    /// </summary>
    Texture2D tex, tex2;

    public IndexesScript help;
    public GameObject pasepaj;
    public PaginatorInferiorScript paginator;


    // Use this for initialization
    void Start()
    {
        StartCoroutine(loadData());
        actividades = new List<GameObject>();
        prevGo.SetActive(false);
    }

    Vector3 touchBegin;
    Vector3 touchEnd;
    bool HasMove;
    bool block;

    /// <summary>
    /// Exercise buttons placed on the current spread. renderPage destroys them all before placing
    /// new ones.
    /// </summary>
    List<GameObject> actividades;
    /// <summary>
    /// One dictionary per entry of the JSON "canciones" object. It must be filled before
    /// paitExercicesForPage runs.
    /// </summary>
    List<IDictionary> listaCanciones;

    /// <summary>
    /// Renders PDF page page+1 at 1088x1422 into a sprite whose pivot is the bottom-left corner. It
    /// writes to the same tex field that renderPage later destroys.
    /// </summary>
    public Sprite getSprite(int page)
    {
        page++;

        PDFRenderer renderer = new PDFRenderer();
        tex = renderer.RenderPageToTexture(pdfDocument.GetPage(page), 1088, 1422);
        tex.filterMode = FilterMode.Bilinear;
        tex.anisoLevel = 10;
        return Sprite.Create(tex, new Rect(0, 0, 1088, 1422), new Vector2(0f, 0f));
    }

    public void renderPage()
    {
        foreach (GameObject actividad in actividades)
        {
            DestroyImmediate(actividad);
        }
        pageContainer.transform.localPosition = new Vector3(0, 711f, 0);
        viewPort.GetComponent<ScrollRect>().horizontal = false;
        viewPort.GetComponent<ScrollRect>().vertical = false;
        viewPort.transform.localScale = new Vector3(1, 1, 1);
        // Arrow visibility: with 10 pages, page 0 shows only next, page 8 (8 >= 10-2) shows only
        // previous, and pages 2 to 6 show both.
        if (GameState.Instance.CurrentPageBookSelected <= 0)
        {
            nextGo.SetActive(true);
            prevGo.SetActive(false);
        }
        else if (GameState.Instance.CurrentPageBookSelected >= pdfDocument.GetPageCount() - 2)
        {
            nextGo.SetActive(false);
            prevGo.SetActive(true);
        }
        else
        {
            nextGo.SetActive(true);
            prevGo.SetActive(true);
        }

        Destroy(tex);
        Destroy(tex2);
        // Releases the destroyed page textures before new ones are rendered at 990x1306.
        Resources.UnloadUnusedAssets();

		PDFRenderer renderer = new PDFRenderer();
		tex = renderer.RenderPageToTexture(
				pdfDocument.GetPage(GameState.Instance.CurrentPageBookSelected),
			990,
			   1306
		);
		tex.filterMode = FilterMode.Bilinear;
		tex.anisoLevel = 7;
        page1.texture = tex;
        paitExercicesForPage(GameState.Instance.CurrentPageBookSelected, page1.gameObject);
		tex2 = null;
		// The right page is drawn only if it exists. On an odd final page it stays empty, with a
		// null texture.
		if (GameState.Instance.CurrentPageBookSelected + 1 < pdfDocument.GetPageCount())
		{
		tex2 = renderer.RenderPageToTexture(pdfDocument.GetPage(GameState.Instance.CurrentPageBookSelected + 1),
			990,
			   1306);
		tex2.filterMode = FilterMode.Bilinear;
		tex2.anisoLevel = 7;
		}
		page2.texture = tex2;

        paitExercicesForPage(GameState.Instance.CurrentPageBookSelected+1, page2.gameObject);
        help.getUnitForPage(GameState.Instance.CurrentPageBookSelected);
        if (index.activeSelf)
        {
            // Shrinks the index to zero scale rather than deactivating it, so goToIndex can later
            // restore it without repainting.
            index.transform.localScale = new Vector2(0f,0f);
        }
            paginas.SetActive(true);
        // Labels are index+2 and index+3, so spread 0 shows "2" and "3". paitExercicesForPage
        // matches exercises against the same offset.
        p1.text = (GameState.Instance.CurrentPageBookSelected + 2).ToString();
        p2.text = (GameState.Instance.CurrentPageBookSelected + 3).ToString();
    }

    public void openLantatra()
    {
        Application.OpenURL("https://www.publisher.example/");
    }
    public void goToPage(int page)
    {
        GameState.Instance.CurrentPageBookSelected = page;
        renderPage();
    }
    /// <summary>
    /// On first use, activates the index and paints it. Afterwards it restores the scale that
    /// renderPage zeroed and refreshes the highlight.
    /// </summary>
    public void goToIndex()
    {
        nextGo.SetActive(false);
        prevGo.SetActive(false);
        if (index.activeSelf)
        {
            index.transform.localScale = new Vector2(1, 1);
            index.GetComponent<IndexViewScript>().updateAgain();
        }
        else
        {
            index.SetActive(true);
            StartCoroutine(index.GetComponent<IndexViewScript>().paintIndex(pdfDocument));
        }
        paginas.SetActive(false);
    }
    public void nextPage()
    { 
        viewPort.transform.localScale = new Vector3(1, 1, 1);
        // Advances only while a full spread remains: with 10 pages, 6 becomes 8, and 8 stops here.
        if (GameState.Instance.CurrentPageBookSelected >= pdfDocument.GetPageCount() - 2)
        {
            Debug.Log("No hay más páginas");
            return;
        }


        GameState.Instance.CurrentPageBookSelected = GameState.Instance.CurrentPageBookSelected + 2;
        Debug.Log("Next");
    
        renderPage();

    }
    public void previusPage()
    {
        viewPort.transform.localScale = new Vector3(1, 1, 1);
        // Stops at index 0 or 1, so a move of 2 never gives a negative page.
        if (GameState.Instance.CurrentPageBookSelected <= 1)
        {
            return;
        }

        GameState.Instance.CurrentPageBookSelected = GameState.Instance.CurrentPageBookSelected - 2;
        Debug.Log("Prev");
        renderPage();

    }

    /// <summary>
    /// Places a button for each exercise whose "posicion"/"pagina" string equals page+2, the
    /// printed page number. The button is parented to the given page image and pops in with a
    /// staggered elastic scale.
    /// </summary>
    private void paitExercicesForPage(int page, GameObject pagaGo)
    {
        float delay = 0f;
        for (int i = 0; i < listaCanciones.Count; i++)
        {
            CancipnPaginasPlaceholderScript controlador = null;
                var cancion = listaCanciones[i];
                // The comparison is against a string, so the JSON value must be the page number
                // written as text.
                if (((IDictionary)cancion["posicion"])["pagina"].Equals((page + 2).ToString()))
                {
                controlador = Instantiate(prefabBtn).GetComponent<CancipnPaginasPlaceholderScript>();

                        controlador.transform.SetParent(prefabBtn.transform.parent, false);
                        controlador.update(cancion);
                        // After SetParent under the prefab's parent, this line reassigns the final
                        // parent to the page image. The local position is then relative to that
                        // page.
                        controlador.gameObject.transform.parent = pagaGo.transform;
                        
                        controlador.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
                        // "posicion" is "x,y" with offsets of 537 and 740 added: "100,50" gives a
                        // local position of (637, 790).
                        controlador.gameObject.transform.localPosition = new Vector3((int.Parse(((IDictionary)cancion["posicion"])["posicion"].ToString().Split(',')[0])) + 512 + 25, (int.Parse(((IDictionary)cancion["posicion"])["posicion"].ToString().Split(',')[1])) + 355 + 360 + 25, 0f);
                        controlador.gameObject.SetActive(true);
                        // Each button starts half a second after the previous one: the first at
                        // 0.5 seconds, the second at 1.0.
                        delay += 0.5f;
                        iTween.ScaleTo(controlador.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "delay", delay, "EaseType", "easeInOutElastic"));
                        // Type 7 entries also take their size from "tamanyo", written
                        // "width,height".
                        if (int.Parse((string)cancion["tipo"]) == 7)
                        {
                            controlador.GetComponent<RectTransform>().sizeDelta = new Vector2(float.Parse(((string)cancion["tamanyo"]).Split(',')[0]), float.Parse(((string)cancion["tamanyo"]).Split(',')[1]));
                        }

                        actividades.Add(controlador.gameObject);

            }
        }
    }
    IEnumerator loadData()
    {
        // Delays the rest by one frame, so Start has created actividades before renderPage uses
        // it.
        yield return 0;
        listaCanciones = new List<IDictionary>();
        pdfDocument = new PDFDocument(Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/lantatra.pdf", "<pdf-password>");

		// A PDF with fewer than 20 pages switches the upper bar to demo mode.
		if (pdfDocument.GetPageCount() < 20)
		{
			barraSuperior.IsDemoVersion();
		}

		paginator.paintPages(pdfDocument.GetPageCount());

		string filePath = Path.Combine(Application.persistentDataPath, GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + "ejercicios.json");
        if (File.Exists(filePath))
        {
            string dataAsJson = File.ReadAllText(filePath);
            IDictionary data = (IDictionary)MiniJSON.Json.Deserialize(dataAsJson);
            IDictionary canciones = (IDictionary)data["canciones"];
            // Each key's value is itself a dictionary. It must hold "posicion", "tipo" and, for
            // type 7, "tamanyo".
            foreach(string key in canciones.Keys)
            {
                listaCanciones.Add((IDictionary)canciones[key]);
            }
        }
        else
        {
            // If the file is missing, the list stays empty and pages render with no exercise
            // buttons.
            Debug.LogError("Cannot find file!");
        }
        renderPage();
    }

}
