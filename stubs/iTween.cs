// Stand-in for the iTween plug-in: Hash, ValueTo and MoveTo as a tween component on the target, eased linearly.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Real iTween declares many ease types; this stub has one and eases linearly whatever is
    /// passed.
    /// </summary>
    public enum EaseType { easeInSine }

    Hashtable args;
    bool move;
    float elapsed;
    object from;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // An odd trailing argument is silently dropped here, where real iTween logs an error and
        // returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, false); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, true); }

    static void Launch(GameObject target, Hashtable args, bool move)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.move = move;
    }

    float Number(string key, float fallback) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback; }

    void Update()
    {
        elapsed += Time.deltaTime;
        float delay = Number("delay", 0), time = Number("time", 1);
        if (elapsed < delay) return;
        bool local = args["islocal"] is bool b && b;
        if (from == null) from = move ? (local ? transform.localPosition : transform.position) : args["from"];
        float t = time <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / time);
        object to = move ? args["position"] : args["to"];
        object value;
        if (from is Vector2 a) value = a + ((Vector2)to - a) * t;
        else if (from is Vector3 v) value = v + ((Vector3)to - v) * t;
        else value = System.Convert.ToSingle(from) + (System.Convert.ToSingle(to) - System.Convert.ToSingle(from)) * t;
        if (move && local) transform.localPosition = (Vector3)value;
        else if (move) transform.position = (Vector3)value;
        else if (args["onupdate"] is string update) gameObject.SendMessage(update, value);
        if (t < 1) return;
        Destroy(this);
        if (args["oncomplete"] is string complete) gameObject.SendMessage(complete);
    }
}
