/*
 * Builds the song list screen. It reads ejercicios.json for the active user's age and language,
 * keeps the "canciones" entries whose "tipo" is the string "10", and spawns one
 * CancipnPlaceholderScript thumbnail per entry, each given its stored star score. The thumbnails
 * are kept in miniaturas so borrarProgreso can refresh them after deleting records. Start clears
 * GameState.FromPopUp, which a thumbnail sets before leaving for an activity scene, and goBack
 * unloads this scene, which UpperBarScript loads additively.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CancionesControllerScript : MonoBehaviour
{
    public GameObject m_ThumbnailItemPrefab;
    public GameObject parentLayout;
    public GameObject lastElement;
    public Text titleTxt;
    public Text btnReiniciar;
    private List<System.Collections.IDictionary> listaCanciones;
    /// <summary>
    /// Thumbnails created in Start, in creation order; borrarProgreso walks this list, which stays
    /// empty if the JSON file was not found.
    /// </summary>
    List<GameObject> miniaturas;

    // Start is called before the first frame update
    void Start()
    {

        GameState.Instance.FromPopUp = false;
        listaCanciones = new List<System.Collections.IDictionary>();
        miniaturas = new List<GameObject>();
        titleTxt.text = Utilities.getLocalizedMessage("actividadesInteractivas");
        btnReiniciar.text = Utilities.getLocalizedMessage("btnReiniciar");
        DBManager db = new DBManager();

        // Example: age 3 and language "ES_ES" give <persistentDataPath>/3_ES_ES/ejercicios.json.
        string filePath = System.IO.Path.Combine(Application.persistentDataPath, GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/ejercicios.json");
        if (System.IO.File.Exists(filePath))
        {
            string dataAsJson = System.IO.File.ReadAllText(filePath);
            System.Collections.IDictionary ejercicios = ((System.Collections.IDictionary)MiniJSON.Json.Deserialize(dataAsJson));

            System.Collections.IDictionary cancionesList = ((System.Collections.IDictionary)ejercicios["canciones"]);
            foreach (string key in cancionesList.Keys)
            {

                Debug.Log("cancion: " + ((System.Collections.IDictionary)cancionesList[key])["tipo"]);
                if (((System.Collections.IDictionary)cancionesList[key])["tipo"].Equals("10"))
                {
                    listaCanciones.Add((System.Collections.IDictionary)cancionesList[key]);
                }
            }
            for (int i = 0; i < listaCanciones.Count; i++)
            {
                CancipnPlaceholderScript placeholder = null;
                System.Collections.IDictionary cancion = listaCanciones[i];

                if (cancion["tipo"].Equals("10"))
                {

                    placeholder = Instantiate(m_ThumbnailItemPrefab.gameObject).GetComponent<CancipnPlaceholderScript>();

                    placeholder.transform.SetParent(parentLayout.transform, false);
                    placeholder.gameObject.SetActive(true);
                    // The score is looked up by the notebook code (the ficha text before the first
                    // 'F') and by the full ficha; e.g. ficha "12F3" queries "12" and "12F3".
                    placeholder.update(cancion, db.getScore(((string)cancion["ficha"]).Split('F')[0], cancion["ficha"].ToString()).Stars);
                    miniaturas.Add(placeholder.gameObject);
                }
            }
            // Added after all thumbnails, so SetParent places it as the layout's last child.
            GameObject elemento = Instantiate(lastElement.gameObject);

            elemento.transform.SetParent(parentLayout.transform, false);
            elemento.gameObject.SetActive(true);


        }
        else {
            Debug.LogError("Cannot find file!");
        }
    }

    public void borrarProgreso() {
        Debug.Log("Borrar progreso");
        DBManager db = new DBManager();
        // Records are deleted first so that each thumbnail's updateAfterModify reads the reset
        // scores.
        db.deleteREcordsUser();
        foreach (GameObject miniatura in miniaturas)
        {
            CancipnPlaceholderScript canci = miniatura.GetComponent<CancipnPlaceholderScript>();
            canci.updateAfterModify();
        }

    }
    public void goBack() {
        GameState.Instance.FromPopUp = false;
        SceneManager.UnloadSceneAsync("ActividadesInteractivasScene");
    }
}
