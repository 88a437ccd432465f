/*
 * Shows one song thumbnail. update stores the entry, shows up to three star objects for the given
 * score, tints the background by whether any star was earned, and loads a PNG from streaming
 * assets named after the entry's "ficha". updateAfterModify re-reads the score from DBManager and
 * redraws the stars and tint, as done after progress is wiped. clickSong resolves the ficha to a
 * Card, stores notebook, sheet and card in GameState, sets FromPopUp and loads the scene matching
 * the card's Type.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.IO;

public class CancipnPlaceholderScript : MonoBehaviour
{

    public GameObject estrella1;
    public GameObject estrella2;
    public GameObject estrella3;
    public Image mini;
    /// <summary>
    /// Set by update and read by updateAfterModify and clickSong through its "ficha" key, so update
    /// must run before them.
    /// </summary>
    private System.Collections.IDictionary gameData;
    protected Card notebook;

    public void update(System.Collections.IDictionary data, int stars)
    {
        gameData = data;

        // Cases 1 and 2 only activate stars and never hide any, so the others keep their prefab
        // state; a score outside 0 to 3 changes no star.
        switch (stars)
        {
            case 0:
                {

                    estrella1.gameObject.SetActive(false);
                    estrella2.gameObject.SetActive(false);
                    estrella3.gameObject.SetActive(false);

                    break;

                }
            case 1:
                {
                    estrella1.gameObject.SetActive(true);
                    break;

                }
            case 2:
                {
                    estrella1.gameObject.SetActive(true);
                    estrella2.gameObject.SetActive(true);

                    break;

                }
            case 3:
                {
                    estrella1.gameObject.SetActive(true);
                    estrella2.gameObject.SetActive(true);
                    estrella3.gameObject.SetActive(true);

                    break;

                }

        }

        // Background tint: one fixed color for any score above zero, another for zero or below.
        if (stars > 0)
        {
            GetComponent<Image>().color = new Color(78f / 255f, 148f / 255f, 202f / 255f);
        }
        else {
            GetComponent<Image>().color = new Color(249f / 255f, 180f / 255f, 59f / 255f);
        }

        // Example: ficha "12F3" loads <streamingAssetsPath>/miniaturas/12F3.png.
        string path = Application.streamingAssetsPath + "/miniaturas/" + (string)gameData["ficha"] + ".png";
        mini.sprite=  LoadSprite(path);

    }

    private Sprite LoadSprite(string path)
    {

        Debug.Log("path: " + path);
        // Returns null for an empty path or a missing file, which leaves the Image with no sprite.
        if (string.IsNullOrEmpty(path)) return null;

        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);
            // LoadImage replaces the 1x1 size with the decoded image's size, so the rect below
            // covers the whole image with a centered pivot.
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(bytes);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }


        Debug.Log("Falllo no existe la imagen");
        return null;
    }




    public void updateAfterModify()
    {
        DBManager db = new DBManager();
        // Same lookup as in CancionesControllerScript.Start: the notebook code is the text before
        // the first 'F', followed by the full ficha.
        int stars = db.getScore(((string)gameData["ficha"]).Split('F')[0], gameData["ficha"].ToString()).Stars;

        // Unlike update, every case here sets all three stars, so a lower score after deletion
        // hides stars that were shown before.
        switch (stars)
        {
            case 0:
                {

                    estrella1.gameObject.SetActive(false);
                    estrella2.gameObject.SetActive(false);
                    estrella3.gameObject.SetActive(false);

                    break;

                }
            case 1:
                {
                    estrella1.gameObject.SetActive(true);
                    estrella2.gameObject.SetActive(false);
                    estrella3.gameObject.SetActive(false);
                    break;

                }
            case 2:
                {
                    estrella1.gameObject.SetActive(true);
                    estrella2.gameObject.SetActive(true);
                    estrella3.gameObject.SetActive(false);

                    break;

                }
            case 3:
                {
                    estrella1.gameObject.SetActive(true);
                    estrella2.gameObject.SetActive(true);
                    estrella3.gameObject.SetActive(true);

                    break;

                }

        }

        if (stars > 0)
        {
            GetComponent<Image>().color = new Color(78f / 255f, 148f / 255f, 202f / 255f);
        }
        else {
            GetComponent<Image>().color = new Color(249f / 255f, 180f / 255f, 59f / 255f);
        }


    }



    public void clickSong()
    {

        // The notebook code is the ficha text before the first 'F'; a ficha without 'F' makes the
        // whole string the code.
        GameState.Instance.CurrentNotebookCode = gameData["ficha"].ToString().Split('F')[0];
        GameState.Instance.CurrentSheetCode = gameData["ficha"].ToString();

        Notebook currentNotebook = NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode);
        Debug.Log(" GameState.Instance.CurrentNotebookCode: " + GameState.Instance.CurrentNotebookCode);
        GameState.Instance.CurrentNotebookFolder = currentNotebook.FolderLocation;

        Debug.Log(" GameState.Instance.CurrentNotebookFolder: " + GameState.Instance.CurrentNotebookFolder);

        List<Card> todas = UtilitiesViewers.AgileGetCardsForWorkBook(currentNotebook);

        // If no card's FolderName equals the ficha, notebook keeps its previous value; with
        // duplicates, the last match is used.
        foreach (Card card in todas)
        {
            if (gameData["ficha"].Equals(card.FolderName))
            {
                notebook = card;
            }
        }
        GameState.Instance.CurrenCard = notebook;
        StartCoroutine(loadCard());

    }

    public IEnumerator loadCard()
    {

        yield return new WaitForSeconds(0.1f);

        if (notebook.Type.Equals("Arrastre")) { StartCoroutine(loadCardFromFadeScene("Arrastre")); }
        else if (notebook.Type.Equals("Texto")) { StartCoroutine(loadCardFromFadeScene("Texto")); }
        else if (notebook.Type.Equals("Translation")) { StartCoroutine(loadCardFromFadeScene("SeleccionOrdenadoTexto")); }
        else if (notebook.Type.Equals("Seleccion")) { StartCoroutine(loadCardFromFadeScene("SeleccionObjetivos")); }
        else if (notebook.Type.Equals("Memory")) { StartCoroutine(loadCardFromFadeScene("Memory")); }
        else if (notebook.Type.Equals("Difference")) { StartCoroutine(loadCardFromFadeScene("Differences")); }
        else if (notebook.Type.Equals("Pintar")) { StartCoroutine(loadCardFromFadeScene("Paint")); }
        else if (notebook.Type.Equals("Count")) { StartCoroutine(loadCardFromFadeScene("Contar")); }
        else if (notebook.Type.Equals("Ahorcado")) { StartCoroutine(loadCardFromFadeScene("Ahorcado")); }
        else if (notebook.Type.Equals("Crucigrama")) { StartCoroutine(loadCardFromFadeScene("Crucigrama")); }
        else if (notebook.Type.Equals("Laberinto")) { StartCoroutine(loadCardFromFadeScene("Laberinto")); }
        else if (notebook.Type.Equals("Wordsearch")) { StartCoroutine(loadCardFromFadeScene("SopaLetrasScene")); }
        else if (notebook.Type.Equals("Puzzle")) { StartCoroutine(loadCardFromFadeScene("Arrastre")); }
        else if (notebook.Type.Equals("Libre")) { StartCoroutine(loadCardFromFadeScene("Libre")); }
        else if (notebook.Type.Equals("Trazo")) { StartCoroutine(loadCardFromFadeScene("Trazo")); }
        else if (notebook.Type.Equals("SelectPaint")) { StartCoroutine(loadCardFromFadeScene("PintarSeleccion")); }
        else if (notebook.Type.Equals("MemoryObjective")) { StartCoroutine(loadCardFromFadeScene("MemoryObjective")); }
        else if (notebook.Type.Equals("Vocabulary")) { StartCoroutine(loadCardFromFadeScene("Vocabulario")); }
    }



    IEnumerator loadCardFromFadeScene(string sceneName)
    {

        yield return 0;
        // UpperBarScript.Start reads this flag and reopens the interactive activities scene when
        // it is true; CancionesControllerScript.Start clears it again.
        GameState.Instance.FromPopUp = true;
        SceneManager.LoadSceneAsync(sceneName);

    }



}
