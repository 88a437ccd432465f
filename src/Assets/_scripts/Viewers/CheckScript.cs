/*
 * Shows a check mark with an elastic pop-in and hides it later by shrinking it to zero.
 */
using UnityEngine;
public class CheckScript : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void showWithElasticBounce ()
	{
		gameObject.GetComponent<Renderer> ().enabled = true;
		// Starting from zero scale lets the elastic ease grow the mark to full size with an
		// overshoot.
		gameObject.transform.localScale = new Vector3 (0, 0, 1);
		float newZoom = 1f; 
		iTween.ScaleTo (gameObject, iTween.Hash ("x", newZoom, "y", newZoom, "time", 0.5f, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", gameObject, "oncomplete", "OnComplete"));
	}

	public void onComplete ()
	{
	}

	public void hideWithDelay (float delay)
	{
		// Only the scale drops to zero. The renderer stays enabled.
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 0f, "y", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear, "delay", delay));
	}
}
