using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Objective data: the touchables that make up the solution, and per-language solution text.
/// </summary>
public class ElementObjective : Element {
	//touchables asociadas - solución
	private List<string> listTouchablesIds = new List<string>();
	//error
	private string failImageName = "";
	//correct
	private string successImageName = "";
	//idioma asociado a la solución
	private Dictionary<object, object> dictSolution = new Dictionary<object, object>();

	// used for valueTag : 0 = buton, 1 = touhable, 2 = draggable, 3 = container
	private int valueTag;

	private int order;

	private List<int> listOrder = new List<int>();


	/// <summary>
	/// No setter; callers fill this list in place.
	/// </summary>
	public List<string> ListTouchablesIds {
		get { return this.listTouchablesIds; }
	}

	
	public string FailImageName {
		get { return this.failImageName; }
		set { this.failImageName = value; }
	}
	
	public string SuccessImageName {
		get { return this.successImageName; }
		set { this.successImageName = value; }
	}

	public Dictionary<object, object> DictSolution {
		get { return this.dictSolution; }
		set { this.dictSolution = value; }
	}

	public int Order {
		get { return this.order; }
		set { this.order = value; }
	}
	
	public List<int> ListOrder {
		get { return this.listOrder; }
		set { this.listOrder = value; }
	}
	
	/// <summary>
	/// Same lookup as ElementButton: active language upper-cased, answer upper-cased, "" when
	/// missing.
	/// </summary>
	public string getLocalizedSolution () { 
		
		if (dictSolution.ContainsKey(GameState.Instance.ActiveUserLanguaje.ToUpper())) {
			return dictSolution[GameState.Instance.ActiveUserLanguaje.ToUpper()].ToString().ToUpper();
		}
		
		return "";
	}

	public int ValueTag {
		get { return this.valueTag; }
		set { this.valueTag = value; }
	}

}
