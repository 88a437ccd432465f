using UnityEngine;
using MiniJSON;

/// <summary>
/// Draggables name this Id in ListContainersIds. DraggableScript may blank it when containers are
/// consumable.
/// </summary>
public class ElementContainer : Element {

	//identificador del contenedor
	private string id;

	//0=Incorrecto / 1=Correcto
	private int result;
	
	//Imagen de sustitución simple
	private string imageSustitucionName = "";

	//Para ordenamiento
	private int order;

	#region
	
	public string Id {
		get { return this.id; }
		set { this.id = value; }
	}

	public string ImageSustitucionName {
		get { return this.imageSustitucionName; }
		set { this.imageSustitucionName = value; }
	}

	public int Result {
		get { return this.result; }
		set { this.result = value; }
	}

	public int Order {
		get { return this.order; }
		set { this.order = value; }
	}

	#endregion
}
