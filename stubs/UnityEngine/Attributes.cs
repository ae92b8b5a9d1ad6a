// Stand-in for Unity's engine (UnityEngine): the Inspector attributes the scripts carry. They have
// no effect here.
using System;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }
}
