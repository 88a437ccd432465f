/*
 * Handles one draggable puzzle piece: placing it, raising it on press, and judging where it was
 * dropped. The owner assigns Prefab, Draggable and MainController before use, and Start finds the
 * ViewerController whose current page lists the drop containers. onRelease walks those containers
 * and takes the first one that holds the prefab's position and is not already used. It snaps the
 * piece there and, when the container id is accepted by Draggable, counts a success and destroys
 * this object. Otherwise it raises the piece, plays a sound and adds a fail to the PuzzleScript on
 * MainController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleDraggableScript : MonoBehaviour {

	public tk2dSprite sustitucion;
	private GameObject prefab;
	private ElementDraggable draggable;
	private GameObject mainController;
	
	/// <summary>
	/// While pressed, the piece gets sorting order kZMax + 1, which is 11, so it draws above the
	/// others.
	/// </summary>
	const int kZMax = 10;
	const int kZStandard = 5;
	const float kSizeScale = 1.0f;
	
	private ViewerController viewerController;


	GameObject containerWhereDragged;

	public void showDraggable(){
		prefab.GetComponent<tk2dSprite>().scale = new Vector2(kSizeScale , kSizeScale);
		gameObject.transform.localScale = new Vector2(kSizeScale, kSizeScale);
		// Returns the prefab to the initial position stored in Draggable, which
		// showDraggableAtPosition may have overwritten.
		prefab.transform.localPosition = new Vector3 (draggable.PosInitialX, draggable.PosInitialY, draggable.PosInitialZ);
	}
	

	public void showDraggableAtPosition(Vector3 position){
		prefab.GetComponent<tk2dSprite>().scale = new Vector2(kSizeScale , kSizeScale);
		gameObject.transform.localScale = new Vector2(kSizeScale, kSizeScale);
		
		prefab.transform.localPosition = position;
		draggable.PosInitialX = position.x;
		draggable.PosInitialY = position.y;
		// The new spot is stored as the initial position so later resets come back here; z is
		// truncated to an int, so 2.7 becomes 2.
		draggable.PosInitialZ = (int)position.z;
	}

	public void effectMoveToInitialPosition(float time){
		float posX = draggable.PosInitialX;
		float posY = draggable.PosInitialY;
		float posZ = draggable.PosInitialZ;

		
		// Tweens this object over time seconds toward the stored initial coordinates with an
		// elastic ease-out, so it overshoots and then settles.
		iTween.MoveTo(gameObject, iTween.Hash("x",posX, "y", posY, "z", posZ, "time", time, "easeType", iTween.EaseType.easeOutElastic));
	}

	// Use this for initialization
	void Start () {
		
		// GameObject.Find returns null when no object has that name, and this line then throws, so
		// the scene must contain it.
		viewerController = GameObject.Find ("SeleccionArrastreController").GetComponent<ViewerController>();

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void onDown(){
		
		gameObject.transform.localScale = new Vector2(kSizeScale, kSizeScale);
		gameObject.GetComponent<tk2dSprite>().SortingOrder = kZMax +1;
		// Setting world z to -4 keeps the piece in front while it is dragged.
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -4f );
		
	}

	public void onRelease(){
		Debug.Log ("onRelease...");
		// Drops are judged only while the prefab's tk2dUIDragItem is enabled; at other times a
		// release does nothing.
		if (prefab.GetComponent<tk2dUIDragItem>().enabled) {

			var done = false;
			var errorEnabled = false;

			var containers = viewerController.getCurrentPage().ListContainersPrefabs;

			
			foreach (GameObject containerPrefab in containers) {
				if (checkForContainer(containerPrefab)) {
					containerWhereDragged=containerPrefab;
					// Coroutine code before its first yield runs inside StartCoroutine, so the
					// snap happens now, before DestroyImmediate below removes this object.
					StartCoroutine (movedToRightContainer(containerPrefab));
					if (checkForRightContainer (containerPrefab)) {
						done = true;

						viewerController.getCurrentPage().SuccessCounter = viewerController.getCurrentPage().SuccessCounter + 1;
						Debug.Log ("puzzleAux.SuccessCounter: " + viewerController.getCurrentPage().SuccessCounter);

						containerPrefab.GetComponent<ContainerScript> ().showSustitucionImage ();

						// The placed piece is removed in this same frame; mainController is still
						// read from the field afterwards.
						GameObject.DestroyImmediate(gameObject);
						mainController.GetComponent<PuzzleScript> ().playAudioSuccess ();
					} else {
						Debug.Log("Esta en un contenedor y NOOO es el que toca");
					}

					// Only the first matching container is judged, even when drop areas overlap.
					break;
				}
			}
			// Reached when no container was hit or the hit one was wrong; both cases add one fail.
			if (!done) {
				Debug.Log ("Fallo!!!");

				gameObject.transform.localScale = new Vector2(kSizeScale, kSizeScale);
				gameObject.GetComponent<tk2dSprite>().SortingOrder = kZMax +1;
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -4f );

				if (errorEnabled) {
					mainController.GetComponent<PuzzleScript>().playAudioFail();
				}else{
					mainController.GetComponent<PuzzleScript>().playAudioBounce();
				}

				mainController.GetComponent<PuzzleScript> ().Fails = mainController.GetComponent<PuzzleScript> ().Fails + 1;
			}
			
		}
	}

	private IEnumerator movedToRightContainer(GameObject container){
		// When the card marks draggable elements to disappear, the piece is not snapped.
		if (!mainController.GetComponent<PuzzleScript>().Card.DisapearDraggableElement ) {
			if (hasFinalPosition( )) {
				moveToFinalPosition();
			} else {
				moveToPosition (container.transform.localPosition);
			}
		}
		yield return new WaitForSeconds (0.15f);

	}

	private void moveToFinalPosition(){
		prefab.transform.localPosition = new Vector3 (draggable.PosFinalX, draggable.PosFinalY, draggable.PosFinalZ);
	}
	private bool hasFinalPosition(){
		// An all-zero final position means none is set, so a real final spot at the origin falls
		// back to the container's position.
		if (draggable.PosFinalX == 0 && draggable.PosFinalY == 0 && draggable.PosFinalZ == 0) {
			return false;
		}
		return true;
	}

	private void moveToInitialPosition(){
		prefab.transform.localPosition = new Vector3(draggable.PosInitialX, draggable.PosInitialY, draggable.PosInitialZ);
	}

	private void moveToPosition (Vector3 pos){
		prefab.transform.localPosition = pos;
	}

	private bool checkForContainer(GameObject containerPrefab){
		tk2dSprite sprite = containerPrefab.GetComponent<tk2dSprite> ();
		var containerId = containerPrefab.GetComponent<ContainerScript> ().Container.Id;
		// Builds a box of the container's untrimmed sprite size centred on its position, with
		// inclusive edges; a container at x 10 and width 4 accepts x from 8 to 12.
		float minX = containerPrefab.transform.position.x - sprite.GetUntrimmedBounds().size.x*0.5f;
		float maxX = containerPrefab.transform.position.x + sprite.GetUntrimmedBounds().size.x*0.5f;
		float maxY = containerPrefab.transform.position.y + sprite.GetUntrimmedBounds().size.y*0.5f;
		float minY = containerPrefab.transform.position.y - sprite.GetUntrimmedBounds().size.y*0.5f;

		if (prefab.transform.position.x <= maxX && prefab.transform.position.x >= minX &&
		    prefab.transform.position.y <= maxY && prefab.transform.position.y >= minY) {

			// A container already in PuzzleScript's used list is refused even when the piece lies
			// inside it.
			var containers = mainController.GetComponent<PuzzleScript> ().getListContainersUsed (); 

			foreach (GameObject container in containers) {
				if (container == containerPrefab) {
					
					return false;
				}
			}
			return true;
		} else {
			return false;
		}
	} 

	private bool checkForRightContainer(GameObject containerPrefab){

		Debug.Log ("checkForRightContainer, dragable container: " + containerPrefab.GetComponent<ContainerScript> ().Container.Id + ", lista de este: " + draggable.ListContainersIds.Count);
		// Returns true on the first id equal to the container's; an empty id list always gives
		// false.
		foreach (string containerId in draggable.ListContainersIds) {

			Debug.Log ("dragable container: " + containerPrefab.GetComponent<ContainerScript> ().Container.Id + ", lista de este: " + draggable.ListContainersIds);
			if (containerId.Equals (containerPrefab.GetComponent<ContainerScript>().Container.Id)) {
				
				Debug.Log("Soltado en el contenedor correcto!!!");
				return true;
			} else {
				Debug.Log("Soltado en el contenedor incorrecto: " + containerId + ", cont id " + containerPrefab.GetComponent<ContainerScript>().Container.Id);
			}
		}
		return false;
	}

	public bool checkForRightContainerWithErrorEnabled(){
		foreach (string containerId in draggable.ListContainersIds) {
			// containerWhereDragged is set only in onRelease after a container was hit; before
			// that it is null and this line throws.
			if (containerId.Equals (containerWhereDragged.GetComponent<ContainerScript> ().Container.Id)) {
				return true;
			} 
		}
		return false;
	}

	/**
	 * Properties
	 */
	public GameObject Prefab {
		get {
			return prefab;
		}
		set {
			prefab = value;
		}
	}

	public ElementDraggable Draggable {
		get {
			return draggable;
		}
		set {
			draggable = value;
		}
	}

	/// <summary>
	/// The object must carry a PuzzleScript component, because onRelease and movedToRightContainer
	/// read it.
	/// </summary>
	public GameObject MainController {
		get {
			return mainController;
		}
		set {
			mainController = value;
		}
	}

	public GameObject ContainerWhereDragged {
		get {
			return containerWhereDragged;
		}
		set {
			containerWhereDragged = value;
		}
	}
}
