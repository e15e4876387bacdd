// Stand-in for the iTween animation library: MoveTo, MoveAdd, Stop, Hash and FloatUpdate as the game
// calls them. A move is a component on the object that carries it over game time (Time.deltaTime, so a
// paused game stops it) with the arguments the callers pass: x/y/z or position, amount, time, delay,
// easetype, orienttopath, oncomplete (sent to oncompletetarget or the object, with oncompleteparams).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    Vector3 from, to, amount;
    bool isAdd, running;
    float elapsed, delay, duration;
    string ease;

    public static Hashtable Hash(params object[] pairs)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
        return h;
    }

    static float Num(Hashtable h, string key, float def) => h.Contains(key) ? Convert.ToSingle(h[key]) : def;

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false);
    public static void MoveAdd(GameObject target, Hashtable args) => Launch(target, args, true);

    static void Launch(GameObject target, Hashtable args, bool add)
    {
        if (target == null) return;
        Stop(target);
        var t = (iTween)target.AddComponent(typeof(iTween));
        t.args = args; t.isAdd = add;
        t.delay = Num(args, "delay", 0);
        t.duration = Num(args, "time", 1);
        t.ease = args.Contains("easetype") ? args["easetype"].ToString() : "easeOutExpo";
        if (add) t.amount = args.Contains("amount") ? (Vector3)args["amount"] : new Vector3(Num(args, "x", 0), Num(args, "y", 0), Num(args, "z", 0));
    }

    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (var c in target.GetComponents(typeof(iTween))) { ((iTween)c).enabled = false; DestroyImmediate(c); }
    }

    public static float FloatUpdate(float currentValue, float targetValue, float speed)
    {
        return currentValue + (targetValue - currentValue) * speed * Time.deltaTime;
    }

    void Begin()
    {
        running = true;
        from = transform.position;
        if (isAdd) to = from + transform.rotation * amount;
        else if (args.Contains("position")) to = (Vector3)args["position"];
        else to = new Vector3(Num(args, "x", from.x), Num(args, "y", from.y), Num(args, "z", from.z));
        if (args.Contains("orienttopath") && Convert.ToBoolean(args["orienttopath"])) transform.LookAt(to);
    }

    static float Ease(string type, float t) => type switch
    {
        "linear" => t,
        "easeInQuad" => t * t,
        "easeOutQuad" => t * (2 - t),
        "easeInOutQuad" => t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t,
        "easeOutExpo" => t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t),
        _ => t * t * (3 - 2 * t)
    };

    public virtual void Update()
    {
        elapsed += Time.deltaTime;
        if (!running)
        {
            if (elapsed < delay) return;
            elapsed -= delay;
            Begin();
        }
        float p = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
        transform.position = from + (to - from) * Ease(ease, p);
        if (p < 1) return;
        enabled = false;
        Destroy(this);
        if (args.Contains("oncomplete"))
        {
            var receiver = args["oncompletetarget"] as GameObject ?? gameObject;
            if (args.Contains("oncompleteparams")) receiver.SendMessage(args["oncomplete"].ToString(), args["oncompleteparams"]);
            else receiver.SendMessage(args["oncomplete"].ToString());
        }
    }
}
