/*
 * Shows a new-prize splash that plays a sound when it appears. When clicked, it plays a second
 * sound, collapses its box and background, and destroys itself a quarter-second later.
 */
using UnityEngine;
using System.Collections;

public class NewPrizeSplashScript : MonoBehaviour {

    public AudioSource audioSourceShow;
    public AudioSource audioSourceHide;
    public tk2dTextMesh txtTitle;
    public tk2dTextMesh txtDescription;
    public tk2dTextMesh txtDescription2;

    private const string msgDescriptionEs = "Nueva prenda de ropa desbloqueada.";
    private const string msgDescription2Es = "¡Corre a probártela!";
    private const string msgTitleEs = "¡Nuevo premio!";

    // Use this for initialization
    void Start ()
    {
        // The texts are replaced with the Spanish constants only when the default language is ES;
        // otherwise the text meshes keep whatever they already hold.
        if (UtilitiesViewers.getDefaultLanguage().Equals("ES"))
        {
            txtDescription.text=msgDescriptionEs;
            txtDescription2.text=msgDescription2Es;
            txtTitle.text=msgTitleEs;
        }

            playShowSound();

    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    #region sound Managment

    private void playShowSound()
    {
        audioSourceShow.Play();

    }

    private void playHideSound()
    {
        audioSourceHide.Play();

    }

    #endregion

    #region Screen Managment

    #region onClickListener

    public void onClick()
    {
        playHideSound();
        StartCoroutine(closeScreen());
    }

    #endregion

    public IEnumerator closeScreen()
    {
        // Zero scale hides both parts at once. The object then stays alive for 0.25 s before
        // Destroy removes the whole splash.
        gameObject.transform.Find("sprCaja").transform.localScale = new Vector3(0, 0, 0);
        gameObject.transform.Find("backgroundLayer").transform.localScale = new Vector3(0, 0, 0);
        yield return new WaitForSeconds(.25f);
        Destroy(gameObject);
    }
    #endregion





}
