using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class ElementMatrixCell {
	//Poscion fisica de la celda(se coloca en el centro de la celda)
	private float posX;
	private float posY;

	//bool para indicar si la celda ha sido tocada
	private bool tapped;

	/// <summary>
	/// The numero de la celda en la matriz
	/// </summary>
	private int numCell;

	private string type;

	/// <summary>
	/// Requires the keys posX, posY, matrixElementType and index; a missing key throws. Commas
	/// become dots, so "1,5" parses as 1.5 under the invariant culture, while "1,000.5" becomes
	/// "1.000.5" and fails.
	/// </summary>
	public ElementMatrixCell(Dictionary<object, object> dictionary){
		this.PosX = (float.Parse((dictionary["posX"].ToString()).Replace(",", "."), CultureInfo.InvariantCulture));
		this.PosY = (float.Parse((dictionary["posY"].ToString()).Replace(",", "."), CultureInfo.InvariantCulture));
		this.type = (dictionary["matrixElementType"].ToString());
		this.numCell = (int.Parse((dictionary["index"].ToString())));
	}

	public int NumCell {
		get { return this.numCell; }
		set { this.numCell = value; }
	}

	public float PosX {
		get { return this.posX; }
		set { this.posX = value; }
	}
	public float PosY {
		get { return this.posY; }
		set { this.posY = value; }
	}

	public bool Tapped {
		get { return this.tapped; }
		set { this.tapped = value; }
	}

	public string Type{
		get { return this.type; }
		set { this.type = value; }
	}

}
