// Stand-in for Unity's engine (UnityEngine): JsonUtility over System.Text.Json, reading and
// writing public fields.
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// The serializer also writes and reads public properties and skips private
        /// [SerializeField] fields, unlike Unity's JsonUtility, which does the reverse.
        /// </summary>
        static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { IncludeFields = true };
        static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonSerializer.Deserialize<T>(json, Compact);
        }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Compact);
        }
    }
}
