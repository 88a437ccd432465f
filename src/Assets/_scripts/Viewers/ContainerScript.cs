/*
 * Handles a drop-target container on a drag-and-drop page. Start finds the controller object by
 * name. Each frame, Update feeds the first touch, or the left mouse button, into HandleTouch.
 * While something is dragged, each selected draggable either makes the container swell when it
 * overlaps, or snaps onto the container's centre and is torn loose again once the pointer moves
 * far enough away. Page data (prefab, container, card) must be set before showContainer is called.
 */
using UnityEngine;

public class ContainerScript : MonoBehaviour
{
	public tk2dSprite sprImage;
	public tk2dSprite sprSusticionImage;
	GameObject prefab;
	ElementContainer container;
	Card card;
	ViewerController viewerController;
	GameObject mainController;

	// Use this for initialization
	void Start ()
	{
		// If no object has this name, viewerController stays null and Update does nothing.
		GameObject controllerObject = GameObject.Find ("SeleccionArrastreController");
		if (controllerObject == null) {
			return;
		}
		viewerController = controllerObject.GetComponent<ViewerController> ();
	}

	public void showContainer ()
	{
		tk2dSprite spriteImage = prefab.GetComponent<tk2dSprite> ();
		// Sorting order is the negated z, so z -3 gives order 3 and draws above z -1, which gives
		// order 1.
		spriteImage.SortingOrder = container.PosInitialZ * -1;

		spriteImage.scale = new Vector2 (1, 1);
		prefab.transform.localPosition = new Vector3 (container.PosInitialX, container.PosInitialY, container.PosInitialZ);
		// Puzzle and Count cards turn off this container's collider.
		if (card.Type.Equals ("Puzzle") || card.Type.Equals ("Count")) {
			gameObject.GetComponent<BoxCollider> ().enabled = false;
		}
	}

	public void showSustitucionImage ()
	{
		Debug.Log ("showSustitucionImage: " + sprSusticionImage);
		if (sprSusticionImage == null) {
			return;
		}
		sprImage.GetComponent<Renderer> ().enabled = false;
		sprSusticionImage.GetComponent<Renderer> ().enabled = true;


	}

	public GameObject Prefab {
		get {
			return this.prefab;
		}
		set {
			prefab = value;
		}
	}

	public ElementContainer Container {
		get {
			return this.container;
		}
		set {
			container = value;
		}
	}

	public Card Card {
		get {
			return this.card;
		}
		set {
			card = value;
		}
	}

	public GameObject MainController {
		get {
			return this.mainController;
		}
		set {
			mainController = value;
		}
	}


	// Update is called once per frame
	void Update ()
	{
		if (viewerController == null) {
			return;
		}

		int countDraggables = viewerController.currentPage.ListDraggablesPrefabs.Count;
		// A real touch takes precedence. Otherwise a held mouse button counts as Moved and a mouse
		// release as Ended, with 10 as the finger id.
		if (Input.touchCount > 0) {
			HandleTouch (Input.touches [0].fingerId, Camera.main.ScreenToWorldPoint (Input.touches [0].position), Input.touches [0].phase);
		} else if (Input.GetMouseButton (0)) {
			HandleTouch (10, Camera.main.ScreenToWorldPoint (Input.mousePosition), TouchPhase.Moved);
		} else if (Input.GetMouseButtonUp (0)) {
			HandleTouch (10, Camera.main.ScreenToWorldPoint (Input.mousePosition), TouchPhase.Ended);
		}
	}

	void HandleTouch (int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase)
	{
		// The pointer is pinned to z -1 for every bounds test below.
		Vector3 posFinal = new Vector3 (touchPosition.x, touchPosition.y, -1);
		switch (touchPhase) {
		case TouchPhase.Moved:
			bool mayIncrease = false;
			foreach (GameObject draggable  in viewerController.currentPage.ListDraggablesPrefabs) {
				if (draggable.GetComponent<DraggableScript> ().selected) {
					
					if (viewerController.Card.DisapearDraggableElement) {
						// The container counts as hit if it contains the pointer or any corner of
						// the selected draggable. The corners come from the draggable's collider
						// size around its position.
						if (gameObject.GetComponent<BoxCollider> ().bounds.Contains (posFinal) ||
							gameObject.GetComponent<BoxCollider> ().bounds.Contains (new Vector3 (draggable.transform.position.x - draggable.GetComponent<BoxCollider> ().size.x / 2, draggable.transform.position.y + draggable.GetComponent<BoxCollider> ().size.y / 2, posFinal.z)) ||
							gameObject.GetComponent<BoxCollider> ().bounds.Contains (new Vector3 (draggable.transform.position.x + draggable.GetComponent<BoxCollider> ().size.x / 2, draggable.transform.position.y + draggable.GetComponent<BoxCollider> ().size.y / 2, posFinal.z)) ||
							gameObject.GetComponent<BoxCollider> ().bounds.Contains (new Vector3 (draggable.transform.position.x - draggable.GetComponent<BoxCollider> ().size.x / 2, draggable.transform.position.y - draggable.GetComponent<BoxCollider> ().size.y / 2, posFinal.z)) ||
							gameObject.GetComponent<BoxCollider> ().bounds.Contains (new Vector3 (draggable.transform.position.x + draggable.GetComponent<BoxCollider> ().size.x / 2, draggable.transform.position.y - draggable.GetComponent<BoxCollider> ().size.y / 2, posFinal.z))) {
							mayIncrease = true;
						}
						if (mayIncrease) {
							iTween.ScaleTo (gameObject, iTween.Hash ("x", 1.2f, "y", 1.2f, "time", 0.2));
						} else {
							iTween.ScaleTo (gameObject, iTween.Hash ("x", 1.0f, "y", 1.0f, "time", 0.2));
						}

					} else {
						// Snapping happens if the pointer or the draggable's centre is inside the
						// container. The drag item is disabled, the pointer point is stored as the
						// stick position, and the draggable glides to the container centre over
						// 0.15 s, keeping its own z.
						if (gameObject.GetComponent<BoxCollider> ().bounds.Contains (posFinal) || gameObject.GetComponent<BoxCollider> ().bounds.Contains (new Vector3 (draggable.transform.position.x, draggable.transform.position.y, -1))) {
							if (!draggable.GetComponent<DraggableScript> ().stiked) {
								draggable.GetComponent<tk2dUIDragItem> ().enabled = false;
								draggable.GetComponent<DraggableScript> ().stiked = true;
								draggable.GetComponent<DraggableScript> ().stikedPosition = new Vector2 (posFinal.x, posFinal.y);
								iTween.MoveTo (draggable, iTween.Hash ("x", gameObject.transform.position.x, "y", gameObject.transform.position.y, "z", draggable.transform.position.z, "time", 0.15f));
							}
						}
						Vector3 posTouchModified = new Vector3 (touchPosition.x, touchPosition.y, draggable.transform.position.z);
						// Unsticking needs three things: the pointer is outside the container, the
						// pointer is off the draggable, and the draggable is stuck.
						if (!gameObject.GetComponent<BoxCollider> ().bounds.Contains (posFinal)) {
							if (!draggable.GetComponent<BoxCollider> ().bounds.Contains (posTouchModified) && draggable.GetComponent<DraggableScript> ().stiked) {
								// The threshold is half the container's larger collider side. For
								// example, an 80×60 collider gives 40, so a pointer at (30,30)
								// from a stick point at (0,0) is 42.4 away and releases the
								// draggable.
								float minValue = gameObject.GetComponent<BoxCollider> ().size.x;
								if (gameObject.GetComponent<BoxCollider> ().size.y > minValue) {
									minValue = gameObject.GetComponent<BoxCollider> ().size.y;
								}
								if (Mathf.Sqrt (Mathf.Pow (draggable.GetComponent<DraggableScript> ().stikedPosition.x - posFinal.x, 2) + Mathf.Pow (draggable.GetComponent<DraggableScript> ().stikedPosition.y - posFinal.y, 2)) > minValue / 2) {
									draggable.transform.position = posFinal;
									draggable.GetComponent<tk2dUIDragItem> ().enabled = true;
									// ButtonDown restarts the drag at once, so the draggable
									// follows the pointer again from where it was torn loose.
									draggable.GetComponent<tk2dUIDragItem> ().ButtonDown ();
									draggable.GetComponent<DraggableScript> ().stiked = false;
								}
							
							}
						}
					}
				} else {
					// Draggables that are not being dragged have their drag item switched back on.
					draggable.GetComponent<tk2dUIDragItem> ().enabled = true;
				}
			}
			break;
		case TouchPhase.Ended:
			iTween.ScaleTo (gameObject, iTween.Hash ("x", 1.0f, "y", 1.0f, "time", 0.2));
			break;
		}
		
	}
}
