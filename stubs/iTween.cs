// Stand-in for iTween: a small working replacement for the calls that the scripts make. The axes
// named ("x", "y", "z") go linearly to their targets over "time" seconds, the others stay; at the
// end "oncomplete" is called by name on "oncompletetarget", else on the tweened object. A new
// tween of the same kind on an object replaces the running one.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    string kind;
    Hashtable args;
    Vector3 from, to;
    float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("x", position.x, "y", position.y, "z", position.z, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, "rotate", args);
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (iTween running in target.components.OfType<iTween>().Where(t => t.kind == kind).ToList())
        {
            running.enabled = false;
            Destroy(running);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.from = tween.Value;
        tween.to = new Vector3(Axis("x", tween.from.x), Axis("y", tween.from.y), Axis("z", tween.from.z));

        float Axis(string axis, float current)
        {
            return args.ContainsKey(axis) ? Convert.ToSingle(args[axis]) : current;
        }
    }

    Vector3 Value
    {
        get { return kind == "move" ? transform.position : kind == "scale" ? transform.localScale : transform.eulerAngles; }
        set
        {
            if (kind == "move")
                transform.position = value;
            else if (kind == "scale")
                transform.localScale = value;
            else
                transform.eulerAngles = value;
        }
    }

    void Update()
    {
        float time = Convert.ToSingle(args["time"]);
        elapsed += Time.deltaTime;
        float t = time > 0 ? Math.Min(elapsed / time, 1f) : 1f;
        Value = from + (to - from) * t;
        if (t < 1f)
            return;
        enabled = false;
        Destroy(this);
        if (args.ContainsKey("oncomplete"))
            ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage((string)args["oncomplete"]);
    }
}
