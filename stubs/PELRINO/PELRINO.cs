// Stand-in for the maker's native device plugin (PELRINO, once named KKSDK): vibration, permission,
// saving and sharing videos, clipboard, soft keyboard and reading the package's StreamingAssets.
using System.IO;
using UnityEngine;

namespace PELRINO
{
    public static class CommomUtils
    {
        // Set only by tests: the device refuses the permission.
        public static bool permissionRefused;

        // The text last copied to the clipboard.
        public static string clipboard;

        // Where the soft keyboard sends typed text (SendMessage(keyboardMethod, text) to the object
        // named keyboardObject); null while it is hidden.
        public static string keyboardObject;
        public static string keyboardMethod;

        public static void Vibrator(long milliseconds)
        {
            Debug.Log("Device: vibrate " + milliseconds + " ms");
        }

        public static bool CheckAndroidPermission(string permission)
        {
            return !permissionRefused;
        }

        // Copies the video into the device's gallery (Gallery under persistent data).
        public static void SaveVideo(string path)
        {
            string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
            Directory.CreateDirectory(gallery);
            string saved = Path.Combine(gallery, Path.GetFileName(path));
            File.Copy(path, saved, true);
            Debug.Log("Device: video saved to " + saved);
        }

        public static void ShareToInstagram(string path)
        {
            Debug.Log("Device: shared to Instagram " + path);
        }

        public static void ShareMoreInLocal(string path, string text)
        {
            Debug.Log("Device: shared " + path + " " + text);
        }

        public static void CopyTextToClipboard(string text)
        {
            clipboard = text;
            Debug.Log("Device: copied to clipboard " + text);
        }

        public static void ShowSoftKeyboard(string objectName, string method)
        {
            keyboardObject = objectName;
            keyboardMethod = method;
        }

        public static void HideSoftKeyboard()
        {
            keyboardObject = null;
            keyboardMethod = null;
        }
    }

    public static class UnityTools
    {
        // A file shipped in the package's StreamingAssets.
        public static byte[] LoadStreamingAssetFile(string name)
        {
            return File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, name));
        }
    }
}
