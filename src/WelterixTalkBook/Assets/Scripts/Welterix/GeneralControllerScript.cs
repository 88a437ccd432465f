/*
 * Controller base on top of ViewerController that keeps lists of used containers, placeholder
 * sprites and free positions, counts fails and plays the inherited success, fail and bounce
 * sources.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
/*
 * Este script es la base de donde heredarán el resto de controladores de las diferentes plantillas (Currículum, Diccionario multimedia, números, cuerpo humano, retroalimentación, bilingüe, etc...).
 */

public class GeneralControllerScript : ViewerController
{	
 
	private List<GameObject> listContainersUsed = new List<GameObject>();
	private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();
	protected List<Vector3> listAvailablePositions = new List<Vector3>();

	protected int zOrder;

	public tk2dSprite sprBackground;

	private int fails;
	private int maxFailsFor3Stars;

	/// <summary>
	/// Each page allows 20% of its success goals as fails, truncated, or 1 when that gives 0 and it
	/// has more than three draggables. Goals 7 give 1; goals 4 give 1 with five draggables and 0
	/// with three. Each page's allowance is added to maxFailsFor3Stars.
	/// </summary>
	private void calculateMaxFails()
	{
		int numFails = 0;
		foreach(Page sheet in listPages)
		{
			numFails = (int) (sheet.SuccessGoals * 0.2f);
			if( numFails == 0 && sheet.ListDraggablesPrefabs.Count > 3 )
				numFails = 1;

			maxFailsFor3Stars += numFails;
		}
	}

	/// <summary>
	/// Empty override, so on this controller the success splash step does nothing.
	/// </summary>
	protected override void showExitoSplash()
	{

	}

	public List<GameObject> getListContainersUsed()
	{
		return listContainersUsed;
	}

	public void clickInfoBox(tk2dUIItem item){
		hideInfoBox();
	}

	public void playAudioSuccess()
	{
		audioSourceSuccess.Play();
	}

	public void playAudioFail()
	{
		audioSourceFail.Play();
	}

	public void playAudioBounce()
	{
		audioSourceBounce.Play();
	}

	public int Fails 
	{
		get 
		{
			return this.fails;
		}
		set 
		{
			fails = value;
		}
	}
}
