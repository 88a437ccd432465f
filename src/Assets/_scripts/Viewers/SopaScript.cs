using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SopaScript : ViewerController
{
	public bool isSelecting = false;

	private List<GameObject> selectedCeldas = new List<GameObject>();

	void Start()
	{
		initCard();
		initPages();
		showInfoBox();
	}

	public void addSelectedCelda(GameObject celda)
	{
		if (!selectedCeldas.Contains(celda)) {
			selectedCeldas.Add(celda);
		}
	}

	public void onCeldaRelease()
	{
		isSelecting = false;
		selectedCeldas.Clear();
	}
}
