/*
 * Per-key component that holds the key's letter and plays a short press animation: it scales up to
 * 1.1 over 0.05 s, then back to 1 after a 0.05 s delay. KeyboardScript sets pressed before calling
 * efectoClick, and the animation's completion callback clears it, so the key accepts a new press
 * only after about 0.1 s.
 */
using UnityEngine;

public class Keyboard_Key_Script : MonoBehaviour
{

    private float timePressed = 0.05f;
    private float timeReleased = 0.05f;

    //Variable para acceder a texto del hijo
    public tk2dTextMesh txtLetter;

    public KeyboardScript keyboardController;

    public string letter;

    [HideInInspector]
    public bool blocked;

    [HideInInspector]
    public bool pressed;

    private void Start()
    {

    }

    private void Update()
    {
    }

    public void efectoClick()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1f, "easetype", iTween.EaseType.easeInSine, "time", timePressed));
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "easetype", iTween.EaseType.easeInSine,
            "time", timeReleased, "delay", timePressed, "oncompletetarget", this.gameObject, "oncomplete", "onCompleteEfectoClick"));
    }

    private void onCompleteEfectoClick()
    {
        this.pressed = false;
    }

    public string getLetter()
    {
        return letter;
    }
}
