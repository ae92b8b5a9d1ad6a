using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message on screen for a few seconds.
/// </summary>
public class Toast : MonoBehaviour
{
    public static Toast instance;

    // The message label; its object is shown only while a message is up.
    public Text messageText;

    void Awake()
    {
        instance = this;
    }

    public void ShowMessage(string text, float seconds)
    {
        // A new message replaces the one showing and gets its own full time.
        StopCoroutine("HideMessage");
        messageText.text = text;
        messageText.gameObject.SetActive(true);
        StartCoroutine("HideMessage", seconds);
    }

    IEnumerator HideMessage(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        messageText.gameObject.SetActive(false);
    }
}
