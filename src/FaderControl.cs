using System.Collections;
using UnityEngine;

/// <summary>
/// Screen and panel fades. Fade covers the screen with the full-screen fader, runs the callback
/// while it is covered, then uncovers it; FadeInPanel and FadeOutPanel fade one CanvasGroup.
/// </summary>
public class FaderControl : MonoBehaviour
{
    public delegate void Callback0();

    // The full-screen black panel; alpha 0 when nothing is fading.
    public CanvasGroup fader;

    // A whole Fade takes this long: half to cover the screen, half to uncover it. Panel fades take
    // the same time.
    public float durationFade = 1.0f;

    public void Fade(Callback0 callback)
    {
        StartCoroutine(FadeRoutine(callback));
    }

    public void FadeInPanel(CanvasGroup group, Callback0 callback = null)
    {
        group.alpha = 0;
        StartCoroutine(FadePanelRoutine(group, 1, durationFade, callback));
    }

    public void FadeOutPanel(CanvasGroup group)
    {
        StartCoroutine(FadePanelRoutine(group, 0, durationFade, null));
    }

    IEnumerator FadeRoutine(Callback0 callback)
    {
        yield return StartCoroutine(FadePanelRoutine(fader, 1, durationFade / 2, null));
        callback();
        yield return StartCoroutine(FadePanelRoutine(fader, 0, durationFade / 2, null));
    }

    IEnumerator FadePanelRoutine(CanvasGroup group, float to, float time, Callback0 callback)
    {
        float from = group.alpha;
        float t = 0;
        while (t < time)
        {
            yield return null;
            // A panel destroyed while fading ends the fade without the callback.
            if (!group)
            {
                yield break;
            }
            t += Time.deltaTime;
            group.alpha = Mathf.Lerp(from, to, t / time);
        }
        group.alpha = to;
        if (callback != null)
        {
            callback();
        }
    }
}
