/*
 * Downloads one pack's zip, unpacks it into a folder named after the pack under persistent data,
 * reports it to DBManager, and then destroys itself. Public flags report the state: downloading is
 * set during the transfer, downloadError or a DownloadProgress of -1 marks failure, and downloaded
 * and unziped mark success. DownloadsManager creates this component and calls startDownload right
 * away.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Download : MonoBehaviour
{

    public WWW fileDownload = null;
    public ItemDescargableScript pack;
    public float DownloadProgress = 0F;
    public bool downloading = false;
    public bool downloaded = false;
    public bool downloadError = false;
    public bool unziped = false;
    private int numFiles = 1;
    private int currentIndexFileDownloading = -1;
    private int[] progress = new int[1];
    private int[] bytesProgress = new int[1];

    /// <summary>
    /// Update reads fileDownload, so startDownload must run before the first frame, which it does
    /// when DownloadsManager starts the download.
    /// </summary>
    void Update()
    {
        if (downloading)
            DownloadProgress = fileDownload.progress;

        if (downloadError || fileDownload.error != null)
            DownloadProgress = -1;
    }



    public void startDownload()
    {
        StartCoroutine(beginDownload());
        // Keeps the download running across scene changes.
        DontDestroyOnLoad(this);
    }



    IEnumerator beginDownload()
    {
        downloading = true;
        Debug.Log("Empezamos la descarga de los cuadernos: " + pack.Cuaderno);

        currentIndexFileDownloading += 1;

        // create a download object
        Debug.Log("DESCARGANDO FICHERO :" + pack.Url);
        fileDownload = new WWW(pack.Url);

        DownloadsManager.Instance.AddItem(this);

        // wait until it's done
        yield return fileDownload;

        // handle errors
        if (fileDownload.error != null)
        {
            // On failure nothing is written to disk, and the code falls through to the shared
            // ending, which leaves downloaded false.
            Debug.Log("*********ERROR AL DESCARGAR ===============================> " + fileDownload.error);
            downloading = false;
            this.downloadError = true;

            GameState.Instance.HasInternet = false;
            yield return 0;

        }
        else
        {
            // no?  save it to persistent storage
            Debug.Log("FICHERO DESCARGADO DESDE :" + pack.Url);
            // The zip is written to persistentDataPath/Cuaderno.zip and unpacked into
            // persistentDataPath/Cuaderno. The zip is deleted whatever the result.
            var path = System.IO.Path.Combine(Application.persistentDataPath + "/", pack.Cuaderno + ".zip");

            var bytes = this.fileDownload.bytes;
            using (System.IO.FileStream str = new System.IO.FileStream(path, System.IO.FileMode.Create))
                str.Write(bytes, 0, bytes.Length);
            Debug.Log("Cache saved: " + path);

            string bookFolder = Application.persistentDataPath + "/" + pack.Cuaderno;
            int zres = lzip.decompress_File(path, bookFolder, progress, null, bytesProgress, null);
            Debug.Log("zres: " + zres);

            //Eliminamos el fichero comprimido...
            File.Delete(path);

            // Only a result of 1 counts as success. Any other result deletes the partly filled
            // folder and takes the error path.
            this.unziped = zres == 1;

            DBManager dbManager = new DBManager();
            if (zres == 1) dbManager.cuadernoDescargado(pack.Cuaderno,0);
            else
            {
                if (Directory.Exists(bookFolder)) Directory.Delete(bookFolder, true);
                this.downloadError = true;
                DownloadProgress = -1;
                yield return 0;
            }
        }

        downloaded = !this.downloadError;
        downloading = false;

        fileDownload.Dispose();
        // Destroying only this component is what makes DownloadsManager's null checks treat the
        // download as ended.
        Destroy(this);

    yield return 0;
    }
    void OnDestroy()
    {
    }
}
