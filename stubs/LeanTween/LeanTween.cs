// Stand-in for the LeanTween tween library: scale, move, alpha and alphaText, linear, driven by Player's frames.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal enum Kind { Scale, Move, Alpha, AlphaText }

    internal Kind kind;
    internal GameObject target;
    internal Vector3 from, to;
    internal float time, passed;
    internal bool pingPong, backwards;

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Player.onFrame += update;
        Player.onReset += tweens.Clear;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return add(LTDescr.Kind.Scale, gameObject, to, time);
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return add(LTDescr.Kind.Move, rectTrans.gameObject, to, time);
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return add(LTDescr.Kind.Alpha, rectTrans.gameObject, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        return add(LTDescr.Kind.AlphaText, rectTransform.gameObject, new Vector3(to, 0f, 0f), time);
    }

    // a later tween of the same kind on the same object replaces the earlier one
    static LTDescr add(LTDescr.Kind kind, GameObject target, Vector3 to, float time)
    {
        // Real LeanTween keeps both tweens running side by side unless one is cancelled; here the
        // earlier one is removed first.
        tweens.RemoveAll(t => t.kind == kind && ReferenceEquals(t.target, target));
        LTDescr d = new LTDescr { kind = kind, target = target, from = get(kind, target), to = to, time = time };
        if (time <= 0f) { set(d, 1f); } else { tweens.Add(d); }
        return d;
    }

    static void update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.target == null) { tweens.Remove(d); continue; }
            d.passed += Time.deltaTime;
            if (d.passed < d.time - 0.0001f) { set(d, d.backwards ? 1f - d.passed / d.time : d.passed / d.time); continue; }
            if (!d.pingPong) { set(d, 1f); tweens.Remove(d); continue; }
            d.passed = d.passed > d.time ? d.passed - d.time : 0f;
            d.backwards = !d.backwards;
            set(d, d.backwards ? 1f - d.passed / d.time : d.passed / d.time);
        }
    }

    static Vector3 get(LTDescr.Kind kind, GameObject go)
    {
        switch (kind)
        {
            case LTDescr.Kind.Scale: return go.transform.localScale;
            case LTDescr.Kind.Move: return go.transform.localPosition;
            default:
                Graphic g = kind == LTDescr.Kind.AlphaText ? go.GetComponent<Text>() : go.GetComponent<Graphic>();
                return new Vector3(g != null ? g.color.a : 1f, 0f, 0f);
        }
    }

    static void set(LTDescr d, float ratio)
    {
        Vector3 v = new Vector3(d.from.x + (d.to.x - d.from.x) * ratio, d.from.y + (d.to.y - d.from.y) * ratio, d.from.z + (d.to.z - d.from.z) * ratio);
        switch (d.kind)
        {
            case LTDescr.Kind.Scale: d.target.transform.localScale = v; break;
            case LTDescr.Kind.Move: d.target.transform.localPosition = v; break;
            default:
                foreach (Graphic g in d.target.GetComponents<Graphic>())
                {
                    if (d.kind == LTDescr.Kind.AlphaText && !(g is Text)) { continue; }
                    Color c = g.color;
                    c.a = v.x;
                    g.color = c;
                }
                break;
        }
    }
}
