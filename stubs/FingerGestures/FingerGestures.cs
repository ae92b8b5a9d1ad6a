// Stand-in for the FingerGestures toolkit's gesture component: recognises a tap (press and release
// without moving) and sends "OnTap" with a TapGesture to its own GameObject.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    // A press that moves farther than this (pixels) is no tap.
    const float tapSlop = 10f;

    bool pressed;
    bool moved;
    Vector3 pressPosition;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressed = true;
            moved = false;
            pressPosition = Input.mousePosition;
        }
        else if (pressed && Input.GetMouseButton(0))
        {
            if ((Input.mousePosition - pressPosition).magnitude > tapSlop)
            {
                moved = true;
            }
        }
        else if (pressed)
        {
            pressed = false;
            if (!moved && (Input.mousePosition - pressPosition).magnitude <= tapSlop)
            {
                gameObject.SendMessage("OnTap", new TapGesture());
            }
        }
    }

    void OnDisable()
    {
        pressed = false;
    }
}

// What a recognised tap hands to OnTap.
public class TapGesture
{
}
