/*
 * Holds one card's content and its per-activity settings as plain get/set properties with no
 * logic. Other code fills it and then reads it: CardItemController uses Title, Type,
 * FolderLocation and ImageLocation to label the tile, load its picture and pick a scene.
 * CardsController uses Image to pick the tile's sprite from the notebook atlas. Strings start
 * empty and numbers start at zero, except NumPages, while Title, Description, Narration and Type
 * stay null until they are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Card
{
    /// <summary>
    /// FolderName is what CardItemController.CardName reads and writes.
    /// </summary>
    private string folderName = "";
    /// <summary>
    /// FolderLocation and ImageLocation are joined with a slash to form the file path of the card
    /// picture. An empty ImageLocation makes CardItemController skip loading the picture.
    /// </summary>
    private string folderLocation = "";
    private string imageLocation = "";
    private string imageBackgroundLocation = "";
    /// <summary>
    /// Image is passed through UtilitiesViewers.stringWithoutExtension to name the tile's sprite in
    /// the notebook atlas.
    /// </summary>
    private string image = "";
    private string imageBackground = "";
    private string backgroundSound = "";

    private string labelAlign = "";
    private string labelFontName = "";
    private string labelPosition = "";
    private int labelFontSize = 0;

    /// <summary>
    /// Title's keys are compared against GameState's active user language to find the display text.
    /// It has no default, so it must be assigned before the card tile's title lookup runs.
    /// </summary>
    private Dictionary<object, object> title;
    private Dictionary<object, object> description;
    /// <summary>
    /// Score starts at zero, and the setter accepts any float, including negative values.
    /// </summary>
    private float score = 0;

    /// <summary>
    /// Type picks the activity scene in CardItemController.loadCard by exact string match. It is
    /// null until set, and loadCard calls Equals on it.
    /// </summary>
    private string type;
    private Dictionary<object, object> narration;
    /// <summary>
    /// Available and every bool flag below start as false.
    /// </summary>
    private bool available = false;



    /// <summary>
    /// These are per-activity behaviour flags and sizes. Each is stored as given, with no
    /// validation and no cross-checks, so any consistency between them is up to the code that fills
    /// and reads them.
    /// </summary>
    private bool alPulsarSobreObjetivoGoNext;
    private bool allObjetivosVisibles;
    private float createPlaceholderDraggableElements;
    private bool disapearDraggableElement;
    private bool draggablesConsumibles;
    private bool draggablesCarousel;
    private bool containerConsumibles;
    private bool errorEnabled;
    private bool hideLabel;
    private bool returnDraggable;
    //SELECCION-----------------------------------
    private bool seleccionObjetivos;
    //BINGO----------------------------------------
    private bool hasOrder;
    private bool draggableRandom;
    private bool free;
    private bool markAllObjectives;
    private bool touchablesRandom;
    //TRAZO----------------------------------------
    private bool solutionBySound;
    private bool keepCheck;
    private bool crosswords = false;
    //CUENTO
    private bool muestraTexto;
    //AHORCADO-------------------------------------
    private int numColumnas;
    /// <summary>
    /// These counts and grid sizes default to zero and accept any int, including negative values.
    /// </summary>
    private int numFilas;
    private int numCells;
    private int numCouples;
    private int numWords;
    private int increment;
    /// <summary>
    /// NumPages is the only counter with a non-zero default, so a card that never sets it reads as
    /// one page.
    /// </summary>
    private int numPages = 1;

    //SOPA LETRAS-----------------------------------
    private int cellSize;
    /// <summary>
    /// The cell size, paddings and row size also default to zero and are stored without checks.
    /// </summary>
    private bool sonImagenes;
    private int paddingX;
    private int paddingY;
    private int rowSize;



    public int PaddingX
    {
        get { return this.paddingX; }
        set { this.paddingX = value; }
    }

    public int PaddingY
    {
        get { return this.paddingY; }
        set { this.paddingY = value; }
    }

    public int RowSize
    {
        get { return this.rowSize; }
        set { this.rowSize = value; }
    }
	
	
    public string FolderName
    {
        get { return this.folderName; }
        set { this.folderName = value; }
    }

    public string FolderLocation
    {
        get { return this.folderLocation; }
        set { this.folderLocation = value; }
    }

    public string Image
    {
        get { return this.image; }
        set { this.image = value; }
    }

    public string ImageLocation
    {
        get { return this.imageLocation; }
        set { this.imageLocation = value; }
    }

    public string ImageBackgroundLocation
    {
        get { return this.imageBackgroundLocation; }
        set { this.imageBackgroundLocation = value; }
    }
    
    /// <summary>
    /// ImageBackGround and ImageBackgroundLocation hold a background image name and location; both
    /// are empty until set.
    /// </summary>
    public string ImageBackGround
    {
        get { return this.imageBackground; }
        set { this.imageBackground = value; }
    }

    /// <summary>
    /// The label settings start as empty strings, and LabelFontSize starts at zero.
    /// </summary>
    public string LabelAlign
    {
        get { return this.labelAlign; }
        set { this.labelAlign = value; }
    }

    public string LabelFontName
    {
        get { return this.labelFontName; }
        set { this.labelFontName = value; }
    }

    public int LabelFontSize
    {
        get { return this.labelFontSize; }
        set { this.labelFontSize = value; }
    }


    public string LabelPosition
    {
        get { return this.labelPosition; }
        set { this.labelPosition = value; }
    }
    
    /// <summary>
    /// The getter returns the stored dictionary itself, so a change made through it is seen by
    /// every reader of this card.
    /// </summary>
    public Dictionary<object, object> Title
    {
        get { return this.title; }
        set { this.title = value; }
    }
    
    public Dictionary<object, object> Description
    {
        get { return this.description; }
        set { this.description = value; }
    }

    /// <summary>
    /// Description and Narration, like Title, are object-keyed dictionaries that stay null until
    /// assigned.
    /// </summary>
    public Dictionary<object, object> Narration
    {
        get { return this.narration; }
        set { this.narration = value; }
    }

    public float Score
    {
        get { return this.score; }
        set { this.score = value; }
    }

    public string Type
    {
        get { return this.type; }
        set { this.type = value; }
    }

    /// <summary>
    /// BackgroundSound starts as an empty string, not null.
    /// </summary>
    public string BackgroundSound
    {
        get { return this.backgroundSound; }
        set { this.backgroundSound = value; }
    }

    public bool AlPulsarSobreObjetivoGoNext
    {
        get { return this.alPulsarSobreObjetivoGoNext; }
        set { this.alPulsarSobreObjetivoGoNext = value; }
    }

    public bool SonImagenes
    {
        get { return this.sonImagenes; }
        set { this.sonImagenes = value; }
    }

    public bool AllObjetivosVisibles
    {
        get { return this.allObjetivosVisibles; }
        set { this.allObjetivosVisibles = value; }
    }

    public float CreatePlaceholderDraggableElements
    {
        get { return this.createPlaceholderDraggableElements; }
        set { this.createPlaceholderDraggableElements = value; }
    }

    public bool DisapearDraggableElement
    {
        get { return this.disapearDraggableElement; }
        set { this.disapearDraggableElement = value; }
    }

    public bool DraggablesConsumibles
    {
        get { return this.draggablesConsumibles; }
        set { this.draggablesConsumibles = value; }
    }

    public bool DraggablesCarousel
    {
        get { return this.draggablesCarousel; }
        set { this.draggablesCarousel = value; }
    }

    public bool ContainerConsumibles
    {
        get { return this.containerConsumibles; }
        set { this.containerConsumibles = value; }
    }

    public bool ErrorEnabled
    {
        get { return this.errorEnabled; }
        set { this.errorEnabled = value; }
    }

    public bool HideLabel
    {
        get { return this.hideLabel; }
        set { this.hideLabel = value; }
    }
    public bool ReturnDraggable
    {
        get { return this.returnDraggable; }
        set { this.returnDraggable = value; }
    }
    public bool IsSeleccionObjetivos
    {
        get { return this.seleccionObjetivos; }
        set { this.seleccionObjetivos = value; }
    }
    public bool IsCrosswords
    {
        get { return this.crosswords; }
        set { this.crosswords = value; }
    }
    public bool SolutionBySound
    {
        get { return this.solutionBySound; }
        set { this.solutionBySound = value; }
    }
    public bool KeepCheck
    {
        get { return this.keepCheck; }
        set { this.keepCheck = value; }
    }
    public bool MuestraTexto
    {
        get { return this.muestraTexto; }
        set { this.muestraTexto = value; }
    }
    //AHORCADO---------------------------------------
    public int NumColumnas
    {
        get { return this.numColumnas; }
        set { this.numColumnas = value; }
    }
    public int NumFilas
    {
        get { return this.numFilas; }
        set { this.numFilas = value; }
    }
    public int NumWords
    {
        get { return this.numWords; }
        set { this.numWords = value; }
    }
    public int NumCouples
    {
        get { return this.numCouples; }
        set { this.numCouples = value; }
    }
    public int NumCells
    {
        get { return this.numCells; }
        set { this.numCells = value; }
    }
    public int Increment
    {
        get { return this.increment; }
        set { this.increment = value; }
    }
    public int NumPages
    {
        get { return this.numPages; }
        set { this.numPages = value; }
    }
    //BINGO------------------------------------------
    public bool HasOrder
    {
        get { return this.hasOrder; }
        set { this.hasOrder = value; }
    }
    public bool DraggableRandom
    {
        get { return this.draggableRandom; }
        set { this.draggableRandom = value; }
    }
    public bool isFree
    {
        get { return this.free; }
        set { this.free = value; }
    }
    public bool Available
    {
        get { return this.available; }
        set { this.available = value; }
    }
    public bool MarkAllObjectives
    {
        get { return this.markAllObjectives; }
        set { this.markAllObjectives = value; }
    }
    public bool TouchablesRandom
    {
        get { return this.touchablesRandom; }
        set { this.touchablesRandom = value; }
    }
     
    //SOPA LETRAS ------------------------------------
    public int CellSize
    {
        get { return this.cellSize; }
        set { this.cellSize = value; }
    }


}
