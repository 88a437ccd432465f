/*
 * Drives one static element on a game page: it places and sizes the element's sprite, plays its
 * per-language sound, and turns taps into Memory, Crucigrama or Wordsearch behaviour depending on
 * the card type of the ViewerController on MainController. In Memory mode it shares that
 * controller's touched-prefab list with the other cards, so two cards flipped in a row form a pair
 * that is checked, scored and then flipped back or kept. The tween helpers chain iTween oncomplete
 * callbacks, sent to Prefab, to grow and restore scale and sorting order. Sounds load lazily from
 * the card folder the first time they are needed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class StaticScript : ElementScript {

    public AudioSource audioSourceFlipCard;
    public AudioSource audioSourceSuccess;
    public AudioSource audioSourceFail;
    public AudioSource audioSourceShowHint;

    public AudioClip audioClipShowCard;
    public AudioClip audioClipReverseCard;
    public AudioClip audioClipSuccessCard;

    /// <summary>
    /// Crossword cells that belong to this element, in the order they are highlighted.
    /// </summary>
    public List<GameObject> listCeldasCrucigrama = new List<GameObject>();


    private ElementStatic eStatic;
    /// <summary>
    /// Gates Memory and Crucigrama taps; set through Enabled or setEnabledWithDelay.
    /// </summary>
    private bool enabled=true;

    void Start () {

	}

    public void showStatics() {

        tk2dSprite sprite;
        sprite = this.Prefab.GetComponent<tk2dSprite>();
        // Negated Z gives the sorting order, so a larger PosInitialZ draws further back; for
        // example Z 3 becomes order -3.
        sprite.SortingOrder = this.eStatic.PosInitialZ * -1;
        sprite.scale = new Vector2(1f, 1f);
        this.Prefab.transform.localPosition = new Vector3(this.eStatic.PosInitialX, this.eStatic.PosInitialY, 0f);

        
        showLabel();
    }    

    /// <summary>
    /// Same as showStatics but takes X and Y from the given position instead of the element's
    /// initial position.
    /// </summary>
    public void showStaticAtPosition(Vector3 position)
    {

        tk2dSprite sprite;
        sprite = this.Prefab.GetComponent<tk2dSprite>();
        sprite.SortingOrder = this.eStatic.PosInitialZ * -1;
        sprite.scale = new Vector2(1f, 1f);
        this.Prefab.transform.localPosition = new Vector3(position.x, position.y, 0f);


        showLabel();
    }

    public void onDown() {
        
      
    }

    public void onRelease() {

        // Taps are ignored entirely while paused or after game over, including the sound.
        if ((GameState.Instance.getGamePaused()) || (GameState.Instance.getGameOver()))
        {
            return;
        }
        if (this.eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length > 0)
        {
            playSound();
        }

        // Without a ViewerController only the sound is played and no game rule applies.
        if (this.MainController.GetComponent<ViewerController>() == null)
        {
            return;
        }

        ViewerController viewerControllerScript = this.MainController.GetComponent<ViewerController>();

        // A third tap while two Memory cards are still face up is ignored here, before the
        // coroutine starts.
        if ((viewerControllerScript.Card.Type.Equals("Memory"))&&(viewerControllerScript.getListTouchedTouchablesPrefabs().Count<2)) { 

            StartCoroutine(this.onReleaseMemory());

            return;
        }

        if (viewerControllerScript.Card.Type.Equals("Crucigrama"))
        {
            this.onReleaseCrucigrama();
            return;
        }

        if (viewerControllerScript.Card.Type.Equals("Wordsearch")) {
            this.onReleaseSopaLetras();
            return;
        }
 
    }

    private void onReleaseSopaLetras() {

       

        this.showDescription();
    }
   

    /// <summary>
    /// Hands the tap to CrucigramaScript, which decides what selecting this element means for the
    /// crossword.
    /// </summary>
    public void onReleaseCrucigrama() {

        if (!enabled)
        {
            return;
        }

        this.MainController.GetComponent<CrucigramaScript>().onReleaseTouchableCrucigrama(gameObject);
      

    }

    /// <summary>
    /// Highlights the cells one by one, 0.02 s apart, and puts the marker on the first cell of the
    /// list only after all are selected.
    /// </summary>
    public IEnumerator selectCeldasCrucigrama() {
        
        foreach (GameObject celda in this.listCeldasCrucigrama) {

            celda.GetComponent<CeldaCrucigrama>().selectCelda();
            yield return new WaitForSeconds(0.02f);
        }

        this.listCeldasCrucigrama[0].GetComponent<CeldaCrucigrama>().showMarcador();
    }

    /// <summary>
    /// Reverses selectCeldasCrucigrama with the same 0.02 s step, hiding each cell's marker as it
    /// goes.
    /// </summary>
    public IEnumerator unselectCeldasCrucigrama()
    {

        foreach (GameObject celda in this.listCeldasCrucigrama)
        {

            celda.GetComponent<CeldaCrucigrama>().unselectCelda();
            celda.GetComponent<CeldaCrucigrama>().hideMarcador();
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Flips this card and, when it is the second of a pair, checks, scores and resolves the pair;
    /// the list keeps two entries through the 0.5 s wait, which blocks further flips until it is
    /// cleared.
    /// </summary>
    private IEnumerator onReleaseMemory() {

        Debug.Log("On release del memory...");

        // Nothing happens if a pair is already up, the reverse counter is running, or this card is
        // disabled.
        if ((this.MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Count == 2) || (this.MainController.GetComponent<MemoryScript>().isCounterToReverseStarted()) || (enabled==false))
        {
            yield return 0;
        }
        else {

            playSoundShowCard();
            this.MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Add(this.Prefab);
            // Disabling the collider stops the same face-up card from being added to the list
            // twice.
            this.Prefab.GetComponent<BoxCollider>().enabled = false;
            showStaticImage(this.Prefab.GetComponent<tk2dSprite>());

            if (this.MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Count == 2)
            {              

                GameObject prefab1 = this.MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs()[0];
                GameObject prefab2 = this.MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs()[1];

                // Cards pair when their image names are equal.
                if (checkMemoryParity(prefab1.GetComponent<StaticScript>().Static, prefab2.GetComponent<StaticScript>().Static))
                {
                    yield return new WaitForSeconds(0.5f);
                    // The matched pair stays non-clickable, adds one success and adds time to the
                    // counter.
                    this.MainController.GetComponent<ViewerController>().getCurrentPage().SuccessCounter ++ ;
                    this.MainController.GetComponent<ViewerController>().counterPrefab.GetComponent<CounterScript>().increaseCounter(this.MainController.GetComponent<ViewerController>().getCounterTimeToAddWhenSuccess());
                    prefab1.GetComponent<BoxCollider>().enabled = false;
                    prefab2.GetComponent<BoxCollider>().enabled = false;
                    playSoundSuccessCard();
                    // Lifted one sorting step so the growing cards draw above their neighbours;
                    // onCompleteRestoreSortingOrder lowers them again after the bounce.
                    prefab1.GetComponent<tk2dSprite>().SortingOrder += 1;
                    prefab2.GetComponent<tk2dSprite>().SortingOrder += 1;
                    prefab1.GetComponent<StaticScript>().effectScaleUpDown(1.2f, 0.5f);
                    prefab2.GetComponent<StaticScript>().effectScaleUpDown(1.2f, 0.5f);

                }
                else {

                    // Colliders are re-enabled before the wait, but the two-entry list still
                    // blocks taps until it is cleared below.
                    prefab1.GetComponent<BoxCollider>().enabled = true;
                    prefab2.GetComponent<BoxCollider>().enabled = true;

                    yield return new WaitForSeconds(0.5f);
                    // The cell image covers the face again, turning the card back over.
                    showCeldaImage(prefab1.GetComponent<tk2dSprite>());
                    showCeldaImage(prefab2.GetComponent<tk2dSprite>());
                    playSoundReverseCard();
                }

                this.MainController.GetComponent<ViewerController>().getListTouchedTouchablesPrefabs().Clear();
            }

          
        }
    }

    /// <summary>
    /// Scales to scaleDown with an elastic ease, then onCompleteEffectScaleDownUp returns to 1
    /// after 0.2 s.
    /// </summary>
    public void effectScaleDownUp(float scaleDown,float time) {

        iTween.ScaleTo(this.gameObject, iTween.Hash("x", scaleDown, "y", scaleDown, "time", time, "easeType", iTween.EaseType.easeOutElastic,"oncompletetarget",Prefab,
         "oncomplete", "onCompleteEffectScaleDownUp"));


    }

    private void onCompleteEffectScaleDownUp() {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2, "delay", 0.2f ));

    }


    /// <summary>
    /// Scale bounce used on matched Memory cards: out to scaleUp, back to 1, then the sorting order
    /// is restored.
    /// </summary>
    public void effectScaleUpDown(float scaleUp, float time)
    {

        iTween.ScaleTo(this.gameObject, iTween.Hash("x", scaleUp, "y", scaleUp, "time", time, "easeType", iTween.EaseType.easeOutElastic, "oncompletetarget", Prefab,
         "oncomplete", "onCompleteEffectScaleUpDown"));


    }

    private void onCompleteEffectScaleUpDown()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2, "delay", 0.2f, "oncompletetarget", Prefab,
       "oncomplete", "onCompleteRestoreSortingOrder"));

    }

    /// <summary>
    /// Undoes the +1 sorting order added in onReleaseMemory, only on Memory cards.
    /// </summary>
    private void onCompleteRestoreSortingOrder() {
        if (this.MainController.GetComponent<ViewerController>().Card.Type.Equals("Memory"))
        {
            Prefab.GetComponent<tk2dSprite>().SortingOrder -= 1; 
        }

    }


    public void showLabel() {
        this.showLabel(this.eStatic);
       
    }

    /// <summary>
    /// Enlarges the element to 1.3 and grows its txtDescription child from zero scale; when that
    /// tween ends, descriptionHide shrinks both after a 1 s delay.
    /// </summary>
    private void showDescription() {
        playAudioShowHint();
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.5f,"easeType", iTween.EaseType.easeOutElastic));
        GameObject txtDescription = this.Prefab.transform.Find("txtDescription").gameObject;
        txtDescription.GetComponent<Renderer>().enabled =true;
        txtDescription.transform.localScale = new Vector3(0f, 0f, 1f);
        iTween.ScaleTo(txtDescription, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f, "easeType", iTween.EaseType.easeOutElastic,"oncompletetarget",Prefab,"oncomplete","descriptionHide"));
    }

    private void descriptionHide() {
        
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f,"delay",1f ));
        iTween.ScaleTo(this.Prefab.transform.Find("txtDescription").gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "delay", 1f));
    }

    private void Update()
    {
      
    }

    public ElementStatic Static
    {
        get
        {
            return eStatic;
        }
        set
        {
            eStatic = value;
        }
    }
    public bool Enabled
    {
        get
        {
            return enabled;
        }
        set
        {
            enabled = value;
        }
    }

    private void playSoundShowCard() {
        audioSourceFlipCard.clip = audioClipShowCard;
        audioSourceFlipCard.Play();
    }

    private void playSoundReverseCard() {
        this.audioSourceFlipCard.clip = audioClipReverseCard;
        this.audioSourceFlipCard.Play();
    }

    private void playSoundSuccessCard()
    {
        this.audioSourceFlipCard.clip = audioClipSuccessCard;
        this.audioSourceFlipCard.Play();
    }

    /// <summary>
    /// The sprite name is the element's image name with its extension removed, looked up in the
    /// viewer's sprite collection.
    /// </summary>
    public void showStaticImage(tk2dSprite sprite) {
        sprite.SetSprite(this.MainController.GetComponent<ViewerController>().getSpriteCollectionData(), UtilitiesViewers.stringWithoutExtension(this.eStatic.ImageName));
    }

    public IEnumerator showStaticImageWithDelay(float delay) {
        yield return new WaitForSeconds(delay);
        this.showStaticImage(this.Prefab.GetComponent<tk2dSprite>());
    }

    public IEnumerator showCeldaImageWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.showCeldaImage(this.Prefab.GetComponent<tk2dSprite>());
    }

    /// <summary>
    /// Shows the cell image instead of the element image, which is how a Memory card is turned face
    /// down.
    /// </summary>
    public void showCeldaImage(tk2dSprite sprite)
    {
        sprite.SetSprite(this.MainController.GetComponent<ViewerController>().getSpriteCollectionData(), UtilitiesViewers.stringWithoutExtension(this.Static.Celda.ImageName));
    }

    public IEnumerator setEnabledWithDelay(float delay, Boolean enabledValue) {
        yield return new WaitForSeconds(delay);
        this.enabled = enabledValue;
    }

    /// <summary>
    /// Only image names are compared; the two ElementStatic objects may be different instances.
    /// </summary>
    public bool checkMemoryParity(ElementStatic static1, ElementStatic static2) {
        if (static1.ImageName.Equals( static2.ImageName))
        {
            Debug.Log("Pareja");
            return true;
        }
        else {
            Debug.Log("NO Pareja");
            return false;
        }
    }

    public AudioSource audioSourceStatic;
    /// <summary>
    /// Loads the current language's sound into audioSourceStatic without playing it; a clip already
    /// present is kept as is.
    /// </summary>
    public IEnumerator loadSound() {

        Debug.Log("YloadSound...");

        //si ya existe, no cargues de nuevo:
        if (this.audioSourceStatic.clip) {

            yield break;
        }

        

        String file = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
        if (file.Length > 0) {

            WWW www = new WWW("file://" + this.Card.FolderLocation + "/" + file);
            while (!www.isDone)
            {
                yield return null;
            }


            // GetAudioClip(false) creates a non-3D clip.
            this.audioSourceStatic.clip = www.GetAudioClip(false);
            www.Dispose();
        }


        
    }

    /// <summary>
    /// Loads the current language's sound like loadSound and plays it once the clip is set.
    /// </summary>
    public IEnumerator loadSoundAndPlay() {

        Debug.Log("loadSoundAndPlay...");

        if (this.audioSourceStatic.clip)
        {

            yield return null;
        }



        String file = eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
        if (file.Length > 0)
        {
            WWW www = new WWW("file://" + this.Card.FolderLocation + "/" + file);
            while (!www.isDone)
            {
                yield return null;
            }


            this.audioSourceStatic.clip = www.GetAudioClip(false);
            www.Dispose();
            this.audioSourceStatic.Play();
        }



    }

   

    /// <summary>
    /// Does nothing when the language has no sound or it is already playing; loads the clip on
    /// first use, otherwise replays the loaded one.
    /// </summary>
    public void playSound() {

        Debug.Log("playSound...");
        if (this.eStatic.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length == 0)
        {
            return;
        }

        if (audioSourceStatic.isPlaying) {
            return;
        }

        if (!this.audioSourceStatic.clip) {
            StartCoroutine(this.loadSoundAndPlay());
            return;
        }

        this.audioSourceStatic.Play();
    }

    /// <summary>
    /// After the delay, plays only if a clip is already loaded and not playing; it never loads one.
    /// </summary>
    public IEnumerator playSoundWithDelay(float delay) {
        yield return new WaitForSeconds(delay);
        if ((this.audioSourceStatic.clip  ) && (!audioSourceStatic.isPlaying))
        {            
            this.audioSourceStatic.Play();
        }
    }

    public void stopSound() {

        if (audioSourceStatic.isPlaying)
        {
            audioSourceStatic.Stop();
        }

    }

    public void playAudioSuccess() {
        this.audioSourceSuccess.Play();
    }

    public void playAudioFail()
    {
        this.audioSourceFail.Play();
    }

    public void playAudioShowHint()
    {
        this.audioSourceShowHint.Play();
    }
}
