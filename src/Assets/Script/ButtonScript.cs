/*
 * A card button driven by an ElementButton assigned through the Button property. onRelease plays
 * the button's sound and then calls a mode handler chosen by the card type string, casting
 * viewerController to that mode's controller. The same script also drives an audio player for
 * viewerController.audioSourceMulti. Update keeps the play/pause buttons and the slider in step
 * with playback, and downSlider and tocadoSlider let a drag on the slider seek. effectScale gives
 * a short press bounce, guarded by blocked.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ButtonScript : ElementScript
{
    private const string kActionBackward = "Backward";
    private const string kActionForward = "Forward";
    private const string kActionValueDraggable = "arrastrable";
    private const string kActionValuePage = "pagina";

    public ViewerController viewerController;

    /// <summary>
    /// Set by effectScale and cleared by unBlockAfterDelay or setBlocked; while true, effectScale
    /// does nothing.
    /// </summary>
    private bool blocked; //checks if the button is blocked

    /**
     * Sound effect for the click
     */
    private AudioSource audioSourceClick;
    private const string audioClipClick = "audios/Click2";

    /**
 * The audio source to play the sound
 */
    public AudioSource audioSourceButton;

    private ElementButton eButton;

    /// <summary>
    /// True while the slider is held, so Update does not overwrite the value being dragged.
    /// </summary>
    private bool bloqueoSlider;

    public GameObject btnPlay;
    public GameObject btnPause;
    public GameObject btnRestart;
    public tk2dUIScrollbar slider;

    /**
     * Function that shows the icon
     */
    public void showButton()
    {

        tk2dSprite sprIcon = Prefab.GetComponent<tk2dSprite>();
        // Sorting order is the negated z. PosInitialZ 3 gives order -3.
        sprIcon.SortingOrder = eButton.PosInitialZ * -1;
        sprIcon.scale = new Vector2(1f, 1);

        Prefab.transform.localPosition = new UnityEngine.Vector3(eButton.PosInitialX, eButton.PosInitialY, 0);

        btnPlay.SetActive(true);
        btnPause.SetActive(false);
        btnRestart.SetActive(true);
    }

    /**
     * Function that shows the icon label
     */
    public void showLabel()
    {
        showLabel(eButton);
    }

    public void onRelease()
    {
        if (GameState.Instance.getGamePaused() || GameState.Instance.getGameOver())
        {
            return;
        }

        viewerController = MainController.GetComponent<ViewerController>();

        // The sound language is fixed to "ES".
        string IdiomaAux = "ES";

        if (eButton.DictSound.ContainsKey(IdiomaAux))
        {
            Debug.Log("IdiomaAux: " + IdiomaAux);
            StartCoroutine(MainController.GetComponent<ViewerController>().loadSoundType(eButton, eButton.DictSound));
        }
        else if (audioSourceButton.clip != null)
        {
            audioSourceButton.Play();
        }



        // Each cast below throws InvalidCastException if the controller is not the type that
        // matches the card type.
        if (viewerController.Card.Type.Equals("SelectPaint"))
        {
            onReleaseSelectPaint();
            return;
        }

        if (viewerController.Card.Type.Equals("Arrastre"))
        {
            onReleaseArrastre();
            return;
        }

        if (viewerController.Card.Type.Equals("Seleccion"))
        {
            onReleaseSeleccionObjetivos();
            return;
        }

        if (viewerController.Card.Type.Equals("Libre"))
        {
            onReleaseLibre();
            return;
        }
    }

    public void onGoInit()
    {
        viewerController.audioSourceMulti.Stop();
        viewerController.audioSourceMulti.time = 0;
        slider.Value = 0;

    }

    public void onPause()
    {
        viewerController.audioSourceMulti.Pause();
    }

    public void downSlider()
    {
        bloqueoSlider = true;

    }

    public void tocadoSlider()
    {
        Debug.Log("tocadoSlider");
        // Seeks to a fraction of the clip. Value 0.25 on a 40 s clip gives 10 s. Update uses the
        // inverse, time divided by length.
        viewerController.audioSourceMulti.time = slider.Value * viewerController.audioSourceMulti.clip.length;
        bloqueoSlider = false;
    }

    void Update()
    {
        if (viewerController == null)
        {
            return;
        }
        if (viewerController.audioSourceMulti.isPlaying)
        {
            btnPlay.SetActive(false);
            btnPause.SetActive(true);
            btnRestart.SetActive(true);
            // Slider sync is skipped while the user is dragging it.
            if (!bloqueoSlider)
            {

                slider.Value = viewerController.audioSourceMulti.time / viewerController.audioSourceMulti.clip.length;
            }
        }
        else
        {
            btnPlay.SetActive(true);
            btnPause.SetActive(false);
            btnRestart.SetActive(true);
        }

    }

    private void onReleaseLibre()
    {
        loadSoundAndPlay();
    }

    public void onReleaseSeleccionObjetivos()
    {
        SeleccionObjetivosScript seleccinionController = (SeleccionObjetivosScript)viewerController;

        if (eButton.Action.Equals(kActionForward))
        {
            seleccinionController.buttonNextPageTapped = true;
        }

    }

    public void onReleaseArrastre()
    {
        SeleccionArrastreScript arrastreController = (SeleccionArrastreScript)viewerController;

        // Both checks run. Only the "arrastrable" value moves between draggables, backward or
        // forward.
        if (eButton.Action.Equals(kActionBackward) && eButton.ActionValue.Equals(kActionValueDraggable))
        {
            arrastreController.previousDraggable();

        }

        if (eButton.Action.Equals(kActionForward) && eButton.ActionValue.Equals(kActionValueDraggable))
        {
            arrastreController.nextDraggable();
        }

    }

    public void onReleaseSelectPaint()
    {
        PintarSeleccionScript pintarSeleccionController = (PintarSeleccionScript)viewerController;

        // Restores the previously selected button's normal image before this one takes the
        // selection; if it was this button, the substitution image is set again below.
        hideSubstitutionImage(pintarSeleccionController.selectedButton);

        pintarSeleccionController.selectedButton = this.gameObject;
        pintarSeleccionController.ColorSelected = eButton.Color;

        // An empty substitution name keeps the normal image.
        if (eButton.ImageSustitucionName.Length > 0)
        {
            showSubstitutionImage();
        }
    }

    private void showSubstitutionImage()
    {
        Prefab.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(eButton.ImageSustitucionName));
    }

    private void hideSubstitutionImage(GameObject previousButton)
    {
        Debug.Log("hideSubstitutionImage -> " + eButton.ImageSustitucionName);
        if (previousButton != null)
        {
            previousButton.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(previousButton.GetComponent<ButtonScript>().Button.ImageName));
        }
    }

    /// <summary>
    /// Function that scales the item
    /// </summary>
    /// <param name="item"></param>
    /// <param name="withSound"></param>
    public void effectScale(GameObject item, bool withSound) //*Esto se supone que hace mi efecto de preubdearse un botón (dependiendo del porque sea, me hace tres efectos distintos.
    {
        if (blocked)
        {
            return;
        }

        blocked = true;

        if (withSound)
        {
            playSoundClick();
        }

        float animationTimeActive = 0.05f;
        float animationTimeDeactive = 0.05f;

        blocked = true;

        // Grows to 1.1 over 0.05 s, and the second tween returns to 1 after a 0.05 s delay.
        iTween.ScaleTo(item,
                    iTween.Hash("x", 1.1f,
                    "y", 1.1f,
                    "z", 1f,
                    "easetype", iTween.EaseType.easeInSine,
                    "time", animationTimeActive)
                    );

        iTween.ScaleTo(item,
                    iTween.Hash("x", 1f,
                    "y", 1f,
                    "z", 1f,
                    "easetype", iTween.EaseType.easeInSine,
                    "time", animationTimeActive, "delay", animationTimeDeactive)
                    );

        // The button unblocks after the full 0.1 s of both tweens.
        StartCoroutine(unBlockAfterDelay(animationTimeDeactive + animationTimeActive));
    }

    public void playSoundClick()
    {

        if (audioSourceClick == null)
        {
            audioSourceClick = gameObject.AddComponent<AudioSource>();
        }
        // The clip is reloaded on every click. playSound(string) shares this AudioSource, so a
        // click replaces a sound that is playing.
        audioSourceClick.clip = Resources.Load(audioClipClick) as AudioClip;

        audioSourceClick.Play();
    }

    public void playSound(string soundName)
    {

        if (audioSourceClick == null)
        {
            audioSourceClick = gameObject.AddComponent<AudioSource>();
        }
        audioSourceClick.clip = Resources.Load(soundName) as AudioClip;

        audioSourceClick.Play();
    }

    public void setBlocked(bool value)
    {
        blocked = value;
    }

    public bool getBlocked()
    {
        return blocked;
    }

    /// <summary>
    /// Function that unblocks the buttons after the delay
    /// </summary>
    /// <param name="delay"></param>
    /// <returns></returns>
    private IEnumerator unBlockAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        blocked = false;
    }

    public void playSound()
    {
        Debug.Log("playSound...");

        string IdiomaAux = "ES";

        // Nothing happens when no "ES" sound exists or the sound is already playing.
        if (eButton.getSoundForLanguage(IdiomaAux).Length == 0)
        {
            //return action if there is no available sound.

            return;
        }

        if (audioSourceButton.isPlaying)
        {
            return;
        }

        if (!audioSourceButton.clip)
        {
            StartCoroutine(loadSoundAndPlay());
        }
        else
        {
            audioSourceButton.Play();
        }
    }

    public IEnumerator loadSoundAndPlay()
    {
        Debug.Log("loadSoundAndPlay...");

        if (audioSourceButton.clip)
        {
            yield return null;
        }

        string IdiomaAux = "ES";

        string resource = eButton.getSoundForLanguage(IdiomaAux);

        if (resource.Length > 0)
        {

            WWW www = new WWW("file://" + Card.FolderLocation + "/" + resource);
            while (!www.isDone)
            {
                yield return null;
            }

            // false requests a non-3D clip, and the clip is cached on audioSourceButton for later
            // presses.
            audioSourceButton.clip = www.GetAudioClip(false);
            audioSourceButton.Play();
        }

    }

    public ElementButton Button
    {
        get { return eButton; }
        set { eButton = value; }
    }
}
