// Stand-in for iTween (the tween script): each tween is a component on its target that runs over the
// player loop's frames (Time.deltaTime, or unscaled time with "ignoretimescale"), reaches its end value
// at "time" after "delay", restarts with LoopType.loop, and sends the "onupdate"/"oncomplete" messages
// named in its hash to their targets. Moves, scales, fades (renderers' material alpha) and values.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutExpo, easeInQuad, easeOutCubic }
    public enum LoopType { none, loop }

    static readonly List<iTween> tweens = new List<iTween>();
    string type, tweenName;
    Hashtable args;
    object from, to;
    float time, delay, elapsed;
    bool running, done, realTime, local;
    EaseType ease;
    LoopType loop;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        // A trailing odd argument is dropped without a word here, while iTween logs an error and
        // returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) table.Add(args[i], args[i + 1]);
        return table;
    }

    public static void Init(GameObject target) { }
    public static void MoveTo(GameObject target, Vector3 position, float time) => Launch(target, "move", Hash("position", position, "time", time), false);
    public static void MoveFrom(GameObject target, Hashtable args) => Launch(target, "move", args, true);
    public static void ScaleTo(GameObject target, Vector3 scale, float time) => Launch(target, "scale", Hash("scale", scale, "time", time), false);
    public static void ScaleFrom(GameObject target, Hashtable args) => Launch(target, "scale", args, true);
    public static void FadeTo(GameObject target, Hashtable args) => Launch(target, "alpha", args, false);
    public static void FadeFrom(GameObject target, Hashtable args) => Launch(target, "alpha", args, true);
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, "value", args, false);

    public static void Stop(GameObject target) { foreach (var t in target.GetComponents<iTween>()) t.Dispose(); }
    public static void StopByName(string name) { foreach (var t in Live()) if (t.tweenName == name) t.Dispose(); }
    public static void Pause() { foreach (var t in Live()) t.enabled = false; }
    public static void Resume() { foreach (var t in Live()) t.enabled = true; }

    static List<iTween> Live() { tweens.RemoveAll(t => !t); return new List<iTween>(tweens); }

    static void Launch(GameObject target, string type, Hashtable given, bool reverse)
    {
        var args = new Hashtable();
        foreach (DictionaryEntry e in given) args[e.Key.ToString().ToLower()] = e.Value;
        var t = target.AddComponent<iTween>();
        tweens.Add(t);
        t.type = type; t.args = args;
        t.tweenName = args["name"] as string;
        t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        t.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        t.elapsed = -t.delay;
        t.ease = args["easetype"] is EaseType ease ? ease : EaseType.easeOutExpo;
        t.loop = args["looptype"] is LoopType loop ? loop : LoopType.none;
        t.realTime = args["ignoretimescale"] is bool b && b;
        t.local = args["islocal"] is bool l && l;
        if (type == "value") { t.from = Number(args["from"]); t.to = Number(args["to"]); return; }
        var named = t.Target(t.Get());
        if (!reverse) { t.to = named; return; }
        t.to = t.Get(); t.from = named; t.Set(named);
    }

    static object Number(object v) => v is Vector3 || v is Color ? v : Convert.ToSingle(v);

    // The end value the hash names, from the current one: a whole vector, or single x/y/z components.
    object Target(object current)
    {
        if (type == "alpha") return Convert.ToSingle(args["alpha"] ?? args["amount"]);
        if (args[type == "move" ? "position" : "scale"] is Vector3 whole) return whole;
        var v = (Vector3)current;
        if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    object Get()
    {
        switch (type)
        {
            case "move": return local ? transform.localPosition : transform.position;
            case "scale": return transform.localScale;
            default:
                var r = GetComponentInChildren<Renderer>(true);
                return r != null && r.material != null ? r.material.color.a : 1f;
        }
    }

    void Set(object value)
    {
        if (type == "move") { if (local) transform.localPosition = (Vector3)value; else transform.position = (Vector3)value; }
        else if (type == "scale") transform.localScale = (Vector3)value;
        else if (type == "alpha")
            foreach (var r in GetComponentsInChildren<Renderer>(true))
                foreach (var m in r.materials) if (m != null) { var c = m.color; c.a = (float)value; m.color = c; }
    }

    void Update()
    {
        if (done) return;
        elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed < 0) return;
        if (!running)
        {
            running = true;
            // A tween of the same kind already running on this object gives way to the newer one.
            if (type != "value") foreach (var other in GetComponents<iTween>()) if (other != this && other.running && other.type == type) other.Dispose();
            if (from == null) from = Get();
        }
        float p = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
        object value = p >= 1f ? to : Lerp(from, to, Ease(p));
        if (type == "value") args["onupdateparams"] = value; else Set(value);
        CallBack("onupdate");
        if (p < 1f) return;
        CallBack("oncomplete");
        if (loop == LoopType.loop) { elapsed = -delay; if (type != "value") Set(from); }
        else Dispose();
    }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeOutCubic: return 1f - (1f - p) * (1f - p) * (1f - p);
            default: return 1f - (float)Math.Pow(2, -10 * p);
        }
    }

    static object Lerp(object a, object b, float e)
    {
        if (a is Vector3 va) return Vector3.Lerp(va, (Vector3)b, e);
        if (a is Color ca) return Color.Lerp(ca, (Color)b, e);
        return Mathf.Lerp((float)a, (float)b, e);
    }

    void CallBack(string callback)
    {
        if (!(args[callback] is string method)) return;
        var target = args[callback + "target"] as GameObject ?? gameObject;
        target.SendMessage(method, args[callback + "params"], SendMessageOptions.DontRequireReceiver);
    }

    void Dispose()
    {
        done = true;
        tweens.Remove(this);
        Destroy(this);
    }
}
