/*
 * Shows one entry of a PDF index: a thumbnail of a two-page spread with its page numbers,
 * highlighted when it is the selected spread. updateWithPdfDocument fills the entry from a
 * document and a first page. goToPage records that page in GameState and asks the parent
 * MainViewScript to show it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class IndexPlaceholderScript : MonoBehaviour {

    public RawImage page1;
    public RawImage page2;
    public Text texto;
    public int pageInit;

    public MainViewScript parent;

	void Start () {
	
	}
	
	




    public IEnumerator updateWithPdfDocument(Paroxe.PdfRenderer.PDFDocument pdfDocument, int page)
    {
        yield return 0;


        pageInit = page;
        // The label shows the first page and the next one; for example, page 4 gives 4-5.
        this.texto.text = page + "-" + (page + 1);

        if (page == GameState.Instance.CurrentPageBookSelected)
        {
            // The highlight colour depends on whether the active language contains ES_ES.
            // Unselected entries get a fully transparent background and black text.
            if (GameState.Instance.ActiveUserLanguaje.Contains("ES_ES"))
            {
                this.GetComponent<RawImage>().color = new Color(0f, 122f / 255f, 47f / 255f, 1f);
            }
            else
            {
                this.GetComponent<RawImage>().color = new Color(171f / 255f, 48f / 255f, 114f / 255f, 1f);
            }
            texto.color = new Color(1f, 1f, 1f, 1f);



        }
        else
        {
            this.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, 0f);
            texto.color = new Color(0f, 0f, 0f, 1f);
        }

        Paroxe.PdfRenderer.PDFRenderer pdfRenderer = new Paroxe.PdfRenderer.PDFRenderer();


        Texture2D texturePage = pdfRenderer.RenderPageToTexture(pdfDocument.GetPage(page), 89, 128);

        texturePage.filterMode = FilterMode.Trilinear;
        texturePage.anisoLevel = 0;

        page1.texture = texturePage;

        // For the last page, such as page 9 of a 10-page document, 10 is not below the page count.
        // The second thumbnail is then skipped, and page2 keeps whatever texture it already had.
        if (page + 1 >= pdfDocument.GetPageCount())
        {
            yield break;
        }
        Texture2D texturePage2 = pdfRenderer.RenderPageToTexture(pdfDocument.GetPage(page+1), 89, 128);
        texturePage2.filterMode = FilterMode.Trilinear;
        texturePage2.anisoLevel = 0;
        page2.texture = texturePage2;



    }

    public void goToPage()
    {


        IndexesScript hit = new IndexesScript();
        GameState.Instance.CurrentPageBookSelected = pageInit;
        parent.goToPage(GameState.Instance.CurrentPageBookSelected);

    }


}
