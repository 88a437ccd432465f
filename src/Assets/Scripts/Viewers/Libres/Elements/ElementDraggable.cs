using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ListContainersIds lists every container that counts as correct for this draggable. Fail and
/// success image names default to "", and DraggableScript keeps the current sprite unless the name
/// is non-empty.
/// </summary>
public class ElementDraggable : Element {
	private List<string> listContainersIds = new List<string>();
	//imagenes en caso de error y acierto
	private string failImageName = "";
	private string successImageName = "";
	private int order;
	private List<int> listOrder = new List<int>();

	/// <summary>
	/// Gets the list containers identifiers.
	/// </summary>
	/// <value>The list containers identifiers.</value>
	public List<string> ListContainersIds {
		// No setter; callers fill this list in place.
		get { return this.listContainersIds; }
	}

	
	public string FailImageName {
		get { return this.failImageName; }
		set { this.failImageName = value; }
	}
	
	public string SuccessImageName {
		get { return this.successImageName; }
		set { this.successImageName = value; }
	}

	public int Order {
		get { return this.order; }
		set { this.order = value; }
	}

	public List<int> ListOrder {
		get { return this.listOrder; }
		set { this.listOrder = value; }
	}

}
