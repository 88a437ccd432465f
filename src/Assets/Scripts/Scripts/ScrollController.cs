/*
 * Scrolls this object sideways with a one-finger drag, but only while its BoxCollider exists and
 * is enabled, is wider than the design width, and the game is not paused. It reports to the
 * SeleccionObjetivosScript on mainController, clearing background scrolling when a touch begins
 * and setting it when a move is accepted.
 */
using UnityEngine;

public class ScrollController : MonoBehaviour {

	public float offset;
	public float contentSize;

	public GameObject mainController;

	private Vector2 fingerStartPos = Vector2.zero;
	private Vector2 previusPos = Vector2.zero;
	
	// Update is called once per frame
	void Update () {
	
		if (Input.touchCount > 0 )
		{
			HandleTouch(Input.touches[0].fingerId, Input.touches[0].position, Input.touches[0].phase);
		}
	}

	private void HandleTouch(int touchFingerId, Vector2 touch, TouchPhase touchPhase)

	{
		if (gameObject.GetComponent<BoxCollider> () == null) {
			return;
		}
		if (!gameObject.GetComponent<BoxCollider> ().enabled) {
			return;
		}

		if (GameState.Instance.getGamePaused()) {
			return;
		}
		
		switch (touchPhase) {
		case TouchPhase.Began: {

			fingerStartPos = touch;

			mainController.GetComponent<SeleccionObjetivosScript>().setBackgroundScrolling(false);	
		}
		break;
		case TouchPhase.Moved: {

			if (gameObject.GetComponent<BoxCollider> ().size.x > UtilitiesViewers.getDesignResolutionWidth () && gameObject.GetComponent<BoxCollider> ().enabled == true) {
				
				float distance = 0;
				
				// Vector2.zero marks that no move has been accepted yet, so the first step is
				// measured from where the finger went down.
				if (previusPos == Vector2.zero) {
					distance = fingerStartPos.x - touch.x;
				} else {
					distance = previusPos.x - touch.x;
				}
				
				// Steps under 5 are ignored and previusPos is kept, so slow drags add up: from a
				// start at 100, a touch at 97 is dropped and one at 94 moves the object left by 6.
				if (Mathf.Abs(distance) < 5) {
					return;
				}
				
				// A move that would put x outside 5 to width minus 5 is rejected whole, not
				// clamped.
				if ((gameObject.transform.position.x - distance) > 5 && (gameObject.transform.position.x - distance) < UtilitiesViewers.getDesignResolutionWidth () - 5 ) {
					
					gameObject.transform.position = new Vector3 (gameObject.transform.position.x - distance, gameObject.transform.position.y, gameObject.transform.position.z);

					
					previusPos = touch;
					
					mainController.GetComponent<SeleccionObjetivosScript>().setBackgroundScrolling(true);	
				}
			}
			
		}
		break;
		case TouchPhase.Ended: {

			previusPos = Vector2.zero;
		}
		break;
		}
	}

	public void click(tk2dUIItem item){

		Debug.Log ("Click en scroll");

	}

	private void hideClue(){
		mainController.GetComponent<SeleccionObjetivosScript> ().getObjetivoPrefab ().GetComponent<ObjectiveScript> ().hideClue ();
	}

}
