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

    List<IndexPlaceholderScript> m_ThumbnailList;
    bool initialized;

    // Use this for initialization
    void Start()
    {

    }
    public IEnumerator paintIndex(PDFDocument m_Document)
    {
        if (initialized)
        {
            yield break;
        }
        m_ThumbnailList = new List<IndexPlaceholderScript>();
        initialized = true;

        int c = m_Document.GetPageCount();
        var currentpage = GameState.Instance.CurrentPageBookSelected;
        m_ThumbnailItemPrefab.gameObject.SetActive(false);
        for (int i = 0; i < c; i += 2)
        {
            
            var item = Instantiate(m_ThumbnailItemPrefab.gameObject).GetComponent<IndexPlaceholderScript>();
            item.transform.SetParent(m_ThumbnailItemPrefab.transform.parent, false);
            item.gameObject.SetActive(true);

            StartCoroutine(item.updateWithPdfDocument(m_Document, i));

			yield return new WaitForSeconds(0.15f);

			m_ThumbnailList.Add(item);

		}
	}

    public void updateAgain()
    {
        if (m_ThumbnailList == null) return;

        Debug.Log("tendria que actualizar to");
        RectTransform targetRectTransform = null;
        foreach (IndexPlaceholderScript i in m_ThumbnailList)
        {
            if (i.pageInit == GameState.Instance.CurrentPageBookSelected)
            {
                if (GameState.Instance.ActiveUserLanguaje.Contains("ES_ES"))
                {
                    i.GetComponent<RawImage>().color = new Color(((float)0 / 255), ((float)122 / 255), ((float)47 / 255), 1);
                }
                else
                {
					i.GetComponent<RawImage>().color = new Color(((float)171 / 255), ((float)48 / 255), ((float)114 / 255), 1);
                }
                i.texto.color = new Color((float)255 / 255, (float)255 / 255, (float)255 / 255, 1);
                targetRectTransform = i.gameObject.GetComponent<RectTransform>();
            }
            else
            {
                i.GetComponent<RawImage>().color = new Color((float)255 / 255, (float)255 / 255, (float)255 / 255, 0);
                i.texto.color = new Color((float)0 / 255, (float)0 / 255, (float)0 / 255, 1);
            }
        }
        if (targetRectTransform != null) SnapTo(targetRectTransform);
    }
    public void SnapTo(RectTransform target)
    {
        contentPanel.anchoredPosition =
                (Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position)
                - (Vector2)scrollRect.transform.InverseTransformPoint(target.position);
        contentPanel.anchoredPosition = new Vector2(0, contentPanel.anchoredPosition.y - 765);
    }


}
