// Stand-in for the iTween plug-in: MoveTo along a path, MoveBy, RotateTo, RotateBy, with delay, loops and oncomplete; easings run linear.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }
    public enum EaseType { linear }

    Hashtable args;
    string kind;
    Vector3[] points;
    float duration, elapsed, length;
    bool begun, backward;
    /// <summary>Summed frame times fall short of round figures (50 x 0.02f &lt; 1): a time this close counts as reached.</summary>
    const float Epsilon = 1e-4f;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "MoveTo");
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, "MoveBy");
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, "RotateTo");
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, "RotateBy");

    /// <summary>Ends every tween on the object.</summary>
    public static void Stop(GameObject target)
    {
        foreach (var t in target.components.OfType<iTween>().ToList()) Destroy(t);
    }

    static void Launch(GameObject target, Hashtable args, string kind)
    {
        var t = target.AddComponent<iTween>();
        t.args = args;
        t.kind = kind;
    }

    float Number(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    /// <summary>
    /// Only separate x, y and z keys are read. iTween also accepts a Vector3 under "amount", which
    /// this stub ignores.
    /// </summary>
    Vector3 Amount() => new Vector3(Number("x", 0), Number("y", 0), Number("z", 0));
    bool Local => args.ContainsKey("isLocal") && (bool)args["isLocal"];
    LoopType Loop => args.ContainsKey("looptype") ? (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString(), true) : LoopType.none;

    void Begin()
    {
        Vector3 angles = Local ? transform.localEulerAngles : transform.eulerAngles;
        switch (kind)
        {
            // Only "path" is read. iTween's MoveTo also takes a single "position" or x, y and z,
            // which this stub ignores.
            case "MoveTo": points = (Vector3[])args["path"]; break;
            case "MoveBy": points = new[] { transform.position, transform.position + Amount() }; break;
            case "RotateBy": points = new[] { angles, angles + Amount() * 360 }; break;
            default:
                Vector3 d = (Vector3)args["rotation"] - angles;
                points = new[] { angles, angles + new Vector3(Turn(d.x), Turn(d.y), Turn(d.z)) };
                break;
        }
        length = 0;
        for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
        duration = args.ContainsKey("speed") ? length / Number("speed", 1) : Number("time", 1);
    }

    static float Turn(float d) => ((d % 360) + 540) % 360 - 180;

    void Update()
    {
        elapsed += Time.deltaTime;
        if (!begun)
        {
            if (elapsed < Number("delay", 0) - Epsilon) return;
            begun = true;
            elapsed = 0;
            Begin();
        }
        float f = elapsed >= duration - Epsilon ? 1 : elapsed / duration;
        Apply(backward ? 1 - f : f);
        if (f < 1) return;
        if (Loop == LoopType.none)
        {
            Destroy(this);
            if (args.ContainsKey("oncomplete"))
                ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage((string)args["oncomplete"]);
            return;
        }
        elapsed = 0;
        if (Loop == LoopType.pingPong) backward = !backward;
    }

    /// <summary>Puts the object at fraction f of the way, by length along the points.</summary>
    void Apply(float f)
    {
        float left = f * length;
        Vector3 at = points[points.Length - 1], dir = Vector3.zero;
        for (int i = 1; i < points.Length; i++)
        {
            float seg = Vector3.Distance(points[i - 1], points[i]);
            dir = points[i] - points[i - 1];
            if (left <= seg && seg > 0) { at = points[i - 1] + dir * (left / seg); break; }
            left -= seg;
        }
        if (kind.StartsWith("Rotate"))
        {
            if (Local) transform.localEulerAngles = at; else transform.eulerAngles = at;
            return;
        }
        transform.position = at;
        if (args.ContainsKey("orienttopath") && (bool)args["orienttopath"] && dir != Vector3.zero) transform.forward = backward ? -dir : dir;
    }
}

/// <summary>The path an iTween follows, as world points.</summary>
public class iTweenPath : MonoBehaviour
{
    public System.Collections.Generic.List<Vector3> nodes = new System.Collections.Generic.List<Vector3>();
}
