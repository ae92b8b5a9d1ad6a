// Stand-in for the FingerGestures toolkit's pinch zoom (TBPinchZoom): a pinch (the mouse wheel
// here) sets the zoom amount, which scales the target.
using UnityEngine;

public class TBPinchZoom : MonoBehaviour
{
    // Taps and drags before this time belong to the last pinch.
    public static float nextDragTime;

    public Transform target;
    public Vector3 targetOriginScale = Vector3.one;
    public float minZoomAmount = 1f;
    public bool smoothZooming = true;
    public bool ARMode;

    // Zoom amount per unit of pinch (wheel).
    const float pinchSensitivity = 0.5f;
    const float maxZoomAmount = 5f;
    const float smoothSpeed = 8f;
    const float pinchHold = 0.3f;

    float zoomAmount = 1f;
    float idealZoomAmount = 1f;

    public float IdealZoomAmount
    {
        set { idealZoomAmount = Mathf.Clamp(value, minZoomAmount, maxZoomAmount); }
    }

    // Where the zoom lies between its minimum (0) and maximum (1).
    public float ZoomPercent
    {
        get { return Mathf.Clamp((zoomAmount - minZoomAmount) / (maxZoomAmount - minZoomAmount), 0f, 1f); }
    }

    public void Reset(bool smooth = false)
    {
        IdealZoomAmount = minZoomAmount;
        if (!smooth)
        {
            zoomAmount = idealZoomAmount;
            Apply();
        }
    }

    void Update()
    {
        float pinch = Input.mouseScrollDelta.y;
        if (pinch != 0f)
        {
            IdealZoomAmount = idealZoomAmount + pinch * pinchSensitivity;
            nextDragTime = Time.time + pinchHold;
        }
        if (smoothZooming)
        {
            zoomAmount = Mathf.Lerp(zoomAmount, idealZoomAmount, Mathf.Clamp(smoothSpeed * Time.deltaTime, 0f, 1f));
            if (Mathf.Abs(zoomAmount - idealZoomAmount) < 0.001f)
            {
                zoomAmount = idealZoomAmount;
            }
        }
        else
        {
            zoomAmount = idealZoomAmount;
        }
        Apply();
    }

    void Apply()
    {
        if (target != null)
        {
            target.localScale = targetOriginScale * zoomAmount;
        }
    }
}
