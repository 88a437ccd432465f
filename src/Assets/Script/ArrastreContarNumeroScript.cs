/*
 * A number tile that spawns a draggable copy when pressed. onDown creates a
 * PrefabNumeroArrastreContar showing numero at this tile's position. Update then moves that copy
 * to the first touch or the mouse, converted to world space. On release the copy is handed to
 * contarController.releaseNumber, which decides the outcome of the drop.
 */
using UnityEngine;

public class ArrastreContarNumeroScript : MonoBehaviour {

    public int numero;
    public bool isSelected;
    public ContarScript contarController;
    public AudioSource audioSource;

    private GameObject numeroMovil;

	void Start () {
        isSelected = false;

        GetComponent<tk2dUIItem>().OnDown += new System.Action(onDown);
        GetComponent<tk2dUIItem>().OnRelease += new System.Action(release);
        
    }

    private void onDown()
    {
        contarController.playAudioDown();

        // A new copy is created on every press.
        numeroMovil = Instantiate(Resources.Load("Prefabs/Viewer/PrefabNumeroArrastreContar", typeof(GameObject))) as GameObject;
        numeroMovil.GetComponent<PrefabNumeroArrastreContarScript>().showWithNumberAndPosition(numero, transform.position);

    }

    private void release()
    {
        // This script does not clear numeroMovil; Update keeps following the pointer until the
        // object compares equal to null, as Unity reports for a destroyed object.
        StartCoroutine(contarController.releaseNumber(numeroMovil));
    }

    void Update()
    {


        if (numeroMovil == null)
        {

            return;
        }

        if (Input.touchCount > 0)
        {

            // Only the first touch drives the drag.
            HandleTouch(Input.touches[0].fingerId,
                        Camera.main.ScreenToWorldPoint(Input.touches[0].position),
                        Input.touches[0].phase);
        }
        else if (Input.touchCount == 0) // Simulate touch events from mouse events
        {
            if (Input.GetMouseButtonDown(0))
            {
                // With no touches, mouse button 0 stands in; the id 10 is not used by HandleTouch.
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Began);
            }
            if (Input.GetMouseButton(0))
            {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Moved);
            }
            if (Input.GetMouseButtonUp(0))
            {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Ended);
            }
        }

    }

    void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase)
    {
        switch (touchPhase)
        {
            case TouchPhase.Began:
            case TouchPhase.Moved:

                // Follows the pointer's x and y at a fixed z of -4. Ended does nothing here
                // because the drop is handled through release.
                numeroMovil.transform.position = new Vector3(touchPosition.x, touchPosition.y, -4);
                break;


            case TouchPhase.Ended:

                break;
        }
    }



}
