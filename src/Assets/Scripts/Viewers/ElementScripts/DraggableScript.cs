using UnityEngine;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives one draggable sprite: it grows while held, and on release it checks which container it
/// lies over. It then swaps to the fail or success image and reports the result to
/// SeleccionArrastreScript when that component exists.
/// </summary>
public class DraggableScript : ElementScript {
	/// <summary>
	/// Overwritten in showDraggable with the sprite's sorting order, the negated PosInitialZ.
	/// </summary>
	private int kZStandard = 8;
	private float kOriginalScale = 1.0f;
	private float kBigScale = 1.5f;
	private float kSmallScale = 0.5f;
	/// <summary>
	/// Sorting order while held; it is above the 3 (error) and 6 (success) set after release.
	/// </summary>
	private const int kZMax = 10;

	public AudioSource audioSourceSound;

	public bool selected;
	public bool stiked;
	public Vector2 stikedPosition;

	private ElementDraggable draggable;

	private GameObject placeHolderPrefab = null;
	private bool isPlacedOnContainer = false;

	private ViewerController viewerController;
	private GameObject containerWhereDragged;

	/// <summary>
	/// Negating Z gives the sorting order, e.g. PosInitialZ 4 gives order -4. The transform rests
	/// at kSmallScale, while onDown sets the sprite's own scale to kBigScale.
	/// </summary>
	public void showDraggable () {

		tk2dSprite sprDraggable = this.Prefab.GetComponent<tk2dSprite>();
		sprDraggable.scale = new Vector2(1.0f, 1.0f);
		sprDraggable.SortingOrder = draggable.PosInitialZ * (-1);
		kZStandard = sprDraggable.SortingOrder;

		this.Prefab.transform.localPosition = new Vector3(draggable.PosInitialX, draggable.PosInitialY, 0);

		// Both checks run. Card types other than these two keep the defaults 1.5, 0.5 and 1.
		if(MainController.GetComponent<ViewerController>().Card.Type.Equals("Puzzle")){
			kBigScale = 2f;
			kSmallScale = 0.5f;
			kOriginalScale = 1f;
		}
		if(MainController.GetComponent<ViewerController>().Card.Type.Equals("Arrastre")){
			kBigScale = 1f;
			kSmallScale = 1f;
			kOriginalScale = 1f;
		}
		this.gameObject.transform.localScale = new Vector2(kSmallScale,kSmallScale);
	}
	
	/// <summary>
	/// Overwrites PosInitialX/Y, so later returns to the initial position
	/// (effectMoveToInitialPosition, non-consumable reset) go to this spot.
	/// </summary>
	public void showDraggableAtPosition (Vector3 position) { 
		
		tk2dSprite sprDraggable = this.Prefab.GetComponent<tk2dSprite>();
		sprDraggable.SortingOrder = draggable.PosInitialZ * (-1);
		
		sprDraggable.scale = new Vector2(1.0f, 1.0f);
		
		this.Prefab.transform.localPosition = new Vector3(position.x, position.y, draggable.PosInitialZ * (-1));
		draggable.PosInitialX = position.x;
		draggable.PosInitialY = position.y;
		
	}

	/// <summary>
	/// The elastic ease-out overshoots and then settles on the stored initial position.
	/// </summary>
	public void effectMoveToInitialPosition (float time) {

		float x = draggable.PosInitialX;
		float y = draggable.PosInitialY;
		float z = draggable.PosInitialZ;
		
		iTween.MoveTo(this.gameObject, iTween.Hash("x", x, "y", y, "z", z, 
		                                           "time", time, 
		                                           "easeType", iTween.EaseType.easeOutElastic));
	}

	public void effectMoveToPositionWithSine (Vector3 position, float time) { 
		
		iTween.MoveTo(this.gameObject, iTween.Hash("x", position.x, "y", position.y, "z", position.z,
		                                           "time", time, 
		                                           "easeType", iTween.EaseType.easeInSine));
	}

	/// <summary>
	/// If neither controller object exists, GetComponent is called on null and throws.
	/// </summary>
	void Start () {

		this.selected = false;
		this.stiked = false;

		GameObject controllerObject = GameObject.Find("SeleccionArrastreController");

		if(null == controllerObject){
			controllerObject = GameObject.Find("LibreController");
		}

		viewerController = controllerObject.GetComponent<ViewerController>();

		// Preloads the clip; if it is still missing at tap time, playSound loads it itself.
		StartCoroutine(loadSound());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//Se invoca cuando el boton es presionado
	public void onDown() {
	
		// The sorting order rises to kZMax so the held sprite draws above the released ones.
		this.selected = true;

		this.gameObject.GetComponent<tk2dSprite>().SortingOrder = kZMax;		
		this.gameObject.GetComponent<tk2dSprite>().scale = new Vector2(kBigScale, kBigScale);
		
		//Reproducimos el sonido
		if (this.draggable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length > 0) {
			this.playSound();
		}
	}

	//Se invoca cuando se deja de presionar
	public void onRelease() {

		//Si el juego se pauso o acabo, se salimos
		if (GameState.Instance.getGamePaused() || GameState.Instance.getGameOver()) return;

		// Paused or game-over releases return early above and leave selected unchanged.
		this.selected = false;
		this.stiked = false;

		// Enabled again before releaseOnDraggable, which skips every check while the drag item is
		// disabled.
		this.gameObject.GetComponent<tk2dUIDragItem>().enabled = true;

		this.releaseOnDraggable();
	}

	/// <summary>
	/// With ErrorEnabled, the first container the sprite lies over decides and the loop stops: the
	/// right one counts as correct, any other as an error. Without it, the first right container
	/// wins, and lying over a wrong one only sets movedToContainer. Over no container, both flags
	/// stay false.
	/// </summary>
	private void releaseOnDraggable() {

		if (this.Prefab.GetComponent<tk2dUIDragItem>().enabled) {

			bool correct = false;
			bool movedToContainer = false;
			foreach (GameObject containerPrefab in viewerController.currentPage.ListContainersPrefabs) {

				// Si en JSON containerError, con que este sobre el contenedor no importa que
				// sea erroneo, es marcado como error
				if(viewerController.Card.ErrorEnabled){

					if (this.checkForContainer(containerPrefab)) {
						
						this.containerWhereDragged = containerPrefab;
						// Started even for a wrong container, so an error drop also snaps or
						// disappears.
						StartCoroutine(this.movedToRightContainer(containerPrefab));
						movedToContainer = true;
						
						// May disable the container and blank its Id when containers are
						// consumable.
						if (this.checkForRightContainer(containerPrefab)){
							correct = true;

							// agregamos el container
							if(MainController.GetComponent<SeleccionArrastreScript>() != null)
							(MainController.GetComponent<SeleccionArrastreScript>().getListContainersUsed()).Add(containerPrefab);
							break;
						}
						else{						
							correct = false;
							break;
						}
					}else{
						continue;
					}
				}

				// The ErrorEnabled branch always breaks or continues, so this runs only without
				// it.
				if (this.checkForRightContainer(containerPrefab)) {

					StartCoroutine(this.movedToRightContainer(containerPrefab));

					if (containerPrefab.GetComponent<ContainerScript>().sprSusticionImage != null) {
						containerPrefab.GetComponent<ContainerScript>().showSustitucionImage();
					}

					this.containerWhereDragged = containerPrefab;

					movedToContainer = true;
					correct = true;

					break;
				}

				// Reached only when this container is not a right one.
				if (this.checkForContainer(containerPrefab)) {
					movedToContainer = true;
				}
			}

			// cambiamos imagen en caso de error
			if (!correct && movedToContainer) {

				this.gameObject.GetComponent<tk2dSprite>().SortingOrder = 3;
				
				if(this.Draggable.FailImageName.Length > 0) {		  	
					this.gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(this.Draggable.FailImageName));		
				}	
			}
			// cambiamos imagen en caso de acierto
			if (correct && movedToContainer) {
				
				this.gameObject.GetComponent<tk2dSprite>().SortingOrder = 6;
								
				if(this.Draggable.SuccessImageName.Length > 0) {		  	
					this.gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(this.Draggable.SuccessImageName));		
				}
			}

			// A wrong drop returns to the original scale; a correct one keeps the held scale
			// unless the check below resets it.
			if(!correct){
				this.gameObject.GetComponent<tk2dSprite>().scale = new Vector2(kOriginalScale, kOriginalScale);
			}

			// En Memory no existe este script
			if(MainController.GetComponent<SeleccionArrastreScript>() == null){
				this.gameObject.GetComponent<tk2dSprite>().scale = new Vector2(kOriginalScale, kOriginalScale);
				return;
			}

			StartCoroutine(MainController.GetComponent<SeleccionArrastreScript>().selectedIsCorrect(correct, this.Prefab, movedToContainer));

		}

	}

	/// <summary>
	/// Disappear mode shrinks the sprite to zero and disables dragging. Otherwise it snaps to the
	/// final position, or to the container's position when there is none.
	/// </summary>
	private IEnumerator movedToRightContainer(GameObject container) {

		viewerController = MainController.GetComponent<ViewerController>();

		// StartCoroutine runs the body up to its first yield at once. Outside Puzzle, placement
		// therefore happens before releaseOnDraggable swaps images; Puzzle waits one frame, until
		// after the swap.
		if(viewerController.Card.Type.Equals("Puzzle")){
			yield return 0;
		}

		if(viewerController.Card.DisapearDraggableElement){
			//mover a la nada 
			this.effectScaleDownAndDissapear(.5f);
			this.gameObject.GetComponent<tk2dUIDragItem>().enabled = false;
		}else{
			
			//Si tiene posicion final la moves ahi sino ponlo en posicion del objetico
			if(this.hasFinalPosition()){
				this.moveToFinalPosition();
			}
			else{
				this.moveToPosition(container.transform.localPosition);
			}
			
			// Non-consumable: a clone with its UI item disabled stays at the drop spot. This
			// object goes back to its initial spot and base image, so it can be dragged again.
			if(!viewerController.Card.DraggablesConsumibles){
				GameObject newDraggable = MonoBehaviour.Instantiate(this.gameObject); 
				newDraggable.transform.localPosition = this.gameObject.transform.localPosition;
				newDraggable.transform.localScale = new Vector2(kSmallScale,kSmallScale);
				newDraggable.GetComponent<tk2dSprite>().SortingOrder = 6;
				newDraggable.GetComponent<tk2dUIItem> ().enabled= false;
				newDraggable.transform.parent = this.gameObject.transform.parent;
				
				this.gameObject.transform.parent = this.gameObject.transform.parent;
				this.gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(this.gameObject.GetComponent<DraggableScript>().Draggable.ImageName));
				
				Vector3 initialPosition = new Vector3(
					this.gameObject.GetComponent<DraggableScript>().Draggable.PosInitialX,
					this.gameObject.GetComponent<DraggableScript>().Draggable.PosInitialY,
					0
					);
				this.gameObject.transform.localPosition = initialPosition;
			}

		}

		// Half a second, matching the .5f shrink above.
		yield return new WaitForSeconds(.5f);
	}
	
	private void moveToFinalPosition() {
		// The final position keeps PosInitialZ as z.
		this.Prefab.transform.localPosition = new Vector3(this.draggable.PosFinalX, this.draggable.PosFinalY, this.draggable.PosInitialZ);
	}

	public IEnumerator loadSound() {
		yield return 0;

		if (this.audioSourceSound.clip) {
			yield return null;
		}
		
		if(this.draggable != null) {
			string pathSound = this.draggable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
			
			if (pathSound.Length > 0) {
				WWW request = new WWW("file://" + viewerController.Card.FolderLocation + "/" + pathSound);
				Debug.Log("file://" + viewerController.Card.FolderLocation + "/" + pathSound);
				
				while (!request.isDone) {
					yield return null;
				}
				
				this.audioSourceSound.clip = request.GetAudioClip(false);
				request.Dispose();
			}
		}
	}

	/// <summary>
	/// Same load as loadSound, then plays once loaded.
	/// </summary>
	public IEnumerator loadSoundAndPlay() {
		
		if (this.audioSourceSound.clip) {
			yield return null;
		}
		
		string pathSound = this.draggable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		
		if (pathSound.Length > 0) {
			WWW request = new WWW("file://" + viewerController.Card.FolderLocation + "/" + pathSound);

			while (!request.isDone) {
				yield return null;
			}
			
			this.audioSourceSound.clip = request.GetAudioClip(false);
			request.Dispose();
			this.audioSourceSound.Play();
		}
	}

	//aqui cargamos el sonido del draggable
	//al momento de hacer click
	public void playSound() {
		Debug.Log("REPORODUCE EL SONIDO");

		//check if audio exist for current language
		if(this.draggable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length == 0){
			return;
		}


		//verificamos si hay sonido reproduciendose en otro elemento para detenerlo
		foreach (GameObject draggablePrefab in viewerController.currentPage.ListDraggablesPrefabs) {
			draggablePrefab.GetComponent<DraggableScript>().audioSourceSound.Stop();
		}
		
		if(this.audioSourceSound.isPlaying){
			return;
		}
		
		// No clip loaded yet: load it, then play.
		if (!this.audioSourceSound.clip) {
			StartCoroutine(loadSoundAndPlay());
			return;
		}
		
		this.audioSourceSound.Play();
	}

	public IEnumerator playSoundWithDelay(float delay) {

		yield return new WaitForSeconds(delay);

		// Plays only when a clip is loaded and this source is silent.
		if (this.audioSourceSound.clip && !this.audioSourceSound.isPlaying) {
			this.audioSourceSound.Play();
		}
	}

	public void stopSound() {
		if (this.audioSourceSound.isPlaying) {
			this.audioSourceSound.Stop();
		}
	}

	private bool hasFinalPosition() {
		// (0,0,0) means no final position, so a final spot exactly at the origin is treated as
		// none.
		if (this.draggable.PosFinalX == 0 && this.draggable.PosFinalY == 0 && this.draggable.PosFinalZ == 0) {
			return false;
		}
		
		return true;
	}

	private void moveToInitialPosition() {
		this.Prefab.transform.localPosition = new Vector3(this.draggable.PosInitialX, this.draggable.PosInitialY, this.draggable.PosInitialZ);
	}

	private void moveToPosition(Vector3 pos) {
		this.Prefab.transform.localPosition = pos;
	}
	
	/// <summary>
	/// Hit test of the Prefab's world position against the container's untrimmed bounds, centred on
	/// the container's transform, edges inclusive. Example: a container at x 2 with width 4 accepts
	/// x from 0 to 4. Containers already in the used list are rejected even when hit.
	/// </summary>
	private bool checkForContainer(GameObject containerPrefab) {
		tk2dSprite spriteContainer = containerPrefab.GetComponent<tk2dSprite>();
		string containerId = containerPrefab.GetComponent<ContainerScript>().Container.Id;
		
		float spriteContainerWidth = spriteContainer.GetUntrimmedBounds().size.x;
		float spriteContainerHeight = spriteContainer.GetUntrimmedBounds().size.y;

		float spriteContainerLeftPos = containerPrefab.transform.position.x - spriteContainerWidth * 0.5f;
		float spriteContainerRightPos = containerPrefab.transform.position.x + spriteContainerWidth * 0.5f;
		
		float spriteContainerUpPos = containerPrefab.transform.position.y + spriteContainerHeight * 0.5f;
		float spriteContainerDownPos = containerPrefab.transform.position.y - spriteContainerHeight * 0.5f;
				
		if (this.Prefab.transform.position.x <= spriteContainerRightPos 
		    && this.Prefab.transform.position.x >= spriteContainerLeftPos
		    && this.Prefab.transform.position.y <= spriteContainerUpPos 
		    && this.Prefab.transform.position.y >= spriteContainerDownPos) {

			// Un contenedor ya usado no recibe mas elementos
			if(MainController.GetComponent<SeleccionArrastreScript>() != null)
			foreach (GameObject containerUsed in MainController.GetComponent<SeleccionArrastreScript>().getListContainersUsed()) {
				if(containerUsed == containerPrefab){
					return false;
				}
			}

			return true;
		}

		return false;
	}

	private bool checkForRightContainer(GameObject containerPrefab) { 
		
		// Right means hit and listed in ListContainersIds. With ContainerConsumibles a match also
		// turns the collider off, blanks the container Id and sets IsPlacedOnContainer.
		if (this.checkForContainer(containerPrefab)) {
			foreach (string containerId in this.draggable.ListContainersIds) {

				if (containerId.Equals(containerPrefab.GetComponent<ContainerScript>().Container.Id)) {

					if(viewerController.Card.ContainerConsumibles){
						containerPrefab.GetComponent<BoxCollider>().enabled = false;
						containerPrefab.GetComponent<ContainerScript>().Container.Id = "";
						this.IsPlacedOnContainer = true;
					}

					return true;
				}
			}

			return false;
		}
		
		return false;
	}

	#region effects

	public void showLabel () {
		this.showLabel(draggable);
	}

	public void effectScaleDownAndDissapear (float time) {

		// Calls onCompleteEffectScaleDownAndDissapear by name on this object when the tween ends.
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", time,  
		                                            "oncompletetarget", this.gameObject, "oncomplete", "onCompleteEffectScaleDownAndDissapear"));
	}

	public void onCompleteEffectScaleDownAndDissapear() {
		Debug.Log("onCompleteEffectScaleDownAndDissapear ");

		//sigue en su posicion inicial
		if(!viewerController.Card.DraggablesConsumibles){
			
			this.gameObject.transform.parent = this.gameObject.transform.parent;
			this.gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(this.gameObject.GetComponent<DraggableScript>().Draggable.ImageName));
			
			Vector3 initialPosition = new Vector3(
				this.gameObject.GetComponent<DraggableScript>().Draggable.PosInitialX,
				this.gameObject.GetComponent<DraggableScript>().Draggable.PosInitialY,
				0
				);
			this.gameObject.transform.localPosition = initialPosition;
			this.gameObject.transform.localScale = new Vector3(1,1,1);

			this.gameObject.GetComponent<tk2dUIDragItem>().enabled = true;
		}

	}

	#endregion

	#region properties
	public ElementDraggable Draggable {
		get { return draggable; }
		set { draggable = value; }
	}
	
	public GameObject ContainerWhereDragged {
		get { return containerWhereDragged; }
		set { containerWhereDragged = value; }
	}

	public GameObject PlaceHolderPrefab {
		get { return placeHolderPrefab; }
		set { placeHolderPrefab = value; }
	}

	public bool IsPlacedOnContainer {
		get { return isPlacedOnContainer; }
		set { isPlacedOnContainer = value; }
	}

	#endregion
}
