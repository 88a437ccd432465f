// Stand-in of iTween: each tween is an iTween component on its GameObject, advanced in Update on simulated time; it ends exactly at its target, then calls oncomplete.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>The curves the scripts name, and easeOutExpo, iTween's default.</summary>
    public enum EaseType { easeInSine, easeOutSine, easeOutExpo, linear, easeInElastic, easeOutElastic, easeInOutElastic }
    public enum LoopType { none, loop }

    /// <summary>Key/value pairs into a Hashtable (keys are read case-insensitively by the tweens).</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
        var h = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>To world "position" or x/y/z.</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    /// <summary>By "amount" or x/y/z, in world space.</summary>
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
    /// <summary>localScale to "scale" or x/y/z.</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
    /// <summary>World euler angles to "rotation" or x/y/z, the short way round.</summary>
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
    /// <summary>Local euler angles by "amount" or x/y/z full turns (times 360 degrees).</summary>
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
    /// <summary>Random offsets up to "amount" or x/y/z, dying down; back at the start at the end.</summary>
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }
    public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, args, "shake", "scale"); }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        var lower = new Hashtable();
        foreach (DictionaryEntry e in args) lower[e.Key.ToString().ToLowerInvariant()] = e.Value;
        var t = target.AddComponent<iTween>();
        t.type = type; t.method = method; t.args = lower;
        t.delay = t.Num("delay", 0f);
    }

    string type, method;
    Hashtable args;
    bool running, done;
    float elapsed, duration, delay;
    EaseType ease;
    LoopType loop;
    Vector3 from, to;

    float Num(string key, float def) { return args.ContainsKey(key) ? Convert.ToSingle(args[key], CultureInfo.InvariantCulture) : def; }
    Vector3 Vec(string key, Vector3 baseValue)
    {
        Vector3 v = args[key] is Vector3 given ? given : baseValue;
        return new Vector3(Num("x", v.x), Num("y", v.y), Num("z", v.z));
    }
    static T Enumerated<T>(object value, T def) where T : struct
    {
        if (value is T e) return e;
        T parsed;
        return value != null && Enum.TryParse(value.ToString(), true, out parsed) ? parsed : def;
    }

    Vector3 Current
    {
        get
        {
            if (type == "scale" || method == "scale") return transform.localScale;
            if (type == "rotate") return method == "by" ? transform.localEulerAngles : transform.eulerAngles;
            return transform.position;
        }
        set
        {
            if (type == "scale" || method == "scale") transform.localScale = value;
            else if (type == "rotate") { if (method == "by") transform.localEulerAngles = value; else transform.eulerAngles = value; }
            else transform.position = value;
        }
    }

    void Update()
    {
        if (done || args == null) return;
        elapsed += Time.deltaTime;
        if (!running)
        {
            if (elapsed < delay - 1e-4f) return;
            elapsed = Math.Max(0f, elapsed - delay);
            if (!Begin()) return;
        }
        float p = duration <= 0f ? 1f : elapsed / duration;
        if (loop == LoopType.none)
        {
            if (p >= 1f - 1e-4f) { Apply(1f, true); Dispose(); Call("oncomplete"); }
            else Apply(p, false);
            return;
        }
        while (p >= 1f && duration > 0f) { p -= 1f; elapsed -= duration; }
        Apply(p, false);
    }

    /// <summary>Reads the arguments once the delay is over; a tween of the same kind already running is replaced (or, with the very same arguments, kept and this one dropped).</summary>
    bool Begin()
    {
        foreach (var other in GetComponents<iTween>())
        {
            if (other == this || !other.running || other.done || other.type != type || other.method != method) continue;
            if (SameArgs(other.args)) { Dispose(); return false; }
            other.Dispose();
        }
        running = true;
        duration = Num("time", 1f);
        ease = Enumerated(args["easetype"], EaseType.easeOutExpo);
        loop = Enumerated(args["looptype"], LoopType.none);
        from = Current;
        if (type == "shake") to = Vec("amount", Vector3.zero);
        else if (type == "rotate" && method == "by") to = from + Vec("amount", Vector3.zero) * 360f;
        else if (type == "rotate")
        {
            Vector3 target = Vec("rotation", from);
            to = from + new Vector3(Mathf.DeltaAngle(from.x, target.x), Mathf.DeltaAngle(from.y, target.y), Mathf.DeltaAngle(from.z, target.z));
        }
        else if (method == "by") to = from + Vec("amount", Vector3.zero);
        else to = Vec(type == "scale" ? "scale" : "position", from);
        return true;
    }

    bool SameArgs(Hashtable other)
    {
        if (other == null || other.Count != args.Count) return false;
        foreach (DictionaryEntry e in args)
            if (!other.ContainsKey(e.Key) || !Equals(other[e.Key], e.Value)) return false;
        return true;
    }

    void Apply(float p, bool end)
    {
        if (type == "shake")
        {
            float k = end ? 0f : 1f - p;
            Current = from + new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z)) * k;
            return;
        }
        if (end) { Current = to; return; }
        float e = Ease(ease, p);
        Current = from + (to - from) * e;
    }

    void Dispose()
    {
        done = true; running = false;
        Destroy(this);
    }

    void Call(string callback)
    {
        if (!(args[callback] is string methodName)) return;
        object given = args[callback + "target"];
        GameObject target = given == null ? gameObject : given as GameObject;
        if (target != null) target.SendMessage(methodName, args[callback + "params"], SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The ease curves by family (Sine, Expo, Elastic), from each family's ease-in curve.</summary>
    static float Ease(EaseType type, float p)
    {
        string n = type.ToString();
        if (type == EaseType.linear) return p;
        bool inOut = n.StartsWith("easeInOut"), isIn = !inOut && n.StartsWith("easeIn");
        string family = n.Substring(inOut ? 9 : isIn ? 6 : 7);
        if (isIn) return In(family, p);
        if (!inOut) return 1f - In(family, 1f - p);
        return p < 0.5f ? In(family, 2f * p) * 0.5f : 1f - In(family, 2f - 2f * p) * 0.5f;
    }

    static float In(string family, float x)
    {
        switch (family)
        {
            case "Sine": return 1f - Mathf.Cos(x * Mathf.PI * 0.5f);
            case "Expo": return x <= 0f ? 0f : Mathf.Pow(2f, 10f * (x - 1f));
            case "Elastic": return x <= 0f ? 0f : x >= 1f ? 1f : -Mathf.Pow(2f, 10f * (x - 1f)) * Mathf.Sin((x - 1.075f) * 2f * Mathf.PI / 0.3f);
        }
        return x;
    }
}
