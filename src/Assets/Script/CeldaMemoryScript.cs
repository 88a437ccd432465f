/*
 * A memory-game cell holding its selection state, solution flag, image names, its ElementCelda and
 * its main controller, exposed through properties. selectCelda plays the selection sound and shows
 * the selected background. deselectCelda restores the unselected look only for cells that are not
 * part of a solution. The iTween effects grow the cell and shrink it back through completion
 * callbacks that iTween calls by method name.
 */
using UnityEngine;

public class CeldaMemoryScript : MonoBehaviour {


    public tk2dSprite sprBackgroundSelected;
    public tk2dSprite sprBackgroundUnSelected;
    public tk2dTextMesh txtLetter;
    public AudioSource audioSourceSelected;

    private ViewerController viewerController;
    private GameObject mainController;

    private string letter;
    private bool selected;
    /// <summary>
    /// A solution cell keeps its selected look when deselected.
    /// </summary>
    private bool isSolution;
    private string strImageName;
    private string strImageSelectedName;
    private string strImageSustitucionName;

    private ElementCelda elementCelda;

    private Vector3 touchCurrent;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (!selected)
        {
            touchCurrent = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (checkCelda(touchCurrent))
            {
                selectCelda();
            }
        }

	}

    private bool checkCelda(Vector3 touch)
    {
        return false;
    }

    private void selectCelda()
    {
        playAudioSelected();
        selected = true;

        sprBackgroundSelected.GetComponent<Renderer>().enabled = true;
        sprBackgroundUnSelected.GetComponent<Renderer>().enabled = false;
    }
    public void deselectCelda()
    {
        selected = false;

        // Found solution cells stay highlighted; only the flag is cleared.
        if (!isSolution)
        {
            sprBackgroundSelected.GetComponent<Renderer>().enabled = false;
            sprBackgroundUnSelected.GetComponent<Renderer>().enabled = true;
        }
    }

    public void onDown()
    {
 
    }
    public void onRelease()
    {
        Debug.Log("Release de la celda...");
    }

    public string getCeldaLetter()
    {
        // Reads the text from the child named "txtLetter".
        return gameObject.transform.Find("txtLetter").GetComponent<tk2dTextMesh>().text;
    }

    public void effectScaleUpDown(float scaleUp, float time)
    {
        // iTween calls onCompleteEffectScaleUpDown by name when the grow finishes, so that method
        // must keep its name and stay on this GameObject.
        iTween.ScaleTo(gameObject, iTween.Hash("x", scaleUp, "y", scaleUp, "time", time,
            "easeType", iTween.EaseType.easeOutElastic,
            "oncompletetarget", gameObject,
            "oncomplete", "onCompleteEffectScaleUpDown"
            ));
    }

     public void onCompleteEffectScaleUpDown()
    {
        // Returns to scale 1 over 0.2 s, whatever scaleUp was.
        float scaleOriginal = 1f;
        iTween.ScaleTo(gameObject, iTween.Hash("x", scaleOriginal, "y", scaleOriginal, "time", 0.2f));
    }

    public void effectWordCorrectWithDelay(float delay)
    {
        // Raises the background and the letter one sorting step during the grow to 1.2. Each call
        // must be matched by one onCompleteEffectWordCorrect, which lowers them again.
        sprBackgroundSelected.SortingOrder = sprBackgroundSelected.SortingOrder + 1;
        txtLetter.SortingOrder = txtLetter.SortingOrder + 1;

        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.2d, "y", 1.2d, "time", 0.5d, "easeType", iTween.EaseType.easeOutElastic, "delay", delay,
            "oncompletetarget", gameObject,
            "oncomplete", "onCompleteEffectWordCorrect"
            ));

    }

    public void onCompleteEffectWordCorrect()
    {
        // Undoes the +1 from effectWordCorrectWithDelay and returns to scale 1 over 0.2 s.
        sprBackgroundSelected.SortingOrder = sprBackgroundSelected.SortingOrder - 1;
        txtLetter.SortingOrder = txtLetter.SortingOrder - 1;
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1d, "y", 1d, "time", 0.2f));
    }

    public void playAudioSelected()
    {
        audioSourceSelected.Play();
    }

    public bool Selected
    {
        get { return selected; }
        set { selected = value; }
    }

    public bool IsSolution
    {
        get { return isSolution; }
        set { isSolution = value; }
    }



    public string ImageName
    {
        get { return strImageName; }
        set { strImageName = value; }
    }



    public string ImageSustitucionName
    {
        get { return strImageSustitucionName; }
        set { strImageSustitucionName = value; }
    }

    public ElementCelda ElementCelda
    {
        get { return elementCelda; }
        set { elementCelda = value; }
    }

    public GameObject MainController
    {
        get { return mainController; }
        set { mainController = value; }
    }
}
