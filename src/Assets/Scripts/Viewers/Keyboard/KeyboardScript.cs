/*
 * On-screen keyboard controller. It slides a layer in and out with iTween and turns key taps into
 * letters sent through static events. show and hide start a 0.2 s tween and set moving until
 * completedShow or completedHide clears it, so a second call during the slide does nothing. onShow
 * and onHide fire when the slide starts, and onCompleteShow and onCompleteHide fire when it ends.
 * keyPressed reads the tapped key's letter from its Keyboard_Key_Script, applies any pending
 * accent or dieresis held in prevSign and the case chosen by blockMayusc, then raises
 * onKeyPressed.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyboardScript : MonoBehaviour
{
    /// <summary>
    /// Keys whose box colliders are fitted to their sprites in Start.
    /// </summary>
    public List<GameObject> listKeys = new List<GameObject>();
    /// <summary>
    /// Key labels that blockMayusc rewrites in upper or lower case.
    /// </summary>
    public List<tk2dTextMesh> letrasArray = new List<tk2dTextMesh>();
    /// <summary>
    /// Object that show and hide move up and down.
    /// </summary>
    public GameObject layer;
    public GameObject shiftBtn;

    public GameObject acentoBtn;
    public GameObject dieresisBtn;

    public AudioSource audioSourceKeyboard;
    public AudioClip clipKeyPressed;
    /// <summary>
    /// Only the completion callbacks change this, so it keeps its old value while the layer is
    /// still sliding.
    /// </summary>
    public bool showing;
    /// <summary>
    /// True from the start of a show or hide tween until its completion callback; show, hide and
    /// layerClick do nothing while it is set.
    /// </summary>
    private bool moving;

    /// <summary>
    /// True means upper case, and keyPressed then sends letters through ToUpper. It starts true and
    /// each blockMayusc call flips it.
    /// </summary>
    private bool mayuscBlock = true;

    /// <summary>
    /// Set by backgroundClick and consumed by the next layerClick, which then skips its show/hide
    /// toggle.
    /// </summary>
    private bool typing;

    /// <summary>
    /// Vertical distance the layer travels: show adds it and hide subtracts it, so a show followed
    /// by a hide returns the layer to its starting point.
    /// </summary>
    private float offset = 877;

    private Keyboard_Key_Script keyController;

    /// <summary>
    /// Pending diacritic: "" for none, or "acento" or "dieresis" after one of those keys; reset to
    /// "" once the next letter goes out with it.
    /// </summary>
    private string prevSign;

    //Inicializacion de los EVENTOS del teclado

    public static event Keyboard_key_Pressed onKeyPressed;
    /// <summary>
    /// These events are static, so every KeyboardScript instance shares them; subscribers get the
    /// final letter, already cased and with any accent composed.
    /// </summary>
    public delegate void Keyboard_key_Pressed(string letter);

    public static event Keyboard_onShow onShow;
    public delegate void Keyboard_onShow();

    public static event Keyboard_onHide onHide;
    public delegate void Keyboard_onHide();

    public static event Keyboard_onCompleteShow onCompleteShow;
    public delegate void Keyboard_onCompleteShow();

    public static event Keyboard_onCompleteHide onCompleteHide;
    public delegate void Keyboard_onCompleteHide();
    // Use this for initialization
    void Start()
    {
        prevSign = "";
        foreach (GameObject key in listKeys)
        {
            // Fits each key's collider to its sprite bounds so the tap area matches what is drawn.
            key.GetComponent<BoxCollider>().size = new Vector3(key.GetComponent<tk2dSprite>().GetBounds().size.x, key.GetComponent<tk2dSprite>().GetBounds().size.y, key.GetComponent<tk2dSprite>().GetBounds().size.z);
            key.GetComponent<BoxCollider>().enabled = false;
            key.GetComponent<BoxCollider>().enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    //MOVIMIENTO DE MOSTRAR/ESCONDER
    public void show()
    {
        if (moving)
        {
            return;
        }
        // iTween calls the oncomplete method by name on the target object, so renaming
        // completedShow would leave moving stuck at true.
        iTween.MoveBy(layer, iTween.Hash("x", 0f, "y", offset, "z", 0f, "easetype", iTween.EaseType.easeInSine,
                    "time", 0.2f, "oncompletetarget", this.gameObject, "oncomplete", "completedShow"));
        moving = true;

        //LLAMADA DEL ON SHOW
        if (onShow != null)
        {
            onShow();
        }
    }

    public void hide()
    {
        if (moving)
        {
            return;
        }

        // Same slide in the opposite direction; completedHide is likewise found by name.
        iTween.MoveBy(layer, iTween.Hash("x", 0f, "y", offset * -1.0, "z", 0f, "easetype", iTween.EaseType.easeInSine,
                    "time", 0.2f, "oncompletetarget", this.gameObject, "oncomplete", "completedHide"));
        moving = true;

        //LLAMADA DEL ONHIDE
        if (onHide != null)
        {
            onHide();
        }

    }

    void completedShow()
    {
        this.showing = true;
        this.moving = false;

        //LLAMADA DEL COMPLETE SHOW
        if (onCompleteShow != null)
        {
            onCompleteShow();
        }
    }

    void completedHide()
    {
        this.showing = false;
        this.moving = false;

        //LLAMADA DEL COMPLETE HIDE
        if (onCompleteHide != null)
        {
            onCompleteHide();
        }
    }

    public void blockMayusc()
    {
        // The branch reads the flag before it is toggled. With mayuscBlock true, shift gets its
        // plain sprite, labels go to lower case and the flag becomes false; the next call does the
        // reverse.
        if (mayuscBlock)
        {
            //QUITAR MAYUSCULAS
            shiftBtn.GetComponent<tk2dSprite>().SetSprite("tecla_shift");
            foreach (tk2dTextMesh letra in letrasArray)
            {
                letra.text = letra.text.ToLower();
            }

        }
        else
        {
            //AGREGAR MAYUSCULAS
            shiftBtn.GetComponent<tk2dSprite>().SetSprite("tecla_shift_act");
            foreach (tk2dTextMesh letra in letrasArray)
            {
                //AJUSTAR MAYUSCULAS
                letra.text = letra.text.ToUpper();
            }
        }
        mayuscBlock = !mayuscBlock;
    }

    public void keyPressed(tk2dUIItem item)
    {
        //EST ES PARA EL ACENTO O DIERESIS

        if (item.transform.GetComponent<Keyboard_Key_Script>().getLetter().Equals("´"))
        {
            prevSign = "acento";
            acentoBtn.GetComponent<tk2dSprite>().SetSprite("tecla_act");
            dieresisBtn.GetComponent<tk2dSprite>().SetSprite("tecla");
            return;
        }
        else if (item.transform.GetComponent<Keyboard_Key_Script>().getLetter().Equals("¨"))
        {
            prevSign = "dieresis";
            acentoBtn.GetComponent<tk2dSprite>().SetSprite("tecla");
            dieresisBtn.GetComponent<tk2dSprite>().SetSprite("tecla_act");
            return;
        }


        //bloquear los key que ya se pararon
        if (item.transform.GetComponent<Keyboard_Key_Script>().blocked || item.transform.GetComponent<Keyboard_Key_Script>().pressed)
        {
            return;
        }
        this.playAudioKey();
        keyController = item.GetComponent<Keyboard_Key_Script>();

        //BLOQUEAR KEY PRESSED
        keyController.pressed = true;
        keyController.efectoClick();

        //LLAMADA DEL EVENTO KEYBOARD KEY PRESSED

        if (onKeyPressed != null)
        {
            acentoBtn.GetComponent<tk2dSprite>().SetSprite("tecla");
            dieresisBtn.GetComponent<tk2dSprite>().SetSprite("tecla");

            Debug.Log("prevSign: " + prevSign);
            string letra = keyController.getLetter();
            // With no pending sign the letter goes out at once, cased by mayuscBlock.
            if (prevSign.Equals(""))
            {
                //COND PARA MAYUS O MINUS EN EVENTO

                if (mayuscBlock)
                {
                    onKeyPressed(letra.ToUpper());
                }
                else
                {
                    onKeyPressed(letra.ToLower());
                }
                return;
            }
            else if (prevSign.Equals("dieresis"))
            {
                // A dieresis changes only u or U; any other letter is sent unchanged and the
                // pending sign is still cleared.
                if (keyController.getLetter().Equals("u") || keyController.getLetter().Equals("U"))
                {
                    if (mayuscBlock)
                    {
                        letra = "Ü";
                    }
                    else
                    {
                        letra = "ü";
                    }
                }
            }
            else if (prevSign.Equals("acento"))
            {
                // Only the ten vowels take an accent; any other letter falls through unchanged.
                if (keyController.getLetter().Equals("a") || keyController.getLetter().Equals("e") || keyController.getLetter().Equals("i") || keyController.getLetter().Equals("o") || keyController.getLetter().Equals("u") || keyController.getLetter().Equals("A") || keyController.getLetter().Equals("E") || keyController.getLetter().Equals("I") || keyController.getLetter().Equals("O") || keyController.getLetter().Equals("U"))
                {
                    Debug.Log("letter: " + letra);
                    letra = keyController.getLetter();
                    // Appending the combining acute accent U+0301 and normalizing to the composed
                    // form turns, for example, "e" into the single character "é".
                    letra += "\u0301";
                    letra = letra.Normalize();
                    Debug.Log("letter: " + letra);

                }
            }

            // Case is applied after the sign, so an accented "é" is sent as "É" when mayuscBlock
            // is true.
            if (mayuscBlock)
            {
                onKeyPressed(letra.ToUpper());
            }
            else
            {
                onKeyPressed(letra.ToLower());
            }
            prevSign = "";

        }
    }

    public void backgroundClick()
    {
        typing = true;
    }

    /// <summary>
    /// Checks run in this order: an ongoing slide blocks everything, then a pending background
    /// click is consumed, and only then does the layer toggle between shown and hidden.
    /// </summary>
    public void layerClick()
    {
        if (moving)
        {
            return;
        }
        if (typing)
        {
            typing = false;
            return;
        }
        if (showing)
        {
            hide();
        }
        else if (!showing)
        {
            show();
        }
    }

    private void playAudioKey()
    {
        this.audioSourceKeyboard.clip = this.clipKeyPressed;
        // Play restarts the clip, so fast typing cuts the previous key sound short.
        this.audioSourceKeyboard.Play();
    }

    public bool isMoving()
    {
        return this.moving;
    }
}
