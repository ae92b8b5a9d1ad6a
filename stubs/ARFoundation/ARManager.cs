// Stand-in for the AR device layer (AR Foundation session): there is no AR camera here, so AR is
// not supported; starting and stopping a session only switches the gestures' AR mode.
using UnityEngine;

public class ARManager : MonoBehaviour
{
    public Camera arCamera;

    public bool IsARSupported()
    {
        return false;
    }

    public void StartARSession(GestureManager gestureManager, GameObject model)
    {
        Debug.Log("AR: session started");
        gestureManager.SetARMode(true);
    }

    public void StopARSession(GestureManager gestureManager, GameObject model)
    {
        Debug.Log("AR: session stopped");
        gestureManager.SetARMode(false);
    }
}
