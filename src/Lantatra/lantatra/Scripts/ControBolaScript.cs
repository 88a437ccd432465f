/*
 * Button on the bottom page strip that jumps the main view to PDF page pagina*2.
 */
using UnityEngine;
using UnityEngine.UI;
using Paroxe.PdfRenderer;
using Paroxe;
using MiniJSON;

public class ControBolaScript : MonoBehaviour {

    public int pagina;
    public MainViewScript parent;
	public void pulsadaParPaginas()
    {
        parent.goToPage(pagina*2);
    }
}
