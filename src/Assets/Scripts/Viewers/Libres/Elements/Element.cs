using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base data for card elements; the label and sound dictionaries are keyed by upper-case language
/// codes.
/// </summary>
public class Element {

	protected string imageName;
	protected string imageSustitucionName;
	protected float posInitialX;
	protected float posInitialY;
	protected int posInitialZ;
	private float posFinalX;
	private float posFinalY;
	private int posFinalZ;

	private string labelAlign = "";
	private string labelPosition = "";

	/// <summary>
	/// These dictionaries start empty, so lookups on a fresh element return "".
	/// </summary>
	private Dictionary<object, object> dictLabel = new Dictionary<object, object>();
	private Dictionary<object, object> dictSound = new Dictionary<object, object>();
	private Dictionary<object, object> autoSound = new Dictionary<object, object>();
	private Dictionary<object, object> successSound = new Dictionary<object, object>();

	#region General
	
	public string ImageName {
		get { return this.imageName; }
		set { this.imageName = value; }
	}

	public string ImageSustitucionName {
		get { return this.imageSustitucionName; }
		set { this.imageSustitucionName = value; }
	}

	public float PosInitialX {
		get { return this.posInitialX; }
		set { this.posInitialX = value; }
	}

	public float PosInitialY {
		get { return this.posInitialY; }
		set {this.posInitialY = value; }
	}

	public int PosInitialZ {
		get { return this.posInitialZ; }
		set { this.posInitialZ = value; }
	}

	public float PosFinalX {
		get { return this.posFinalX; }
		set { this.posFinalX = value; }
	}

	public float PosFinalY {
		get { return this.posFinalY; }
		set {this.posFinalY = value; }
	}

	public int PosFinalZ {
		get { return this.posFinalZ; }
		set { this.posFinalZ = value; }
	}

	/// <summary>
	/// Stores a list with traslations values for each supported language
	/// </summary>
	/// <value>The label.</value>
	public Dictionary<object, object> Label {
		get { return this.dictLabel; }
		set { this.dictLabel = value; }
	}

	/// <summary>
	/// Upper-cases the code, so "es" finds "ES"; a missing key gives "", and a null language
	/// throws.
	/// </summary>
	public string getLabelForLanguage (string language) { 
		
		if (dictLabel.ContainsKey(language.ToUpper())) {
			return (string)(dictLabel[language.ToUpper()]);
		}

		return "";
	}

	public string LabelAlign {
		get { return this.labelAlign; }
		set { this.labelAlign = value; }
	}

	public string LabelPosition {
		get { return this.labelPosition; }
		set { this.labelPosition = value; }
	}

	
	public Dictionary<object, object> DictSound {
		get { return this.dictSound; }
		set { this.dictSound = value; }
	}
	
	public Dictionary<object, object> SuccessSound {
		get { return this.successSound; }
		set { this.successSound = value; }
	}
	
	public Dictionary<object, object> AutoSound {
		get { return this.autoSound; }
		set { this.autoSound = value; }
	}
	
	/// <summary>
	/// Returns "" when dictSound is null or has no "ES" entry; callers treat Length &gt; 0 as
	/// having a sound.
	/// </summary>
	public string getSoundForLanguage (string language) {
		string languageKey = "ES";
		
		Debug.Log("Buscando key: "+languageKey);
		if (dictSound != null && dictSound.ContainsKey(languageKey.ToUpper())) {
			Debug.Log("SND:"+((string)(dictSound[languageKey.ToUpper()])));
			return (string)(dictSound[languageKey.ToUpper()]);
		}
		
		return "";
	}
	
	/// <summary>
	/// Same "ES" lookup on any dictionary; dict must not be null.
	/// </summary>
	public string getSoundForAudioType (Dictionary<object, object> dict) {
		
		string languageKey = "ES";

		if (dict.ContainsKey(languageKey.ToUpper())) {
			return (string)(dict[languageKey.ToUpper()]);
		}
		
		return "";
	}
	
	public string getAutoSoundForLanguage (string language) {
		string languageKey = "ES";

		if (autoSound.ContainsKey(languageKey.ToUpper())) {
			return (string)(autoSound[languageKey.ToUpper()]);
		}
		
		return "";
	}


	#endregion

}
