/*
 * Runs an ordering exercise: each page shows static elements and a shuffled set of touchables, and
 * the player must tap the touchables that have a solution order, lowest order first. Start sets up
 * the card and pages, works out the fail budget for three stars, then shows the info box.
 * showElements lays out a page and records where the answer row starts (firstPosition) and where
 * the next answer lands (lastPosition). selectedIsCorrect reads and advances those positions as
 * taps arrive, and counts wrong taps in the page's Fails. When the success splash is shown,
 * calculateStars compares the fails summed over all pages with that budget.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeleccionOrdenadoScript : ViewerController
{
	
	private int zOrder;
	private List<Vector3> listAvailablePositions=new List<Vector3>();
	private List<GameObject> listContainersUsed=new List<GameObject>();
	private List<GameObject> listPlaceHoldersSprites=new List<GameObject>();

	//GUI
	private const int kPagesToShow= 0;
	
	private int fails;
	private int index;
	private int maxFailsFor3Stars;

	public tk2dSprite sprBackground;
	
	private Vector3 lastPosition;
	private Vector3 firstPosition;
	private Element elementAutoSound;
	// Use this for initialization
	void Start () {	
		initCard();
		initPages();
		counterPrefab.SetActive (false);
		counterPrefab = null;
		calculateMaxFails();
		showInfoBox();
	}



	// Update is called once per frame 
	public override void Update () {
		// While the success splash is up, the base per-frame handling is skipped entirely.
		if(SuccessSplashShowing){
			return;
		}
		base.Update();
	}

	/// <summary>
	/// Puzzle cards count containers. Arrastre cards with consumable draggables count only the
	/// draggables linked to at least one container, and otherwise count containers. Any other card
	/// type yields 0.
	/// </summary>
	public int getNumGoals(Page itemPagina){
		var numGoals = 0;
		if(card.Type.Equals("Puzzle")){
			numGoals = itemPagina.ListContainersPrefabs.Count;
		}
		if(card.Type.Equals("Arrastre")){
			if(card.DraggablesConsumibles){
				foreach (var goal in itemPagina.ListDraggablesPrefabs) {
					if(goal.GetComponent<DraggableScript>().Draggable.ListContainersIds.Count>0){
					     numGoals++;
					}
				}
			}else{
				numGoals=itemPagina.ListContainersPrefabs.Count;
			}
		}
		return numGoals;
	}
	
	protected override void showElements(){
		listAvailablePositions.Clear();
		showBackground();
		showButtons();
		showStatics();
		// Next answer slot: x is the right edge of the first static (its center x plus half its
		// collider width) plus PaddingX. This needs at least one static on the page.
		lastPosition=new Vector3(card.PaddingX+currentPage.ListStaticsPrefabs[0].GetComponent<StaticScript>().Prefab.transform.position.x+currentPage.ListStaticsPrefabs[0].GetComponent<StaticScript>().Prefab.GetComponent<BoxCollider>().size.x*0.5f,currentPage.ListStaticsPrefabs[0].GetComponent<StaticScript>().Prefab.transform.localPosition.y,currentPage.ListStaticsPrefabs[0].GetComponent<StaticScript>().Prefab.transform.localPosition.z);
		// Start of the answer row, taken from the first position prefab with x moved left by
		// PaddingX. This needs at least one position prefab.
		firstPosition=new Vector3(currentPage.ListPositionsPrefabs[0].GetComponent<PositionScript>().Position.PosInitialX-card.PaddingX,currentPage.ListPositionsPrefabs[0].GetComponent<PositionScript>().Position.PosInitialY,currentPage.ListPositionsPrefabs[0].GetComponent<PositionScript>().Position.PosInitialZ);
		showTouchables();
	}

	private void showBackground(){
		if(card.ImageBackGround.Length>0){
			sprBackground.SetSprite(spriteCollectionData,UtilitiesViewers.stringWithoutExtension(card.ImageBackGround));
			sprBackground.SortingOrder=-1;
			sprBackground.GetComponent<MeshRenderer> ().enabled=true;
		}
	}

	private void showStatics(){
		foreach (var item in currentPage.ListStaticsPrefabs) {
			item.GetComponent<StaticScript>().showStatics();
			zOrder=item.GetComponent<tk2dSprite>().SortingOrder;
		}
	}
	
	private void showTouchables(){
		var posX = firstPosition.x;
		var minPos=0f;
		foreach (var item in currentPage.ListTouchablesPrefabs) {
			item.GetComponent<TouchableScript>().showTouchable();
			zOrder=item.GetComponent<tk2dBaseSprite>().SortingOrder;
		}
		// Shuffles by drawing random items out of a copy of the list. Because it is a do-while,
		// the page must have at least one touchable.
		var orderedList=new List<GameObject>(currentPage.ListTouchablesPrefabs);
		var randomList=new List<GameObject>();
		do {
			int position=UnityEngine.Random.Range(0,orderedList.Count);
			randomList.Add(orderedList[position]);
			orderedList.RemoveRange(position,1);
		} while (orderedList.Count>0);
		int successGoals=0;
		var secondY=0f;
		foreach (var item in randomList) {
			// An OrderSolution of -1 marks a distractor, so only the other touchables count as
			// goals.
			if(item.GetComponent<TouchableScript>().Touchable.OrderSolution>-1){
				successGoals++;
			}
			if(!card.SonImagenes){
				// Wraps to a new line when the item's right edge would pass RowSize+PaddingX. For
				// example, with RowSize 500, PaddingX 10, width 100 and posX 450, 560 > 510, so
				// the item is centered at 60 and posX becomes 110. The downward shift secondY is
				// applied to each later item's own y and is not added up across wraps.
				if((item.GetComponent<BoxCollider>().size.x+posX+card.PaddingX)>((card.RowSize+card.PaddingX))){
					secondY=item.GetComponent<BoxCollider>().size.y+card.PaddingY;
					minPos=(item.GetComponent<BoxCollider>().size.x+posX+card.PaddingX);
					posX=0;
				}
				item.transform.position=new Vector3(item.GetComponent<BoxCollider>().size.x*0.5f+posX+card.PaddingX,item.transform.position.y-secondY,item.transform.position.z);
				posX=item.transform.position.x+item.GetComponent<BoxCollider>().size.x*0.5f;
			}
		}
		if(minPos==0){
			minPos=posX;
		}
		currentPage.SuccessGoals=successGoals;
	}
	
	private void showButtons(){
		foreach (var item in currentPage.ListButtonsPrefabs) {
			item.GetComponent<ButtonScript>().MainController=controller;
			item.GetComponent<ButtonScript>().showButton();
			// If several buttons have an auto sound for the user's language, the last one wins.
			if(item.GetComponent<ButtonScript>().Button.AutoSound.ContainsKey(GameState.Instance.ActiveUserLanguaje)){
				elementAutoSound=item.GetComponent<ButtonScript>().Button;
			}
		}
	}

	public IEnumerator selectedIsCorrect(GameObject touchable){
		if(touchable.GetComponent<TouchableScript>().Touchable.OrderSolution==-1){
			playAudioFail();
			currentPage.Fails++;
			iTween.ShakeScale(touchable,iTween.Hash("x",0.8f,"y",0.8f,"easetype",iTween.EaseType.easeOutSine,"time",0.5f));
		}else{
			var orderCorrect=true;
			Debug.Log("Tocables: "+currentPage.ListTouchablesPrefabs.Count+", firstPosition.x: "+firstPosition.x);
			foreach (var item in currentPage.ListTouchablesPrefabs) {
				Debug.Log("Paso: "+touchable.GetComponent<TouchableScript>().Touchable.OrderSolution+", prefa: "+item.GetComponent<TouchableScript>().Touchable.OrderSolution);
				// A tap is wrong if any remaining non-distractor has a lower order. Correct items
				// are removed below, so the lowest remaining order is always the next right
				// answer. For example, with orders 0, 1 and 2 left, tapping 1 fails because 0 is
				// still present.
				if(item.GetComponent<TouchableScript>().Touchable.OrderSolution<touchable.GetComponent<TouchableScript>().Touchable.OrderSolution && item.GetComponent<TouchableScript>().Touchable.OrderSolution!=-1){
					orderCorrect=false;
					Debug.Log("Error");
				}
			}
			if(orderCorrect){
				playAudioSuccess();
				currentPage.ListTouchablesPrefabs.Remove(touchable);
				currentPage.SuccessCounter++;
				// When the answer row would overflow, it moves down by the item's height plus
				// PaddingY and x restarts near the row start.
				if((lastPosition.x+touchable.GetComponent<BoxCollider>().size.x)>(64+card.RowSize)){
					firstPosition.y=firstPosition.y-(touchable.GetComponent<BoxCollider>().size.y+card.PaddingY);
					lastPosition.x=firstPosition.x-64f;
				}
				iTween.MoveTo(touchable,iTween.Hash("x",lastPosition.x+touchable.GetComponent<BoxCollider>().size.x*0.5f,"y",firstPosition.y,"easetype",iTween.EaseType.easeOutSine,"time",0.5f));
				lastPosition=new Vector3(lastPosition.x+touchable.GetComponent<BoxCollider>().size.x+card.PaddingX,firstPosition.y,lastPosition.z);
				// Disabling the collider keeps an item that has already been placed from being
				// tapped again.
				touchable.GetComponent<BoxCollider>().enabled=false;
			}else{
				playAudioFail();
				currentPage.Fails++;
				iTween.ShakeScale(touchable,iTween.Hash("x",0.8f,"y",0.8f,"easetype",iTween.EaseType.easeOutSine,"time",0.5f));
			}
		}
		// All work happens before this first yield, so the coroutine finishes within the frame it
		// starts.
		yield break;
	}

	private void calculateMaxFails(){
		var maxFails=0;
		foreach (var item in listPages) {
			// Each page allows 20% of its goals, truncated, and at least 1 when it has more than 3
			// touchables. For example, 7 goals allow 1, and 3 goals with 4 touchables also allow
			// 1. The field accumulates, so this runs once, from Start.
			maxFails=(int)(item.SuccessGoals*0.2f);
			if(maxFails == 0 && item.ListTouchablesPrefabs.Count > 3){
				maxFails=1;
			}
			maxFailsFor3Stars +=maxFails;
		}
	}

	/// <summary>
	/// Three stars at or under the budget, two at or under twice the budget (or the page count if
	/// the budget is 0), and one at or under 1.5 times that. For example, a budget of 2 and 5 fails
	/// gives a margin of 4, and 5 ≤ 6 gives 1 star.
	/// </summary>
	private int calculateStars(){
		var FailsCounter = 0;
		int maragin= 0;
		foreach (var item in listPages) {
			FailsCounter+=item.Fails;
		}
		if (FailsCounter <= maxFailsFor3Stars) {
			stars = 3;
			return stars;
		}
		maragin = maxFailsFor3Stars * 2;
		if(maragin==0){
			maragin=listPages.Count;
		}
		if (FailsCounter <= maragin) {
			stars = 2;
			return stars;
		}
		if (FailsCounter <= maragin*1.5) {
			stars = 1;
			return stars;
		}
		stars = 0;
		return stars;
	}

	protected override void showExitoSplash ()
	{
		StartCoroutine (showExitoSplashWithStarsAndDelay (calculateStars(), 1.5f));
	}

	public List<GameObject> getListContainersUsed(){
		return listContainersUsed;
	}

	/// <summary>
	/// This property wraps its own field and is not the per-page Fails that calculateStars sums.
	/// </summary>
	public int Fails {
		get {
			return fails;
		}
		set {
			fails = value;
		}
	}
	
	/// <summary>
	/// For callers that have no tk2dUIItem to pass; clickInfoBox does not use the item.
	/// </summary>
	public void clickInfoBoxNew(){
		clickInfoBox (null);
	}	

	public void clickInfoBox(tk2dUIItem item){
		hideInfoBox();
		checkElementsAutoSound();
	}


	private void checkElementsAutoSound(){
		if(elementAutoSound!=null){
			// Plays the auto sound of the button recorded in showButtons, if there is one.
			StartCoroutine( loadSoundType(elementAutoSound,elementAutoSound.AutoSound));
		}
	}

	public void playAudioSuccess(){
		Debug.Log ("playAudioSuccess...");
		audioSourceSuccess.Play ();
	}

	public void playAudioFail(){
		Debug.Log ("playAudioFail...");

			audioSourceFail.Play ();
	}

	public void playAudioBounce(){
		Debug.Log ("playAudioBounce...");
		audioSourceBounce.Play ();
	}
}
