// Stand-in for the FingerGestures toolkit's orbit camera (TBOrbit): a one-finger drag turns the
// camera around its target, unless the drag began on something with a collider (a piece, the bar).
using System;
using UnityEngine;

public class TBOrbit : MonoBehaviour
{
    public static Action dragStartedHandler;
    public static Action dragEndHandler;
    public static Action autoRotateEndHandler;

    public Transform target;

    // The AR device owns the camera then: the orbit leaves it alone.
    public bool ARMode;

    const float dragSlop = 10f;
    const float degreesPerPixel = 0.25f;
    const float minPitch = -85f;
    const float maxPitch = 85f;
    const float autoRotateSpeed = 45f;
    const float smoothSpeed = 8f;

    float yaw;
    float pitch;
    float idealYaw;
    float idealPitch;
    float defaultYaw;
    float defaultPitch;
    float distance;
    Vector3 panOffset;
    Vector3 idealPanOffset;

    bool pressed;
    bool dragging;
    Vector3 pressPosition;
    Vector3 lastPosition;

    bool autoRotate;
    float autoRotated;

    public Vector3 PanOffset { get { return panOffset; } }

    public Vector3 IdealPanOffset { set { idealPanOffset = value; } }

    // Turns the camera by itself; autoRotateEndHandler is raised once after one full turn.
    public bool AutoRotate
    {
        get { return autoRotate; }
        set
        {
            autoRotate = value;
            autoRotated = 0f;
        }
    }

    void Start()
    {
        // The camera's pose at start is the view Reset goes back to.
        defaultYaw = yaw = idealYaw = transform.eulerAngles.y;
        defaultPitch = pitch = idealPitch = Wrap(transform.eulerAngles.x);
    }

    // Back to the start view; smooth glides there, otherwise the camera jumps.
    public void Reset(bool smooth)
    {
        idealYaw = defaultYaw;
        idealPitch = defaultPitch;
        idealPanOffset = Vector3.zero;
        yaw = idealYaw + Wrap(yaw - idealYaw);
        if (!smooth)
        {
            yaw = idealYaw;
            pitch = idealPitch;
            panOffset = idealPanOffset;
            Place();
        }
    }

    void Update()
    {
        if (autoRotate)
        {
            float step = autoRotateSpeed * Time.deltaTime;
            yaw += step;
            idealYaw += step;
            autoRotated += step;
            if (autoRotated >= 360f && autoRotated - step < 360f && autoRotateEndHandler != null)
            {
                autoRotateEndHandler();
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            pressed = !OnCollider();
            pressPosition = lastPosition = Input.mousePosition;
        }
        else if (pressed && Input.GetMouseButton(0))
        {
            Vector3 position = Input.mousePosition;
            if (!dragging && (position - pressPosition).magnitude > dragSlop)
            {
                dragging = true;
                if (dragStartedHandler != null)
                {
                    dragStartedHandler();
                }
            }
            if (dragging && !ARMode && !autoRotate)
            {
                Vector3 delta = position - lastPosition;
                idealYaw += delta.x * degreesPerPixel;
                idealPitch = Mathf.Clamp(idealPitch - delta.y * degreesPerPixel, minPitch, maxPitch);
                yaw = idealYaw;
                pitch = idealPitch;
            }
            lastPosition = position;
        }
        else if (pressed)
        {
            EndDrag();
        }
    }

    void LateUpdate()
    {
        float k = Mathf.Clamp(smoothSpeed * Time.deltaTime, 0f, 1f);
        yaw = Mathf.Lerp(yaw, idealYaw, k);
        pitch = Mathf.Lerp(pitch, idealPitch, k);
        panOffset = Vector3.Lerp(panOffset, idealPanOffset, k);
        Place();
    }

    void OnDisable()
    {
        EndDrag();
    }

    void EndDrag()
    {
        pressed = false;
        if (dragging)
        {
            dragging = false;
            if (dragEndHandler != null)
            {
                dragEndHandler();
            }
        }
    }

    // Whether the finger is on a collider (a piece, the bar) as the press begins.
    bool OnCollider()
    {
        RaycastHit hit;
        return Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
    }

    // Puts the camera at its distance from target + pan offset, looking at that point.
    void Place()
    {
        if (ARMode || target == null)
        {
            return;
        }
        Vector3 focus = target.position + panOffset;
        if (distance <= 0f)
        {
            distance = (transform.position - focus).magnitude;
        }
        Quaternion rotation = Quaternion.Euler(pitch, yaw, 0f);
        transform.rotation = rotation;
        transform.position = focus + rotation * new Vector3(0f, 0f, -distance);
    }

    // An angle brought into -180..180.
    static float Wrap(float angle)
    {
        angle %= 360f;
        if (angle > 180f)
        {
            angle -= 360f;
        }
        else if (angle < -180f)
        {
            angle += 360f;
        }
        return angle;
    }
}
