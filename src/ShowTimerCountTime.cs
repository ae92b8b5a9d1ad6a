/*
 * Shows the shared TimerCount countdown as hours:minutes:seconds, refreshed every frame. As a
 * limited-time offer it also hides itself once the saved offer index reaches 4, and hides its
 * grandparent when the time runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowTimerCountTime : MonoBehaviour
{
    public bool isLimitedTimeOffer = false;

    void Start()
    {
        if (isLimitedTimeOffer)
        {
            if (PlayerPrefs.GetInt("curShouldShowOneTimePurchaseIndex", 0) >= 4)
            {
                gameObject.SetActive(false);
            }

            if (TimerCount.instance.remainingTime <= 0)
            {
                // Hides the grandparent, not this object, so the whole offer panel goes away.
                gameObject.transform.parent.parent.gameObject.SetActive(false);
            }
        }
    }
    void Update()
    {
        if (TimerCount.instance.remainingTime <= 0)
        {
            gameObject.SetText(string.Empty);
            if (isLimitedTimeOffer)
            {
                gameObject.transform.parent.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds(TimerCount.instance.remainingTime);
            // Hours come from TotalHours cast to int so they do not wrap at a day; for example,
            // 90061 seconds shows 25:01:01.
            string text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
            gameObject.SetText(text);
        }
    }
}
