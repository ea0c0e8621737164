// A small stand-in replacement for the missing iTween plug-in, written from its callers in src/
// (only the members they use). A tween is an iTween component added to the target GameObject;
// its Update advances it, and it destroys itself when done. Callbacks go by name through
// SendMessage. Hashtable keys are matched case-insensitively.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Plays timed changes on a GameObject: a value handed back through onupdate, a move to a point or
/// along a path, a rotation, and a full-screen camera fade. Each launch reads its arguments once,
/// waits out its delay, then applies the eased fraction every frame until it stops itself. The
/// static list of live tweens is how StopByName and CameraFadeTo find running ones and stop them.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear, easeInQuad, easeInCubic, easeInQuart, easeOutQuad, easeOutQuart, easeOutQuint,
        easeOutCirc, easeOutBack, easeOutBounce, easeInOutBack
    }

    enum Kind { Value, Move, Rotate, CameraFade }

    static readonly List<iTween> live = new List<iTween>();
    static readonly ConditionalWeakTable<Texture2D, StrongBox<Color>> textureColors =
        new ConditionalWeakTable<Texture2D, StrongBox<Color>>();
    static CameraFader cameraFade;

    Kind kind;
    Hashtable args;
    GameObject target;
    string tweenName;
    float duration, delay, elapsed, lastReal;
    bool realTime, begun, finished;
    EaseType ease;

    // Value tweens: four components (x, y, z, w or r, g, b, a) and the type handed to onupdate.
    Type valueType;
    float[] from, to;
    // Move tweens: the points followed, and their cumulative lengths.
    Vector3[] points;
    float[] lengths;
    // Rotate tweens: the total rotation and the eased fraction already applied.
    Vector3 rotation;
    float applied;
    // Camera fade tweens.
    CameraFader fader;

    // --- Public API ----------------------------------------------------------------------------

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        if (args.Length % 2 != 0)
            Debug.Log("iTween.Hash: odd number of arguments, the last one is ignored");
        // An odd count only logs here, and the complete pairs are kept; iTween's own Hash logs an
        // error and returns null instead.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            object key = args[i] is string s ? s.ToLowerInvariant() : args[i];
            if (key != null)
                h[key] = args[i + 1];
        }
        return h;
    }

    /// <summary>
    /// This stub's Init does nothing, whereas iTween's Init runs a zero-length tween on the target
    /// so that later tweens start without a hitch.
    /// </summary>
    public static void Init(GameObject target) { }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        object f = Arg(args, "from"), t = Arg(args, "to");
        Type type = ValueType(f);
        if (type == null || ValueType(t) == null)
        {
            Debug.Log("iTween.ValueTo: \"from\" and \"to\" must be float, int, Vector2, Vector3 or Color");
            return;
        }
        iTween tw = Launch(target, args, Kind.Value);
        if (tw == null)
            return;
        tw.valueType = type;
        tw.from = Floats(f);
        tw.to = Floats(t);
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (Has(args, "path") && !(Arg(args, "path") is Vector3[] path && path.Length > 0))
        {
            Debug.Log("iTween.MoveTo: \"path\" is missing or empty");
            return;
        }
        Launch(target, args, Kind.Move);
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        iTween tw = Launch(target, args, Kind.Rotate);
        if (tw != null)
            tw.rotation = Axes(args);
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        iTween tw = Launch(target, args, Kind.Rotate);
        if (tw != null)
            tw.rotation = Axes(args) * 360f;
    }

    public static void StopByName(GameObject target, string name)
    {
        live.RemoveAll(t => t == null);
        foreach (iTween tw in live.ToArray())
            if (tw.target == target && tw.tweenName == name)
                tw.TweenStop();
    }

    public static GameObject CameraFadeAdd()
    {
        if (cameraFade == null)
        {
            var go = new GameObject("iTween Camera Fade");
            cameraFade = go.AddComponent<CameraFader>();
            cameraFade.texture = CameraTexture(Color.black);
        }
        return cameraFade.gameObject;
    }

    public static void CameraFadeSwap(Texture2D texture)
    {
        if (cameraFade != null)
            cameraFade.texture = texture;
    }

    public static Texture2D CameraTexture(Color color)
    {
        var tex = new Texture2D(1, 1);
        textureColors.AddOrUpdate(tex, new StrongBox<Color>(color));
        return tex;
    }

    public static void CameraFadeTo(Hashtable args)
    {
        if (cameraFade == null)
        {
            Debug.Log("iTween.CameraFadeTo: no camera fade; call CameraFadeAdd first");
            return;
        }
        // One alpha, one fade: a new fade replaces a running one.
        live.RemoveAll(t => t == null);
        foreach (iTween old in live.ToArray())
            if (old.kind == Kind.CameraFade)
                old.TweenStop();
        float amount = Num(args, "amount", 0f);
        iTween tw = Launch(cameraFade.gameObject, args, Kind.CameraFade);
        if (tw == null)
            return;
        tw.fader = cameraFade;
        tw.to = new[] { amount, 0f, 0f, 0f };
        // An instant fade shows at once, not a frame late.
        if (tw.duration <= 0f && tw.delay <= 0f)
            cameraFade.alpha = Clamp01(amount);
    }

    // --- The tween itself ----------------------------------------------------------------------

    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null)
        {
            Debug.Log("iTween: the target GameObject is null");
            return null;
        }
        iTween tw = target.AddComponent<iTween>();
        tw.kind = kind;
        tw.args = args ?? new Hashtable();
        tw.target = target;
        tw.tweenName = Arg(args, "name") as string;
        // Only time sets the length here: iTween's speed argument is ignored, and so is looptype,
        // so a looping or ping-pong tween runs just once.
        tw.duration = Num(args, "time", 1f);
        tw.delay = Num(args, "delay", 0f);
        tw.ease = Ease(Arg(args, "easetype"));
        tw.realTime = Arg(args, "ignoretimescale") is bool b && b;
        tw.lastReal = Time.realtimeSinceStartup;
        live.RemoveAll(t => t == null);
        live.Add(tw);
        return tw;
    }

    void Update()
    {
        if (finished)
            return;
        if (target == null || (kind == Kind.CameraFade && fader == null))
        {
            TweenStop();
            return;
        }
        float dt = Time.deltaTime;
        if (realTime)
        {
            float now = Time.realtimeSinceStartup;
            dt = now - lastReal;
            lastReal = now;
        }
        if (!begun)
        {
            delay -= dt;
            if (delay > 0f)
                return;
            dt = -delay;
            begun = true;
            TweenBegin();
            if (finished)
                return;
        }
        elapsed += dt;
        float t = duration > 0f ? Mathf.Min(elapsed / duration, 1f) : 1f;
        TweenApply(Evaluate(ease, t));
        if (!finished && t >= 1f)
        {
            TweenStop();
            Callback("oncomplete", null, false);
        }
    }

    void TweenBegin()
    {
        Transform tr = target.transform;
        switch (kind)
        {
            case Kind.Move:
                Vector3 start = tr.position;
                var pts = new List<Vector3> { start };
                // A path is followed along straight segments between its points here, while
                // iTween's MoveTo bends the path into a smooth curve through them.
                if (Arg(args, "path") is Vector3[] path)
                {
                    if (path[0] == start)
                        pts.Clear();
                    pts.AddRange(path);
                }
                else
                {
                    Vector3 end = Arg(args, "position") is Vector3 p ? p : start;
                    end.x = Num(args, "x", end.x);
                    end.y = Num(args, "y", end.y);
                    end.z = Num(args, "z", end.z);
                    pts.Add(end);
                }
                points = pts.ToArray();
                lengths = new float[points.Length];
                for (int i = 1; i < points.Length; i++)
                    lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
                break;
            case Kind.CameraFade:
                from = new[] { fader.alpha, 0f, 0f, 0f };
                break;
        }
        Callback("onstart", null, false);
    }

    void TweenApply(float e)
    {
        switch (kind)
        {
            case Kind.Value:
                var v = new float[4];
                for (int i = 0; i < 4; i++)
                    v[i] = from[i] + (to[i] - from[i]) * e;
                Callback("onupdate", Box(valueType, v), true);
                return;
            case Kind.Move:
                target.transform.position = PointAt(e);
                break;
            case Kind.Rotate:
                target.transform.Rotate(rotation * (e - applied));
                applied = e;
                break;
            case Kind.CameraFade:
                fader.alpha = Clamp01(from[0] + (to[0] - from[0]) * e);
                break;
        }
        Callback("onupdate", null, false);
    }

    // The point at eased fraction e of the path, by length; a two-point move may overshoot.
    Vector3 PointAt(float e)
    {
        int n = points.Length;
        if (n == 2)
            return points[0] + (points[1] - points[0]) * e;
        float total = lengths[n - 1];
        if (total <= 0f)
            return points[n - 1];
        float d = Clamp01(e) * total;
        int i = 1;
        while (i < n - 1 && lengths[i] < d)
            i++;
        float seg = lengths[i] - lengths[i - 1];
        float f = seg > 0f ? (d - lengths[i - 1]) / seg : 1f;
        return points[i - 1] + (points[i] - points[i - 1]) * f;
    }

    void TweenStop()
    {
        finished = true;
        live.Remove(this);
        Destroy(this);
    }

    // Sends args[key] by name to args[key + "target"] (default the tween's target), with the
    // given value, or else with args[key + "params"] when present, or else with no argument.
    void Callback(string key, object value, bool hasValue)
    {
        if (!(Arg(args, key) is string method) || method.Length == 0)
            return;
        GameObject to = Arg(args, key + "target") as GameObject;
        if (ReferenceEquals(to, null))
            to = target;
        if (to == null)
            return;
        if (!hasValue && Has(args, key + "params"))
        {
            value = Arg(args, key + "params");
            hasValue = true;
        }
        if (hasValue)
            to.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        else
            to.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }

    // --- Helpers -------------------------------------------------------------------------------

    static bool Has(Hashtable h, string key) => TryArg(h, key, out _);

    static object Arg(Hashtable h, string key) => TryArg(h, key, out object v) ? v : null;

    static bool TryArg(Hashtable h, string key, out object value)
    {
        value = null;
        if (h == null)
            return false;
        if (h.ContainsKey(key))
        {
            value = h[key];
            return true;
        }
        foreach (DictionaryEntry e in h)
            if (e.Key is string k && string.Equals(k, key, StringComparison.OrdinalIgnoreCase))
            {
                value = e.Value;
                return true;
            }
        return false;
    }

    static float Num(Hashtable h, string key, float fallback)
    {
        switch (Arg(h, key))
        {
            case float f: return f;
            case int i: return i;
            case double d: return (float)d;
            case long l: return l;
            default: return fallback;
        }
    }

    static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;

    static Vector3 Axes(Hashtable args)
    {
        Vector3 v = Arg(args, "amount") is Vector3 a ? a : Vector3.zero;
        return new Vector3(Num(args, "x", v.x), Num(args, "y", v.y), Num(args, "z", v.z));
    }

    static EaseType Ease(object value)
    {
        if (value is EaseType e)
            return e;
        if (value is string s && Enum.TryParse(s, true, out EaseType parsed))
            return parsed;
        if (value != null)
            Debug.Log("iTween: unknown easetype " + value + ", using easeOutQuad");
        // Without an easetype this stub uses easeOutQuad, while iTween defaults to easeOutExpo, a
        // curve that this enum lacks along with several others.
        return EaseType.easeOutQuad;
    }

    static Type ValueType(object v)
    {
        switch (v)
        {
            case float _: case double _: return typeof(float);
            case int _: return typeof(int);
            case Vector2 _: return typeof(Vector2);
            case Vector3 _: return typeof(Vector3);
            case Color _: return typeof(Color);
            default: return null;
        }
    }

    static float[] Floats(object v)
    {
        switch (v)
        {
            case float f: return new[] { f, 0f, 0f, 0f };
            case double d: return new[] { (float)d, 0f, 0f, 0f };
            case int i: return new[] { (float)i, 0f, 0f, 0f };
            case Vector2 v2: return new[] { v2.x, v2.y, 0f, 0f };
            case Vector3 v3: return new[] { v3.x, v3.y, v3.z, 0f };
            case Color c: return new[] { c.r, c.g, c.b, c.a };
            default: return new float[4];
        }
    }

    static object Box(Type type, float[] v)
    {
        if (type == typeof(int)) return (int)Math.Round(v[0], MidpointRounding.AwayFromZero);
        if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
        if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
        if (type == typeof(Color)) return new Color(v[0], v[1], v[2], v[3]);
        return v[0];
    }

    // Eased progress for t in 0..1 (0 at the start, 1 at the end; back and bounce overshoot).
    static float Evaluate(EaseType type, float t)
    {
        const float s = 1.70158f;
        float u = 1f - t;
        switch (type)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeInQuart: return t * t * t * t;
            case EaseType.easeOutQuad: return 1f - u * u;
            case EaseType.easeOutQuart: return 1f - u * u * u * u;
            case EaseType.easeOutQuint: return 1f - u * u * u * u * u;
            case EaseType.easeOutCirc: return Mathf.Sqrt(1f - u * u);
            case EaseType.easeOutBack: return 1f + u * u * (-(s + 1f) * u + s);
            case EaseType.easeOutBounce: return Bounce(t);
            case EaseType.easeInOutBack:
                const float k = s * 1.525f;
                float p = 2f * t;
                if (p < 1f)
                    return 0.5f * p * p * ((k + 1f) * p - k);
                p -= 2f;
                return 0.5f * (p * p * ((k + 1f) * p + k) + 2f);
            default: return t;
        }
    }

    static float Bounce(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d) return n * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }

    // --- The camera fade overlay ---------------------------------------------------------------

    /// <summary>The full-screen fade made by CameraFadeAdd: draws its texture at alpha.</summary>
    public class CameraFader : MonoBehaviour
    {
        public float alpha;
        public Texture2D texture;

        void OnGUI()
        {
            if (alpha <= 0f || texture == null)
                return;
            // The texture's own colour (when made by CameraTexture) tints it.
            Color tint = textureColors.TryGetValue(texture, out StrongBox<Color> c) ? c.Value : Color.white;
            Color old = GUI.color;
            GUI.color = new Color(tint.r, tint.g, tint.b, alpha);
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texture);
            GUI.color = old;
        }
    }
}
