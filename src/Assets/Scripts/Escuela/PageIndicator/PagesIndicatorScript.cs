/*
 * Builds and updates a row of page indicator dots. The first element of listIndicators is the
 * template that addNewIndicator clones and the position it spaces from, so the list must start
 * with at least one entry. addIndicators appends disabled copies and re-centres the row through
 * the container's camera anchor. enableNextIndicator and enablePreviousIndicator move a current
 * index through the list, swap the enabled and disabled sprites and pop the newly enabled dot.
 */
using System.Collections.Generic;
using UnityEngine;

public class PagesIndicatorScript : MonoBehaviour {

	public List<GameObject> listIndicators=new List<GameObject>();
	public GameObject container;
	/// <summary>
	/// Starts at 0, the template dot, and always stays between 0 and the last index.
	/// </summary>
	private int currentIndicator;
	/// <summary>
	/// Sprite IDs in the indicator's tk2d sprite collection, used for the on and off states.
	/// </summary>
	private const int kEnabledSpriteID = 8;
	private const int kDisabledSpriteID = 9;

	public void addNewIndicator(bool enable){
		Debug.Log ("addNewIndicator");
		// The spacing is the template's untrimmed width times 1.2: a 50-unit sprite gives 60 units
		// between dots.
		float _width = listIndicators [0].GetComponent<tk2dSprite> ().GetUntrimmedBounds ().size.x*1.2f;
		GameObject _indicator = (GameObject)Instantiate (listIndicators [0]);
		_indicator.name = "PageIndicator" + (listIndicators.Count+1).ToString ();
		_indicator.transform.parent = container.transform;
		if (!enable) {
			_indicator.GetComponent<tk2dSprite> ().SetSprite (kDisabledSpriteID);
		}
		// Placed one spacing to the right of the current last dot, at the same Y and Z.
		_indicator.transform.localPosition = new Vector3 (listIndicators[listIndicators.Count-1].transform.localPosition.x + _width, listIndicators[listIndicators.Count-1].transform.localPosition.y, listIndicators [listIndicators.Count-1].transform.localPosition.z);

		//actualiza la posicion para que aparezcan centrados los indicadores
		container.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(-_width*.55F*(listIndicators.Count-1),container.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y);

		listIndicators.Add (_indicator);
	}

	public void addIndicators(int numIndicators){
		// Adds numIndicators-1 dots, counting the existing template as the first. With
		// numIndicators of 0 or 1 it adds nothing.
		for (int i = 0; i < numIndicators-1; i++) {
			Debug.Log ("addIndicatorssssssssss");
			addNewIndicator(false);
		}
	}

	public void enableNextIndicator(bool disableCurrent){
		currentIndicator++;
		// At the last dot the increment is undone. With 3 dots and current 2, index 3 is out of
		// range and current stays at 2.
		if (listIndicators.Count > currentIndicator) {
			enableIndicator(currentIndicator);
			if (disableCurrent) {
					// When disableCurrent is false, the previous dot stays lit and the lit dots
					// accumulate.
					disableIndicator (currentIndicator - 1);
			}
		} else {
			currentIndicator--;
		}
	}

	public void enablePreviousIndicator(bool disableCurrent){
		currentIndicator--;
		// At the first dot the decrement is undone, so current never drops below 0.
		if (currentIndicator >= 0) {
			enableIndicator(currentIndicator);
			if (disableCurrent) {
				disableIndicator (currentIndicator+1);
			}
		} else {
			currentIndicator++;
		}
	}

	private void enableIndicator(int index){
		// The sprite change is guarded by the range check, but the tweens below index the list
		// directly.
		if (listIndicators.Count >= index+1)
			listIndicators [index].GetComponent<tk2dSprite> ().SetSprite (kEnabledSpriteID);

		float time = 0.3F;
		float delay = 0.3F;
		iTween.ScaleTo(listIndicators[index],iTween.Hash("x",1.4F,"y",1.4F,"z",1F, "easetype", iTween.EaseType.easeOutElastic , "time", time));
		// Pops to 1.4 over 0.3 s, then returns to 1 in 0.1 s after a 0.3 s delay.
		iTween.ScaleTo(listIndicators[index],iTween.Hash("x",1F,"y",1F,"z",1F, "easetype", iTween.EaseType.easeInSine , "time", 0.1, "delay", delay));
	}
	
	private void disableIndicator(int index){
		if (listIndicators.Count >= index+1)
			listIndicators [index].GetComponent<tk2dSprite> ().SetSprite (kDisabledSpriteID);
	}

}
