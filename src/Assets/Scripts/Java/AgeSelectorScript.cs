/*
 * Drives the book-selection screen. Start resets shared GameState, localizes labels, shows either
 * the signed-in user or the demo buttons, and picks a brand and cover set from the language.
 * Choosing a book opens the viewer scene when the book is stored locally; otherwise it records the
 * age and opens the download panel, whose script reads ActiveUserAge and selectedImages from here.
 * Login runs as a coroutine of two chained POST requests and saves a CurrentUser on success.
 * Update keeps GameState.HasInternet in step with device reachability.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// JSON shape of the getUser reply after its square brackets are stripped; only the customer id is
/// read.
/// </summary>
[Serializable]
public class userIdClass {
	public string id_customer; 
}

/// <summary>
/// Wrapper so JsonUtility, which needs an object at the root, can parse the purchased-books array
/// as items.
/// </summary>
[Serializable]
public class ProductsData {
	public ProductItem[] items;
}

[Serializable]
public class ProductItem{
	public string id_product;
	public string isbn;
	public string book;
	public string quantity;
}

public class AgeSelectorScript : MonoBehaviour {
	
	public Image barraSuperior;
	private DBManager dBManager;
	public PanelFade fadeController;

	public Text eligeVer;
	public Text userTxt;
	public Text idiomTxt;
	public Text idiomTxt2;
	public Text btnCancelar;
	public Text marcaTexto;

	public Text tituloLogin;
	public Text textoIniciarSesion;
	public Text textPanelState;
	public Text txtSalir;

	public GameObject spinner;
	public GameObject userPanel;
	public GameObject downloadPanel;
	public GameObject userPanelState;
	public GameObject spinnerPanelState;
	public GameObject btnElegirVersion;
	public InputField mail;
	public InputField password;

	public List<Texture> andantinoVal;
	public List<Texture> cescendoAnd;
	public List<Texture> andantinoEng;
	public List<Texture> selectedImages;
	public List<RawImage> imagenesBotones;
	public List<GameObject> btnsDemo;

	public RawImage marca;
	public Texture melviraImg;
	public Texture zalmetoImg;

	// Use this for initialization
	void Start () {

		// Undoes the demo suffix that the download panel appends to the language before opening a
		// demo.
		GameState.Instance.ActiveUserLanguaje = GameState.Instance.ActiveUserLanguaje.Replace ("_DEMO", "");

		spinner.SetActive (false);

		dBManager = new DBManager ();

		// Sets unit and BPM to -1 and forces the language to ES_ES before updateLanguaje runs, so
		// the branches below see that value.
		GameState.Instance.ActiveUserUnit = -1;
		GameState.Instance.CurrentBPM = -1;
		GameState.Instance.ActiveUserLanguaje = "ES_ES";
		GameState.Instance.FromPopUp = false;
		dBManager.updateLanguaje ();

		// When the stored language is "undefined", the version scene is loaded on top and the rest
		// of setup is skipped.
		if (dBManager.getLanguaje ().Equals ("undefined")) {
			SceneManager.LoadScene ("VersionesScene", LoadSceneMode.Additive);
			return;
		}


		eligeVer.text = Utilities.getLocalizedMessage ("Titulo_Escoje_Idioma");
		userTxt.text = Utilities.getLocalizedMessage ("usuario");
		tituloLogin.text = textoIniciarSesion.text = Utilities.getLocalizedMessage ("conectar");
		txtSalir.text = Utilities.getLocalizedMessage ("salir");

		idiomTxt2.text = idiomTxt.text = Utilities.getLocalizedMessage ("idioma");
		btnCancelar.text = Utilities.getLocalizedMessage ("cancelar");

		// A saved user hides the demo buttons and shows the user's name; with no saved user, the
		// label invites login and the demos are shown.
		if (dBManager.getCurrentUser () != null) {
			userTxt.text = dBManager.getCurrentUser ().name;
			foreach (GameObject g in btnsDemo) {
				g.SetActive (false);
			}

		} else {
			userTxt.text = Utilities.getLocalizedMessage ("conectar");
			foreach (GameObject g in btnsDemo) {
				g.SetActive (true);
			}
		}

		// Languages containing VAL or EN use the second brand and cover set, the English set when
		// EN is present. ES_ES contains neither, so it takes the else branch: the first brand, a
		// green top bar of (0, 122, 47) over 255, and no version button.
		if (GameState.Instance.ActiveUserLanguaje.Contains ("VAL") || GameState.Instance.ActiveUserLanguaje.Contains ("EN")) {
			marcaTexto.text = "Andantino";
			marca.texture = zalmetoImg;
			marca.SetNativeSize ();
			if (GameState.Instance.ActiveUserLanguaje.Contains ("EN")) {
				selectedImages = andantinoEng;
			} else {
				selectedImages = andantinoVal;	
			}



		} else {
			marcaTexto.text = "Tutti crescendo";
			marca.texture = melviraImg;
			marca.SetNativeSize ();
			// Other languages in this branch keep whatever selectedImages held before.
			if (GameState.Instance.ActiveUserLanguaje.Contains ("ES_ES")) {
				selectedImages = cescendoAnd;
				barraSuperior.color = new Color (0f / 255, 122f / 255, 47f / 255, 255f / 255);
			}
			btnElegirVersion.SetActive (false);
		}

		// Covers are matched by index, so selectedImages needs at least as many entries as
		// imagenesBotones.
		for (int k = 0; k < imagenesBotones.Count; k++) {
			imagenesBotones [k].texture = selectedImages [k];
		}

	}

	/// <summary>
	/// Acts as a toggle: logs out a saved user and restores the demo buttons, or opens the login
	/// panel with the download panel hidden.
	/// </summary>
	public void goUser(){

		if (dBManager.getCurrentUser () != null) {
			dBManager.quitUser ();
			userTxt.text = Utilities.getLocalizedMessage ("conectar");
			foreach (GameObject g in btnsDemo) {
				g.SetActive (true);
			}
		} else {
			downloadPanel.SetActive (false);
			userPanel.SetActive (true);	
		}

	}

	public void closeUser(){

		userPanel.SetActive (false);	

	}

	public void goInfo(){

	}

	public void goPutCalle(){

		Application.Quit ();
	}


	public void goVersiones(){

		SceneManager.LoadScene ("VersionesScene", LoadSceneMode.Additive);


	}

	/// <summary>
	/// The book key is age plus language; for example, 3 with ES_ES gives "3_ES_ES". A stored book
	/// opens the viewer at unit 0, page 0. Otherwise the download panel opens and uses this age,
	/// counted from 1, to pick its cover.
	/// </summary>
	public void goNivel (int number){



		if (dBManager.isDownloadedCuaderno (number.ToString() + "_" + GameState.Instance.ActiveUserLanguaje)) {


			GameState.Instance.ActiveUserAge = number;
			GameState.Instance.ActiveUserUnit = 0;
			GameState.Instance.CurrentPageBookSelected = 0;

			spinner.SetActive (true);



			StartCoroutine (fadeController.goToScene ("PrinvipalViewerScene"));

		} else {


			GameState.Instance.ActiveUserAge = number;
			downloadPanel.SetActive (true);


		}

	}






	private IEnumerator closeLecturaAviso()
	{
		yield return new WaitForSeconds (0.45f);


	}

	private IEnumerator timerCloseLecturaAviso()
	{
		yield return new WaitForSeconds (5.45f);
		StartCoroutine (closeLecturaAviso ());


	}

	private IEnumerator checkInternetConnection(Action<bool> action){
		WWW www = new WWW("https://google.com");
		yield return www;
		if (www.error != null) {
			action (false);
		} else {
			action (true);
		}
	}

	private string salt = "SALT_PLACEHOLDER";

	/// <summary>
	/// Hashes the credentials, asks the server for the user and then for that user's purchases, and
	/// shows the outcome for four seconds. Only after that does it save the user or re-show the
	/// demo buttons.
	/// </summary>
	public IEnumerator loginRequest() {


		bool todoOk = false;

		userPanelState.SetActive (true);
		textPanelState.text = "";
		spinnerPanelState.SetActive (true);
		// Spins the indicator by -180 degrees about z every 300 seconds, at linear speed and
		// looping.
		iTween.RotateBy (spinnerPanelState, iTween.Hash ("z", -180.0f, "time", 300.0f, "easetype", "linear", "looptype", iTween.LoopType.loop));


		string passwordString = password.text;
		string userString = mail.text;


		//Primero convertimos la pass a Hasg MD5
		byte[] stringBytes = Encoding.ASCII.GetBytes( salt + passwordString );
		// The MD5 digest becomes 32 lowercase hex characters with the dashes removed; the token
		// then covers salt, user name and this hash.
		string passwordHashHex = BitConverter.ToString((new MD5CryptoServiceProvider()).ComputeHash( stringBytes ) ).Replace("-","").ToLower();

		//Ahora concatenamos el user + passwordHashHex
		stringBytes = Encoding.ASCII.GetBytes( salt + userString + passwordHashHex );
		string token = BitConverter.ToString((new MD5CryptoServiceProvider()).ComputeHash( stringBytes ) ).Replace("-","").ToLower();


		WWWForm form = new WWWForm();
		form.AddField("user", userString);
		form.AddField("passwd", passwordHashHex);
		form.AddField("function", "getUser");
		form.AddField("token", token);

		UnityWebRequest www = UnityWebRequest.Post ("https://books.example/garbenor/",form);
		www.chunkedTransfer = false;
		yield return www.SendWebRequest();
		if(www.isNetworkError || www.isHttpError) {
			Debug.Log(www.error);
			spinnerPanelState.SetActive (false);
			textPanelState.text = www.error;
		}else {
			Debug.Log("POST successful!");
			Debug.Log("Response: "+www.downloadHandler.text);

			// Replies shorter than five characters are taken to mean there is no such user.
			if(www.downloadHandler.text.Length < 5){
				spinnerPanelState.SetActive (false);
				textPanelState.text = Utilities.getLocalizedMessage("noExisteUsuario");
			}else{

				// Brackets become spaces so a one-element JSON array parses as a single object
				// with JsonUtility.
				userIdClass user = JsonUtility.FromJson<userIdClass> (www.downloadHandler.text.Replace('[',' ').Replace(']',' '));

				Debug.Log("user: "+user.id_customer);


				stringBytes = Encoding.ASCII.GetBytes( salt + user.id_customer);

				string token2 = BitConverter.ToString((new MD5CryptoServiceProvider()).ComputeHash( stringBytes ) ).Replace("-","").ToLower();


				WWWForm form3 = new WWWForm();
				form3.AddField("id_customer", user.id_customer);
				form3.AddField("function", "getBooksBought");
				form3.AddField("token", token2);

				// The first request is disposed before the variable is reused for the purchases
				// call.
				www.Dispose ();
				www = UnityWebRequest.Post ("https://books.example/garbenor/",form3);
				www.chunkedTransfer = false;
				yield return www.SendWebRequest();
				if(www.isNetworkError || www.isHttpError) {
					Debug.Log(www.error);
					spinnerPanelState.SetActive (false);
					textPanelState.text = www.error;
				}else {
					// The array reply is wrapped as {"items": ...} for JsonUtility; success is set
					// whether or not any book was bought.
					ProductsData books = JsonUtility.FromJson<ProductsData> ("{\"items\":"+www.downloadHandler.text+"}");
					spinnerPanelState.SetActive (false);

					Debug.Log("{\"items\":"+www.downloadHandler.text+"}");
					if (books.items.Length > 0) {
						textPanelState.text = Utilities.getLocalizedMessage("siComprasUser");
					} else {
						textPanelState.text = Utilities.getLocalizedMessage("noCOmprasUsuario");
					}

					todoOk = true;

				}
			}



		}
		// Disposes whichever request ran last, on every path.
		www.Dispose ();


		yield return new WaitForSeconds (4.0f);
		userPanelState.SetActive (false);

		if (todoOk) {

			CurrentUser user = new CurrentUser ();
			// The display name is the text before the first '@'; for example, "ana@host" gives
			// "ana". The password is not kept.
			user.name = userString.Split( new char[]{'@'})[0];
			user.email = userString; 
			user.pass = ""; 
			user.version = GameState.Instance.ActiveUserLanguaje;
			dBManager.saveUser (user);

			userTxt.text = user.name;
			userPanel.SetActive (false);
			foreach (GameObject g in btnsDemo) {
				g.SetActive (false);
			}

		} else {
			foreach (GameObject g in btnsDemo) {
				g.SetActive (true);
			}
		}




	}


	public void login(){

		StartCoroutine (loginRequest());

	}





	public void salir(){
		Application.Quit ();
	}

	/// <summary>
	/// Copies device reachability into GameState.HasInternet every frame; the download panel reads
	/// that flag before starting downloads.
	/// </summary>
	void Update () {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			GameState.Instance.HasInternet = false;
		} else {
			GameState.Instance.HasInternet = true;
		}
	}
}
