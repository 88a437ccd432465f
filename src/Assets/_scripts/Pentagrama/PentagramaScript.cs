/*
 * Shows the "pentagramaTxt" localized message in upper case, and atras loads the
 * PrinvipalViewerScene scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PentagramaScript : MonoBehaviour {


	public Text titulo;

	// Use this for initialization
	void Start () {
		titulo.text = Utilities.getLocalizedMessage ("pentagramaTxt").ToUpper ();
	}

	//Botones
	public void atras() {
		SceneManager.LoadScene ("PrinvipalViewerScene");
	}
}
