// Stand-in for Unity's engine (UnityEngine): SystemInfo; the host sets the device model.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "";
    }
}
