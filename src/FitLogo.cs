/*
 * Moves the logo at startup so its right edge meets the right edge of an orthographic camera view.
 */
using UnityEngine;

public class FitLogo : MonoBehaviour
{
    public SpriteRenderer logo;

    void Start()
    {
        var halfHeight = captureCamera.orthographicSize;
        // Size 5 on 1920×1080 gives a half-width of about 8.89.
        var halfWidth = halfHeight * Screen.width / Screen.height;

        var logoWidth = logo.bounds.size.x;
        var y = logo.transform.localPosition.y;
        var z = logo.transform.localPosition.z;
        // The logo's right edge meets the view's right edge.
        logo.transform.localPosition = new Vector3(halfWidth - logoWidth / 2, y, z);
    }

    public Camera captureCamera;
}
