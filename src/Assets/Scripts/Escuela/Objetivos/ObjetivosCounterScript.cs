/*
 * Shows objectives achieved against the total as "counter / total" in a tk2d text mesh.
 * initWithTotalObjetivos resets the count, and each addObjetivoConseguido adds one: a total of 5
 * shows "0 / 5", then "1 / 5".
 */
using UnityEngine;

public class ObjetivosCounterScript : MonoBehaviour {

	public tk2dTextMesh txtCounter;
	private int total;
	private int counter;

	public void initWithTotalObjetivos(int totalObjetivos){
		total = totalObjetivos;
		counter = 0;
		txtCounter.text = counter.ToString() + " / " + total.ToString();
	}

	public void addObjetivoConseguido(){
		counter++;
		txtCounter.text = counter.ToString() + " / " + total.ToString();
	}

	private void showCounter(){
		float time = 0.2F;
		float delay = 1F;
		iTween.ScaleTo(gameObject,iTween.Hash("x",1f ,"y",1f ,"z",1f , "time", time, "easeType",iTween.EaseType.easeInSine));
		// Pops up to full size in 0.2 s, then after a one-second delay shrinks X and Y to 0 while
		// Z stays at 1.
		iTween.ScaleTo(gameObject,iTween.Hash("x",0f ,"y",0f ,"z",1f , "time", time, "easeType",iTween.EaseType.easeInSine, "delay", delay));
	}
}
