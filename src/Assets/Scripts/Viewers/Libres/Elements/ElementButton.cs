using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Button element data. Color stays all-zero until set.
/// </summary>
public class ElementButton : Element {

	private int result;
	private string resultPosition;

	private string id;

	/// value for touchEvent-dragDrop-memory
	/// 0 = button
	/// 1 = touchable
	/// 2,3 = draggable
	private int valueTag;

	//error
	private string failImageName = "";

	//correct
	private string successImageName = "";

	//image error and correct
	private string imageSustitucionName = "";

	private string action = "";
	private string actionValue = "";

	private Color color;

	private Dictionary<object,object> dictSolution = new Dictionary<object, object>();

	#region properties

	public string Id {
		get { return this.id; }
		set { this.id = value; }
	}

	public Dictionary<object, object> DictSolution {
		get { return this.dictSolution; }
		set { this.dictSolution = value; }
	}

	/// <summary>
	/// 0 = error, 1 = correct, 2 = none
	/// </summary>
	/// <value>The result.</value>
	public int Result {
		get { return this.result; }
		set { this.result = value; }
	}

	public string ResultPosition {
		get { return this.resultPosition; }
		set { this.resultPosition = value; }
	}


	/// <summary>
	/// Looks up the active user language in upper case and upper-cases the answer, e.g. "casa"
	/// becomes "CASA"; a missing entry gives "".
	/// </summary>
	public string getLocalizedSolution () { 
		
		if (dictSolution.ContainsKey(GameState.Instance.ActiveUserLanguaje.ToUpper())) {
			return dictSolution[GameState.Instance.ActiveUserLanguaje.ToUpper()].ToString().ToUpper();
		}
		
		return "";
	}

	/// <summary>
	/// Indicates the type of value tag.
	/// 0 = button
	/// 1 = touchable
	/// 2 = draggable 
	/// 3 = container
	/// </summary>
	/// <value>The type of the value tag.</value>
	public int ValueTag {
		get { return this.valueTag; }
		set { this.valueTag = value; }
	}

	public string FailImageName {
		get { return this.failImageName; }
		set { this.failImageName = value; }
	}

	public string SuccessImageName {
		get { return this.successImageName; }
		set { this.successImageName = value; }
	}

	public string ImageSustitucionName {
		get { return this.imageSustitucionName; }
		set { this.imageSustitucionName = value; }
	}

	public string Action {
		get { return this.action; }
		set { this.action = value; }
	}

	public string ActionValue {
		get { return this.actionValue; }
		set { this.actionValue = value; }
	}

	public Color Color {
		get { return this.color; }
		set { this.color = value; }
	}


	#endregion

}
