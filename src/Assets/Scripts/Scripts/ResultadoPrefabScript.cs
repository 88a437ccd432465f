/*
 * Drives one answer cell that shows a placed number and lets the player drag it out again.
 * setNumber places a number and remembers whether it was right. corregir colours the cell green
 * and locks it, or colours it red and clears it after a second. Update sends the first touch, or
 * the left mouse button, to HandleTouch. There a press inside an occupied, unsolved cell spawns a
 * moving number that follows the pointer and is handed to the ContarScript on release.
 * SuccessCounter on the controller's current page is lowered whenever a correct number leaves the
 * cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultadoPrefabScript : MonoBehaviour {
	
	private int idSpriteLLeno=36;
	private int idSpriteVacio=3;


	public int number;

	public int identifier;
	public int numCells;
	public GameObject numeroGmaeObject;

	public bool solved=false;

	public AudioSource audioSourceDestroy;
	public ContarScript contarController;

	private int numberColocado;

	private Color rojo;
	private Color verde;
	public bool ocupied=false;

	private bool tocando=false;

	private bool resultPass=false;

	private bool vamosAMover=false;

	private GameObject numeroMovil;
	// Use this for initialization
	void Start () {
		rojo = new Color (252f/255f, 96f/255f, 96f/255f, 1f);
		verde = new Color (127f/255f, 232f/255f, 88f/255f, 1f);
	}
	
	public void setNumber(bool result, int number){

		// Replacing a correct number first takes back its share of SuccessCounter.
		if(ocupied && resultPass) contarController.currentPage.SuccessCounter--;
		resultPass = result;

		// The sprite is looked up by the number's text, so placing 7 needs a sprite named "7" in
		// the collection.
		numeroGmaeObject.GetComponent <tk2dSprite>().SetSprite (number.ToString ());
		numeroGmaeObject.SetActive (true);

		ocupied = true;

		numberColocado = number;
		audioSourceDestroy.Play ();

	}

	public bool corregir(){
		
		if (resultPass) {
			this.GetComponent<tk2dSprite>().color = verde;
			solved=true;
			return true;
		} else {
			ocupied=false;
			this.GetComponent<tk2dSprite>().color = rojo;		
			// The wrong number stays visible for one second before showError hides it and resets
			// the colour.
			StartCoroutine(showError(1f));
			return false;
		}	
	}

	private IEnumerator showError(float delay){
		yield return new WaitForSeconds (delay);
		numeroGmaeObject.SetActive (false);
		GetComponent<tk2dSprite> ().color = new Color (171f / 255f, 231f / 255f, 244f / 255f, 1f);
	}

	private IEnumerator release(){
		Debug.Log ("Release");
		if(numeroMovil != null){
			StartCoroutine(contarController.releaseNumber(numeroMovil));
		}
		yield return null;	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 0 )
		{
			HandleTouch(Input.touches[0].fingerId, Camera.main.ScreenToWorldPoint(Input.touches[0].position), Input.touches[0].phase);
		}else if(Input.touchCount == 0){

			if (Input.GetMouseButtonDown (0)) {
				// The mouse uses finger id 10; on the press frame both Began and Moved fire, so
				// the moving number jumps to the pointer at once.
				HandleTouch (10, Camera.main.ScreenToWorldPoint (Input.mousePosition), TouchPhase.Began);
			}
			if (Input.GetMouseButton (0)) {
				HandleTouch (10, Camera.main.ScreenToWorldPoint (Input.mousePosition), TouchPhase.Moved);
			}
			if (Input.GetMouseButtonUp (0)) {
				HandleTouch (10, Camera.main.ScreenToWorldPoint (Input.mousePosition), TouchPhase.Ended);
			}
		}


	}

	private void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase)
	{

		switch (touchPhase) {
		case TouchPhase.Began: {

			// Every cell receives the same input, and only the one whose collider holds the point
			// reacts.
			if (this.GetComponent<BoxCollider>().bounds.Contains(touchPosition) && !solved && ocupied) {

				contarController.playAudioDown();

				ocupied=false;
				if(resultPass) contarController.currentPage.SuccessCounter--;

				numeroMovil = Instantiate (Resources.Load ("Prefabs/Viewer/PrefabNumeroArrastreContar", typeof(GameObject))) as GameObject;
				numeroMovil.GetComponent<PrefabNumeroArrastreContarScript> ().showWithNumberAndPosition (numberColocado, this.transform.position);
				vamosAMover = true;

				numeroGmaeObject.SetActive(false);
				this.GetComponent<tk2dSprite>().color = new Color (171f / 255f, 231f / 255f, 244f / 255f, 1f);

			}
		}
		break;
		case TouchPhase.Moved: {

			// Moved and Ended do nothing unless this cell started the drag.
			if (!vamosAMover) {
				return;
			}


			numeroMovil.transform.position = new Vector2 (touchPosition.x, touchPosition.y);
		}
		break;
		case TouchPhase.Ended: {
			if (!vamosAMover) {
				return;
			}
			vamosAMover=false;


			// releaseNumber receives the moving number, and ContarScript decides what happens to
			// it.
			StartCoroutine(release());
		}
		break;
		

		}    

	}

	void playSoundDestroy(){
		audioSourceDestroy.Play ();

	}
}
