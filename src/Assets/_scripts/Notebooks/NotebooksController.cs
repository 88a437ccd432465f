using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NotebooksController {

	/// <summary>
	/// Shared result of the last readNotebooks call, null until the first one runs. Each call
	/// assigns a new list, so a reference taken earlier keeps the old contents.
	/// </summary>
	public static List<Notebook> notebookList;

	//By default
	private const int kNumCuadernos = 6;
	/// <summary>
	/// Number of card folder names, F01 through F25, that notebooksInWorkbooksAndroid tries for one
	/// notebook.
	/// </summary>
	private const int kNumFichasPorCuaderno = 25;


	/// <summary>
	/// Rebuilds notebookList from scratch on every call. Every .plist file in a matching folder
	/// yields its own Notebook, so a folder holding two plists produces two entries with the same
	/// NotebookID. If the root folder does not exist, GetDirectories throws.
	/// </summary>
	public static List<Notebook> readNotebooks() {
		Debug.Log ("readNotebooks: ");
		notebookList = new List<Notebook> ();
		// The root path is read again on each call, so notebooks added or removed on disk since
		// the last call show up.
		string pathToNotebooks = UtilitiesViewers.getPathToCuadernos ();
		Debug.Log ("RutaLocal: " + pathToNotebooks);
		
		//Buscamos el directorio de los cuadernos
		DirectoryInfo rootNotebooksFolder = new DirectoryInfo (pathToNotebooks);
		// Let's get all directories that start with 'C'
		foreach (DirectoryInfo notebookDirectory in rootNotebooksFolder.GetDirectories("C*")) {
			
			//Id cuaderno
			string notebookID = notebookDirectory.Name;
			// The folder name doubles as the notebook ID; for example root "/nb" and folder "C01"
			// give ID "C01" and location "/nb/C01".
			string notebookFolderLocation = pathToNotebooks + "/" + notebookDirectory.Name;
			
			// Let's find in each folder '.plist' files
			DirectoryInfo directoryInfo = new DirectoryInfo(notebookFolderLocation);
			// Only .plist files directly inside the notebook folder are read; card subfolders are
			// not searched here.
			foreach (FileInfo plistFile in directoryInfo.GetFiles("*.plist")) {

				Notebook notebook = new Notebook();
				notebook.NotebookID 	= notebookID;
				notebook.FolderLocation = notebookFolderLocation;
				
				// The fields below are optional and set only when present, so a missing key leaves
				// that Notebook property at its default.
				PList notebookPList = new PList(notebookFolderLocation + "/" + plistFile.Name);

				// Miniatura
				if (notebookPList ["Miniatura"] != null) {
					// Miniatura is tested through the indexer rather than ContainsKey; when
					// present, the value must be a string or the cast throws.
					notebook.ImageLocation = (string)notebookPList ["Miniatura"];
				}

				// Titulo
				if (notebookPList.ContainsKey ("Titulo")) {
					// Titulo must be a nested dictionary; it is handed to the notebook by
					// reference, and any other value type makes the cast throw.
					Dictionary<System.Object,System.Object> titles = (Dictionary<System.Object,System.Object>)notebookPList ["Titulo"];
					notebook.Title			= titles;
				}
				
				if (notebookPList.ContainsKey ("thumbnailBGFilename")) {
					notebook.ImageBackgroundLocation 		= (string)notebookPList ["thumbnailBGFilename"];
				}
				
				//Version
				if (notebookPList.ContainsKey ("version")) {
					// Replacing commas with dots lets a value written as "1,5" parse as 1.5 under
					// the invariant culture; float.Parse throws on non-numeric text.
					double version = float.Parse (notebookPList ["version"].ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
				}
				
				// Every plist adds a notebook, even when none of the optional keys was present.
				notebookList.Add (notebook);
			}
		}
		
		return notebookList;
	}
	
	//Obtiene los cuadernos
	public static List<Card> notebooksInWorkbooks(Notebook workbook) {
		
		// Collects the cards of the current lesson from five consecutive card numbers derived from
		// GameState's ActiveUserUnit and ActiveUserLesson, so both must be set before the call. A
		// card folder that does not exist makes GetFiles throw, and a folder without the matching
		// plist simply adds no card.
		List<Card> cards = new List<Card> ();
		
		// Card folders are looked up directly under the notebook's FolderLocation, which
		// readNotebooks builds as root plus "/" plus the folder name.
		string notebookFolderLocation = workbook.FolderLocation;
		
		for (int iter = 1; iter <= 5; iter++) {
			// {00000:00000} pads the unit to five digits and {00:00} pads the card number to two,
			// and lesson n covers cards 5(n-1)+1 to 5n. For unit 3, lesson 2 and iter 1: (2-1)*5+1
			// = 6, giving folder "C00003F06".
			string cardFolderName = string.Format("C{00000:00000}", GameState.Instance.ActiveUserUnit) + string.Format("F{00:00}", (GameState.Instance.ActiveUserLesson - 1) * 5 + iter);

			Debug.Log ("Recorriendo ficha: " + cardFolderName);
			string cardFolderLocation = notebookFolderLocation + "/" + cardFolderName;
			
			// Let's find in each folder '.plist' files
			DirectoryInfo directoryInfo = new DirectoryInfo(cardFolderLocation);
			// The search pattern is the exact file name, so the loop runs at most once and reads
			// only the plist named after its folder.
			foreach (FileInfo cardPlistFile in directoryInfo.GetFiles(cardFolderName + ".plist")) {
				
				string cardPlistPath = cardFolderLocation + "/" + cardPlistFile.Name;
				
				PList notebookPList = new PList(cardPlistPath);
				
				// Cabecera is a nested PList holding the header fields, while every key read after
				// the header section sits at the top level of notebookPList. The cast throws if
				// Cabecera is not a PList.
				PList workbookBasicParams = (PList)notebookPList["Cabecera"];
				
				Card card = new Card ();
				
				//reseteamos resultados
				card.FolderName 	    = cardFolderName;	
				// FolderName and FolderLocation are set on every card before any optional key is
				// read.
				card.FolderLocation 	= cardFolderLocation;
				
				
				if (workbookBasicParams.ContainsKey ("Miniatura")) {
					string thumbnailFilename = (string)workbookBasicParams ["Miniatura"];
					// An empty thumbnail name leaves ImageLocation and Image untouched; both hold
					// the bare file name, not a path.
					if (thumbnailFilename.Length > 0) {
						card.ImageLocation 	= thumbnailFilename;
						card.Image 			= thumbnailFilename;
					}
				}

				if (workbookBasicParams.ContainsKey ("Fondo")) {
					string backgroundFilename = (string)workbookBasicParams ["Fondo"];
					if (backgroundFilename.Length > 0) {
						card.ImageBackgroundLocation 	= "file://" + cardFolderLocation + "/" + backgroundFilename;
						card.ImageBackGround 			= backgroundFilename;
					}
				}

				if (workbookBasicParams.ContainsKey ("Tipo")) {
					// Type decides further down which group of flags, Seleccion or Arrastre, is
					// read.
					card.Type = (string)workbookBasicParams ["Tipo"];
				}

				if (workbookBasicParams.ContainsKey ("NumPages")) {
					string numpages = (string)workbookBasicParams ["NumPages"];
					// NumPages is stored as a string in the header and must hold a plain integer,
					// otherwise int.Parse throws.
					card.NumPages = int.Parse (numpages);
				}

				if (workbookBasicParams.ContainsKey ("Titulo")) {
					// Titulo, Enunciado and narration must be nested dictionaries; they reach the
					// card by reference, and any other value type makes the cast throw.
					Dictionary<System.Object,System.Object> titles = (Dictionary<System.Object,System.Object>)workbookBasicParams ["Titulo"];
					card.Title			= titles;
				}
				
				if (workbookBasicParams.ContainsKey("Enunciado")) {
					Dictionary<System.Object,System.Object> descriptions = (Dictionary<System.Object,System.Object>)workbookBasicParams ["Enunciado"];
					card.Description		= descriptions;
				}

				if (workbookBasicParams.ContainsKey("narration")) {
					Dictionary<System.Object,System.Object> narrationSounds = (Dictionary<System.Object,System.Object>)workbookBasicParams ["narration"];
					card.Narration		= narrationSounds;
				}


				if (workbookBasicParams.ContainsKey ("backgroundSound")) {
					string backgroundSound = (string)workbookBasicParams ["backgroundSound"];
					// Only the bare sound file name reaches the card; an empty name leaves
					// BackgroundSound unset.
					if (backgroundSound.Length > 0) {
						string backgroundSoundLocation = "file://" + cardFolderLocation + "/" + backgroundSound;
						card.BackgroundSound 			= backgroundSound;
					}
				}
				
				

				// Labels
				if (notebookPList.ContainsKey ("Etiquetas")) {
					
					// Etiquetas lives at the top level, not in Cabecera. All four general keys are
					// read with the Dictionary indexer, so each must be present, or a
					// KeyNotFoundException is thrown, and each must be a string.
					Dictionary<System.Object,System.Object> labelsParams = (Dictionary<System.Object,System.Object>)notebookPList ["Etiquetas"];
					
					card.LabelAlign    = (string)labelsParams ["labelAlignGeneral"];
					card.LabelFontName = (string)labelsParams ["labelFontNameGeneral"];					
					string labelFontSize = (string)labelsParams ["labelFontSizeGeneral"];
					// An empty font size leaves LabelFontSize at its default instead of reaching
					// int.Parse.
					if (labelFontSize.Length > 0) {
						card.LabelFontSize = int.Parse(labelFontSize);
					}
					card.LabelPosition = (string)labelsParams ["labelPositionGeneral"];
				}
				
				                                                     
				if (notebookPList.ContainsKey("hasOrderSolution")) {
					// Boolean keys are cast directly, so the plist must store a real boolean; a
					// string such as "true" makes the cast throw. Without hasOrderSolution,
					// HasOrder keeps its Card default and only a log line is written.
					card.HasOrder = (bool)notebookPList["hasOrderSolution"];
				} else {
					Debug.Log ("Sin orden!!!");
				}
				
				if (notebookPList.ContainsKey("solutionBySound")) {
					card.SolutionBySound = (bool)notebookPList["solutionBySound"];
				}
				
				if (notebookPList.ContainsKey("crossword")) {
					card.IsCrosswords = (bool)notebookPList["crossword"];
				}
				
				if (notebookPList.ContainsKey("cellSize")) {
					// cellSize, paddingX, paddingY and rowSize go through ToString before
					// int.Parse, so both integer entries and numeric string entries are accepted.
					card.CellSize = int.Parse(notebookPList["cellSize"].ToString());
				}
				
				if (notebookPList.ContainsKey("areImages")) {
					card.SonImagenes = (bool)notebookPList["areImages"];
				} else {
					// areImages gets an explicit false default, whereas solutionBySound and
					// crossword above have no else branch and keep the Card defaults.
					card.SonImagenes = false;
				}			
				
			
				if (notebookPList.ContainsKey("paddingX")) {
					card.PaddingX = int.Parse(notebookPList["paddingX"].ToString());
				}		
				if (notebookPList.ContainsKey("paddingY")) {
					card.PaddingY = int.Parse(notebookPList["paddingY"].ToString());
				}	
				if (notebookPList.ContainsKey("rowSize")) {
					card.RowSize = int.Parse(notebookPList["rowSize"].ToString());
				}								
					

				// Only Seleccion and Arrastre cards get behavior flags; cards of any other type
				// keep Card defaults for all of them. Equals is case-sensitive, so "seleccion"
				// matches neither branch.
				if (card.Type.Equals ("Seleccion")) {
				
					if (notebookPList.ContainsKey("alPulsarSobreObjetivoGoNext")) {
						card.AlPulsarSobreObjetivoGoNext = (bool)notebookPList["alPulsarSobreObjetivoGoNext"];
					} else {
						// Each missing key gets an explicit default: true here and for
						// DraggablesConsumibles, HideLabel and ReturnDraggable, and false or 0 for
						// the other flags.
						card.AlPulsarSobreObjetivoGoNext = true;
					}					
					
					if (notebookPList.ContainsKey("allObjetivosVisibles")) {
						card.AllObjetivosVisibles = (bool)notebookPList["allObjetivosVisibles"];
					} else {
						card.AllObjetivosVisibles = false;
					}

					if (notebookPList.ContainsKey("markAllSolutions")) {
						card.MarkAllObjectives = (bool)notebookPList["markAllSolutions"];
					} else {
						card.MarkAllObjectives = false;
					}


					if (notebookPList.ContainsKey("touchablesRandom")) {
						card.TouchablesRandom = (bool)notebookPList["touchablesRandom"];
					} else {
						card.TouchablesRandom = false;
					}

					if (notebookPList.ContainsKey("keepCheck")) {
						card.KeepCheck = (bool)notebookPList["keepCheck"];
					} else {
						card.KeepCheck = false;
					}
	
					if (notebookPList.ContainsKey("txtPlaceholder")) {
						// txtPlaceholder must be a string and is parsed with the invariant
						// culture, so it needs a dot as decimal separator, e.g. "0.5" gives 0.5;
						// unlike the notebook version, commas are not converted first.
						card.CreatePlaceholderDraggableElements = float.Parse((string)notebookPList["txtPlaceholder"], System.Globalization.CultureInfo.InvariantCulture);
					} else {
						card.CreatePlaceholderDraggableElements = 0.0f;
					}			
					
					if (notebookPList.ContainsKey("disapearDraggableElement")) {
						card.DisapearDraggableElement = (bool)notebookPList["disapearDraggableElement"];
					} else {
						card.DisapearDraggableElement = false;
					}					
					
					if (notebookPList.ContainsKey("touchablesRandom")) {
						card.TouchablesRandom = (bool)notebookPList["touchablesRandom"];
					} else {
						card.TouchablesRandom = false;
					}

					if (notebookPList.ContainsKey("draggablesConsumibles")) {
						card.DraggablesConsumibles = (bool)notebookPList["draggablesConsumibles"];
					} else {
						card.DraggablesConsumibles = true; // Si no informa se asumen consumibles para mantener los que estaban ya creados
					}					
					
					if (notebookPList.ContainsKey("draggablesCarousel")) {
							card.DraggablesCarousel = (bool)notebookPList["draggablesCarousel"];
					} else {
							card.DraggablesCarousel = false;
					}					
					
					if (notebookPList.ContainsKey("errorEnabled")) {
						card.ErrorEnabled = (bool)notebookPList["errorEnabled"];
					} else {
						card.ErrorEnabled = false;
					}	
				
					if (notebookPList.ContainsKey("hideLabel")) {
						card.HideLabel = (bool)notebookPList["hideLabel"];
					} else {
						card.HideLabel = true;
					}	

					if (notebookPList.ContainsKey("returnDraggable")) {
						card.ReturnDraggable = (bool)notebookPList["returnDraggable"];
					} else {
						card.ReturnDraggable = true;
					}						

					if (notebookPList.ContainsKey("draggableRandom")) {
						card.DraggableRandom = (bool)notebookPList["draggableRandom"];
					} else {
						card.DraggableRandom = false;
					}						

					if (notebookPList.ContainsKey("seleccionObjetivos")) {
						card.IsSeleccionObjetivos = (bool)notebookPList["seleccionObjetivos"];
					} else {
						card.IsSeleccionObjetivos = false;
					}						

					if (notebookPList.ContainsKey("fichaLibre")) {
						// fichaLibre fills isFree in both type branches, with false when absent.
						card.isFree = (bool)notebookPList["fichaLibre"];
					} else {
						card.isFree = false;
					}	
				
				} else if (card.Type.Equals ("Arrastre")) {

					// Arrastre cards read the placeholder, disappearing, consumable, carousel,
					// error, label, return and random options as Seleccion does, plus
					// containersConsumibles, which only this branch reads; selection-only keys
					// such as keepCheck and markAllSolutions are ignored here.
					if (notebookPList.ContainsKey("txtPlaceholder")) {
						card.CreatePlaceholderDraggableElements = float.Parse((string)notebookPList["txtPlaceholder"], System.Globalization.CultureInfo.InvariantCulture);
					} else {
						card.CreatePlaceholderDraggableElements = 0.0f;
					}			
					
					if (notebookPList.ContainsKey("disapearDraggableElement")) {
						card.DisapearDraggableElement = (bool)notebookPList["disapearDraggableElement"];
					} else {
						card.DisapearDraggableElement = false;
					}	

					if (notebookPList.ContainsKey("draggablesConsumibles")) {
						card.DraggablesConsumibles = (bool)notebookPList["draggablesConsumibles"];
					} else {
						card.DraggablesConsumibles = true; // Si no informa se asumen consumibles para mantener los que estaban ya creados
					}						
					if (notebookPList.ContainsKey("draggablesCarousel")) {
						card.DraggablesCarousel = (bool)notebookPList["draggablesCarousel"];
					} else {
						card.DraggablesCarousel = false;
					}
					
					
					if (notebookPList.ContainsKey("containersConsumibles")) {
						card.ContainerConsumibles = (bool)notebookPList["containersConsumibles"];
					} else {
						card.ContainerConsumibles = false; 
					}					
				
					
					if (notebookPList.ContainsKey("errorEnabled")) {
						card.ErrorEnabled = (bool)notebookPList["errorEnabled"];
					} else {
						card.ErrorEnabled = false;
					}	
				
					if (notebookPList.ContainsKey("hideLabel")) {
						card.HideLabel = (bool)notebookPList["hideLabel"];
					} else {
						card.HideLabel = true;
					}	

					if (notebookPList.ContainsKey("returnDraggable")) {
						card.ReturnDraggable = (bool)notebookPList["returnDraggable"];
					} else {
						card.ReturnDraggable = true;
					}						

					if (notebookPList.ContainsKey("draggableRandom")) {
						card.DraggableRandom = (bool)notebookPList["draggableRandom"];
					} else {
						card.DraggableRandom = false;
					}						

					if (notebookPList.ContainsKey("fichaLibre")) {
						card.isFree = (bool)notebookPList["fichaLibre"];
					} else {
						card.isFree = false;
					}						
				
				}		

				// At most one card is added per iteration, so the list holds up to five cards in
				// card-number order.
				cards.Add (card);
			}
		}
		
		return cards;
	}	

	/// <summary>
	/// Reads the single card whose folder name is GameState.Instance.CurrentSheetCode, with the
	/// same key mapping, casts and defaults as notebooksInWorkbooks. Returns zero or one card;
	/// CurrentSheetCode must be set, and its folder must exist or GetFiles throws.
	/// </summary>
	public static List<Card> agileNotebooksInWorkbooks(Notebook workbook)
	{
		List<Card> cards = new List<Card> ();

		string notebookFolderLocation = workbook.FolderLocation;

		// The sheet code is used verbatim as both folder name and plist base name, e.g.
		// "C00003F06" reads C00003F06/C00003F06.plist.
		string cardFolderName = GameState.Instance.CurrentSheetCode;

		Debug.Log("Recorriendo ficha: " + cardFolderName);

		string cardFolderLocation = notebookFolderLocation + "/" + cardFolderName;

		// Let's find in each folder '.plist' files
		DirectoryInfo directoryInfo = new DirectoryInfo(cardFolderLocation);
		foreach (FileInfo cardPlistFile in directoryInfo.GetFiles(cardFolderName + ".plist"))
		{

			string cardPlistPath = cardFolderLocation + "/" + cardPlistFile.Name;

			PList notebookPList = new PList(cardPlistPath);

			// As in notebooksInWorkbooks, header fields come from Cabecera and layout and behavior
			// keys from the top level.
			PList workbookBasicParams = (PList)notebookPList["Cabecera"];

			Card card = new Card();

			//reseteamos resultados
			card.FolderName = cardFolderName;
			card.FolderLocation = cardFolderLocation;


			if (workbookBasicParams.ContainsKey("Miniatura"))
			{
				string thumbnailFilename = (string)workbookBasicParams["Miniatura"];
				if (thumbnailFilename.Length > 0)
				{
					card.ImageLocation = thumbnailFilename;
					card.Image = thumbnailFilename;
				}
			}

			if (workbookBasicParams.ContainsKey("Fondo"))
			{
				string backgroundFilename = (string)workbookBasicParams["Fondo"];
				if (backgroundFilename.Length > 0)
				{
					card.ImageBackgroundLocation = "file://" + cardFolderLocation + "/" + backgroundFilename;
					card.ImageBackGround = backgroundFilename;
				}
			}

			if (workbookBasicParams.ContainsKey("Tipo"))
			{
				card.Type = (string)workbookBasicParams["Tipo"];
			}

			if (workbookBasicParams.ContainsKey("NumPages"))
			{
				string numpages = (string)workbookBasicParams["NumPages"];
				card.NumPages = int.Parse(numpages);
			}

			if (workbookBasicParams.ContainsKey("Titulo"))
			{
				Dictionary<System.Object, System.Object> titles = (Dictionary<System.Object, System.Object>)workbookBasicParams["Titulo"];
				card.Title = titles;
			}

			if (workbookBasicParams.ContainsKey("Enunciado"))
			{
				Dictionary<System.Object, System.Object> descriptions = (Dictionary<System.Object, System.Object>)workbookBasicParams["Enunciado"];
				card.Description = descriptions;
			}

			if (workbookBasicParams.ContainsKey("narration"))
			{
				Dictionary<System.Object, System.Object> narrationSounds = (Dictionary<System.Object, System.Object>)workbookBasicParams["narration"];
				card.Narration = narrationSounds;
			}


			if (workbookBasicParams.ContainsKey("backgroundSound"))
			{
				string backgroundSound = (string)workbookBasicParams["backgroundSound"];
				if (backgroundSound.Length > 0)
				{
					string backgroundSoundLocation = "file://" + cardFolderLocation + "/" + backgroundSound;
					card.BackgroundSound = backgroundSound;
				}
			}



			// Labels
			if (notebookPList.ContainsKey("Etiquetas"))
			{

				Dictionary<System.Object, System.Object> labelsParams = (Dictionary<System.Object, System.Object>)notebookPList["Etiquetas"];

				card.LabelAlign = (string)labelsParams["labelAlignGeneral"];
				card.LabelFontName = (string)labelsParams["labelFontNameGeneral"];
				string labelFontSize = (string)labelsParams["labelFontSizeGeneral"];
				if (labelFontSize.Length > 0)
				{
					card.LabelFontSize = int.Parse(labelFontSize);
				}
				card.LabelPosition = (string)labelsParams["labelPositionGeneral"];
			}


			if (notebookPList.ContainsKey("hasOrderSolution"))
			{
				card.HasOrder = (bool)notebookPList["hasOrderSolution"];
			}
			else
			{
				Debug.Log("Sin orden!!!");
			}

			if (notebookPList.ContainsKey("solutionBySound"))
			{
				card.SolutionBySound = (bool)notebookPList["solutionBySound"];
			}

			if (notebookPList.ContainsKey("crossword"))
			{
				card.IsCrosswords = (bool)notebookPList["crossword"];
			}

			if (notebookPList.ContainsKey("cellSize"))
			{
				card.CellSize = int.Parse(notebookPList["cellSize"].ToString());
			}

			if (notebookPList.ContainsKey("areImages"))
			{
				card.SonImagenes = (bool)notebookPList["areImages"];
			}
			else
			{
				card.SonImagenes = false;
			}


			if (notebookPList.ContainsKey("paddingX"))
			{
				card.PaddingX = int.Parse(notebookPList["paddingX"].ToString());
			}
			if (notebookPList.ContainsKey("paddingY"))
			{
				card.PaddingY = int.Parse(notebookPList["paddingY"].ToString());
			}
			if (notebookPList.ContainsKey("rowSize"))
			{
				card.RowSize = int.Parse(notebookPList["rowSize"].ToString());
			}


			// Same type split as notebooksInWorkbooks: flags only for Seleccion and Arrastre, with
			// the same defaults.
			if (card.Type.Equals("Seleccion"))
			{

				if (notebookPList.ContainsKey("alPulsarSobreObjetivoGoNext"))
				{
					card.AlPulsarSobreObjetivoGoNext = (bool)notebookPList["alPulsarSobreObjetivoGoNext"];
				}
				else
				{
					card.AlPulsarSobreObjetivoGoNext = true;
				}

				if (notebookPList.ContainsKey("allObjetivosVisibles"))
				{
					card.AllObjetivosVisibles = (bool)notebookPList["allObjetivosVisibles"];
				}
				else
				{
					card.AllObjetivosVisibles = false;
				}

				if (notebookPList.ContainsKey("markAllSolutions"))
				{
					card.MarkAllObjectives = (bool)notebookPList["markAllSolutions"];
				}
				else
				{
					card.MarkAllObjectives = false;
				}


				if (notebookPList.ContainsKey("touchablesRandom"))
				{
					card.TouchablesRandom = (bool)notebookPList["touchablesRandom"];
				}
				else
				{
					card.TouchablesRandom = false;
				}

				if (notebookPList.ContainsKey("keepCheck"))
				{
					card.KeepCheck = (bool)notebookPList["keepCheck"];
				}
				else
				{
					card.KeepCheck = false;
				}

				if (notebookPList.ContainsKey("txtPlaceholder"))
				{
					card.CreatePlaceholderDraggableElements = float.Parse((string)notebookPList["txtPlaceholder"], System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					card.CreatePlaceholderDraggableElements = 0.0f;
				}

				if (notebookPList.ContainsKey("disapearDraggableElement"))
				{
					card.DisapearDraggableElement = (bool)notebookPList["disapearDraggableElement"];
				}
				else
				{
					card.DisapearDraggableElement = false;
				}

				if (notebookPList.ContainsKey("touchablesRandom"))
				{
					card.TouchablesRandom = (bool)notebookPList["touchablesRandom"];
				}
				else
				{
					card.TouchablesRandom = false;
				}

				if (notebookPList.ContainsKey("draggablesConsumibles"))
				{
					card.DraggablesConsumibles = (bool)notebookPList["draggablesConsumibles"];
				}
				else
				{
					card.DraggablesConsumibles = true; // Si no informa se asumen consumibles para mantener los que estaban ya creados
				}

				if (notebookPList.ContainsKey("draggablesCarousel"))
				{
					card.DraggablesCarousel = (bool)notebookPList["draggablesCarousel"];
				}
				else
				{
					card.DraggablesCarousel = false;
				}

				if (notebookPList.ContainsKey("errorEnabled"))
				{
					card.ErrorEnabled = (bool)notebookPList["errorEnabled"];
				}
				else
				{
					card.ErrorEnabled = false;
				}

				if (notebookPList.ContainsKey("hideLabel"))
				{
					card.HideLabel = (bool)notebookPList["hideLabel"];
				}
				else
				{
					card.HideLabel = true;
				}

				if (notebookPList.ContainsKey("returnDraggable"))
				{
					card.ReturnDraggable = (bool)notebookPList["returnDraggable"];
				}
				else
				{
					card.ReturnDraggable = true;
				}

				if (notebookPList.ContainsKey("draggableRandom"))
				{
					card.DraggableRandom = (bool)notebookPList["draggableRandom"];
				}
				else
				{
					card.DraggableRandom = false;
				}

				if (notebookPList.ContainsKey("seleccionObjetivos"))
				{
					card.IsSeleccionObjetivos = (bool)notebookPList["seleccionObjetivos"];
				}
				else
				{
					card.IsSeleccionObjetivos = false;
				}

				if (notebookPList.ContainsKey("fichaLibre"))
				{
					card.isFree = (bool)notebookPList["fichaLibre"];
				}
				else
				{
					card.isFree = false;
				}

			}
			else if (card.Type.Equals("Arrastre"))
			{

				if (notebookPList.ContainsKey("txtPlaceholder"))
				{
					card.CreatePlaceholderDraggableElements = float.Parse((string)notebookPList["txtPlaceholder"], System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					card.CreatePlaceholderDraggableElements = 0.0f;
				}

				if (notebookPList.ContainsKey("disapearDraggableElement"))
				{
					card.DisapearDraggableElement = (bool)notebookPList["disapearDraggableElement"];
				}
				else
				{
					card.DisapearDraggableElement = false;
				}

				if (notebookPList.ContainsKey("draggablesConsumibles"))
				{
					card.DraggablesConsumibles = (bool)notebookPList["draggablesConsumibles"];
				}
				else
				{
					card.DraggablesConsumibles = true; // Si no informa se asumen consumibles para mantener los que estaban ya creados
				}


				if (notebookPList.ContainsKey("containersConsumibles"))
				{
					card.ContainerConsumibles = (bool)notebookPList["containersConsumibles"];
				}
				else
				{
					card.ContainerConsumibles = false;
				}


				if (notebookPList.ContainsKey("errorEnabled"))
				{
					card.ErrorEnabled = (bool)notebookPList["errorEnabled"];
				}
				else
				{
					card.ErrorEnabled = false;
				}

				if (notebookPList.ContainsKey("hideLabel"))
				{
					card.HideLabel = (bool)notebookPList["hideLabel"];
				}
				else
				{
					card.HideLabel = true;
				}

				if (notebookPList.ContainsKey("returnDraggable"))
				{
					card.ReturnDraggable = (bool)notebookPList["returnDraggable"];
				}
				else
				{
					card.ReturnDraggable = true;
				}

				if (notebookPList.ContainsKey("draggableRandom"))
				{
					card.DraggableRandom = (bool)notebookPList["draggableRandom"];
				}
				else
				{
					card.DraggableRandom = false;
				}

				if (notebookPList.ContainsKey("fichaLibre"))
				{
					card.isFree = (bool)notebookPList["fichaLibre"];
				}
				else
				{
					card.isFree = false;
				}
			}
			
			// Reached only when the plist exists, so the result holds at most one card.
			cards.Add(card);
		}


		return cards;
	}


	//Obtiene los cuadernos
	public static List<Card> notebooksInWorkbooksAndroid(Notebook workbook) {		
		// Builds cards by probing the folder names NotebookID plus F01 to F25 and fetching each
		// plist through a WWW request instead of listing directories, so missing numbers are just
		// skipped. It reads only a subset of the keys used by notebooksInWorkbooks and applies
		// selection and drag flags to every card regardless of Tipo. It does not read GameState.
		Debug.Log ("notebooksInWorkbooksAndroid");
		List<Card> cards = new List<Card> ();
		
		string notebookFolderLocation = workbook.FolderLocation;
		
		for (int iter = 1; iter <= kNumFichasPorCuaderno; iter++) {
			// For example NotebookID "C00003" and iter 7 give "C00003F07"; ToString("00") pads to
			// two digits, so 25 stays "25".
			string cardFolderName = workbook.NotebookID + "F" + iter.ToString("00");
			
			string cardPlistPath = notebookFolderLocation + "/" + cardFolderName + "/" + cardFolderName + ".plist";
			
			Debug.Log ("rutaPlist: " + cardPlistPath);

			WWW wwwCuaderno = new WWW (cardPlistPath);
			// The empty loop keeps the caller waiting until the request finishes, so the method
			// returns only after every probe has completed.
			do {} while (!wwwCuaderno.isDone);

			//Error en carga plist
			Debug.Log ("Generando ficha: " + wwwCuaderno.error);			
			// A request that reports an error is disposed and skipped, so one unreadable card does
			// not stop the later numbers from being tried.
			if (wwwCuaderno.error != null) {
				wwwCuaderno.Dispose ();
				continue;
			}

			Card card = new Card ();
			
			//reseteamos resultados
			card.FolderName 	    = cardFolderName;	
			card.FolderLocation 	= notebookFolderLocation + "/" + cardFolderName;
			
			PList notebookPList = new PList(); 
			// The text is copied into the PList before Dispose, so Dispose must stay after
			// PListFromString.
			notebookPList.PListFromString (wwwCuaderno.text);
			wwwCuaderno.Dispose ();
			
			PList workbookBasicParams = (PList)notebookPList["Cabecera"];
			
			if (workbookBasicParams.ContainsKey ("Miniatura")) {
				string thumbnailFilename = (string)workbookBasicParams ["Miniatura"];
				if (thumbnailFilename.Length > 0) {
					card.ImageLocation 	= thumbnailFilename;
					card.Image 			= thumbnailFilename;
				}
			}
			
			if (workbookBasicParams.ContainsKey ("Fondo")) {
				string backgroundFilename = (string)workbookBasicParams ["Fondo"];
				if (backgroundFilename.Length > 0) {
					card.ImageBackgroundLocation 	= notebookFolderLocation  + "/"+ cardFolderName + "/" + backgroundFilename;
					card.ImageBackGround 			= backgroundFilename;
				}
			}
			
			if (workbookBasicParams.ContainsKey ("Tipo")) {
				card.Type = (string)workbookBasicParams ["Tipo"];
			}
			
			if (workbookBasicParams.ContainsKey ("NumPages")) {
				string numpages = (string)workbookBasicParams ["NumPages"];
				card.NumPages = int.Parse (numpages);
			} 
			
			if (workbookBasicParams.ContainsKey ("Titulo")) {
				Dictionary<System.Object,System.Object> titles = (Dictionary<System.Object,System.Object>)workbookBasicParams ["Titulo"];
				card.Title			= titles;
			}
						
			if (workbookBasicParams.ContainsKey("Enunciado")) {
				Dictionary<System.Object,System.Object> descriptions = (Dictionary<System.Object,System.Object>)workbookBasicParams ["Enunciado"];
				card.Description		= descriptions;
			}
			
			if (workbookBasicParams.ContainsKey ("narration")) {
				Dictionary<System.Object,System.Object> narrationSounds = (Dictionary<System.Object,System.Object>)workbookBasicParams ["narration"];
				card.Narration		= narrationSounds;
			}
			
			
			if (workbookBasicParams.ContainsKey ("backgroundSound")) {
				string backgroundSound = (string)workbookBasicParams ["backgroundSound"];
				if (backgroundSound.Length > 0) {
					string backgroundSoundLocation = notebookFolderLocation + "/" + cardFolderName + "/" + backgroundSound;
					card.BackgroundSound 			= backgroundSound;
				}
			}



			// Labels
			if (notebookPList.ContainsKey ("Etiquetas")) {
				
				Dictionary<System.Object,System.Object> labelsParams = (Dictionary<System.Object,System.Object>)notebookPList ["Etiquetas"];
				
				card.LabelAlign    = (string)labelsParams ["labelAlignGeneral"];
				card.LabelFontName = (string)labelsParams ["labelFontNameGeneral"];					
				string labelFontSize = (string)labelsParams ["labelFontSizeGeneral"];
				if (labelFontSize.Length > 0) {
					card.LabelFontSize = int.Parse(labelFontSize);
				}
				card.LabelPosition = (string)labelsParams ["labelPositionGeneral"];
			}
			
			
			if (notebookPList.ContainsKey("hasOrderSolution")) {
				card.HasOrder = (bool)notebookPList["hasOrderSolution"];
			} else {
				Debug.Log ("Sin orden!!!");
			}
			// Selection and drag flags are read for every card, whatever its Tipo, with the same
			// defaults as the typed branches of the other loaders.
			if (notebookPList.ContainsKey("alPulsarSobreObjetivoGoNext")) {
				card.AlPulsarSobreObjetivoGoNext = (bool)notebookPList["alPulsarSobreObjetivoGoNext"];
			} else {
				card.AlPulsarSobreObjetivoGoNext = true;
			}

			if (notebookPList.ContainsKey("allObjetivosVisibles")) {
				card.AllObjetivosVisibles = (bool)notebookPList["allObjetivosVisibles"];
			} else {
				card.AllObjetivosVisibles = false;
			}

			Debug.Log ("createPlaceholderDraggableElements Android");
			if (notebookPList.ContainsKey("txtPlaceholder")) {
				card.CreatePlaceholderDraggableElements = float.Parse((string)notebookPList["txtPlaceholder"], System.Globalization.CultureInfo.InvariantCulture);
			} else {
				card.CreatePlaceholderDraggableElements = 0.0f;
			}			
			
			if (notebookPList.ContainsKey("disapearDraggableElement")) {
				card.DisapearDraggableElement = (bool)notebookPList["disapearDraggableElement"];
			} else {
				card.DisapearDraggableElement = false;
			}					

			if (notebookPList.ContainsKey("draggablesConsumibles")) {
				card.DraggablesConsumibles = (bool)notebookPList["draggablesConsumibles"];
			} else {
				card.DraggablesConsumibles = true; // Si no informa se asumen consumibles para mantener los que estaban ya creados
			}						

			if (notebookPList.ContainsKey("errorEnabled")) {
				card.ErrorEnabled = (bool)notebookPList["errorEnabled"];
			} else {
				card.ErrorEnabled = false;
			}	

			if (notebookPList.ContainsKey("hideLabel")) {
				card.HideLabel = (bool)notebookPList["hideLabel"];
			} else {
				card.HideLabel = true;
			}	

			if (notebookPList.ContainsKey("returnDraggable")) {
				card.ReturnDraggable = (bool)notebookPList["returnDraggable"];
			} else {
				card.ReturnDraggable = true;
			}	

			if (notebookPList.ContainsKey("markAllSolutions")) {
				card.MarkAllObjectives = (bool)notebookPList["markAllSolutions"];
			} else {
				card.MarkAllObjectives = false;
			}


			if (notebookPList.ContainsKey("touchablesRandom")) {
				card.TouchablesRandom = (bool)notebookPList["touchablesRandom"];
			} else {
				card.TouchablesRandom = false;
			}
			Debug.Log ("3 Ponemos el card " + card.FolderName + " a " + card.TouchablesRandom);

			if (notebookPList.ContainsKey("draggableRandom")) {
				card.DraggableRandom = (bool)notebookPList["draggableRandom"];
			} else {
				card.DraggableRandom = false;
			}						

			if (notebookPList.ContainsKey("seleccionObjetivos")) {
				card.IsSeleccionObjetivos = (bool)notebookPList["seleccionObjetivos"];
			} else {
				card.IsSeleccionObjetivos = false;
			}						

			if (notebookPList.ContainsKey("fichaLibre")) {
				card.isFree = (bool)notebookPList["fichaLibre"];
			} else {
				card.isFree = false;
			}	
			// A card is added for every plist that loaded, up to 25.
			cards.Add (card);

        }
		
		return cards;
	}
	
	//Obtiene el cuaderno con este id
	public static Notebook getNotebookByID(string id) {
		// Rescans disk on every call through readNotebooks, replacing notebookList, then returns
		// the first notebook whose NotebookID matches by case-sensitive ordinal comparison. It
		// logs and returns null when none matches.
		readNotebooks ();
		
		foreach (Notebook notebook in notebookList) {
			if (notebook.NotebookID.Equals(id)) {
				return notebook;
			}
		}
		
		Debug.Log ("No se ha encontrado el notebook " + id);
		return null;
	}

}
