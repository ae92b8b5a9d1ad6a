using UnityEngine;

public class FitLogo : MonoBehaviour
{
    public SpriteRenderer logo;

    void Start()
    {
        var height = captureCamera.orthographicSize;
        var width = height * Screen.width / Screen.height;

        var w = logo.bounds.size.x;
        var y = logo.transform.localPosition.y;
        var z = logo.transform.localPosition.z;
        // orthographicSize and width are half-extents, so the logo's right edge meets the view's
        // right edge.
        logo.transform.localPosition = new Vector3(width - w / 2, y, z);
    }

    public Camera captureCamera;
}
