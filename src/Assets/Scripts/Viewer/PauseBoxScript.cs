/*
 * Holds a pause box's title and description texts and can close the box with a shrinking
 * animation.
 */
using UnityEngine;
using System.Collections;

public class PauseBoxScript : MonoBehaviour
{
    public tk2dTextMesh txtTitle;
    public tk2dTextMesh txtDescription;
    public tk2dSlicedSprite sprBackground;

    // Use this for initialization
    void Start()
    {
	}

    // Update is called once per frame
    void Update()
    {
    }

    public void setTitle(string text)
    {
        txtTitle.text = text;
    }

    public void setDescription(string text)
    {
        txtDescription.text = text;
    }

	public IEnumerator hide()
	{
		// Shrinks the sprBackground child to zero over 0.5 seconds, waits a full second so the
		// tween has ended, then destroys the whole box.
		iTween.ScaleTo(gameObject.transform.Find("sprBackground").gameObject, iTween.Hash("x", 0.0f, "y", 0.0f, "z", 1.0f, "time", 0.5f));

        yield return new WaitForSeconds(1f);
		DestroyImmediate(gameObject);
	}
}
