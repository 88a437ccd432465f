/*
 * Backs one card tile in a notebook's card list: it shows the card's title and picture, and on
 * click it loads the scene for the card's activity. CardsController creates each tile, assigns
 * Card and parentNotebook, and then runs itemUpdate as a coroutine on itself. clickCard copies the
 * notebook and the card into GameState before loadCard maps Card.Type to a scene name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardItemController : MonoBehaviour {

    /// <summary>
    /// The title, image and scene lookups all read this field. The Card setter keeps it equal to
    /// the private card field, but assigning this field directly leaves card, and so CardName,
    /// unchanged.
    /// </summary>
    public Card notebook;
    private Card card;
    public tk2dTextMesh name;
    public Notebook parentNotebook;
    public tk2dSprite cardSprite;

    public Card Card
    {
        get { return this.card; }
        set { this.card = value; this.notebook = value; }
    }

    /// <summary>
    /// Reads and writes FolderName on the card that was set through Card, so Card must be assigned
    /// first or this throws.
    /// </summary>
    public string CardName
    {
        get { return this.card.FolderName; }
        set { this.card.FolderName = value; }
    }

    /// <summary>
    /// Looks the title up under the active user language and returns empty when the card is missing
    /// or has no entry for that language. For example, with language EN and a Title holding an EN
    /// key, that value's string is returned. Title must be non-null, because ContainsKey is called
    /// on it.
    /// </summary>
    private string getCardTitle()
    {

        if (notebook == null)
        {
            Debug.Log("***ESTO ES UN ERROR *** No se encuentra la card para extraer el titulo del infobox.");
            return "";
        }

        Dictionary<object, object> dict = notebook.Title;


        if (dict.ContainsKey(GameState.Instance.ActiveUserLanguaje))
        {
            return dict[GameState.Instance.ActiveUserLanguaje].ToString();
        }

        return "";
    }

    public IEnumerator itemUpdate()
    {
                
        name.text = getCardTitle().ToUpper();

        // An empty ImageLocation means there is no picture, so the sprite is left as it is.
        if (notebook.ImageLocation.Length > 0)
        {
            // The file URL joins FolderLocation and ImageLocation with a slash, and the coroutine
            // waits for the read to finish before the texture is used.
            WWW www = new WWW("file://" + notebook.FolderLocation + "/" + notebook.ImageLocation);
            yield return www;
            // The sprite collection spans the whole texture with its anchor at the centre; for
            // example, a 200 by 100 texture gives the rect (0, 0, 200, 100) and the anchor (100,
            // 50).
            cardSprite.SetSprite(tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(www.texture, tk2dSpriteCollectionSize.ForTk2dCamera(), new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(www.texture.width * 0.5f, www.texture.height * 0.5f)), 0);
            www.Dispose();
        }



        yield return 0;

    }


    public void clickCard()
    {
        GameState.Instance.CurrentNotebookCode = parentNotebook.NotebookID;
        GameState.Instance.CurrentNotebookFolder = parentNotebook.FolderLocation;
        GameState.Instance.CurrenCard = notebook;
        // The GameState values are written before the coroutine starts, so they are already in
        // place when the scene change begins.
        StartCoroutine(loadCard());


    }

    public IEnumerator loadCard()
    {
        Debug.Log(" Load card de tipo: " + notebook.Type);
		yield return new WaitForSeconds(.1f);

        // Type is matched exactly and is case-sensitive. Puzzle reuses the Arrastre scene. A type
        // with no branch loads nothing, so the user stays on this screen.
        if (notebook.Type.Equals("Arrastre"))
        {
            StartCoroutine(loadCardFromFadeScene("Arrastre"));
        }
        else if(notebook.Type.Equals("Texto"))
        {
            StartCoroutine(loadCardFromFadeScene("Texto"));

        }
        else if (notebook.Type.Equals("Translation"))
        {
            StartCoroutine(loadCardFromFadeScene("SeleccionOrdenadoTexto"));
        }
        else if (notebook.Type.Equals("Seleccion"))
        {
            StartCoroutine(loadCardFromFadeScene("SeleccionObjetivos"));
        }
        else if (notebook.Type.Equals("Memory"))
        {
            StartCoroutine(loadCardFromFadeScene("Memory"));
        }
        else if (notebook.Type.Equals("Difference"))
        {
            StartCoroutine(loadCardFromFadeScene("Differences"));
        }
        else if (notebook.Type.Equals("Pintar"))
        {
            StartCoroutine(loadCardFromFadeScene("Paint"));
        }
        else if (notebook.Type.Equals("Count"))
        {
            StartCoroutine(loadCardFromFadeScene("Contar"));
        }
        else if (notebook.Type.Equals("Ahorcado"))
        {
            StartCoroutine(loadCardFromFadeScene("Ahorcado"));
        }
        else if (notebook.Type.Equals("Crucigrama"))
        {
            StartCoroutine(loadCardFromFadeScene("Crucigrama"));
        }
        else if (notebook.Type.Equals("Laberinto"))
        {
            StartCoroutine(loadCardFromFadeScene("Laberinto"));
        }
        else if (notebook.Type.Equals("Wordsearch"))
        {
            StartCoroutine(loadCardFromFadeScene("SopaLetrasScene"));
        }
        else if (notebook.Type.Equals("Puzzle"))
        {
            StartCoroutine(loadCardFromFadeScene("Arrastre"));
        }
        else if (notebook.Type.Equals("Libre"))
        {
            StartCoroutine(loadCardFromFadeScene("Libre"));
        }
        else if (notebook.Type.Equals("Trazo"))
        {
            StartCoroutine(loadCardFromFadeScene("Trazo"));
        }
        else if (notebook.Type.Equals("SelectPaint"))
        {
            StartCoroutine(loadCardFromFadeScene("PintarSeleccion"));

        }
        else if (notebook.Type.Equals("MemoryObjective"))
        {
            StartCoroutine(loadCardFromFadeScene("MemoryObjective"));
        }
        else if (notebook.Type.Equals("Vocabulary"))
        {
            StartCoroutine(loadCardFromFadeScene("Vocabulario"));
        }

    }

    private IEnumerator loadCardFromFadeScene(String sceneName)
    {      

        // Waits one frame, then replaces the current scene with the named one.
        yield return 0;
        Application.LoadLevel(sceneName);
    }
    
}
