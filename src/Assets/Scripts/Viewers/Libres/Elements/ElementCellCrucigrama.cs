using UnityEngine;

/// <summary>
/// Adds no data to ElementCelda.
/// </summary>
public class ElementCellCrucigrama : ElementCelda {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
