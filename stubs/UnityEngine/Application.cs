// Stand-in for Unity's engine (UnityEngine): Application — the app's folders (set by the host) and
// its target frame rate (kept, frames are stepped by the host).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-data");

        public static string temporaryCachePath { get; set; } = Path.Combine(Path.GetTempPath(), "game-cache");

        public static string dataPath { get; } = AppContext.BaseDirectory;

        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static int targetFrameRate;
    }
}
