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
            var running = args;
            Send(running, "onstart");
            if (args != running)
            {
                return;
            }
            // The start point is read after onstart, which may place the object.
            from = transform.position;
            object position = args["position"];
            to = position is Transform ? ((Transform)position).position : (Vector3)position;
        }
        float time = Number("time");
        float t = time > 0f ? Mathf.Clamp((elapsed - delay) / time, 0f, 1f) : 1f;
        if (t < 1f)
        {
            transform.position = Vector3.Lerp(from, to, Ease(t));
            return;
        }
        transform.position = to;
        var done = args;
        args = null;
        Send(done, "oncomplete");
        if (args == null)
        {
            Destroy(this);
        }
    }

    float Number(string key)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
    }

    float Ease(float t)
    {
        if (args.ContainsKey("easetype") && (EaseType)args["easetype"] == EaseType.easeOutCubic)
        {
            float u = 1f - t;
            return 1f - u * u * u;
        }
        return t;
    }

    // Sends the message named by table[key] to table[key + "target"] (default: this object), with
    // table[key + "params"] as its argument.
    void Send(Hashtable table, string key)
    {
        var method = table[key] as string;
        if (method == null)
        {
            return;
        }
        var target = table.ContainsKey(key + "target") ? (GameObject)table[key + "target"] : gameObject;
        if (target == null)
        {
            return;
        }
        target.SendMessage(method, table[key + "params"]);
    }
}
