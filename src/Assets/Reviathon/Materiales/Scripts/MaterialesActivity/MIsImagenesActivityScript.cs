/*
 * Builds an activity screen from a per-unit, per-lesson folder under StreamingAssets. Start reads
 * info.plist and shows the info box. The showImage coroutine then loads fondo.png as the
 * background sprite. From the plist it spawns image slots and text boxes at the positions and
 * sizes given there. The plist entries are read whether or not the background loaded. The other
 * methods load VisorFichasScene, show or hide the info box, or activate the success object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MilaVia.DM;


public class MIsImagenesActivityScript : UnityEngine.MonoBehaviour {
	private PList hsPlist;
	
	public tk2dSprite fondo;
	public InfoBoxScript info;
	public GameObject anyadirPrefab;
	public GameObject textoPrefab;
	public GameObject exito;
	
	/// <summary>
	/// Runtime collection holding the background sprite built in showImage.
	/// </summary>
	private tk2dSpriteCollectionData spriteData;



    // Use this for initialization
    void Start () 
    {
		// The folder name is C, then the unit padded to five digits, then F, then the lesson
		// padded to two digits. For example, unit 12 and lesson 5 give C00012F05.
		string plistPath = Application.streamingAssetsPath+"/"+
				"Resources/FichasEspeciales"+"/"+
				"C"+string.Format("{00000:00000}F", GameState.Instance.ActiveUserUnit)+
				string.Format("{00:00}", GameState.Instance.ActiveUserLesson)+"/info.plist";
		
		this.hsPlist = new PList(plistPath);
		info.gameObject.SetActive(true);
		info.showInfoBox ();
		StartCoroutine (this.showImage());
    }

	private IEnumerator showImage()
	{
		string pathLocal = "file://"+ Application.streamingAssetsPath+"/"+
				"Resources/FichasEspeciales"+"/"+
				"C"+string.Format("{00000:00000}F", GameState.Instance.ActiveUserUnit)+
				string.Format("{00:00}", GameState.Instance.ActiveUserLesson)+"/"
				+"fondo.png";
		
		WWW coverDownload = new WWW(pathLocal);
		yield return coverDownload;
		
		if (coverDownload.error != null)
		{
			Debug.Log("URL ERROR*********" + coverDownload.error);
			
		}
		else
		{
			Texture2D tmpTexture = coverDownload.texture;
			if (tmpTexture == null)
			{
				Debug.Log("imagen vacia");
			}
			tk2dSpriteCollectionSize spriteCollectionSize = tk2dSpriteCollectionSize.ForTk2dCamera();
			// DestroyImmediate is needed here. Destroy only takes effect at the end of the frame,
			// so Find would keep returning the same object and the loop would never end. Every
			// object with this name is removed, whoever created it.
			while( GameObject.Find("SpriteCollection") ) 
			{
				DestroyImmediate( GameObject.Find("SpriteCollection") );
			}
			spriteData		= tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(tmpTexture, spriteCollectionSize, new Rect(0,0, tmpTexture.width,tmpTexture.height), new Vector2(tmpTexture.width * 0.5f, tmpTexture.height * 0.5f));
			
			fondo.SetSprite(spriteData, 0);
		}
		
		
		coverDownload.Dispose();
		
		Resources.UnloadUnusedAssets();
		if(hsPlist.ContainsKey("prefabsImagen"))
		{
			Dictionary<object, object> prefabImagenList = (Dictionary<object, object>)hsPlist["prefabsImagen"];
			if(prefabImagenList.Count > 0)
			{
				
				// Keys are cast to string, so a non-string key throws. Each entry must hold
				// posicion and tamnyo as "x,y" strings; for example, "120,-40" becomes (120, -40).
				// The size goes to the slot's InsertImageScript, which fits picked images inside
				// it.
				foreach(string key in prefabImagenList.Keys)
				{
					
					Dictionary<object, object> prefabData = (Dictionary<object, object>)prefabImagenList[key];
					GameObject tmpGO = GameObject.Instantiate(anyadirPrefab);
					tmpGO.transform.position = new Vector2(float.Parse(prefabData["posicion"].ToString().Split(',')[0]),float.Parse(prefabData["posicion"].ToString().Split(',')[1]));
					tmpGO.GetComponent<InsertImageScript>().yourSizeInPixels = new Vector2(float.Parse(prefabData["tamnyo"].ToString().Split(',')[0]),float.Parse(prefabData["tamnyo"].ToString().Split(',')[1]));
					tmpGO.SetActive(true);
				}
				
			}
		}
		if(hsPlist.ContainsKey("prefabsTexto"))
		{
			Dictionary<object, object> prefabTextoList = (Dictionary<object, object>)hsPlist["prefabsTexto"];
			if(prefabTextoList.Count > 0)
			{
				
				// The same tamnyo size is applied to the unselected and selected sliced sprites of
				// the text input. It also sets the collider's x and y while keeping its depth, so
				// the touch area matches what is drawn.
				foreach(string key in prefabTextoList.Keys)
				{	
					Dictionary<object, object> prefabData = (Dictionary<object, object>)prefabTextoList[key];
					GameObject tmpGO = GameObject.Instantiate(textoPrefab);
					tmpGO.transform.position = new Vector2(float.Parse(prefabData["posicion"].ToString().Split(',')[0]),float.Parse(prefabData["posicion"].ToString().Split(',')[1]));
					tmpGO.GetComponent<tk2dUITextInput>().unSelectedStateGO.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(float.Parse(prefabData["tamnyo"].ToString().Split(',')[0]),float.Parse(prefabData["tamnyo"].ToString().Split(',')[1]));
					tmpGO.GetComponent<tk2dUITextInput>().selectedStateGO.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(float.Parse(prefabData["tamnyo"].ToString().Split(',')[0]),float.Parse(prefabData["tamnyo"].ToString().Split(',')[1]));
					tmpGO.SetActive(true);
					tmpGO.GetComponent<BoxCollider>().size = new Vector3(float.Parse(prefabData["tamnyo"].ToString().Split(',')[0]),float.Parse(prefabData["tamnyo"].ToString().Split(',')[1]),tmpGO.GetComponent<BoxCollider>().size.z);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Both this method and atrasFicha load the same scene.
	/// </summary>
	void goToMainView()
	{
		Application.LoadLevel("VisorFichasScene");
	}
	
	void showInfoBox()
	{
		this.info.gameObject.SetActive(true);
		info.showInfoBox ();
	}
	
	void atrasFicha()
	{
		Application.LoadLevel("VisorFichasScene");
	}
	
	void hideInfoBox()
	{
		StartCoroutine(info.hide());
	}
	
	void showExitoSplash()
	{
		exito.SetActive(true);
	}
	
	
}
