/*
 * One touchable cell of the maze grid. showMatrixCell places it at its element's position. A press
 * (onDown) starts a trace through LaberintoScript.touchMatrixCell, each frame with the mouse held
 * over the cell reports a drag touch, and onRelease asks the controller to clear the stroke. The
 * scale effects chain iTween callbacks that return the cell to unit scale.
 */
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
        mainController.GetComponent<LaberintoScript>().touchMatrixCell(eMatrixCell, true);
    }

    void OnGUI()
    {
    }

    public void onRelease()
    {
        mainController.GetComponent<LaberintoScript>().clearStroke();
    }

    // Update is called once per frame
    void Update()
    {
        // Hit test: the mouse's world point is compared against a box of half sizeDelta around the
        // cell. For a 100 by 100 cell at (200,50), a touch at (240,80) is inside, but one at
        // (260,80) is outside because 60 exceeds 50.
        Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 size = (transform as RectTransform).sizeDelta;
        // Does nothing until showElements sets mainController. It then fires every frame while the
        // button is held, and touchMatrixCell ignores cells already tapped.
        if (mainController != null && Input.GetMouseButton(0) && Mathf.Abs(touch.x - transform.position.x) <= size.x * 0.5f && Mathf.Abs(touch.y - transform.position.y) <= size.y * 0.5f)
        {
            mainController.GetComponent<LaberintoScript>().touchMatrixCell(eMatrixCell, false);
        }
    }

    public void showMatrixCell()
    {
        transform.localPosition = new Vector3(eMatrixCell.PosX, eMatrixCell.PosY, 0);
    }

    public void effectScaleDownUp(float scaleDown, float time)
    {
        // Callbacks go to prefab, which createCells sets to this cell's own object, so they reach
        // this component.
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
        // After settling back to unit scale, the sorting order is restored as well.
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.2, "delay", 0.2f, "oncompletetarget", this.prefab, "oncomplete", "onCompleteRestoreSortingOrder"));
    }

    private void onCompleteRestoreSortingOrder()
    {
        // The sorting order drops by one only on Memory cards.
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
