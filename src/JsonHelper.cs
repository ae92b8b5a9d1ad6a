/*
 * Wraps arrays in a serializable object so that JsonUtility, which needs an object at the top
 * level, can read and write them.
 */
using System;
using UnityEngine;

public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {        
        // Expects the array under the key Items, for example {"Items":[1,2]} for FromJson<int>.
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);   
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {        
        Wrapper<T> wrapper = new Wrapper<T>();        
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {            
        Wrapper<T> wrapper = new Wrapper<T>();        
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
