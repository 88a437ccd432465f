/*
 * Download panel for the book chosen on the selection screen, keyed as age_language with an
 * optional _DEMO suffix. OnEnable sets the title, cover and buttons from login state and demo
 * status. The button handlers either open the viewer for a stored book or queue an
 * ItemDescargableScript with DownloadsManager. Update polls DownloadsManager each frame for that
 * item and shows a percentage or an error. Once the book appears in the database, Update switches
 * the matching button to its open label, using the demo field to check the right key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class panelDescargasScript : MonoBehaviour {


	public Text descrpLogin;
	public Text loginBtn;
	public Text descrpComprar;
	public Text comprarBtn;
	public Text descrpDemo;
	public Text demoBtn;
	public Text title;
	public Text btnCancelar;
	public Text percentTxt;
	public Text panelNoIternetTxt;

	public Button demoBtnImg;

	public GameObject gameObjectLogin;
	public GameObject gameObjectDemo;
	public GameObject panelDescargando;
	public GameObject descarga;

	public GameObject panelNoIternet;

	public Sprite btnImgDescarga;
	public Sprite btnImgNormal;

	private DBManager dBManager;

	private ItemDescargableScript itemDescarga;

	public RawImage imgSiringa;
	public PanelFade fadeController;
	/// <summary>
	/// Suffix for the key that Update checks: "_DEMO" after a demo download starts, empty
	/// otherwise.
	/// </summary>
	string demo;
	public AgeSelectorScript forImages;

	void OnEnable(){


		Debug.Log ("OnEnable panelDescargasScript");
		demo = "";
		panelDescargando.SetActive (false);

		// Same language rule as the selection screen: VAL or EN picks the second brand title.
		if ( GameState.Instance.ActiveUserLanguaje.Contains ("VAL") || GameState.Instance.ActiveUserLanguaje.Contains ("EN")) {
			title.text = "Andantino " + GameState.Instance.ActiveUserAge.ToString();
		} else {
			title.text = "Tutti crescendo " +  GameState.Instance.ActiveUserAge.ToString();
		}

		btnCancelar.text = Utilities.getLocalizedMessage("cancelar");

		dBManager = new DBManager ();

		// Ages count from 1, so age 2 shows cover index 1.
		imgSiringa.texture = forImages.selectedImages [GameState.Instance.ActiveUserAge - 1];

		// Signed-in users get only the download action. Others get login, a purchase button, and a
		// demo button whose label and sprite show whether the demo is stored.
		if(dBManager.getCurrentUser() != null){
			gameObjectLogin.SetActive(false);

			descrpComprar.text = Utilities.getLocalizedMessage("descargar");
			comprarBtn.text = Utilities.getLocalizedMessage("descargar");

			gameObjectDemo.SetActive(false);


		}else{
			loginBtn.text = Utilities.getLocalizedMessage("conectar");
			descrpLogin.text = Utilities.getLocalizedMessage("conectarDescr");
			gameObjectLogin.SetActive(true);

			descrpComprar.text = "Hay que comprar";

			comprarBtn.text =Utilities.getLocalizedMessage("comprarBtn");

			gameObjectDemo.SetActive(true);



			descrpDemo.text = Utilities.getLocalizedMessage("probar");
			if(dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+"_DEMO")){
				demoBtn.text = Utilities.getLocalizedMessage("ver_demo");

				demoBtnImg.image.sprite = btnImgNormal;
			}else{
				demoBtn.text = Utilities.getLocalizedMessage("descargar_demo");

				demoBtnImg.image.sprite = btnImgDescarga;
			}

		}

		panelNoIternet.SetActive (false);
		panelNoIternetTxt.text = Utilities.getLocalizedMessage ("no_internet");
		descarga.SetActive (false);
		percentTxt.text ="";


	}

	/// <summary>
	/// Cancels the tracked download, if DownloadsManager still reports it, before hiding the panel;
	/// OnEnable resets the panel when it reopens.
	/// </summary>
	public void close(){

		if (itemDescarga != null) {
			DownloadsManager.Instance.RemoveItem (DownloadsManager.Instance.isDownloadingPack (itemDescarga));	
		}


		gameObject.SetActive (false);

	}


	public void descargarDemo(){

		if(dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+"_DEMO")){
			// Appending _DEMO makes the viewer load the demo book; the selection screen strips it
			// again in Start.
			GameState.Instance.ActiveUserLanguaje = GameState.Instance.ActiveUserLanguaje + "_DEMO";
			GameState.Instance.ActiveUserUnit = 0;
			GameState.Instance.CurrentPageBookSelected = 0;



			StartCoroutine(fadeController.goToScene("PrinvipalViewerScene"));
		}else{
			
			// HasInternet is kept current by the selection screen's Update.
			if (!GameState.Instance.HasInternet) {
				panelNoIternet.SetActive (true);
				return;
			}

			panelNoIternet.SetActive (false);
			panelDescargando.SetActive (true);

			itemDescarga = new ItemDescargableScript ();
			itemDescarga.Cuaderno = GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+"_DEMO";
			itemDescarga.Estado = 0;
			itemDescarga.Progreso = 0;
			// The archive name repeats the key, for example "2_ES_ES_DEMO.zip".
			itemDescarga.Url = "https://s3-eu-west-1.amazonaws.com/downloads-example/andantino/" + GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+"_DEMO.zip";




			demo = "_DEMO";

			DownloadsManager.Instance.StartNewDownload (itemDescarga);
		}
	}

	public void descargar(){

		if(dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje)){
			GameState.Instance.ActiveUserUnit = 0;
			GameState.Instance.CurrentPageBookSelected = 0;



			StartCoroutine(fadeController.goToScene("PrinvipalViewerScene"));
		}else{

			if (!GameState.Instance.HasInternet) {
				panelNoIternet.SetActive (true);
				return;
			}
			panelNoIternet.SetActive (false);


			// Without a saved user, the purchase web page opens instead of a download.
			if(dBManager.getCurrentUser() == null){
				
				Application.OpenURL("https://music.publisher.example/app/");

			}else{
				panelDescargando.SetActive (true);


				itemDescarga = new ItemDescargableScript ();
				itemDescarga.Cuaderno = GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje;
				itemDescarga.Estado = 0;
				itemDescarga.Progreso = 0;
				itemDescarga.Url = "https://s3-eu-west-1.amazonaws.com/downloads-example/andantino/" + GameState.Instance.ActiveUserAge+"_"+GameState.Instance.ActiveUserLanguaje+".zip";





				demo = "";
				DownloadsManager.Instance.StartNewDownload (itemDescarga);


			}

		}

	}



	// Update is called once per frame
	void Update () {

		// The login block is hidden on every frame, whatever OnEnable chose.
		gameObjectLogin.SetActive (false);

		Download download = null;
		if (itemDescarga != null) {
			download = DownloadsManager.Instance.isDownloadingPack (itemDescarga);
		}
		if(download != null){
			// Floor of progress >= 0 holds for any progress from 0 up, so the -1 failure value
			// falls through to the error check below.
			if(download.pack.Cuaderno == itemDescarga.Cuaderno && Mathf.Floor (download.DownloadProgress) >= 0){

				// Losing reachability mid-download shows the error panel and ends this frame's
				// update.
				if (Application.internetReachability == NetworkReachability.NotReachable) {
					descarga.SetActive (false);
					panelNoIternet.SetActive (true);
					panelNoIternetTxt.text = Utilities.getLocalizedMessage ("err_descarga");
					percentTxt.text ="Error";
					panelDescargando.SetActive (false);
					return;
				}
				panelNoIternet.SetActive (false);

				descarga.SetActive (true);
				// Progress is a 0–1 fraction, so 0.537 shows "53 %".
				percentTxt.text = Mathf.Floor (download.DownloadProgress*100) + " %";
				percentTxt.gameObject.SetActive (true);
				panelDescargando.SetActive (true);

			} else {
				if (download.DownloadProgress == -1 || download.downloadError) {
					descarga.SetActive (false);
					panelNoIternet.SetActive (true);
					panelNoIternetTxt.text = Utilities.getLocalizedMessage ("err_descarga");
					percentTxt.text ="Error";
					panelDescargando.SetActive (false);
				} else {
					descarga.SetActive (false);
 				}
			}
		} else {
			// With no active download, a book now stored under the current key switches its button
			// to the open or view-demo label.
			if (dBManager.isDownloadedCuaderno (GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + demo)) {
				descarga.SetActive (false);
				panelDescargando.SetActive (false);
				percentTxt.gameObject.SetActive (false);
				if (demo.Equals ("")) {

					comprarBtn.text = Utilities.getLocalizedMessage ("ir");
				} else {
					demoBtn.text = Utilities.getLocalizedMessage ("ver_demo");


					demoBtnImg.image.sprite = btnImgNormal;

				}
			}
		}
	}


}
