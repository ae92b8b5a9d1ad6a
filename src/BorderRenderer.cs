using UnityEngine;

/// <summary>
/// The border shown around the model while the player orbits it: FadeIn shows it, FadeOut hides
/// it, each over fadeTime.
/// </summary>
public class BorderRenderer : MonoBehaviour
{
    // 0 hidden, 1 fully shown.
    public float alpha;

    const float fadeTime = 0.3f;

    float targetAlpha;

    public void FadeIn()
    {
        targetAlpha = 1;
    }

    public void FadeOut()
    {
        targetAlpha = 0;
    }

    void Update()
    {
        float step = Time.deltaTime / fadeTime;
        if (alpha < targetAlpha)
        {
            alpha = Mathf.Clamp(alpha + step, 0, targetAlpha);
        }
        else if (alpha > targetAlpha)
        {
            alpha = Mathf.Clamp(alpha - step, targetAlpha, 1);
        }
    }
}
