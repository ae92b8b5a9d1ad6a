// Stand-in for Unity's engine (UnityEngine): how the engine finds script methods by name (public
// or private, declared on the script's class or a base class below MonoBehaviour), with the
// life-cycle methods cached per type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class CoreReflection
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal sealed class LifeCycle
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
            public MethodInfo OnApplicationPause, OnApplicationQuit;
        }

        static readonly Dictionary<Type, LifeCycle> s_LifeCycles = new Dictionary<Type, LifeCycle>();

        /// <summary>The most derived method of that name taking at most maxParams parameters.</summary>
        public static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParams)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        public static LifeCycle Get(Type type)
        {
            if (!s_LifeCycles.TryGetValue(type, out LifeCycle lc))
            {
                lc = new LifeCycle();
                // Each field holds the method of its name; only OnApplicationPause takes a parameter.
                foreach (FieldInfo f in typeof(LifeCycle).GetFields())
                {
                    f.SetValue(lc, FindMethod(type, f.Name, f.Name == nameof(LifeCycle.OnApplicationPause) ? 1 : 0));
                }
                s_LifeCycles[type] = lc;
            }
            return lc;
        }

        /// <summary>Game code's exceptions come out unwrapped.</summary>
        public static object Invoke(MethodInfo method, object target, object[] args)
        {
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
