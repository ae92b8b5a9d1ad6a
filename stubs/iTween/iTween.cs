// Stand-in for iTween, the hashtable-driven tween component: MoveTo with delay, time, ease and the
// onstart/oncomplete messages, as the game calls it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutCubic
    }

    Hashtable args;
    float elapsed;
    bool started;
    Vector3 from;
    Vector3 to;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    // Moves the object's position to args["position"]; a newer MoveTo on the same object replaces
    // the one still waiting or running there.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.GetComponent<iTween>();
        if (tween == null)
        {
            tween = target.AddComponent<iTween>();
        }
        tween.args = args;
        tween.elapsed = 0f;
        tween.started = false;
    }

    void Update()
    {
        if (args == null)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float delay = Number("delay");
        if (elapsed < delay)
        {
            return;
        }
        if (!started)
        {
            started = true;
            Send(args, "onstart");
            // The start point is read after onstart, which places the object.
            from = transform.position;
            to = (Vector3)args["position"];
        }
        float t = Mathf.Clamp((elapsed - delay) / Number("time"), 0f, 1f);
        if (t < 1f)
        {
            transform.position = Vector3.Lerp(from, to, Ease(t));
            return;
        }
        transform.position = to;
        Send(args, "oncomplete");
        args = null;
    }

    float Number(string key)
    {
        return Convert.ToSingle(args[key]);
    }

    // easeOutCubic, the game's only ease type.
    static float Ease(float t)
    {
        float u = 1f - t;
        return 1f - u * u * u;
    }

    // Sends the message named by table[key] to table[key + "target"], with table[key + "params"]
    // as its argument.
    static void Send(Hashtable table, string key)
    {
        ((GameObject)table[key + "target"]).SendMessage((string)table[key], table[key + "params"]);
    }
}
