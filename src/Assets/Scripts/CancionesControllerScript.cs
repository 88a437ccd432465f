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

        string filePath = System.IO.Path.Combine(Application.persistentDataPath, GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/ejercicios.json");
        if (System.IO.File.Exists(filePath))
        {
            string dataAsJson = System.IO.File.ReadAllText(filePath);
            System.Collections.IDictionary dples = ((System.Collections.IDictionary)MiniJSON.Json.Deserialize(dataAsJson));

            System.Collections.IDictionary cancionesList = ((System.Collections.IDictionary)dples["canciones"]);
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
                CancipnPlaceholderScript prefab = null;
                System.Collections.IDictionary achievementItem = listaCanciones[i];

                if (achievementItem["tipo"].Equals("10"))
                {

                    prefab = Instantiate(m_ThumbnailItemPrefab.gameObject).GetComponent<CancipnPlaceholderScript>();

                    prefab.transform.SetParent(parentLayout.transform, false);
                    prefab.gameObject.SetActive(true);
                    prefab.update(achievementItem, db.getScore(((string)achievementItem["ficha"]).Split('F')[0], achievementItem["ficha"].ToString()).Stars);
                    miniaturas.Add(prefab.gameObject);
                }
            }
            GameObject elemento = (GameObject)Instantiate(lastElement.gameObject);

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
        db.deleteREcordsUser();
        foreach (GameObject obj in miniaturas)
        {
            CancipnPlaceholderScript canci = obj.GetComponent<CancipnPlaceholderScript>();
            canci.updateAfterModify();
        }

    }
    public void goBack() {
        GameState.Instance.FromPopUp = false;
        SceneManager.UnloadSceneAsync("ActividadesInteractivasScene");
    }
}
