/*
 * Turns a horizontal swipe on this object into a page change. It tracks screen x between the start
 * of a gesture and its release, using the first touch or mouse button 0. On release it calls
 * nextPage or previusPage on mainController's MainViewScript if the swipe exceeds kMinDesp pixels.
 * Swiping is off while this object has no enabled BoxCollider.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundScrollVisoresScript : MonoBehaviour {

    public GameObject mainController;

    private Vector2 fingerStartPos = Vector2.zero;
    private Vector2 previusPos = Vector2.zero;
    private float desp;

    /// <summary>
    /// Minimum horizontal travel in screen pixels for a swipe to count.
    /// </summary>
    private const float kMinDesp = 15f;

    void Start () {
	
	}

	void Update () {
        if (Input.touchCount > 0)
        {
            HandleTouch(Input.touches[0].fingerId,
                        Input.touches[0].position,
                        Input.touches[0].phase);
        }
        else if (Input.touchCount == 0) // Simulate touch events from mouse events
        {
            if (Input.GetMouseButtonDown(0))
            {
                // On the frame the mouse goes down, GetMouseButton is also true, so Began and
                // Moved both run; that first Moved adds 0.
                HandleTouch(10, Input.mousePosition, TouchPhase.Began);
            }
            if (Input.GetMouseButton(0))
            {
                HandleTouch(10, Input.mousePosition, TouchPhase.Moved);
            }
            if (Input.GetMouseButtonUp(0))
            {
                HandleTouch(10, Input.mousePosition, TouchPhase.Ended);
            }
        }
    }

    void HandleTouch(int touchFingerId, Vector2 touch, TouchPhase touchPhase)
    {

        // Disabling the collider turns off swiping without removing the script.
        if (gameObject.GetComponent<BoxCollider>() == null)
        {
            return;
        }

        if (!gameObject.GetComponent<BoxCollider>().enabled)
        {
            return;
        }

        switch (touchPhase)
        {
            case TouchPhase.Began:

                fingerStartPos = touch;
                break;

            case TouchPhase.Moved:

                // The first move measures from the start point and later moves add each step, so
                // desp always equals start x minus current x. From 300 to 280 to 250, desp goes 20
                // then 50.
                if (previusPos == Vector2.zero)
                {
                    desp = fingerStartPos.x - touch.x;
                }
                else
                {
                    desp += (previusPos.x - touch.x);
                }

                previusPos = touch;
                break;

            case TouchPhase.Ended:

                // Zero marks "no previous point" for the next gesture.
                previusPos = Vector2.zero;

                float absDesp = Mathf.Abs(desp);

                if (absDesp > kMinDesp)
                {
                    // Positive means the finger moved left, which turns forward; negative moves
                    // back.
                    if (desp > 0)
                    {
                        mainController.GetComponent<MainViewScript>().nextPage();
                    }
                    else
                    {
                        mainController.GetComponent<MainViewScript>().previusPage();
                    }
                }

                // Cleared even below the threshold, so a short gesture never carries into the next
                // one.
                desp = 0;

                break;
        }
    }


}
