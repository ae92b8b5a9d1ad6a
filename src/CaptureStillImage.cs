using System.IO;
using UnityEngine;

/// <summary>
/// On the capture camera: writes the camera's image to a PNG file (the model thumbnail).
/// </summary>
public class CaptureStillImage : MonoBehaviour
{
    public void Capture(string path)
    {
        Texture2D image = new Texture2D(Screen.width, Screen.height);
        File.WriteAllBytes(path, image.EncodeToPNG());
    }
}
