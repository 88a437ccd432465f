/*
 * Shows a number that either changes only through calls or, as a time counter, counts down by real
 * elapsed time once started. The value is truncated for display and never drops below zero.
 */
using UnityEngine;

public class CounterScript : MonoBehaviour
{
	public tk2dTextMesh txtCounter;
	bool isTimeCounter;
	bool timeCounterStarted;
	float counter;
	float endTime;
	float lastTime;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isTimeCounter && timeCounterStarted) {
			// Each frame subtracts the seconds since the last frame. Resetting lastTime on start
			// and resume keeps paused time from being subtracted.
			decreaseCounter (Time.time - lastTime);
			lastTime = Time.time;
		}
	}

	public void increaseCounter (float addToCounter)
	{
		counter += addToCounter;
		// The cast truncates, so 2.9 seconds shows as 2.
		int valor = (int)counter;
		txtCounter.text = valor.ToString ();
	}

	public void decreaseCounter (float deductToCounter)
	{
		counter -= deductToCounter;
		if (counter < 0) {
			counter = 0;
		}
		int valor = (int)counter;
		txtCounter.text = valor.ToString ();
	}

	public void startCounter ()
	{
		timeCounterStarted = true;
		endTime = Time.time - counter;
		lastTime = Time.time;
	}

	public void pauseCounter ()
	{
		timeCounterStarted = false;
	}

	public void resumeCounter ()
	{
		endTime = Time.time - counter;
		timeCounterStarted = true;
		lastTime = Time.time;
	}

	public void initCounter (float startTime, bool timeCounter, bool startNow)
	{
		int valor = (int)startTime;
		txtCounter.text = valor.ToString ();
		counter = startTime;
		isTimeCounter = timeCounter;
		lastTime = Time.time;
		if (startNow) {
			startCounter ();
		}
	}

	public float getCounter ()
	{
		return counter;
	}

	public bool IsTimeCounter {
		get {
			return isTimeCounter;
		}
		set {
			isTimeCounter = value;
		}
	}


	
}
