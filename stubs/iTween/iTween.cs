// Stand-in for the iTween animation component (Hash, MoveTo/MoveFrom, ScaleTo/ScaleFrom, RotateTo).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One tween, added as a component to the object it moves. It runs in Update over "time" seconds,
/// then sends "oncomplete" to "oncompletetarget" (default: its own object) and removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only two ease types are named here; iTween's EaseType has many more.
    /// </summary>
    public enum EaseType { easeOutQuad, easeInOutSine }

    public enum LoopType { none, pingPong }

    enum Kind { Move, Scale, Rotate }

    Kind kind;
    Hashtable args;
    Vector3 from, to;
    float time = 1f, elapsed;
    /// <summary>
    /// Without an "easetype" this stub eases linearly, unlike iTween, whose default is easeOutExpo.
    /// </summary>
    string ease = "linear";
    LoopType loopType = LoopType.none;
    bool isLocal;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Move, false);
    public static void MoveFrom(GameObject target, Hashtable args) => Launch(target, args, Kind.Move, true);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale, false);
    public static void ScaleFrom(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale, true);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Rotate, false);

    /// <summary>
    /// The end value is "position" (moves) or "scale" or the current value with "x"/"y"/"z" replaced.
    /// A From tween jumps to that value at once and goes back to the current one.
    /// </summary>
    static void Launch(GameObject target, Hashtable args, Kind kind, bool reverse)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        // Only time, easetype, looptype and islocal are read; other iTween options such as delay
        // are ignored.
        if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.Contains("easetype")) tween.ease = args["easetype"].ToString();
        if (args.Contains("looptype")) tween.loopType = (LoopType)args["looptype"];
        if (args.Contains("islocal")) tween.isLocal = (bool)args["islocal"];
        Vector3 current = tween.Get();
        Vector3 end = current;
        string whole = kind == Kind.Scale ? "scale" : "position";
        // A "rotation" argument is ignored, unlike iTween's RotateTo, which takes one; only x, y
        // and z set a rotation's end.
        if (kind != Kind.Rotate && args.Contains(whole)) end = (Vector3)args[whole];
        if (args.Contains("x")) end.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) end.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) end.z = Convert.ToSingle(args["z"]);
        tween.from = reverse ? end : current;
        tween.to = reverse ? current : end;
        if (reverse) tween.Set(end);
    }

    Vector3 Get()
    {
        switch (kind)
        {
            case Kind.Move: return isLocal ? transform.localPosition : transform.position;
            case Kind.Scale: return transform.localScale;
            default: return isLocal ? transform.localEulerAngles : transform.eulerAngles;
        }
    }

    void Set(Vector3 v)
    {
        switch (kind)
        {
            case Kind.Move: if (isLocal) transform.localPosition = v; else transform.position = v; break;
            case Kind.Scale: transform.localScale = v; break;
            default: if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
        }
    }

    static float Ease(string name, float p)
    {
        switch (name)
        {
            case "easeOutQuad": return 1 - (1 - p) * (1 - p);
            case "easeOutSine": return Mathf.Sin(p * Mathf.PI / 2);
            case "easeInOutSine": return (1 - Mathf.Cos(p * Mathf.PI)) / 2;
            case "easeOutElastic": return p >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * p) * Mathf.Cos(p * 2 * Mathf.PI / 0.3f);
            default: return p;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float p = time <= 0 ? 1 : Mathf.Min(elapsed / time, 1);
        float e = Ease(ease, p);
        Vector3 v = kind == Kind.Rotate
            ? new Vector3(Mathf.LerpAngle(from.x, to.x, e), Mathf.LerpAngle(from.y, to.y, e), Mathf.LerpAngle(from.z, to.z, e))
            : from + (to - from) * e;
        Set(v);
        if (p < 1) return;
        switch (loopType)
        {
            case LoopType.pingPong:
                elapsed = 0;
                Vector3 swap = from; from = to; to = swap;
                break;
            default:
                if (args.Contains("oncomplete"))
                {
                    GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
                    receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
                }
                Destroy(this);
                break;
        }
    }
}
