/*
 * Shows and toggles a haptic setting saved in PlayerPrefs under TipticOn, which defaults to on.
 * Start loads localized ON/OFF labels and the saved flag. Each change through IsON rewrites the
 * label, saves the flag and calls CommomUtils.Vibrator(100).
 */
using PELRINO;
using UnityEngine;
using UnityEngine.UI;

public class TapticControl : MonoBehaviour
{
    /// <summary>
    /// Static, so every TapticControl instance reads and writes the same flag.
    /// </summary>
    public static bool isOn;
    public Text toggleState;

    public bool IsON
    {
        get
        {
            return isOn;
        }

        set
        {
            isOn = value;
            UpdateButton();
        }
    }

    private string on = "ON";
    private string off = "OFF";

    void Start()
    {
        // Wraps the literal ON inside the localized text in an orange color tag. If the text has
        // no ON, it stays unchanged.
        on = GPLocalizeMgr.instance.GetLocalizedValue("ID_ON").Replace("ON", "<color=#FE8F1B>ON</color>");
        off = GPLocalizeMgr.instance.GetLocalizedValue("ID_OFF").Replace("OFF", "<color=#000000>OFF</color>");
        if (PlayerPrefs.GetInt("TipticOn", 1) == 1)
        {
            isOn = true;
        }
        else
        {
            isOn = false;
        }
        UpdateButton();
    }

    void UpdateButton()
    {
        toggleState.text = isOn ? on : off;
        if (isOn == true)
        {
            PlayerPrefs.SetInt("TipticOn", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TipticOn", 0);
        }
        PlayerPrefs.Save();
        // Runs on every update, including the first one from Start.
        PELRINO.CommomUtils.Vibrator(100);
    }

    public void OnClickButton()
    {
        IsON = !IsON;
    }
}
