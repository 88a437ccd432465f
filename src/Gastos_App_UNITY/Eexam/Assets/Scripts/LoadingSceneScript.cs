/*
 * Startup scene. It keeps the screen awake, spins a loading icon, opens and seeds the local
 * database, loads the saved language and active user into GameState along with fixed defaults,
 * then checks connectivity and loads AgeSelectorScene either way.
 */
using UnityEngine;
using System.Collections;

public class LoadingSceneScript : MonoBehaviour 
{	
	public UnityEngine.UI.Text loadingTxt;
	public GameObject spinner;
	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		iTween.RotateBy(spinner,iTween.Hash("z",-180f,"time",300f,"easetype","linear","looptype",iTween.LoopType.loop));
		StartCoroutine(loadAll());
	}
	IEnumerator loadAll()
	{
		tk2dSystem.CurrentPlatform = "2x";
		DBManager managerDB = new DBManager();
		//creacion de base de dartos y user
		yield return StartCoroutine(managerDB.CreateDatabase());
		GameState.Instance.ActiveUserUnit = -1;
		GameState.Instance.ActiveUserAge = 3;
		GameState.Instance.HasInternet = false;
		GameState.Instance.ActiveUserLanguaje = managerDB.getLanguaje();
		managerDB.GetActiveUserFromBD();
		
		GameState.Instance.SaveStars = true;
		GameState.Instance.ShowStars = true;
		Debug.Log("Consuktamos si hay internet "+GameState.Instance.ActiveUserLanguaje);
		loadingTxt.text = Utilities.getLocalizedMessage("loading");
		
		//check if we have internet
		StartCoroutine(checkInternetConnection((isConnected)=>
		       {
			 if (isConnected)
			{
				GameState.Instance.HasInternet = true;
			}
			UnityEngine.SceneManagement.SceneManager.LoadScene("AgeSelectorScene");
			
		}));
	}
	/// <summary>
	/// Reports true when the request finishes with no error string, false otherwise, and the scene
	/// loads in both cases.
	/// </summary>
	IEnumerator checkInternetConnection(System.Action<bool> action)
	{
		WWW www = new WWW("https://google.com");
		yield return www;
		if (www.error != null) {
			action(false);
		} else {
			action(true);
		}
		www.Dispose();
	}

}
