// Stand-in for Unity's engine (UnityEngine): RemoteSettings, the remote-settings server replaced by
// remote_settings.json (a flat JSON object) in Application.persistentDataPath; a missing file or
// key gives the default passed in. Updated is raised once, on the first frame after the first
// listener subscribed.
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        static UpdatedEventHandler s_Updated;
        static bool s_Scheduled;

        public static event UpdatedEventHandler Updated
        {
            add
            {
                s_Updated += value;
                // The "fetch" answers on the next frame, through a short-lived object.
                if (!s_Scheduled)
                {
                    s_Scheduled = true;
                    new GameObject("RemoteSettingsFetch").AddComponent<RemoteSettingsFetch>();
                }
            }
            remove
            {
                s_Updated -= value;
            }
        }

        internal static void RaiseUpdated()
        {
            s_Updated?.Invoke();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement value;
            return TryGet(key, out value) && value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement value;
            if (!TryGet(key, out value))
            {
                return defaultValue;
            }
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }

        static bool TryGet(string key, out JsonElement value)
        {
            value = default(JsonElement);
            string path = Path.Combine(Application.persistentDataPath, "remote_settings.json");
            if (!File.Exists(path))
            {
                return false;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object || !doc.RootElement.TryGetProperty(key, out JsonElement found))
                {
                    return false;
                }
                value = found.Clone();
                return true;
            }
        }
    }

    /// <summary>Raises RemoteSettings.Updated in its first Update, then removes itself.</summary>
    internal class RemoteSettingsFetch : MonoBehaviour
    {
        void Update()
        {
            RemoteSettings.RaiseUpdated();
            Destroy(gameObject);
        }
    }
}
