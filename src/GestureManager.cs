/*
 * Wraps the orbit and pinch-zoom components on the main camera behind one interface. Start fetches
 * them, the properties and setters forward values to both, and FixedUpdate publishes the zoom
 * level to shaders on each physics step. SetZoomFactor and RestoreZoom work as a pair through a
 * one-second Invoke.
 */
using UnityEngine;

//a manager for others to use.

public class GestureManager : MonoBehaviour
{
    bool isARMode;

    [HideInInspector]
    public TBOrbit tbOrbit;
    public TBPinchZoom tbPinchZoom;

    FingerGestures gesture;

    Transform target;

    public void SetARMode(bool value, float scale = 1f)
    {
        tbOrbit.ARMode = value;
        tbPinchZoom.ARMode = value;
        if (value)
        {
            tbPinchZoom.targetOriginScale = Vector3.one * scale;
        }
        else
        {
            tbPinchZoom.targetOriginScale = Vector3.one;
        }
        isARMode = value;
    }
    /// <summary>
    /// Turning auto-rotation on disables pinch zoom, and turning it off enables it again.
    /// </summary>
    public bool AutoRotate { get { return tbOrbit.AutoRotate; } set { tbOrbit.AutoRotate = value; if (value) { tbPinchZoom.enabled = false; } else { tbPinchZoom.enabled = true; } } }
    /// <summary>
    /// Reads the current PanOffset but writes IdealPanOffset, so the getter and setter touch
    /// different members.
    /// </summary>
    public Vector3 PanOffset { get { return tbOrbit.PanOffset; } set { tbOrbit.IdealPanOffset = value; } }
    public Transform Target { get { return target; } set { target = value; tbOrbit.target = target; tbPinchZoom.target = target; } }

    // Use this for initialization
    void Start()
    {
        gesture = GetComponent<FingerGestures>();
        // Replaces any inspector value with the components found on the main camera.
        tbOrbit = Camera.main.GetComponent<TBOrbit>();
        tbPinchZoom = Camera.main.GetComponent<TBPinchZoom>();
    }

    void FixedUpdate()
    {
        // Scaled so the first fifth of the zoom range covers 0 to 1: a zoom percent of 0.1 gives
        // 0.5, and 0.2 or more clamps to 1.
        float scaledZoom = GetZoomPercent() * 5f;
        float globalZoom = Mathf.Clamp(scaledZoom, 0f, 1f);
        Shader.SetGlobalFloat("globalZoom", globalZoom);
    }

    public void EnableGesture(bool enabled)
    {
        // The camera components are switched only when this object has a FingerGestures component;
        // otherwise nothing changes.
        if (gesture)
        {
            gesture.enabled = enabled;
            tbOrbit.enabled = enabled;
            tbPinchZoom.enabled = enabled;
        }
    }

    public float GetZoomPercent()
    {
        return tbPinchZoom.ZoomPercent;
    }

    bool smoothZoom;

    public void SetZoomFactor(float zoomFactor)
    {
        // Keeps the caller's smoothing setting so RestoreZoom can put it back after the forced
        // smooth zoom has had a second to run; a call within that second keeps the saved one.
        if (!IsInvoking("RestoreZoom"))
        {
            smoothZoom = tbPinchZoom.smoothZooming;
        }
        tbPinchZoom.smoothZooming = true;
        // The target zoom is a multiple of the minimum; a factor of 2 asks for twice
        // minZoomAmount.
        tbPinchZoom.IdealZoomAmount = tbPinchZoom.minZoomAmount * zoomFactor;
        CancelInvoke("RestoreZoom");
        Invoke("RestoreZoom", 1f);
    }

    public void RestoreZoom()
    {
        tbPinchZoom.smoothZooming = smoothZoom;
    }

    public void ResetCamera(bool smooth = false)
    {
        if (tbOrbit)
            tbOrbit.Reset(smooth);
        if (tbPinchZoom)
            tbPinchZoom.Reset(smooth);
    }
}
