/*
 * Shows a live countdown to an end time in a UI Text. configureTimer stores the remaining span and
 * the start moment, formats the text once, then starts a System.Timers.Timer that fires every
 * second off the main thread. The timer handler only raises a volatile flag, and Update, on the
 * main thread, recomputes the string and copies it into the Text. Disabling the component stops
 * the timer and enabling it starts it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Timers;

public class CountDownTimer : MonoBehaviour {

    [SerializeField]
    Text contdownText;
    [SerializeField]
    Animator contdownAnimator;
    private DateTime startTime;
    System.TimeSpan ts;
    System.Timers.Timer timer;
    string countDownTime;
    /// <summary>
    /// Set from the timer's thread and cleared in Update on the main thread, so no Unity object is
    /// touched off the main thread.
    /// </summary>
    volatile bool tickPending;

    public void configureTimer(DateTime endTime) {
        double timeInterval = (endTime - System.DateTime.Now).TotalMilliseconds;

        ts = TimeSpan.FromMilliseconds(timeInterval);

        startTime = System.DateTime.Now;
        timeDown();
        timer = new Timer();
        timer.Interval = 1000;

        timer.Elapsed += new ElapsedEventHandler(onTimeDown);
        timer.Start();
        contdownAnimator.Play("LittleHand Animation");
    }

    void onTimeDown(object sender, ElapsedEventArgs args) {
        tickPending = true;
    }

    void timeDown() {
        // Remaining time is the original span minus the time since configureTimer; for an end 90 s
        // away, checked 30 s later, this gives 60 s.
        TimeSpan ElapsedTS = ts - (System.DateTime.Now - this.startTime);
        if(ElapsedTS <= TimeSpan.Zero) {
            ElapsedTS = TimeSpan.Zero;
            if(timer != null) {
                timer.Stop();
            }
        }

        // With a day or more left only the day count is shown; below one day the parts are joined
        // without padding, so 1 h 5 min 3 s becomes "1:5:3".
        if(ElapsedTS.Days > 0) {
            this.countDownTime = String.Format(Localization.Get("ENDS"), ElapsedTS.Days);
        }else {
            this.countDownTime = String.Format(Localization.Get("ENDS24"), ElapsedTS.Hours + ":" + ElapsedTS.Minutes + ":" + ElapsedTS.Seconds);
        }
    }

    void OnDisable() {
        if(timer != null) {
            timer.Stop();
        }
    }

    void OnEnable() {
        if(timer != null) {
            timer.Start();
        }
    }

    void Update() {
        if (tickPending) {
            tickPending = false;
            timeDown();
        }
        if (contdownText.text != countDownTime) {
            contdownText.text = countDownTime;
        }
    }
}
