/*
 * Extension methods for UGUI Text; the GameObject overload does nothing when the object has no
 * Text component.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public static class CExtension 
{

    //------------UnityEngine.UI.Text-------------//

    public static void SetText(this GameObject obj, string value)
    {
        var text = obj.GetComponent<Text>();
        if (text != null)
        {
            text.text = value;
        }
    }

    public static void SetText(this Text objText, string value)
    {
        objText.text = value;
    }

    public static void SetTimeText(this Text text, string preFix, int time)
    {
        TimeSpan t = TimeSpan.FromSeconds(time);
        // Whole hours are dropped: 3725 seconds is 1h 2m 5s and shows as 02:05.
        text.text = preFix + string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
    }
}
