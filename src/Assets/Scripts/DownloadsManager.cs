/*
 * Keeps one shared registry of running pack downloads and starts new ones. StartNewDownload
 * refuses a pack whose Cuaderno is already downloading; otherwise it builds a GameObject with a
 * Download component and starts it. Entries are Download components. Once a Download destroys
 * itself, Unity's == reports it as null, which is how DeleteEndedDownloads and the null checks
 * skip finished downloads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DownloadsManager
{


    private static DownloadsManager instance;

    // let's keep a list of ongoing downloads
    public List<System.Object> ActiveDownloads = new List<System.Object>();



    public DownloadsManager()
    {
        // A second construction logs an error and leaves the first instance in place.
        if (instance != null)
        {
            Debug.LogError("Cannot have two instances of singleton. Self destruction in 3...");
            return;
        }
        instance = this;


    }


    //  singleton
    public static DownloadsManager Instance
    {
        get
        {
            if (instance == null)
            {
                new DownloadsManager();
            }
            return instance;
        }
    }


    public void DeleteEndedDownloads()
    {
        ActiveDownloads.RemoveAll(d => (Download)d == null);
    }

    public void AddItem(Download download)
    {
        ActiveDownloads.Add(download);

    }
    public void RemoveItem(Download download)
    {

        ActiveDownloads.Remove(download);
    }

    public Download isDownloadingPack(ItemDescargableScript pack)
    {
        Download result = null;

        // If several entries match, the last one is returned.
        foreach (Download downloadCurrent in ActiveDownloads)
        {
            if (downloadCurrent != null && downloadCurrent.pack.Cuaderno == pack.Cuaderno)
            {
                result = downloadCurrent;
            }
        }
        return result;
    }

    public Download StartNewDownload(ItemDescargableScript item)
    {


        Debug.Log("Descarga: " + item.Url);

        foreach (Download down in ActiveDownloads)
        {
            // Returns null for a duplicate, so callers must handle a null result.
            if (down != null && down.pack.Cuaderno.Equals(item.Cuaderno))
            {
                return null;// Ignoramos si ya se está descargando la misma url...
            }
        }

        var go = new GameObject();
        go.AddComponent<Download>();

        go.GetComponent<Download>().pack = item;
        go.GetComponent<Download>().startDownload();



        ActiveDownloads.Add(go.GetComponent<Download>());

        return go.GetComponent<Download>();

    }


}
