/*
 * Shows and persists a music on/off switch. Start loads the MusicOn preference, which defaults to
 * on, and every change made through IsON saves the flag and resets AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicToggle : MonoBehaviour
{
	public Text toggleState;
	/// <summary>
	/// Static, so every MusicToggle instance shares one state.
	/// </summary>
	public static bool isOn;
	private string on = "ON";
	private string off = "OFF";
	public bool IsON
	{
        get {return isOn; }
        set {
            isOn = value;
            UpdateButton();
        }
	}
	// Use this for initialization
	private void Start()
    {
        // Only the literal ON inside the localized text gets colored; a translation without it
        // shows uncolored.
        on = GPLocalizeMgr.instance.GetLocalizedValue ("ID_ON").Replace("ON", "<color=#FE8F1B>ON</color>");
        off  = GPLocalizeMgr.instance.GetLocalizedValue ("ID_OFF").Replace("OFF", "<color=#000000>OFF</color>");
		if (PlayerPrefs.GetInt ("MusicOn", 1) == 1) {
			isOn = true;
		} else {
            isOn = false;
		}
		UpdateButton ();
	}

	void UpdateButton () {
		toggleState.text = isOn ? on : off;
        if (isOn){
            PlayerPrefs.SetInt ("MusicOn", 1);
        } else {
            PlayerPrefs.SetInt ("MusicOn", 0);
        }
		PlayerPrefs.Save ();
		AudioManager.Instance.Reset ();
	}
	public void OnClickButton(){
		IsON = !IsON;
	}
}
