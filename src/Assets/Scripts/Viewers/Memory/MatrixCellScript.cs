using System.Collections.Generic;
using UnityEngine;

public class MatrixCellScript : MonoBehaviour
{

    private Card card;
    private GameObject prefab;
    private GameObject mainController;
    public ElementMatrixCell eMatrixCell;

    private Dictionary<object, object> strokes;

    // Use this for initialization
    void Start()
    {
    }

    public void onDown()
    {
    }

    void OnGUI()
    {
    }

    public void onRelease()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void showMatrixCell()
    {
    }

    public void effectScaleDownUp(float scaleDown, float time)
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", scaleDown, "y", scaleDown, "time", time, "easeType", iTween.EaseType.easeOutElastic,
                   "oncompletetarget", this.prefab, "oncomplete", "onCompleteEffectScaleDownUp"));
    }

    private void onCompleteEffectScaleDownUp()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.2, "delay", 0.2f));
    }

    public void effectScaleUpDown(float scaleUp, float time)
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", scaleUp, "y", scaleUp, "time", time, "easeType", iTween.EaseType.easeOutElastic,
                   "oncompletetarget", this.prefab, "oncomplete", "onCompleteEffectScaleUpDown"));
    }

    private void onCompleteEffectScaleUpDown()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.2, "delay", 0.2f, "oncompletetarget", this.prefab, "oncomplete", "onCompleteRestoreSortingOrder"));
    }

    private void onCompleteRestoreSortingOrder()
    {
        if (this.mainController.GetComponent<ViewerController>().Card.Type.Equals("Memory"))
        {
            this.prefab.GetComponent<tk2dSprite>().SortingOrder -= 1;
        }
    }

    //Getters y setters
    public ElementMatrixCell MatrixCell
    {
        get
        {
            return eMatrixCell;
        }

        set
        {
            eMatrixCell = value;
        }
    }

    public GameObject Prefab
    {
        get
        {
            return prefab;
        }

        set
        {
            prefab = value;
        }
    }

    public GameObject MainController
    {
        get
        {
            return mainController;
        }

        set
        {
            mainController = value;
        }
    }

    public Card Card
    {
        get
        {
            return card;
        }

        set
        {
            card = value;
        }
    }
}
