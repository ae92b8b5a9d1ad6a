/*
 * Runs a singleton 48-hour countdown and exposes remainingTime in seconds for displays to read.
 * StartCountTimer resumes from a saved start time through RemainingTime when no offer has been
 * shown yet. Otherwise it saves a new start time and restarts the full 48 hours. Either path sets
 * isRunning and starts a coroutine that takes one second off per second. At zero, ClockComplete
 * saves flags and hides the one-purchase button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerCount : MonoBehaviour
{
    public double remainingTime;

    private int countTime;
    private DateTime currentdateTime;
    private string lastdateTime;

    private int curShouldShowOneTimePurchaseIndex;
    public static TimerCount instance;
    private bool isRunning;

    private void Awake()
    {
        // The most recently awakened TimerCount becomes the one other scripts read.
        instance = this;
        isRunning = false;
    }

    public void Start()
    {
    }

    public void StartCountTimer(DateTime startTime)
    {
        // Blocks a second coroutine, which would subtract two seconds every second.
        if (isRunning == true)
        {
            return;
        }
        curShouldShowOneTimePurchaseIndex = PlayerPrefs.GetInt("curShouldShowOneTimePurchaseIndex", 0);

        if (curShouldShowOneTimePurchaseIndex == 0 && PlayerPrefs.GetInt("secondShowStartBundel", 0) == 0)
        {
            RemainingTime();
        }
        else
        {
            countTime = 48;
            // Saved as a short time string; RemainingTime reads it back with Convert.ToDateTime.
            PlayerPrefs.SetString("CountTime", startTime.ToShortTimeString());

            TimeSpan timeSpan = new TimeSpan(countTime, 0, 0);
            remainingTime = timeSpan.TotalSeconds;

            isRunning = true;
            StartCoroutine("UpdateClockText");
        }
    }

    public void RemainingTime()
    {
        if (isRunning == true)
        {
            return;
        }
        // With nothing saved, the default is now, so the elapsed time is zero and the full 48
        // hours remain.
        lastdateTime = PlayerPrefs.GetString("CountTime", System.DateTime.Now.ToShortTimeString());

        // Duration keeps the elapsed time positive, and the 48-hour cap keeps remainingTime from
        // going below zero. For example, 2 hours elapsed gives 172800 - 7200 = 165600 seconds.
        TimeSpan timeSpan = (System.DateTime.Now - Convert.ToDateTime(lastdateTime)).Duration();
        if (timeSpan > new TimeSpan(48, 0, 0))
        {
            timeSpan = new TimeSpan(48, 0, 0);
        }

        remainingTime = 48 * 60 * 60 - timeSpan.TotalSeconds;

        isRunning = true;
        StartCoroutine("UpdateClockText");
    }

    private IEnumerator UpdateClockText()
    {
        // The loop also stops when isRunning is cleared.
        while (remainingTime > 0 && isRunning == true)
        {
            UpdateText();
            yield return new WaitForSeconds(1);
            // Subtracts after the wait, so each value stays in place for one second.
            remainingTime--;
        }
        ClockComplete();
    }

    void ClockComplete()
    {
        // Acts only when the time actually ran out.
        if (remainingTime <= 0)
        {
            isRunning = false;
            PlayerPrefs.SetInt("remainingTime", 1);

            if (UIEvent.instance.onePurchaseBtn.activeInHierarchy == true)
            {
                UIEvent.instance.onePurchaseBtn.SetActive(false);
            }

            PlayerPrefs.SetInt("startTheClock", 1);
        }
    }

    public TimeSpan UpdateText()
    {
        // UpdateClockText calls this but ignores the returned span.
        TimeSpan timeSpan = TimeSpan.FromSeconds(remainingTime);
        return timeSpan;
    }
}
