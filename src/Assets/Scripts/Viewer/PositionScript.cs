/*
 * Pairs a card position element with its prefab and, when showPosition is called, places the
 * prefab's sprite from the element's start values.
 */
using UnityEngine;

public class PositionScript : MonoBehaviour 
{
    private Card card;
    private GameObject prefab;
    private ElementPosition ePosition;

    private bool enabled = true;
    private Page page;

    private GameObject mainController;

	// Use this for initialization
	void Start () 
    {
	}

    public void showPosition()
    {
        tk2dSprite tkSprite = prefab.GetComponent<tk2dSprite>();
        // Prefab and Position must be set first. Sorting order is the negated start z, so a z of 3
        // gives -3; scale is then reset to 1 and the prefab moves to the start x and y at local z
        // 0.
        tkSprite.SortingOrder = this.ePosition.PosInitialZ * -1;

        tkSprite.scale = new Vector2(1,1);

        prefab.transform.localPosition = new Vector3(this.ePosition.PosInitialX, this.ePosition.PosInitialY, 0f);
    }
    
    public GameObject Prefab
    {
        set { prefab = value; }
        get { return prefab; }
    }

    public ElementPosition Position
    {
        set { ePosition = value; }
        get { return ePosition; }
    }

    public GameObject MainController
    {
        set { mainController = value; }
        get { return mainController; }
    }

    public bool Enabled
    {
        set { enabled = value; }
        get { return enabled; }
    }

    public Card Card
    {
        set{ card = value; }
        get{ return card; }
    }
	
    // Update is called once per frame
	void Update () 
    {
	    
	}
}
