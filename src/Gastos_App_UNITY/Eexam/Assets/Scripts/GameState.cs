/*
 * Holds session values for the whole program, created lazily as a singleton and reached through
 * Instance from any scene. It is not a component, so its values persist across scene loads. It
 * stores plain get/set values: active user identity, age, lesson, unit and language, notebook and
 * sheet codes, connectivity, pause and game-over flags, the card list and star flags.
 * LoadingSceneScript fills defaults at startup, and DBManager reads the user, age, lesson and
 * language to scope its score queries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameState
{

		private static GameState instance = null;
		private DateTime date;
		private string activeUserName;
		private int currentBPM;
		private int currentPageBookSelected;
		private int activeUserAge;
		private int activeUserLesson;
		/// <summary>
		/// Starts as "EN" until LoadingSceneScript overwrites it with the stored language, which
		/// may be "undefined".
		/// </summary>
		private string activeUserLanguaje="EN";
		private int activeUserID;
		private int activeUserUnit;
		private bool hasInternet;
		private string currentNotebookCode;
		private string currentNotebookFolder;
		private string currentSheetCode;
		
		private bool gamePaused;
		private bool gameOver;
		private Card currentCard;
		private List<Card> listCards = new List<Card>();

		private bool saveStars;
		private bool showStars;
		private bool fromPopUp;

		/// <summary>
		/// A second construction only logs an error. That object is never stored in instance, so
		/// Instance keeps returning the first one.
		/// </summary>
		public GameState ()
		{
			if (instance != null) {
				Debug.LogError ("Cannot have two instances of singleton. Self destruction in 3...");
				return;
			} else {
				instance = this;
				Debug.Log ("Init GAMESTATE*********");
			}
		}

		/// <summary>
		/// Creates the shared object on first access. The constructor stores itself in instance,
		/// which is why the result of new is not assigned here.
		/// </summary>
		public static GameState Instance {
				get {
					if (instance == null) {
							new GameState ();
					}
					
					return instance;
				}
			}
		
		public DateTime Date {
				get {
						return date;
				}
				set {
						date = value;
				}
		}

		public string ActiveUserName {
			get {
				return activeUserName;
			}
			set {
				activeUserName = value;
			}
		}

		public int CurrentBPM {
			get {
				return currentBPM;
			}
			set {
				currentBPM = value;
			}
		}

		public int CurrentPageBookSelected {
			get {
				return currentPageBookSelected;
			}
			set {
				currentPageBookSelected = value;
			}
		}

		public int ActiveUserAge {
			get {
				return activeUserAge;
			}
			set {
				activeUserAge = value;
			}
		}

		public int ActiveUserLesson {
			get {
				return activeUserLesson;
			}
			set {
				activeUserLesson = value;
			}
		}
		public string ActiveUserLanguaje
		{
			get
			{
				return activeUserLanguaje;
			}
			set
			{
				activeUserLanguaje = value;
			}
		}
		/// <summary>
		/// Filled by DBManager.GetActiveUserFromBD and used as the usuario filter in score queries.
		/// </summary>
		public int ActiveUserID
		{
			get
			{
				return activeUserID;
			}
			set
			{
				activeUserID = value;
			}
		}
		/// <summary>
		/// Set to -1 at startup and written by IndexesScript.getUnitForPage.
		/// </summary>
		public int ActiveUserUnit
		{
			get
			{
				return activeUserUnit;
			}
			set
			{
				activeUserUnit = value;
			}
		}

		public bool HasInternet {
			get {
				return hasInternet;
			}
			set {
				hasInternet = value;
			}
		}

		public string CurrentNotebookCode {
			get {
				return currentNotebookCode;
			}
			set {
				currentNotebookCode = value;
			}
		}
		
		public string CurrentNotebookFolder {
			get {
				return currentNotebookFolder;
			}
			set {
				currentNotebookFolder = value;
			}
		}

		public string CurrentSheetCode {
			get {
				return currentSheetCode;
			}
			set {
				currentSheetCode = value;
			}
		}
		
		/// <summary>
		/// The setter swaps the whole list reference. The getter hands out the live list, so
		/// changes through it are shared.
		/// </summary>
		public List<Card> ListCards {
			get {
				return listCards;
			}
			set{
				listCards = value;
			}
		}
		
		
		//play, pause y gameOver
		public void setGamePaused(bool isPaused){
			gamePaused = isPaused;
		}
		public bool getGamePaused(){
			return gamePaused;
		}
		
		public void setGameOver(bool isOver){
			gameOver = isOver;
		}
		
		public bool getGameOver(){
			return gameOver;
		}
		
		public Card CurrenCard{
			get{ return currentCard;}
			set{ currentCard = value;}
		}

		public bool SaveStars {
			get {
				return saveStars;
			}
			set {
				saveStars = value;
			}
		}

		public bool ShowStars {
			get {
				return showStars;
			}
			set {
				showStars = value;
			}
		}

		public bool FromPopUp {
			get {
				return fromPopUp;
			}
			set {
				fromPopUp = value;
			}
		}


}
