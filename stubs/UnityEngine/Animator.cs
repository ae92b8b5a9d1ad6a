// Stand-in for Unity's engine (UnityEngine): Animator without clips. It records the calls made to
// it (newest last) so the host can show them.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> HashNames = new Dictionary<int, string>();

        public float speed;

        /// <summary>Stand-in's own: the calls made so far, e.g. "SetTrigger Show", "Play focuspulse 0.25".</summary>
        public List<string> calls = new List<string>();

        public static int StringToHash(string name)
        {
            int hash = (int)Crc32.Compute(Encoding.UTF8.GetBytes(name));
            HashNames[hash] = name;
            return hash;
        }

        public void SetTrigger(string name)
        {
            calls.Add("SetTrigger " + name);
        }

        public void SetTrigger(int id)
        {
            SetTrigger(HashNames.TryGetValue(id, out string name) ? name : id.ToString());
        }

        public void SetBool(string name, bool value)
        {
            calls.Add("SetBool " + name + " " + value);
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            calls.Add(float.IsNegativeInfinity(normalizedTime) ? "Play " + stateName : "Play " + stateName + " " + normalizedTime);
        }
    }
}
