using UnityEngine;

/// <summary>
/// Shared cell data for ElementCeldaSopa, ElementCellCrucigrama and ElementoCeldaAhorcado;
/// containerId names the container the cell belongs to.
/// </summary>
public class ElementCelda : Element {
	//Identificador del contenedor al que pertenece
	protected string containerId;
	
	//Imagen de sustitución cuando se anexa o elimina a su container correcto
	protected string imageSustitucionName;

	protected int result; //1=Correcto, 0=Incorrecto

	private bool hasSolutionLetter = false;

	private int row;

	private int column;

	public bool HasSolutionLetter {
		get { return this.hasSolutionLetter; }
		set { this.hasSolutionLetter = value; }
	}

	public int Row {
		get { return this.row; }
		set { this.row = value; }
	}
	
	public int Column {
		get { return this.column; }
		set { this.column = value; }
	}

	public string ContainterId {
		get { return this.containerId; }
		set { this.containerId = value; }
	}

	public string ImageSustitucionName {
		get { return this.imageSustitucionName; }
		set { this.imageSustitucionName = value; }
	}

	public int Result {
		get { return this.result; }
		set { this.result = value; }
	}
}
