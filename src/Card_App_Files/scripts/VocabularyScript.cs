/*
 * Builds the vocabulary card for the current notebook on top of GeneralControllerScript. Start
 * finds the card by folder name, sets the notebook title, reads phonetic and translation strings
 * for the active language from vocabulary.plist, calls initCard and initPages, and then lays out
 * the shown page. Each static element on that page is replaced by a VocabularioPrefab instance;
 * its image, position and sound data come from the static, and its two text lines come from the
 * lists at the matching index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class VocabularyScript : GeneralControllerScript
{
	public tk2dTextMesh txtTitulo;
	public tk2dSprite sprFranjaSuperior;

	/// <summary>
	/// Phonetic strings in plist order for the active language, with an empty string for items
	/// lacking it, so index n belongs to the n-th static on a page.
	/// </summary>
	private List<String> listFonetics = new List<String> ();
	private List<String> listTranslations = new List<String> ();
	private List<GameObject> listVocabularioPrefabs = new List<GameObject>();
	private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();

	private const int kPagesToShow = 0; // 0 ~ all pages
	private String vocabularioCardId;
    private const string kVocabularyPlist = "vocabulary.plist";
    private const string kSufijoFichaVocabulario = "F07";
    
	void Start(){
		setCardID();

		setTitle();

		// Both lists must be filled before showElements, which reads them by index.
		createFoneticsAndTranslations();

		initCard();

		initPages();

		// Para la ficha de vocabulario no mostramos la cabecera de nº de página*
        counterPrefab.SetActive(false);

		showElements();
	}

	// Update is called once per frame
	void Update(){

	}

	/// <summary>
	/// Passes kPagesToShow to selectRandomPages, rebuilds listPages as a new list of the same
	/// pages, and shows the first one; listPages must hold at least one page or indexing [0]
	/// throws.
	/// </summary>
	private void initPages(){
		
		selectRandomPages(kPagesToShow);
		
		listPages = new List<Page>(listPages);
		
		currentPage = listPages[0];
		currentPage.Showing = true;
	}

	/// <summary>
	/// The vocabulary card's folder name is the notebook code plus the F07 suffix; for example,
	/// code N1 gives N1F07. The first notebook card with that folder name becomes GameState's
	/// current card. If none matches, only a message is logged and the current card is left as it
	/// was.
	/// </summary>
	private void setCardID(){
		string notebookCode = GameState.Instance.CurrentNotebookCode;
		vocabularioCardId = notebookCode + kSufijoFichaVocabulario;

		List<Card> cardsForNotebook = UtilitiesViewers.getCardsForWorkBook(NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode)); 
		foreach(Card card in cardsForNotebook){
			if(card.FolderName.Equals(vocabularioCardId)){
				GameState.Instance.CurrenCard = card;
				return;
			}
		}

        Debug.Log("*** ATENCION: No se ha encontrado la ficha de vocabulario en la lista de fichas para este cuaderno. ESTO ES UN ERROR. ***");
	}

	private void setTitle(){
		Notebook currentNotebook = NotebooksController.getNotebookByID(GameState.Instance.CurrentNotebookCode);
		
		txtTitulo.text = currentNotebook.getTitleForLanguage(GameState.Instance.ActiveUserLanguaje);
	}

	private void createFoneticsAndTranslations(){

        string persistentdata = UtilitiesViewers.getPersistentDataPath();

        // The plist holds a Cuadernos list. Each entry whose ID equals the current notebook code
        // supplies Fonetica and Traduccion lists of per-language dictionaries. If several entries
        // match, their strings are appended one after another.
        PList vocabularyPlist = new PList(persistentdata + "/" + kVocabularyPlist);

        List<object> itemsCuaderno = (List<object>)vocabularyPlist["Cuadernos"];
        for(int i = 0; i < itemsCuaderno.Count; i++)
        {
            Dictionary<object, object> itemFicha = (Dictionary<object, object>)itemsCuaderno[i];
            if(itemFicha.ContainsKey("ID") && ((string)itemFicha["ID"]).Equals(GameState.Instance.CurrentNotebookCode))
            {
                List<object> itemListFonetica = (List<object>)itemFicha["Fonetica"];
                List<object> itemListTraduccion = (List<object>)itemFicha["Traduccion"];

                foreach(Dictionary<object, object> itemEleFonetica in itemListFonetica)
                { 
                    // A missing language still adds an empty string, so the items after it keep
                    // their positions.
                    if(itemEleFonetica.ContainsKey(GameState.Instance.ActiveUserLanguaje))
                    {
                        listFonetics.Add((string)itemEleFonetica[GameState.Instance.ActiveUserLanguaje]);
                    }
                    else
                    {
                        listFonetics.Add("");
                    }
                }

                foreach(Dictionary<object, object> itemEleTrad in itemListTraduccion)
                {
                    if(itemEleTrad.ContainsKey(GameState.Instance.ActiveUserLanguaje))
                    {
                        listTranslations.Add((string)itemEleTrad[GameState.Instance.ActiveUserLanguaje]);
                    }
                    else
                    {
                        listTranslations.Add("");
                    }
                }
            }
        }
    }

	/// <summary>
	/// Only pages marked Showing are laid out; the others are deactivated. On the shown page,
	/// draggables go to their initial positions, which are also recorded as drop positions. Statics
	/// are replaced by vocabulary prefabs. Sorting orders stack the background at 0, statics at 2,
	/// placeholders at 4 and draggables at 5.
	/// </summary>
	private void showElements(){
		
		//Background
		if (card.ImageBackGround.Length > 0) {
			sprBackground.SetSprite (spriteCollectionData, UtilitiesViewers.stringWithoutExtension (card.ImageBackGround));
			sprBackground.SortingOrder = 0;
			sprBackground.GetComponent<MeshRenderer> ().enabled = true;
		}
		
		//Mostramos todas las paginitas
		foreach(Page p in listPages){
			if(!p.Showing){
				p.PageContainer.SetActive(false);
			}else{
				
				// Calculate 'drop available' positions
				listAvailablePositions.Clear();
				
				// Contenedores
				foreach(GameObject container in p.ListContainersPrefabs){
					container.GetComponent<ContainerScript>().showContainer();
					// When the loop ends, zOrder holds the sorting order of the last container.
					zOrder = container.GetComponent<tk2dSprite>().SortingOrder;
				}
				
				// Draggables
				foreach(GameObject draggable in p.ListDraggablesPrefabs){
					draggable.GetComponent<DraggableScript>().MainController = controller;
					
					//Colocamos el prefab del Draggable en su posición
					Vector3 draggablePosition = new Vector3 (draggable.GetComponent<DraggableScript>().Draggable.PosInitialX, draggable.GetComponent<DraggableScript>().Draggable.PosInitialY, draggable.GetComponent<DraggableScript>().Draggable.PosInitialZ);
					draggable.transform.localPosition = draggablePosition;
					
					listAvailablePositions.Add (draggablePosition);
					
					draggable.GetComponent<DraggableScript>().showDraggable();
					
					draggable.GetComponent<tk2dSprite>().SortingOrder = 5;
					
					//Mostramos el placeholder si es necesario
					if(card.CreatePlaceholderDraggableElements>0){
						
						//Hacemos un clon transparente que se queda en la posición original
						GameObject draggablePlaceHolderCopy = new GameObject();
						draggablePlaceHolderCopy.name = "DraggablePlaceHolder";
						
						tk2dSprite phsSprite = draggablePlaceHolderCopy.AddComponent<tk2dSprite>();
						phsSprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(draggable.GetComponent<DraggableScript>().Draggable.ImageName));
						// CreatePlaceholderDraggableElements doubles as the placeholder's alpha. A
						// value of 0.3 leaves a 30% opaque copy at the starting spot; at 0 or
						// below, no copy is made.
						phsSprite.color = new Color(1f,1f,1f,card.CreatePlaceholderDraggableElements);
						
						draggablePlaceHolderCopy.transform.parent = draggable.transform.parent;
						phsSprite.transform.localPosition = draggable.transform.localPosition;
						
						phsSprite.SortingOrder = draggable.GetComponent<tk2dSprite>().SortingOrder -1;
						
						listPlaceHoldersSprites.Add(draggablePlaceHolderCopy);
						draggable.GetComponent<DraggableScript>().PlaceHolderPrefab = draggablePlaceHolderCopy;
					}
					
					//Mostramos el label del Draggable con el texto que tenga si es que tiene label
					if(draggable.GetComponent<DraggableScript>().Draggable.Label!=null && draggable.GetComponent<DraggableScript>().Draggable.Label.Count>0){
						draggable.GetComponent<DraggableScript>().showLabel();
					}
				}

				// Restarts at 0 for each shown page and pairs the n-th static with the n-th
				// phonetic and translation strings; statics past the end of a list get empty text.
				int indexPrefabs = 0;

				// Statics
				foreach(GameObject freeStatic in p.ListStaticsPrefabs){
                    //-- Instanciamos el prefab y ajustamos el texto a la posición del estático
                    GameObject staticVocabularioPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Viewer/VocabularioPrefab",typeof(GameObject)));
                    tk2dSprite sprite = staticVocabularioPrefab.transform.Find("Controller").GetComponent<VocabularyPrefabScript>().sprImagen;
                    sprite.SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(freeStatic.GetComponent<StaticScript>().Static.ImageName));
                    // The prefab sits 30 units below the static's initial position.
                    staticVocabularioPrefab.transform.localPosition = new Vector3(freeStatic.GetComponent<StaticScript>().Static.PosInitialX, freeStatic.GetComponent<StaticScript>().Static.PosInitialY - 30, freeStatic.GetComponent<StaticScript>().Static.PosInitialZ);
                    sprite.SortingOrder = 2;

                    staticVocabularioPrefab.transform.Find("Controller").GetComponent<VocabularyPrefabScript>().Prefab = staticVocabularioPrefab;
                    staticVocabularioPrefab.transform.Find("Controller").GetComponent<VocabularyPrefabScript>().Static = freeStatic.GetComponent<StaticScript>().Static;
                    staticVocabularioPrefab.transform.Find("Controller").GetComponent<VocabularyPrefabScript>().Card = freeStatic.GetComponent<StaticScript>().Card;
                    
                    staticVocabularioPrefab.transform.parent = freeStatic.transform.parent;
                    listVocabularioPrefabs.Add(staticVocabularioPrefab);

                    staticVocabularioPrefab.transform.Find("Controller").GetComponent<VocabularyPrefabScript>().txtFonetica.text = indexPrefabs < listFonetics.Count ? listFonetics[indexPrefabs] : "";
                    staticVocabularioPrefab.transform.Find("Controller").GetComponent<VocabularyPrefabScript>().txtTraduccion.text = indexPrefabs < listTranslations.Count ? listTranslations[indexPrefabs] : "";
                    indexPrefabs++;
                    
                    //Destruimos el prefab del estático original
                    freeStatic.SetActive(false);
					// SetActive above hides the static at once, while Destroy only removes it at
					// the end of the frame.
					Destroy(freeStatic);
				}
			}
		}
	}

    //-- Mostramos los Draggables en sitios aleatorios establecidos antes de mostrar la ficha
    private void showDraggablesAtRandomPositionsAtPage(Page pageItem)
    {
        // Gives each draggable a distinct random position from listAvailablePositions by removing
        // each position once it is used, then moves the draggable's placeholder to the same spot.
        // The page needs no more draggables than recorded positions. Every draggable needs a
        // placeholder, which exists only when CreatePlaceholderDraggableElements is above 0.
        int index;
        int i = 0;
        foreach (GameObject draggable in pageItem.ListDraggablesPrefabs)
        {
            index = UnityEngine.Random.Range(0, listAvailablePositions.Count);
            if (index == listAvailablePositions.Count)
            {
                index = listAvailablePositions.Count - 1;
            }

            draggable.GetComponent<DraggableScript>().showDraggableAtPosition(listAvailablePositions[index]);
            listAvailablePositions.RemoveAt(index);

            //Colocamos el PH en la posición en la que se quedó el original
            draggable.GetComponent<DraggableScript>().PlaceHolderPrefab.transform.localPosition = draggable.transform.localPosition;
            i++;
        }
    }

}
