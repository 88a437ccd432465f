/*
 * Builds the card list for the notebook whose code is stored in GameState, loads that notebook's
 * image atlas, and then spawns one card tile per card. The order in Start matters: createCards
 * sets currentNotebook and GameState.ListCards, which createAtlas and createCardsPrefabs read, and
 * createCardsPrefabs needs the atlas that createAtlas loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardsController : MonoBehaviour {

    #region vars

    protected List<Card> listCards = new List<Card>();
    protected List<GameObject> listCardsPrefabs= new List<GameObject>();
    protected Notebook currentNotebook;
    protected tk2dSpriteCollectionData spriteCollectionData;

    #endregion

    // Use this for initialization
    void Start()
    {
        createCards();
        createAtlas();
        createCardsPrefabs();
    }


    public void createAtlas()
    {


        var spriteCollection = GameObject.Find("SpriteCollection");

        // Removes any existing object named SpriteCollection before loading this notebook's atlas
        // from its folder.
        if (spriteCollection != null)
        {
            Destroy(GameObject.Find("SpriteCollection"));
        }
        spriteCollectionData = UtilitiesViewers.getAtlasFromPersistentPathFichas("atlas", currentNotebook.FolderLocation);

    }

    public void createCards()
    {
		currentNotebook = NotebooksController.getNotebookByID (GameState.Instance.CurrentNotebookCode);
        Debug.Log("CurrenNoteBook:"+currentNotebook.NotebookID);
		listCards = UtilitiesViewers.getCardsForWorkBook(currentNotebook);
		GameState.Instance.ListCards = listCards;
        Debug.Log("Se han creado "+listCards.Count+" fichas.");
    }

    public void createCardsPrefabs()
    {

        foreach (Card cardCurrent in GameState.Instance.ListCards)
        {

            var newObject = Instantiate(Resources.Load("Prefabs/Cards/CardPrefab", typeof(GameObject))) as GameObject;
            var cardSprite = newObject.transform.Find("sprBackground").GetComponent<tk2dSprite>();
            // The sprite name is the card's Image with its extension stripped. The collider is
            // sized to the sprite's bounds so that taps cover the whole picture.
            cardSprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(cardCurrent.Image));
            cardSprite.GetComponent<BoxCollider>().size = new Vector3(cardSprite.GetBounds().size.x, cardSprite.GetBounds().size.y, cardSprite.GetBounds().size.z);
            // Starting at zero scale lets iTween grow the tile to full size over half a second.
            newObject.transform.localScale = new Vector2(0, 0);//Para lanzar el efecto...
            iTween.ScaleTo(newObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
            listCardsPrefabs.Add(newObject);
            newObject.GetComponent<CardItemController>().Card = cardCurrent;
            newObject.GetComponent<CardItemController>().parentNotebook = currentNotebook;
            // Card must be set before itemUpdate runs. The coroutine runs on this controller, not
            // on the tile.
            StartCoroutine(newObject.GetComponent<CardItemController>().itemUpdate());



        }

    }

    void Update()
    {
        
  
    }


}
