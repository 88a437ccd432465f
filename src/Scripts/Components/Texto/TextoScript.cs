    /*
     * Runs a fill-in-the-words card: each touchable holds a word the player types with the
     * on-screen KeyboardScript, and the correct button grades all words on the current page at
     * once. Start builds the pages through the ViewerController base, puts the pages container
     * under the background and records the container's height. Selecting a touchable tints it and
     * shows the keyboard; the keyboard's static events, hooked in OnEnable and released in
     * OnDisable, send typed letters to the selected touchable and scroll the page so the field
     * stays visible. Fails counted while grading become the star rating shown on the game-over
     * splash.
     */
    using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;



public class TextoScript : ViewerController {


    /// <summary>
    /// zOrder, boolerror and listPlaceHoldersSprites are declared but not read in this class.
    /// </summary>
    private int zOrder;

    public KeyboardScript keyboardController;
    
    public GameObject sprBackground;

    public GameObject btnCorregir;

    [HideInInspector]
    public GameObject selectedTouchable;

    public GameObject containerPage;
    /// <summary>
    /// Container height recorded at Start; checkForScroll moves back to it when no scroll is
    /// needed.
    /// </summary>
    float posYContainer;

    private bool backgroundScrolling;

    public AudioSource audioSourceResalte ;

    private List<GameObject> listPlaceHoldersSprites = new List<GameObject>();

    bool boolerror = false;

   
	// Use this for initialization
	void Start () {
        this.initCard();
        this.initPages();
        // Parenting the pages container to the background makes background scrolling carry the
        // pages along.
        GameObject.Find(kPagesContainerName).transform.parent = sprBackground.transform;
        showBackground();
        showInfoBox();
        posYContainer = this.containerPage.transform.localPosition.y;
        this.keyboardController.blockMayusc();
        this.btnCorregir.SetActive(true);
    }


    void OnEnable()
    {
        Debug.Log("Pongo el listener...");
        // Keyboard events are static, so each subscription here is paired with a removal in
        // OnDisable to keep a disabled instance from receiving them.
        KeyboardScript.onKeyPressed += KeyboardController_onKeyPressed;
        KeyboardScript.onHide += KeyboardController_onHide;
        KeyboardScript.onShow += KeyboardController_onShow;
        KeyboardScript.onCompleteShow += KeyboardController_onCompleteShow;
        KeyboardScript.onCompleteHide += KeyboardController_onCompleteHide;
    }

    void OnDisable()
    {
        Debug.Log("Quito el listener...");

        KeyboardScript.onKeyPressed -= KeyboardController_onKeyPressed;
        KeyboardScript.onHide -= KeyboardController_onHide;
        KeyboardScript.onShow -= KeyboardController_onShow;
        KeyboardScript.onCompleteShow -= KeyboardController_onCompleteShow;
        KeyboardScript.onCompleteHide -= KeyboardController_onCompleteHide;
    }

    /// <summary>
    /// Grades every touchable on the current page by exact text match with its solution: green and
    /// a success on a match, red and a fail on a mismatch.
    /// </summary>
    public void corregirPalabras() {

        if (this.keyboardController.showing) {
            this.keyboardController.hide();
        }

        Debug.Log("vamos a corregirPalabras");

        Boolean fails = false;
        foreach (GameObject touchablePrefab in this.currentPage.ListTouchablesPrefabs)
        {
            if (touchablePrefab.GetComponent<TouchableScript>().txtLabel.text.Equals(touchablePrefab.GetComponent<TouchableScript>().solutionText))
            {
                touchablePrefab.GetComponent<tk2dSprite>().color = new Color(127f/255f,232f/255f,88f/255f,1f);
                this.currentPage.SuccessCounter++;
            }
            else {
                touchablePrefab.GetComponent<tk2dSprite>().color = new Color(252f / 255f, 96f / 255f, 96f / 255f, 1f);
                this.currentPage.Fails++;
                // A wrong word also raises SuccessCounter, so every graded word advances it.
                this.currentPage.SuccessCounter++;
                fails = true; 
            }
        }

        // One sound for the whole page: fail if any word was wrong, success otherwise.
        if (fails)
        {
            this.playAudioFail();
        }
        else {
            this.playAudioSuccess();
        }

    }

    
    // Update is called once per frame
    public override void  Update () {

        // While the success splash is up, neither the game-over check nor the base update runs.
        if (this.SuccessSplashShowing)
        {
            return;
        }


        if (GameState.Instance.getGameOver()) {

            this.showExitoSplash();
            return;

        }


        base.Update();
	}

    private void showBackground() {
        if (this.card.ImageBackGround.Length > 0)
        {
            this.sprBackground.GetComponent<tk2dSprite>().SetSprite(spriteCollectionData, UtilitiesViewers.stringWithoutExtension(this.card.ImageBackGround));
            this.sprBackground.GetComponent<tk2dSprite>().GetComponent<Renderer>().enabled = true;
            // Order -1 keeps the background behind the page elements.
            this.sprBackground.GetComponent<tk2dSprite>().SortingOrder = -1;
        }

        // The collider added here is what doScroll disables and onCompleteScroll re-enables.
        if (this.HasScroll) {
            this.sprBackground.AddComponent<BoxCollider>();
        }
    }

    protected override void showElements() {

        this.showTouchables();
        this.showStatics();
        this.showButtons();
        this.showDragables();
    }

    private void showDragables() {
        foreach (GameObject draggablePrefab in this.currentPage.ListDraggablesPrefabs)
        {
            draggablePrefab.GetComponent<DraggableScript>().MainController = this.controller;
            draggablePrefab.GetComponent<DraggableScript>().showDraggable();

            draggablePrefab.transform.localScale = new Vector2(1f, 1f);
        }
    }

    private void showStatics() {

        foreach (GameObject staticPrefab in this.currentPage.ListStaticsPrefabs)
        {
            staticPrefab.GetComponent<StaticScript>().MainController = this.controller;
            staticPrefab.GetComponent<StaticScript>().showStatics();

        }

    }

    private void showTouchables() {

        foreach (GameObject touchablePrefab in this.currentPage.ListTouchablesPrefabs)
        {
            touchablePrefab.GetComponent<TouchableScript>().MainController = this.controller;
            touchablePrefab.GetComponent<TouchableScript>().showTouchable();
        }

        // Every touchable is one goal, so the page needs one success per word.
        this.currentPage.SuccessGoals = this.currentPage.ListTouchablesPrefabs.Count;
    }

    private void showButtons() {

        
        foreach (GameObject btnPrefab in this.currentPage.ListButtonsPrefabs)
        {
            btnPrefab.GetComponent<ButtonScript>().MainController = this.controller;
            btnPrefab.GetComponent<ButtonScript>().showButton();
        }
    }

    /// <summary>
    /// Preview scroll of the background: +0.5 width, then -1 width, then +0.5 width, which sums to
    /// zero; with a width of 1024 the moves are 512, -1024 and 512, ending where it began.
    /// </summary>
    IEnumerator doScroll() {

        yield return new WaitForSeconds(1.0f);

        this.sprBackground.GetComponent<BoxCollider>().enabled = false;
        iTween.MoveBy(this.sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth()*0.5, "y", 0f, "time", 1.0f, "easeType", iTween.EaseType.linear,"oncompletetarget",this.gameObject, "oncomplete", "scrollToRight"));

    }

    private void scrollToRight() {

        iTween.MoveBy(this.sprBackground, iTween.Hash("x", -UtilitiesViewers.getDesignResolutionWidth(), "y", 0f, "time", 2.0f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "scrollToCenter","delay",0.5f));

    }

   


    private void scrollToCenter()
    {

        

        iTween.MoveBy(this.sprBackground, iTween.Hash("x", UtilitiesViewers.getDesignResolutionWidth()*0.5f, "y", 0f, "time", 1f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "onCompleteScroll", "delay", 0.5f));

    }

    /// <summary>
    /// End of the scroll chain: touch on the background returns and the game is unpaused.
    /// </summary>
    private void onCompleteScroll() {
        this.sprBackground.GetComponent<BoxCollider>().enabled = true;
        GameState.Instance.setGamePaused(false);
    }

    
	

    void activateContainers()
    {
        Debug.Log("activateContainers");
        
        foreach (GameObject touchablePrefab in this.currentPage.ListTouchablesPrefabs)
        {
            touchablePrefab.SetActive(true);
        }


    }
	

    /// <summary>
    /// Called when a word is tapped: ignored while the keyboard is animating, otherwise selects and
    /// tints the word and bounces it to 1.2 and back to 1 over 0.7 s, keeping its Z scale.
    /// </summary>
    public void onReleaseTouchableCrucigrama(GameObject touchablePrefab)
    {

        if (this.keyboardController.isMoving()){
            return;
        }

        this.selectedTouchable = touchablePrefab;
        this.selectedTouchable.GetComponent<tk2dSprite>().color = new Color(218f / 255f, 239f / 255f, 247f / 255f);

        iTween.ScaleTo(touchablePrefab, iTween.Hash("x", 1.2f, "y", 1.2f, "z", touchablePrefab.transform.localScale.z, "easetype", iTween.EaseType.easeOutElastic, "time", 0.5f));
        iTween.ScaleTo(touchablePrefab, iTween.Hash("x", 1f, "y", 1f, "z", touchablePrefab.transform.localScale.z, "easetype", iTween.EaseType.linear, "time",0.2f, "delay",0.5f));


        

        // The highlight sound and show only happen when the keyboard is hidden; with it already
        // up, the tap just switches the selected word.
        if (!this.keyboardController.showing) {
            
            this.audioSourceResalte.Play();

            this.keyboardController.show();
        
        }


    }

    /// <summary>
    /// Scrolls the page so the selected word is not hidden by the keyboard, or returns it to its
    /// starting height.
    /// </summary>
    private void checkForScroll() {

        
        float posYMarker = selectedTouchable.transform.position.y;

        if (posYMarker < 300f) {

            // For example a word at Y 200 scrolls the container up by 384 - 200 + 20 = 204.
            float scrollValue = 384f - posYMarker + 20f;


            Debug.Log("scrollValue: " + scrollValue);

            this.scrollContainer(scrollValue);
        }
        else {
            // Moves by the gap between the recorded and current height, which lands on the Start
            // position.
            this.scrollContainer(posYContainer - this.containerPage.transform.localPosition.y);
        }
    }

    private void scrollContainer(float value) {
        iTween.MoveBy(this.containerPage, iTween.Hash("x", 0f, "y", value, "z", 0f, "easetype", iTween.EaseType.easeInSine, "time",0.3f ));
    }

    public void clickInfoBoxNew() {
        // The info box hide does not use the UI item, so null is passed.
        this.clickInfoBox(null); 
    }

    public void clickInfoBox(tk2dUIItem item) {


        this.hideInfoBox();


    }

    public void playAudioSuccess() {
        this.audioSourceSuccess.Play();
    }

    public void playAudioFail()
    {
        Debug.Log("REPRODUCE SONIDO FALLO");
        this.audioSourceFail.Play();
    }

    public Boolean isBackgroundScrolling() {
        return this.backgroundScrolling;
    }

    public void setBackgroundScrolling(Boolean value) {
        this.backgroundScrolling = value;
    }

    public Boolean isObjetivoUnicoCard() {
        return this.HasObjetivoUnico;
    }

    protected override void showExitoSplash()
    {

        // Stars are computed first and passed to the splash, shown after 1.5 s.
        StartCoroutine(this.showExitoSplashWithStarsAndDelay(this.calculateStars(), 1.5f));
    }

    void KeyboardController_onKeyPressed(string letter)
    {


        this.onKeyPressed(letter);
    }

    void KeyboardController_onHide()
    {
       
        // After the keyboard closes the page scrolls back and a word not yet graded loses its
        // selection tint.
        this.checkForScroll();

        //Si salgo sin meter nada y estaba en blanco, le cambio color de nuevo a blanco:

        Color colorError = new Color(252f / 255f, 96f / 255f, 96f / 255f);
        Color colorSuccess = new Color(127f / 255f, 232f / 255f, 88f / 255f);

        // Green or red means the word was already graded, so that colour is kept.
        if ((selectedTouchable.GetComponent<tk2dSprite>().color != colorError)&&(selectedTouchable.GetComponent<tk2dSprite>().color != colorSuccess)) {
            selectedTouchable.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f);
        }
       

       
    }

    void KeyboardController_onShow()
    {
        this.checkForScroll();
    }

    void KeyboardController_onCompleteShow()
    {
        
    }

    void KeyboardController_onCompleteHide()
    {
       
    }


    public void onKeyPressed(string letter)
    {
        Debug.Log("onKeyPressed: " + letter)   ;

        // An empty letter means a deletion: the index is stepped back, an underscore is written,
        // and the index is stepped back again.
        if (letter.Length == 0)
        {

            //algo ha sobrado y de be ser eliminado:
            this.selectedTouchable.GetComponent<TouchableScript>().indexLetter--;
            this.selectedTouchable.GetComponent<TouchableScript>().setText("_");
            this.selectedTouchable.GetComponent<TouchableScript>().indexLetter--;

            return;
        }

        // Both spellings of the enter key close the keyboard instead of being typed.
        if (letter.Equals("ENTER") || letter.Equals("enter"))
        {
            this.keyboardController.hide();
            return;
        }

        this.selectedTouchable.GetComponent<TouchableScript>().setText(letter);

    }

    /// <summary>
    /// Rates the whole card from fails over all pages against the total word count: no fails gives
    /// 3 stars, fewer fails than half the words gives 2, at least as many fails as words gives 0,
    /// and anything in between gives 1.
    /// </summary>
    private int calculateStars() {

        int totalFails = 0;
        int count = 0;

        foreach (Page page in this.listPages)
        {
            totalFails += page.Fails;
            count += page.ListTouchablesPrefabs.Count;
        }

        if (totalFails <= 0) {
            this.stars = 3;

            return this.stars;
        }

        // For example with 10 words, 3 fails gives 2 stars, 7 gives 1, 10 or more gives 0.
        if (totalFails < (count * 0.5f))
        {
            this.stars = 2;
            return this.stars;
        }


        if (totalFails >= count)
        {
            this.stars = 0;
        }
        else {
            this.stars = 1;
        }



        return this.stars;
    }
}
