/*
 * Builds and maintains a scrollable index of two-page spreads for the loaded PDF. MainViewScript
 * starts paintIndex the first time the index is opened. It clones a hidden template item for each
 * spread and gives each clone the first page of its spread. On later openings, updateAgain
 * recolors the items so the one matching GameState's current page stands out, and SnapTo scrolls
 * it into view. Both paths share the item list, which stays null until painting starts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Paroxe.PdfRenderer;
using UnityEngine;
using UnityEngine.UI;
using Paroxe;
using System;
using MiniJSON;

public class IndexViewScript : MonoBehaviour
{
    public GameObject m_ThumbnailItemPrefab;
    public GameObject scrollBar;
    public ScrollRect scrollRect;
    public RectTransform contentPanel;

    /// <summary>
    /// Filled one item at a time while paintIndex runs, so updateAgain only sees the spreads
    /// painted so far.
    /// </summary>
    List<IndexPlaceholderScript> m_ThumbnailList;
    /// <summary>
    /// Makes paintIndex run at most once per component; later calls stop at once.
    /// </summary>
    bool initialized;

    // Use this for initialization
    void Start()
    {

    }
    public IEnumerator paintIndex(PDFDocument pdfDocument)
    {
        if (initialized)
        {
            yield break;
        }
        m_ThumbnailList = new List<IndexPlaceholderScript>();
        initialized = true;

        int pageCount = pdfDocument.GetPageCount();
        var currentpage = GameState.Instance.CurrentPageBookSelected;
        // Hides the template so only the clones show; each clone is switched back on after it is
        // created.
        m_ThumbnailItemPrefab.gameObject.SetActive(false);
        // Steps over even page indices, one item per spread: a 10-page PDF gives items for pages
        // 0, 2, 4, 6 and 8.
        for (int i = 0; i < pageCount; i += 2)
        {
            
            var item = Instantiate(m_ThumbnailItemPrefab.gameObject).GetComponent<IndexPlaceholderScript>();
            item.transform.SetParent(m_ThumbnailItemPrefab.transform.parent, false);
            item.gameObject.SetActive(true);

            StartCoroutine(item.updateWithPdfDocument(pdfDocument, i));

			// Spaces out thumbnail rendering. With 5 spreads the full index takes about 0.75
			// seconds to appear.
			yield return new WaitForSeconds(0.15f);

			m_ThumbnailList.Add(item);

		}
	}

    public void updateAgain()
    {
        if (m_ThumbnailList == null) return;

        Debug.Log("tendria que actualizar to");
        RectTransform targetRectTransform = null;
        foreach (IndexPlaceholderScript thumbnail in m_ThumbnailList)
        {
            // A match means the item's first page equals the current left page. Highlighted items
            // get a language-dependent background and white text; all others get a transparent
            // background and black text.
            if (thumbnail.pageInit == GameState.Instance.CurrentPageBookSelected)
            {
                if (GameState.Instance.ActiveUserLanguaje.Contains("ES_ES"))
                {
                    thumbnail.GetComponent<RawImage>().color = new Color(0f / 255f, 122f / 255f, 47f / 255f, 1);
                }
                else
                {
					thumbnail.GetComponent<RawImage>().color = new Color(171f / 255f, 48f / 255f, 114f / 255f, 1);
                }
                thumbnail.texto.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1);
                targetRectTransform = thumbnail.gameObject.GetComponent<RectTransform>();
            }
            else
            {
                thumbnail.GetComponent<RawImage>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0);
                thumbnail.texto.color = new Color(0f / 255f, 0f / 255f, 0f / 255f, 1);
            }
        }
        // If several items match, the last one is the target. With no match there is no scroll.
        if (targetRectTransform != null) SnapTo(targetRectTransform);
    }
    public void SnapTo(RectTransform target)
    {
        // Shifts the content by the offset between its own position and the target's position,
        // both measured in the scroll rect's local space.
        contentPanel.anchoredPosition =
                (Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position)
                - (Vector2)scrollRect.transform.InverseTransformPoint(target.position);
        // Then fixes the horizontal position at 0 and moves up by a further 765 units.
        contentPanel.anchoredPosition = new Vector2(0, contentPanel.anchoredPosition.y - 765);
    }


}
