/*
 * Drives one activity entry in a list. update shows an icon texture chosen from the entry's
 * numeric "tipo", and clickSong opens the activity for that tipo. Most tipos instantiate a prefab
 * from Resources and start its loadData coroutine with the entry; tipo 7 opens a file under
 * streaming assets; tipo 10 resolves the entry's "ficha" to a Card through NotebooksController and
 * UtilitiesViewers, stores it in GameState and loads the scene for the card's Type. gameData is
 * set by update and read by clickSong, so update has to run first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class CancipnPaginasPlaceholderScript : MonoBehaviour
{

    /// <summary>
    /// Image whose texture update swaps; tip1 is shared by tipos 1, 4 and 9.
    /// </summary>
    public RawImage tipoActividad;
    public Texture tip1;
    public Texture tip2;
    public Texture tip3;
    public Texture tip4;
    public Texture tip7;
    public Texture tip8;
    public Texture tip10;

    /// <summary>
    /// Entry passed to update; clickSong and loadCard read its "tipo", "ficha" and "subTitulo"
    /// keys.
    /// </summary>
    private System.Collections.IDictionary gameData;
    /// <summary>
    /// Card matched by the tipo 10 branch of clickSong, later read by loadCard to choose the scene.
    /// </summary>
    protected Card notebook;

    public void update(System.Collections.IDictionary data)
    {
        gameData = data;
        
        // tipo is stored as a string, and int.Parse throws if it is not an integer. Tipo 6 and
        // values outside 1 to 10 leave the current texture as it was.
        switch (int.Parse((string)gameData["tipo"]))
        {

        

        case 1:
            {
                tipoActividad.texture= tip1;
                break;
            }
        case 2:
            {
                tipoActividad.texture = tip2;
                break;
            }
        case 3:
                {
                    tipoActividad.texture = tip3;
                    break;
                }
                case 4:
                {
                    tipoActividad.texture = tip1;
                    break;
                }
                case 5:
                {
                    tipoActividad.texture = tip4;
                    break;
                }
                case 6: {

                    break;
                }
                case 7:
                {
                    tipoActividad.texture = tip7;
                    break;
                }
                case 8:
                {
                    tipoActividad.texture = tip8;
                    break;
                }
                case 9:
                {
                    tipoActividad.texture = tip1;
                    break;
                }
                case 10:
                {
                    tipoActividad.texture = tip10;
                    break;
                }

        }

    }

    public void clickSong()
    {

        switch (int.Parse((string)gameData["tipo"]))
        {

            case 3:
                {

                    GameObject prefab;
                    // Each prefab branch instantiates a fresh copy, activates it and runs its
                    // loadData on this component, so the coroutine stops if this object is
                    // destroyed.
                    prefab = Instantiate(Resources.Load("Prefabs/Orquesta", typeof(GameObject))) as GameObject;
                    prefab.SetActive(true);
                    StartCoroutine(prefab.GetComponent<OrquestaScript>().loadData(gameData));
                    break;
                }
            case 2:
                {
                    GameObject prefab;
                    prefab = Instantiate(Resources.Load("Prefabs/Videopentagrama", typeof(GameObject))) as GameObject;
                    prefab.SetActive(true);
                    StartCoroutine(prefab.GetComponent<VideoPentagramaScript>().loadData(gameData));


                    
                    break;
                }

            case 4:
                {
                    GameObject prefab;
                    prefab = Instantiate(Resources.Load("Prefabs/ImagenPentagrama", typeof(GameObject))) as GameObject;
                    prefab.SetActive(true);
                    StartCoroutine(prefab.GetComponent<ImagenPentagramaScript>().loadData(gameData));
                    break;
                }

            case 5:
                {
                    GameObject prefab;
                    // Tipos 5 and 8 open the same Imagenes prefab with the same call.
                    prefab = Instantiate(Resources.Load("Prefabs/Imagenes", typeof(GameObject))) as GameObject;
                    prefab.SetActive(true);
                    StartCoroutine(prefab.GetComponent<ImagenesActivityScript>().loadData(gameData));
                    break;
            }
            case 6:
                {
                    break;
                }
            case 7:
                {
                    // Appends subTitulo directly to the streaming assets path, so it has to begin
                    // with a separator; spaces become %20, e.g. "/x y" ends the URL as "/x%20y".
                    Application.OpenURL(("file://" + Application.streamingAssetsPath + (string)gameData["subTitulo"]).Replace(" ", "%20"));
                    break;
                }
            case 8:
                {
                    GameObject prefab;
                    prefab = Instantiate(Resources.Load("Prefabs/Imagenes", typeof(GameObject))) as GameObject;
                    prefab.SetActive(true);
                    StartCoroutine(prefab.GetComponent<ImagenesActivityScript>().loadData(gameData));
                    break;
                }
            case 9:
                {
                    break;
                }

            case 10:
                {

                    // The notebook code is the ficha text before the first 'F'; e.g. "12F3" gives
                    // notebook "12" and sheet "12F3". A ficha with no 'F' makes the whole string
                    // the notebook code.
                    GameState.Instance.CurrentNotebookCode = gameData["ficha"].ToString().Split('F')[0];
                    GameState.Instance.CurrentSheetCode = gameData["ficha"].ToString();

                    Notebook currentNotebook = NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode);
                    Debug.Log(" GameState.Instance.CurrentNotebookCode: " + GameState.Instance.CurrentNotebookCode);
                    GameState.Instance.CurrentNotebookFolder = currentNotebook.FolderLocation;

                    Debug.Log(" GameState.Instance.CurrentNotebookFolder: " + GameState.Instance.CurrentNotebookFolder);

                    List<Card> todas = UtilitiesViewers.AgileGetCardsForWorkBook(currentNotebook);

                    // Scans every card of the notebook. With several matching FolderNames the last
                    // one wins, and with none notebook keeps its earlier value.
                    foreach (Card card in todas)
                    {
                        if (gameData["ficha"].Equals(card.FolderName))
                        {
                            notebook = card;
                        }
                    }
                    GameState.Instance.CurrenCard = notebook;
                    // GameState is filled in before the scene loads, so the activity scene can
                    // read the current notebook, sheet and card.
                    StartCoroutine(loadCard());

                    break;
                }

        }

    }


    public IEnumerator loadCard()
    {

        // Waits 0.1 seconds of scaled time before choosing the scene.
        yield return new WaitForSeconds(0.1f);

        // Maps Card.Type to a scene name. Several scene names differ from the type (Translation
        // goes to SeleccionOrdenadoTexto, and Puzzle shares Arrastre), and a type not listed loads
        // nothing.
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

  

        // Yields one frame, then loads the scene in Single mode, which replaces all loaded scenes;
        // FromPopUp is left untouched here.
        yield return 0;
        SceneManager.LoadSceneAsync(sceneName);

    }



}
