using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Linq;
using System.Security.Cryptography;

public class UtilitiesViewers{

	public const string kCardTypeArrastre = "Arrastre";
	public const string kCardTypeSeleccionObjetivos = "Seleccion";
	public const string kCardTypeMemory = "Memory";
	public const string kCardTypeDiferencias = "Difference";
	public const string kCardTypePintar = "Pintar";
	public const string kCardTypeContar = "Count";
	public const string kCardTypeAhorcado = "Ahorcado";
	public const string kCardTypeCrucigrama = "Crucigrama";
	public const string kCardTypeMaths = "Maths";
	public const string kCardTypePuzzle = "Puzzle";
	public const string kCardTypeMusical = "Musical";
	public const string kCardTypeVocabulary = "Vocabulary";
	public const string kCardTypeLibre = "Libre";
	public const string kCardTypeWordsearch = "Wordsearch";
	public const string kCardTypeLaberinto = "Laberinto";
	public const string kCardTypeSelectPaint = "SelectPaint";
	public const string kCardTypeMemoryObjective = "MemoryObjective";
	public const string kCardTypeNotDefined = "Sin Tipo Definido";
	public const string kCardTypeTrazo = "Trazo";
	public const string kCardTypeSeleccionOrdenado = "Translation";
	public const string kCardTypeTexto = "Texto";
	
	public const string kSceneArrastre = "Arrastre";
	public const string kSceneSeleccionObjetivos = "SeleccionObjetivos";
	public const string kSceneSeleccionArrastreOrdenado =  "SeleccionArrastreOrdenado";
	public const string kSceneSeleccionArrastreOrdenadoInternacional = "SeleccionArrastreOrdenadoInternacional";
	public const string kSceneVocabulario = "Vocabulario";
	public const string kScenePintar = "Paint";
	public const string kSceneLibre = "Libre";
	public const string kSceneMemory = "Memory";
	public const string kSceneSopaLetras = "SopaLetrasScene";
	public const string kSceneAhorcado = "Ahorcado";
	public const string kScenePuzzle = "Puzzle";
	public const string kSceneSeleccionOrdenado = "SeleccionOrdenadoTexto";
	public const string kSceneDifferences = "Differences";
	public const string kSceneContar = "Contar";
	public const string kSceneLaberinto = "Laberinto";
	public const string kSceneCrucigrama = "Crucigrama";
	public const string kSceneInicio = "Inicio";
	public const string kSceneLegal = "Legal";
	public const string kSceneSelectPintar = "PintarSeleccion";
	public const string kSceneMemoryObjective = "MemoryObjective";
	public const string kSceneTrazo = "Trazo";
	public const string kSceneTexto = "Texto";
	
	public const int kNumMaxStars = 3;	
	public const int kMaxScore = 450; // 50 haciendo todo perfectamente de manera innata * 9 mejoras = 450
	public const int kMaxScoreWorkBook = 15; // 5 actividades * 3 estrellas max = 15

	public static string NOTEBOOK_CODE = "C00001";

	public const string kKeyFirstRun = "firstRunDone";
	public const string kKeyRegaloShowing = "regaloShowing";
	public const string kKeyRegaloAlreadyShowed = "regaloAlreadyShowed";
	public const string kKeyShowInstructions = "showInstructions";
	public const string kResourcesPackName = "FreePack.zip"; 
	public const string kPackageName = "C00001.zip"; // Este es el paquete que adjuntaremos a la aplicación

	public const string kCuadernosParentFolder = "Resources";
	public const string kBackScene = "PrinvipalViewerScene";

	public static string URLServiceCode = "http://codes.example/checkCode";
	public static string AppIdServiceCode = "YOUR_APP_ID";

	public static Color backgroundColor = new Color(0.964f, 0.945f, 0.905f);
	public static Color AmarilloGarbenorColor = new Color(251.0f/255.0f, 195.0f/255.0f, 23.0f/255.0f); //#FBC317
	public static Color backgroundColorBlue = new Color(194.0f/255.0f, 243.0f/255.0f, 240.0f/255.0f, 1.0f);  //#C2F3F0
	public static Color backgroundColorWhite = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	//Locutor por defecto
	private static string defaultLanguage = "VAL";

	//Sección del cuaderno.
	public enum tCardSceneSection{
		kBath = 1,
		kKitchen = 2,
		kDentist= 3,
	}

	public static tCardSceneSection cardSceneSection = tCardSceneSection.kBath;





	private const string kLocalizedMessagesFile = "LocalizedMessages.plist";

	/** LOCALIZEDMESSAGESKEY **/
	public const string kKeyMessage_Main_CuadernoBloqueado = "k_main_cuadernoBloqueado";
	public const string kKeyMessage_Main_Teoria = "k_main_teoria";
	public const string kKeyMessage_Exito_0_Estrellas_Opcion1 = "k_exito_0_estrellas_opcion1";
	public const string kKeyMessage_Exito_0_Estrellas_Opcion2 = "k_exito_0_estrellas_opcion2";
	public const string kKeyMessage_Exito_1_Estrella_Opcion1 = "k_exito_1_estrella_opcion1";
	public const string kKeyMessage_Exito_1_Estrella_Opcion2 = "k_exito_1_estrella_opcion2";
	public const string kKeyMessage_Exito_2_Estrellas_Opcion1 = "k_exito_2_estrellas_opcion1";
	public const string kKeyMessage_Exito_2_Estrellas_Opcion2 = "k_exito_2_estrellas_opcion2";
	public const string kKeyMessage_Exito_3_Estrellas_Opcion1 = "k_exito_3_estrellas_opcion1";
	public const string kKeyMessage_Exito_3_Estrellas_Opcion2 = "k_exito_3_estrellas_opcion2";
	public const string kKeyMessage_Main_Internet = "k_main_internet";
	public const string kKeyMessage_Compras_Codigo_Imposible = "k_compras_codigo_imposible";
	public const string kKeyMessage_Compras_Codigo_Valido = "k_compras_codigo_valido";
	public const string kKeyMessage_Compras_Codigo_No_Valido = "k_compras_codigo_no_valido";
	public const string kKeyMessage_Compras_Info = "k_compras_info";
	public const string kKeyMessage_Compras_Codigo = "k_compras_codigo";
	public const string kKeyMessage_Compras_Validar = "k_compras_validar";
	public const string kKeyMessage_Compras_No_Inicializadas = "k_compras_no_inicializadas";
	public const string kKeyMessage_Compras_Fallo_Al_Comprar = "k_compras_fallo_al_comprar";
	public const string kKeyMessage_Compras_Timeout = "k_compras_timeout";
	public const string kKeyMessage_Main_Cuaderno_Completado_Parte1 = "k_main_cuaderno_completado_1";  //He terminado_el lecciones_del_cuaderno_
	public const string kKeyMessage_Main_Cuaderno_Completado_Parte2 = "k_main_cuaderno_completado_2"; //con_todas_las_estrellas,_excelente_trabajo_ 
	public const string kKeyMessage_Main_Cuaderno_Completado_100_Parte1 = "k_main_cuaderno_completado_100_1";  //He terminado_el lecciones_del_cuaderno_
	public const string kKeyMessage_Main_Cuaderno_Completado_100_Parte2 = "k_main_cuaderno_completado_100_2"; //con_todas_las_estrellas,_excelente_trabajo_ 
	public const string kKeyMessage_Main_Cuaderno_Completado_Todos = "k_main_cuaderno_completado_Todos";
	public const string kKeyMessage_Loading_Cargando = "k_loading_cargando"; //Cargando
	public const string kKeyMessage_Loading_Empezamos = "k_loading_empezamos";  //Empezamos
    public const string kKeyMessage_Inicio_Terminos_Legales = "k_inicio_terminos_legales";
    public const string kKeyMessage_Legal_Terminos_Legales = "k_legal_terminos_legales";

	//Locutor por defecto
	public static string kKeyAjustesLanguage = "key_language";
	
	//Número de locutores por defecto
	public const int kNumPlayers = 6;

	/** ***************************************************************************************************
	 * Determina si estamos en verano para poder mostrar otro logo en la pantalla de inicio
     *****************************************************************************************************/
    public static bool IsSummer()
    {
        bool estamosEnVerano = false;

        string patternDate = "yyyy##MM##dd HH*mm*ss";
        string dataInicio = DateTime.Now.Year+"##" + "06##" + "21 00*00*00"; // usamos 21 de junio para arrancar las series de verano
        string dataFin = DateTime.Now.Year + "##" + "09##" + "15 00*00*00";

        // Creamos un calendario con la fecha exacta y para comparar que está dentro del rango está en verano
        DateTime inicio = DateTime.ParseExact(dataInicio, patternDate, null);
        DateTime fin = DateTime.ParseExact(dataFin, patternDate, null);
        DateTime ahora = DateTime.Now;

        Debug.Log("Ahora: " + ahora);
        Debug.Log("Inicio verano: " + inicio);
        Debug.Log("Fin verano: " + fin);

        if ((inicio < ahora) && (ahora < fin))
        {
            Debug.Log("Estamos en verano.");
            estamosEnVerano = true;
        }

        return estamosEnVerano;
    }


    /** ***************************************************************************************************
	 * Determina si estamos en navidad para poder mostrar otro logo en la pantalla de inicio
	 * Desde el 1 de diciembre hasta el 7 de enero de cada año.
     *****************************************************************************************************/
    public static bool IsChristmas()
	{
		bool estamosEnnavidad = false;
		
		string patternDate = "yyyy##MM##dd HH*mm*ss";
		int anyoInicio = DateTime.Now.Month == 1 ? DateTime.Now.Year - 1 : DateTime.Now.Year;
		string dataInicio = anyoInicio+"##" + "12##" + "01 00*00*00";
		string dataFin = (anyoInicio+1) + "##" + "01##" + "07 00*00*00";
		
		// Creamos un calendario con la fecha exacta y para comparar que está dentro del rango está en navidad
		DateTime inicio = DateTime.ParseExact(dataInicio, patternDate, null);
		DateTime fin = DateTime.ParseExact(dataFin, patternDate, null);
		DateTime ahora = DateTime.Now;
		
		Debug.Log("Ahora: " + ahora);
		Debug.Log("Inicio navidad: " + inicio);
		Debug.Log("Fin navidad: " + fin);
		
		if ((inicio < ahora) && (ahora < fin))
		{
			Debug.Log("Estamos en navidad.");
			estamosEnnavidad = true;
		}
		
		return estamosEnnavidad;
	}
	


	/** *************************************************************************************************
	 * WORKBOOK 
     ***************************************************************************************************/
	public static bool isWorkbookName(string name)
	{
		if(name.Length != 6)
		{
			return false;
		}
		
		return true;
	}

	public static bool isSheetName(string name)
	{
		return true;	
	}

	public static string getPersistentDataPath()
	{ 
		string path = Application.persistentDataPath;
		
		Debug.Log("RutaLocal: " + path);

		return path;
	}

	/** *************************************************************************************************
	 * PATHS, URLS & FILES OPERATIONS
     ***************************************************************************************************/
	public static string getStreamingAssetsPath()
	{
		string path = "jar:file://" + Application.dataPath + "!/assets/Resources";

		Debug.Log("RutaLocal: " + path);

		return path;
	}

	// la entrada es su ruta llamada: "rutaCompletaPlist"
	public static int getWorkBookVersion(string rutaCompletaPlist)
	{
		// Creamos un parseador de encabezados
		PList lector = new PList(rutaCompletaPlist);
		
		Debug.Log("*************** Nuevo parseador: " + lector["version"].ToString());
		
		// Sacamos la informacion del encabezado y la retornamos
		return (int) lector["version"];
	}

	public static string getWorkbokPlistPath(string workbookId)
	{
		return getPersistentDataPath() + "/" + workbookId + "/" + workbookId + ".plist";
	}

	//Passem el nom a el nom amb la extensió@2x.
	public static string HDfilename(string FileName)
	{
		int numletras = FileName.Length;
		string extension = FileName.Substring(numletras-4,4);
		string nombre = FileName.Substring(0,numletras-4);
		return nombre + "@2x" + extension;
	}

	public static IEnumerator LoadAudioFromPath(string audioPath, AudioSource audio) 
	{
		if (audioPath.Equals ("")) {
			yield break;
		}

		//No funciona con mp3 en Android
		audioPath = audioPath.Replace (".mp3", ".ogg");
		audioPath = audioPath.Replace (".MP3", ".ogg");

		WWW audioRequest = new WWW (audioPath);
		yield return audioRequest;

		UnityEngine.AudioType type = AudioType.MPEG;
		type = AudioType.OGGVORBIS;

		AudioClip audioClip = audioRequest.GetAudioClip(false, false, type);

		if(audioClip.isReadyToPlay)
		{
			if(audio.isPlaying)
			{
				audio.Stop ();
			}

			Debug.Log (">>>>>> Cargando audio: " + audioPath);

			audio.clip = audioClip;
			audio.Play();
		}
		else
		{
			Debug.Log (">>>>>> Socorro!!! I can't play the audio.");
		}

		yield return 0;
	}

	public static void setDefaultLanguage(string lang){
		defaultLanguage = lang;
	}

	public static string getDefaultLanguage(){
		return defaultLanguage;
	}

	public static string GetDeviceLanguaje()
	{
		if(Application.systemLanguage.ToString().Equals("Spanish"))
		{
			return "ES";
		}
		else
		{
			return "ES";
		}
	}

	//Adaptar Textures 2D para ifs a la escena.
	public static Texture2D getTexture2DOld(tk2dSprite sourceSprite) {
		
		Texture2D sourceTex = (Texture2D)sourceSprite.GetCurrentSpriteDef ().material.mainTexture;
		
		Vector2[] coordsSprite = sourceSprite.GetCurrentSpriteDef().uvs;
		
		float xMini = sourceTex.width * coordsSprite[0].x;
		float yMaxi = sourceTex.height * coordsSprite[2].y;
		float xMaxi = sourceTex.width * coordsSprite[1].x;
		float yMini = sourceTex.height * coordsSprite[0].y;
		
		float xMini2 = sourceTex.width * coordsSprite[2].x;
		float xMaxi2 = sourceTex.width * coordsSprite[0].x;
		float yMini2 = sourceTex.height * coordsSprite[0].y;
		float yMaxi2 = sourceTex.height * coordsSprite[1].y;
		
		//      1_______2
		//    0|////////|
		//     |////////|
		//     |////////|
		//    3|////////|
		//     ----------
		
		float width = xMaxi - xMini; 
		float height = -(yMini - yMaxi);
		
		if(height == 0){width = yMini2 - yMaxi2;height = xMini2-xMaxi2;}
		
		int xMiniInt = Mathf.RoundToInt(xMini);
		int yMiniInt = Mathf.RoundToInt(yMaxi - height);
		int widthInt = Mathf.RoundToInt(width);
		int heightInt = Mathf.RoundToInt(height);
		
		
		Color[] pixels = sourceTex.GetPixels(xMiniInt, yMiniInt, widthInt, heightInt);
		
		Texture2D newTexture = new Texture2D(widthInt, heightInt);
		newTexture.SetPixels(pixels);
		newTexture.Apply();
		
		return newTexture;
	}



	//Adaptar Textures 2D para ifs a la escena.
	public static Texture2D getTexture2D(tk2dSprite sourceSprite) {
		
		Texture2D sourceTex = (Texture2D) sourceSprite.GetCurrentSpriteDef().material.mainTexture;
		
		Vector2[] coordsSprite = sourceSprite.GetCurrentSpriteDef().uvs;
		
		float xMini = sourceTex.width * coordsSprite[0].x;
		float yMaxi = sourceTex.height * coordsSprite[2].y;
		float xMaxi = sourceTex.width * coordsSprite[1].x;
		float yMini = sourceTex.height * coordsSprite[0].y;
		
		//      1_______2
		//    0|////////|
		//     |////////|
		//     |////////|
		//    3|////////|
		//     ----------
		
		float width = xMaxi - xMini; 
		float height = -(yMini - yMaxi);
		
		int xMiniInt = Mathf.RoundToInt(xMini);
		int yMiniInt = Mathf.RoundToInt(yMaxi - height);
		int widthInt = Mathf.RoundToInt(width);
		int heightInt = Mathf.RoundToInt(height);
		
		Color[] pixels = sourceTex.GetPixels(xMiniInt, yMiniInt, widthInt, heightInt);
		
		Texture2D newTexture = new Texture2D(widthInt, heightInt);
		newTexture.SetPixels(pixels);
		newTexture.Apply();
		
		Debug.Log ("ha pintado ");
		return newTexture;
	}

	//tk2dSpriteCollectionData:
	public static tk2dSpriteCollectionData getAtlasFromPersistentPathFichas(string name, string folder)
	{
		return getAtlasFromPersistentPath(folder, name);
	}

	public static tk2dSpriteCollectionData getAtlasFromPersistentPathAreas(string name)
	{		
		return getAtlasFromPersistentPath(Application.streamingAssetsPath + "/atlas", name);
	}


	private static tk2dSpriteCollectionData getAtlasFromPersistentPath(string folder, string name)
	{
		#if UNITY_ANDROID 

		return getAndroidAtlasFromStreamingAssets(folder, name);

		#else

		string atlasAddressTexture;
		string atlasAddressData;

		// Scale of the HD scales
		tk2dSpriteCollectionSize scale;

		if(tk2dSystem.CurrentPlatform.Equals("2x"))
		{
			atlasAddressTexture = Path.Combine(folder, name + "@2x.png");
			atlasAddressData = Path.Combine(folder, name + "@2x.bytes");
			scale = tk2dSpriteCollectionSize.PixelsPerMeter(2);
		}
		else
		{
			atlasAddressTexture = folder + "/" + name + ".png";
			atlasAddressData = folder + "/" + name + ".bytes";
			scale = tk2dSpriteCollectionSize.PixelsPerMeter(1);
		}

		// START ATLAS LOADING
		//////////////////////////
		
		if (!File.Exists (atlasAddressTexture) || !File.Exists (atlasAddressData)) {
			Debug.Log("Texture File or Data file for atlas " + atlasAddressTexture + " not found.");
			return null;
		}

		// Load the image data.
		byte[] itemData = File.ReadAllBytes(atlasAddressTexture);
		Texture2D itemTex;

		if(tk2dSystem.CurrentPlatform.Equals("2x"))
		{
			itemTex = new Texture2D(1, 1, TextureFormat.RGB24, false);
		}
		else
		{
			itemTex = new Texture2D(1, 1, TextureFormat.RGB24, false);
		}
		
		itemTex.filterMode = FilterMode.Bilinear;
		bool itemLoaded = itemTex.LoadImage(itemData);
		
		// Load the meta data. The meta data's resolution should match the image's resolution!
		string itemMetaData = File.ReadAllText(atlasAddressData);

		return tk2dSpriteCollectionData.CreateFromTexturePacker(scale, itemMetaData, itemTex);
		
		#endif
	}

	/***************************/
	/* Cargador android atlases */
	/***************************/
	private static tk2dSpriteCollectionData getAndroidAtlasFromStreamingAssets(string folder, string name)
	{
		string atlasAddressTexture;
		string atlasAddressData;
		
		// Scale of the HD scales
		tk2dSpriteCollectionSize scale;

		if(tk2dSystem.CurrentPlatform.Equals("2x"))
		{
			atlasAddressTexture = Path.Combine(folder, name + "@2x.png");
			atlasAddressData = Path.Combine(folder, name + "@2x.bytes");
			scale = tk2dSpriteCollectionSize.PixelsPerMeter(2);
		}
		else
		{
			atlasAddressTexture = folder + "/" + name + ".png";
			atlasAddressData = folder + "/" + name + ".bytes";
			scale = tk2dSpriteCollectionSize.PixelsPerMeter(1);
		}

		// Load the meta data. The meta data's resolution should match the image's resolution!
		WWW www = new WWW (atlasAddressData);
		while(!www.isDone){} //Espera a que termine de cargar

		WWW wwwTexture = new WWW (atlasAddressTexture);
		while(!wwwTexture.isDone){ //Espera a que termine de cargar
		}

		byte[] itemData = www.bytes;
		Texture2D itemTex = wwwTexture.texture;
		itemTex.filterMode = FilterMode.Bilinear;

		string itemMetaData = www.text;
		
		return tk2dSpriteCollectionData.CreateFromTexturePacker(scale, itemMetaData, itemTex);
	}

	/** *************************************************************************************************
	 * Strings
     ***************************************************************************************************/
	public static string stringWithoutExtension(string strInput)
	{
		int index = strInput.LastIndexOf(".");
		
		if (index > 0)
		{
			return strInput.Substring(0, index);
		}
		
		return strInput;
	}

	/** *************************************************************************************
	 * RESOLUTION
	 * *************************************************************************************/
	public static float getDesignResolutionHeight(){

		return tk2dCamera.Instance.ScreenExtents.yMax;
	}

	public static float getDesignResolutionWidth(){
		return tk2dCamera.Instance.ScreenExtents.xMax;
	}

	/** *************************************************************************************************
	 * Wait For...
     ***************************************************************************************************/
	public static IEnumerator waitForDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
	}

	/** *************************************************************************************************
	 * Instructions
     ***************************************************************************************************/
	public static bool showInstructions()
	{
		//Poner que si aún no existe la variable, el valor por defecto es True.

		if(!PlayerPrefs.HasKey(kKeyShowInstructions) || (PlayerPrefs.GetInt(kKeyShowInstructions) == 1))
		{
			return true;
		}

		return false;
	}

	public static void setInstructionsShowingState(int state)
	{
		PlayerPrefs.SetInt(kKeyShowInstructions, state);

		PlayerPrefs.Save();
	}

	/** *************************************************************************************************
	 * FOR STATS BOOK
     ***************************************************************************************************/
	public static List<Card> AgileGetCardsForWorkBook(Notebook notebook)
	{
		Debug.Log ("Creando lista de fichas para el cuaderno: " + notebook.NotebookID);
		
		List<Card> resultado = NotebooksController.agileNotebooksInWorkbooks(notebook);

		
		foreach(Card card in resultado)
		{
			card.Available = true;
		}
		
		return resultado;
	}

	public static List<Card> getCardsForWorkBook(Notebook notebook)
	{
		Debug.Log ("Creando lista de fichas para el cuaderno: " + notebook.NotebookID);
		
		List<Card> resultado = NotebooksController.notebooksInWorkbooks(notebook);

		
		foreach(Card card in resultado)
		{
			card.Available = true;
		}
		
		return resultado;
	}


	/// <summary>
	///Convierte un string haxadecimal a Color
	/// </summary>
	/// <returns>The to color.</returns>
	/// <param name="hex">Hex.</param>
	/// *************************************************************************************************
	/// FOR HEX COLORS
	/// *************************************************************************************************
	public static Color hexToColor(string hex)
	{
		hex = hex.Replace ("0x", "");
		hex = hex.Replace ("#", "");

		byte a = 255; //Alfa opaco por defecto
		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);

		//Si el string hexadecimal incluye el Alpa, lo añadimos
		if(hex.Length == 8)
		{
			a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
		}

		return new Color32(r,g,b,a);
	}

	/// <summary>
	/// Determines if there exists a notebooks with this code in the device. 
	/// </summary>
	/// <returns><c>true</c>, if cuaderno is in the device, <c>false</c> otherwise.</returns>
	/// <param name="notebookId">Notebook identifier.</param>
	/// *************************************************************************************************
	/// IN MOBILE: SEE IF CONTENT IS ALREADY AVAILABLE
	/// *************************************************************************************************
	public static bool hasNotebooks()
	{
		DirectoryInfo theFolder = new DirectoryInfo(Application.persistentDataPath);
		
		if(theFolder.GetDirectories("C*").Length < 1)
		{
			return false;
		}
		
		return true;
	}
	
	public static bool hasNotebook(string notebookId)
	{
		DirectoryInfo theFolder = new DirectoryInfo(Application.persistentDataPath);
		
		if(theFolder.GetDirectories(notebookId).Length < 1)
		{
			return false;
		}
		
		return true;
	}

	public static IEnumerator copyLocalizedMessagesToPersistentData(string name)
	{
		Debug.Log ("ESTAMOS EN copyNotebooksToPersistentData");
		Debug.Log ("***** HA TERMINADO DE COPIAR  LOCALIZEDMESSAGES");
		
		
		yield return 0;
	}
	
	
	public static IEnumerator copyNotebooksToPersistentData(string name)
	{
		string carpetaOrigen = Path.Combine (Application.streamingAssetsPath, kCuadernosParentFolder);
		
		string filePath = "file://" + Path.Combine (carpetaOrigen, name);
		
		String cachedAssetBundle = Path.Combine (Application.persistentDataPath, name);
		
		if(!hasNotebook(Path.GetFileNameWithoutExtension(name)))
		{
			WWW www = new WWW (filePath);
			yield return www;
			Debug.Log ("*****COPIAMOS   " + filePath + ", a " + cachedAssetBundle);
			FileStream fs = new FileStream (cachedAssetBundle, FileMode.Create);
			Debug.Log ("*****HEMOS COPIADO   " + www.bytes.Length + " bytes");
			fs.Write(www.bytes, 0, www.bytes.Length);
			fs.Close();
			
			if(name.Contains(".zip")){
				ZipUtil.Unzip (cachedAssetBundle, Application.persistentDataPath);
				
				Debug.Log ("*****HEMOS DESCOMPRIMIDO EN " + Application.persistentDataPath);
			}
		}

		Debug.Log ("***** TIENE NOTEBOOKS");
		
		
		yield return 0;
	}
	
	public static IEnumerator copyNotebooksToPersistentDataOld()
	{
		string carpetaOrigen = Path.Combine (Application.streamingAssetsPath, kCuadernosParentFolder);
		
		string filePath = Path.Combine (carpetaOrigen, kPackageName);
		
		String cachedAssetBundle = Path.Combine (Application.persistentDataPath, kPackageName);
		
		if(!hasNotebooks()) //Cada vez que abra el juego si no hay notebooks los copia...
		{
			WWW www = new WWW ("file://" + filePath);
			yield return www;
			Debug.Log ("*****COPIAMOS   " + filePath + ", a " + cachedAssetBundle);
			FileStream fs = new FileStream (cachedAssetBundle, FileMode.Create);
			Debug.Log ("*****HEMOS COPIADO   " + www.bytes.Length + " bytes");
			fs.Write(www.bytes, 0, www.bytes.Length);
			fs.Close();
			
			ZipUtil.Unzip (cachedAssetBundle, Application.persistentDataPath);
			Debug.Log ("*****HEMOS DESCOMPRIMIDO EN " + Application.persistentDataPath);
			
			File.Delete(cachedAssetBundle);
		}
		
		
		yield return 0;
	}
	/// <summary>
	/// Determina la ruta correspondiente a los cuadernos según el dispositivo y el idioma.
	/// </summary>
	/// <returns>The path to cuadernos.</returns>
	public static string getPathToCuadernos()
	{
		Debug.Log ("Ruta de los cuadernos para resto de plataformas: " + Application.persistentDataPath);
		
		return (Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje);
	}
	
	public static bool cuadernosInStreamingAssets()
	{
		return getPathToCuadernos().Equals(Application.streamingAssetsPath + "/Resources");
	}
	
	/// <summary>
	/// Gets the localized message for a key you pass by parameter
	/// </summary>
	/// <returns>String with the message to display in the current language</returns>
	/// <param name="key">Key of the string you want</param>
	public static string getLocalizedMessage(string keyBuscada)
	{
		string path = getPathToCuadernos();
		
		FileInfo messagesFile = new FileInfo(kLocalizedMessagesFile);
		
		string rutaCompleta = path + "/" + messagesFile.Name;
		PList lector = new PList(rutaCompleta);		
		
		// Sacamos la informacion del encabezado y la retornamos
		List<object> messages = (List<object>) lector ["Messages"];
		for (int i=0; i<messages.Count; i++)
		{
			// Cogemos y guardamos la variable del canal en una nueva variable temporal
			Dictionary<object, object> message = (Dictionary<object, object>) messages[i];
			
			if (message.ContainsKey("key") && ((string)message["key"]).Equals(keyBuscada))
			{
				if(message.ContainsKey(GameState.Instance.ActiveUserLanguaje))
					return (string)message[GameState.Instance.ActiveUserLanguaje];
				else
				{
					Debug.Log ("ATENCION!!! Esto es un error: No existe el mensaje con key " + keyBuscada + " localizado al idioma actual.");
					return "";
				}
			}
		}

		Debug.Log ("ATENCION!!! Esto es un error: No existe el mensaje con key " + keyBuscada);
		return "";
	}

	private static string getLocalizedMessageAndroid(string keyBuscada)
	{
		string path = getPathToCuadernos();
		
		FileInfo messagesFile = new FileInfo(kLocalizedMessagesFile);
		
		string rutaCompleta = path + "/" + messagesFile.Name;
		WWW wwwParser = new WWW (rutaCompleta);
		while(!wwwParser.isDone){}
		PList lector = new PList();
		lector.PListFromString(wwwParser.text);		
		
		// Sacamos la informacion del encabezado y la retornamos
		List<object> messages = (List<object>) lector ["Messages"];
		for (int i=0; i<messages.Count; i++)
		{
			// Cogemos y guardamos la variable del canal en una nueva variable temporal
			Dictionary<object, object> message = (Dictionary<object, object>) messages[i];
			
			if (message.ContainsKey("key") && ((string)message["key"]).Equals(keyBuscada))
			{
				if(message.ContainsKey(GameState.Instance.ActiveUserLanguaje))
					return (string)message[GameState.Instance.ActiveUserLanguaje];
				else
				{
					Debug.Log ("ATENCION!!! Esto es un error: No existe el mensaje con key " + keyBuscada + " localizado al idioma actual.");
					return "";
				}
			}
		}
		
		Debug.Log ("ATENCION!!! Esto es un error: No existe el mensaje con key " + keyBuscada);
		return "";
	}

	/// <summary>
	/// Gets the unidad for current cuaderno.
	/// </summary>
	/// <returns>The unidad for current cuaderno.</returns>
	public static int getUnidadForCurrentCuaderno()
	{
		int num = Int32.Parse(GameState.Instance.CurrentNotebookCode.Substring(GameState.Instance.CurrentNotebookCode.Length - 2));
		
		if(num < 6) return 1; 
		else if(num < 11) return 2;
		else if(num < 16) return 3;
		else if(num < 21) return 4;
		else if(num < 26) return 5;
		else if(num < 31) return 6;
		
		Debug.Log ("¡¡¡ATENCION. ESTO ES UN ERROR. NO SE HA ENCONTRADO LA UNIDAD PARA EL CUADERNO ACTUAL.");
		return 0;
	}

	/// <summary>
	/// Determines whether this instance is cuaderno free the specified unidad.
	/// </summary>
	/// <returns><c>true</c> if this instance is cuaderno free the specified unidad; otherwise, <c>false</c>.</returns>
	private static bool isCuadernoFree(int unidad)
	{
		if(unidad == 1) return true;
		return false;
	}
	
	/// <summary>
	/// Determines whether this instance is cuaderno available the specified unidad.
	/// </summary>
	/// <returns><c>true</c> if this instance is cuaderno available the specified unidad; otherwise, <c>false</c>.</returns>
	/// <param name="unidad">Unidad.</param>
	public static bool isCuadernoAvailable(int unidad)
	{
		return true;
	}

	/// <summary>
	/// Gets the unidad for cuaderno number.
	/// </summary>
	/// <returns>The unidad for cuaderno id.</returns>
	/// <param name="cuadernoId">Cuaderno identifier.</param>
	public static int getUnidadForCuaderno(string cuadernoId)
	{
		int num = Int32.Parse(cuadernoId.Substring(Math.Max(0, cuadernoId.Length - 2)));
		
		if(num == 1 || num == 2 || num == 3 || num == 4 || num == 5 ) return 1;
		
		if(num == 6 || num == 7 || num == 8 || num == 9 || num == 10 ) return 2;
		
		if(num == 11 || num == 12 || num == 13 || num == 14 || num == 15 ) return 3;
		
		if(num == 16 || num == 17 || num == 18 || num == 19 || num == 20 ) return 4;
		
		if(num == 21 || num == 22 || num == 23 || num == 24 || num == 25 ) return 5;
		
		if(num == 26 || num == 27 || num == 28 || num == 29 || num == 30 ) return 6;
		
		return 0;
	}
	


	//esconder suavemente elementos en pantalla
	public static IEnumerator fadeOutSprite(tk2dSprite sprite, float time) {
		
		if(sprite.color.a == 0)
		{
			yield return null;
		}
		
		float speed = time/10;
		Color c = sprite.color;
		float alpha = sprite.color.a;
		
		while (sprite.color.a>0) {

			alpha = alpha - 0.1f;

			c = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
			sprite.color = c;
			yield return new WaitForSeconds(speed);
		}
	}

	/// *************************************************************************************************
	/// INTERNET CONNECTION CHECK
	/// *************************************************************************************************
	public static bool checkInternetConnection() {
		string url = "http://google.com";
		string htmlCode = string.Empty;

		HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);

		try
		{
			using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
			{               
				if ((int)response.StatusCode >= 200 && (int)response.StatusCode < 299)
				{
					using (StreamReader reader = new StreamReader(response.GetResponseStream()))
					{
						Char[] buffer = new Char[80];
						reader.Read(buffer, 0, buffer.Length);
						foreach (var character in buffer)
						{
							htmlCode += character.ToString();
						}
					}
				}
			}
		}
		catch
		{
			htmlCode = "";
		}

		if(htmlCode.Equals (""))
			return false;
		else
			return true;
	}
}
