/*
 * Runs a metronome screen. Toggling it on starts the DoTick coroutine, which plays a sound,
 * flashes two lights and swings a needle once per beat. BPM changes from the dial restart the
 * coroutine with a new interval and relabel the tempo. The current BPM is stored in GameState
 * while the metronome runs, and reset to -1 when it stops. Start uses that stored value to resume
 * automatically when the screen reopens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MentonomoScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        active = false;
        BPM = 60;
        dial.text = BPM.ToString();

        // A stored value other than -1 means the metronome was running, so it resumes at that
        // tempo.
        if(GameState.Instance.CurrentBPM != -1){
        BPM = GameState.Instance.CurrentBPM;
        dial.text = BPM.ToString();
        toogleOn();
        }

        activoTxt.text = Utilities.getLocalizedMessage("activoTxt");
        inactivoTxt.text = Utilities.getLocalizedMessage("inactivoTxt");
        metronomoTxt.text = Utilities.getLocalizedMessage("metronomoTxt");
	}
    public GameObject onBtn, offBtn, luzActive, luzActive2, aguja, metronomoScreen;
    bool active;
    public Text dial, name;
    int Step;
    int CurrentStep = 1;
    float BPM ;
    int CurrentMeasure;
    float interval;
    float nextTime;
    int Base = 4;
    public AudioSource sound;

    /// <summary>
    /// Does nothing while switched off. Otherwise it restarts ticking at the current BPM. The
    /// interval is 60/BPM divided by Base/4, so with Base 4, 60 BPM gives 1 second and 120 BPM
    /// gives 0.5 seconds.
    /// </summary>
    public void StartMetronome()
    {
        if (!active)
        {
            return;
        }
        // Stops any running tick loop first so two loops never overlap after a dial change.
        StopCoroutine("DoTick");
        CurrentStep = 1;
        float multiplier = (float)Base / 4f;
         float tmpInterval = 60f / BPM;
        interval = tmpInterval / multiplier;
        StartCoroutine("DoTick");
        Debug.Log("multiplier " + multiplier + ", Base: " + Base + ", tmpInterval: " + tmpInterval + ", BPM: " + BPM + ", interval: " + interval);
        GameState.Instance.CurrentBPM = (int)BPM;
        // Tempo names cover 40 to 210 BPM. Outside that range the label keeps its previous text.
        // For example, 120 BPM shows "Allegro".
        if (BPM >= 40 && BPM <= 43 )
        {
            name.text ="Grave";
        }
        if (BPM >= 44 && BPM <= 47)
        {
            name.text = "Largo";
        }
        if (BPM >= 48 && BPM <= 51)
        {
            name.text = "Larghetto";
        }
        if (BPM >= 52 && BPM <= 54 )
        {
            name.text = "Adagio";
        }
        if (BPM >= 55 && BPM <= 65)
        {
            name.text = "Andante";
        }
        if (BPM >= 66 && BPM <= 69)
        {
            name.text = "Andantino";
        }
        if (BPM >= 70 && BPM <= 95)
        {
            name.text = "Moderato";
        }
        if (BPM >= 96 && BPM <= 112)
        {
            name.text = "Allegretto";
        }
        if (BPM >= 113 && BPM <= 120)
        {
            name.text = "Allegro";
        }
        if (BPM >= 121 && BPM <= 140) 
        {
            name.text = "Vivace";
        }
        if (BPM >= 141 && BPM <= 175)
        {
            name.text = "Presto";
        }
        if (BPM >= 176 && BPM <= 210)
        {
            name.text = "Prestissimo";
        }
    }
    /// <summary>
    /// Each beat plays the sound, pops both lights (the first shrinks again when done), and rotates
    /// the needle 24 degrees to alternating sides over half a beat. It then waits one full
    /// interval.
    /// </summary>
    IEnumerator DoTick()
    {
        int side = -1;
        while (true)
        {
            sound.Play();
            iTween.ScaleTo(luzActive, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.25f, "oncompletetarget", gameObject, "oncomplete", "onCompleteEffectScaleUpDown"));
            iTween.ScaleTo(luzActive2, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.25f));
            iTween.RotateTo(aguja, iTween.Hash("x", 0f, "y", 0f, "z", 24f * side, "time", interval / 2f));
            yield return new WaitForSeconds(interval);
            CurrentStep++;
            if (CurrentStep > Step)
            {
                CurrentStep = 1;
                CurrentMeasure++;
            }
            if (side == 1)
            {
                side = -1;
            }
            else
            {
                side = 1;
            }
        }
    }

    void onCompleteEffectScaleUpDown()
    {
        iTween.ScaleTo(luzActive.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.1f));
        iTween.ScaleTo(luzActive2.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.1f));

    }

    /// <summary>
    /// Flips active and swaps the on and off buttons. Stopping clears the stored BPM; starting goes
    /// through StartMetronome.
    /// </summary>
    public void toogleOn(){
        if(active){
            active = !active;
            onBtn.SetActive(false);
            offBtn.SetActive(true);
            StopCoroutine("DoTick");
            GameState.Instance.CurrentBPM = -1;
        }
    else
        {
            active = !active;
            onBtn.SetActive(true);
            offBtn.SetActive(false);
            StartMetronome();
        }
    }

    public void upDial(){
        // Steps by 2 and restarts ticking at once, so from 60 the next values are 62, 64 and so
        // on.
        BPM += 2;
        dial.text = BPM.ToString();
        StartMetronome();
    }
    public void downDial()
    {
        // Refuses to step down once BPM is below 20.
        if(BPM < 20){
            return;
        } 
BPM-= 2;
        dial.text = BPM.ToString();
        StartMetronome();
    }
    public void quit(){
		// Closes the screen by scaling it to zero. Ticking is not stopped here.
		iTween.ScaleTo(metronomoScreen, iTween.Hash("x",0f ,"y", 0f,  "time",0f));
    }

    public Text activoTxt,inactivoTxt,metronomoTxt;

}
