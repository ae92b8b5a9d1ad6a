// Stand-in for Unity's engine (UnityEngine): how Object.Instantiate copies. A GameObject tree is
// copied with every component and every component field (public or private, up to the engine's
// base classes). A reference to a GameObject or component inside the copied tree is pointed at its
// copy (a delegate bound to one is bound to the copy), one outside stays; lists and arrays are new
// ones, [Serializable] classes of this assembly (UnityEvents among them) are copied too, their
// fields remapped the same way; other values are shared. Meshes and materials are shared
// (MeshFilter / Renderer copy them on write).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class CoreInstantiate
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Copy(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component component ? component.gameObject : (GameObject)original;

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> components = new List<Component>();
            GameObject root = CopyTree(source, map, components);
            root.name = source.name + "(Clone)";
            root.transform.position = source.transform.position;
            root.transform.rotation = source.transform.rotation;
            foreach (Component c in components)
            {
                Component copy = (Component)map[c];
                CopyFields(c, copy, map);
                if (c is Behaviour behaviour)
                {
                    ((Behaviour)copy).CoreSetEnabled(behaviour.enabled);
                }
            }
            // The copy is not a prefab; if active it wakes up now.
            Engine.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<Component> components)
        {
            Transform transform = source.transform is RectTransform ? new RectTransform() : new Transform();
            transform.CoreCopyLocal(source.transform);
            GameObject go = new GameObject(source.name, transform);
            go.layer = source.layer;
            go.tag = source.tag;
            go.CoreSetActiveSelf(source.activeSelf);
            map[source] = go;
            map[source.transform] = transform;
            foreach (Component c in source.coreComponents)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.coreGameObject = go;
                go.coreComponents.Add(copy);
                Engine.Register(copy);
                map[c] = copy;
                components.Add(c);
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = CopyTree(source.transform.GetChild(i).gameObject, map, components);
                child.transform.CoreSetParent(transform);
            }
            return go;
        }

        // Every field declared below the engine's base classes (or object), its value mapped.
        static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    f.SetValue(copy, Map(f.GetValue(source), map));
                }
            }
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            if (value is Delegate d)
            {
                return MapDelegate(d, map);
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array array = (Array)value;
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = arrayCopy;
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(Map(array.GetValue(i), map), i);
                }
                return arrayCopy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList listCopy = (IList)Activator.CreateInstance(type);
                map[value] = listCopy;
                foreach (object item in (IList)value)
                {
                    listCopy.Add(Map(item, map));
                }
                return listCopy;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(Object).Assembly)
            {
                object objectCopy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = objectCopy;
                CopyFields(value, objectCopy, map);
                return objectCopy;
            }
            return value;
        }

        // A method bound to an object inside the copied tree is bound to its copy.
        static Delegate MapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate[] calls = d.GetInvocationList();
            bool changed = false;
            for (int i = 0; i < calls.Length; i++)
            {
                if (calls[i].Target != null && map.TryGetValue(calls[i].Target, out object target))
                {
                    calls[i] = Delegate.CreateDelegate(calls[i].GetType(), target, calls[i].Method);
                    changed = true;
                }
            }
            return changed ? Delegate.Combine(calls) : d;
        }
    }
}
