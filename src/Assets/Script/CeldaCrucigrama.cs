/*
 * A crossword cell. Code sets the expected letter, the hint flag and the touchable that receives
 * taps. Selecting or unselecting swaps which of the two background sprites renders and plays a
 * short bounce. The marcador highlight is toggled separately through its mesh renderer, and
 * isLetterCorrect checks the displayed letter against letterGoal.
 */
using UnityEngine;

public class CeldaCrucigrama : MonoBehaviour {

    [HideInInspector]
    public GameObject touchablePrefab;

    public tk2dSprite sprBackgroundSelected;
    public tk2dSprite sprBackgroundUnSelected;
    public tk2dSlicedSprite sprMarcador;
    public tk2dTextMesh txtLetter;

    [HideInInspector]
    public string letterGoal;

    [HideInInspector]
    public bool isHint;

    private bool selected;

    private ElementCelda elementCell;


    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void selectCelda()
    {
        selected = true;
        // Exactly one background renders at a time; unselectCelda reverses this swap.
        sprBackgroundSelected.GetComponent<Renderer>().enabled = true;
        sprBackgroundUnSelected.GetComponent<Renderer>().enabled = false;

        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.2f));

        // The delay equals the first tween's 0.2 s, so the shrink back to 1 starts when the grow
        // ends, 0.4 s in total.
        iTween.ScaleTo(gameObject,
                iTween.Hash("x", 1f,
                            "y", 1f,
                            "z", 1f,
                            "easetype", iTween.EaseType.linear,
                            "time", 0.2f, "delay", 0.2f)
                    );
    }

    public void unselectCelda()
    {

        selected = false;
        sprBackgroundSelected.GetComponent<Renderer>().enabled = false;
        sprBackgroundUnSelected.GetComponent<Renderer>().enabled = true;

        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1f, "easetype", iTween.EaseType.easeInElastic, "time", 0.2f));

        iTween.ScaleTo(gameObject,
                iTween.Hash("x", 1f,
                            "y", 1f,
                            "z", 1f,
                            "easetype", iTween.EaseType.linear,
                            "time", 0.2f, "delay", 0.2f)
                    );


    }

    //Marcador azul que pinta la fila deonde estamos
    public void showMarcador()
    {

        sprMarcador.gameObject.GetComponent<MeshRenderer>().enabled = true;

    }

    public void hideMarcador()
    {
        sprMarcador.gameObject.GetComponent<MeshRenderer>().enabled = false;
    }

    private void onClick(tk2dUIItem item)
    {
        // Taps are forwarded to the touchable's TouchableScript.
        touchablePrefab.GetComponent<TouchableScript>().onReleaseCrucigrama();
    }

    public bool isLetterCorrect()
    {
        Debug.Log("Pulsado: " + txtLetter.text + ", la que deberia de ser: " + letterGoal);

        // Exact string comparison, so case and accents must match letterGoal.
        if (txtLetter.text.Equals(letterGoal))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

}
