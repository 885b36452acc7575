// Stands in for the iTween tweening plug-in, with the members the game's scripts call: Hash,
// ValueTo, MoveTo, RotateTo, Stop and EaseType. Each call adds an iTween script to the target that
// tweens frame by frame and removes itself when done; ValueTo sends each value to the onupdate
// method by name, the last one exactly "to".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeOutSine, easeOutElastic }

    float time = 1f, elapsed;
    EaseType easeType = EaseType.easeOutQuad;
    bool ignoreTimeScale;
    // ValueTo
    GameObject onUpdateTarget;
    string onUpdate;
    float from, to;
    // MoveTo and RotateTo
    Vector3 start, end;
    bool rotate, onlyX;

    /// <summary>Pairs of key and value; keys are matched without regard to case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Add(target, args);
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
        tween.onUpdateTarget = args["onupdatetarget"] as GameObject ?? target;
        tween.onUpdate = (string)args["onupdate"];
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Add(target, args);
        tween.start = tween.end = target.transform.position;
        tween.end.x = Convert.ToSingle(args["x"]);
        tween.onlyX = true;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = Add(target, Hash("time", time));
        tween.start = target.transform.position;
        tween.end = position;
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        iTween tween = Add(target, Hash("time", time));
        tween.rotate = true;
        tween.start = target.transform.eulerAngles;
        // Turns the short way round on each axis.
        tween.end = tween.start + new Vector3(Turn(tween.start.x, rotation.x), Turn(tween.start.y, rotation.y), Turn(tween.start.z, rotation.z));
    }

    /// <summary>Ends every tween running on the target; none sends another value.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    static float Turn(float from, float to)
    {
        float d = (to - from) % 360f;
        return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
    }

    static iTween Add(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        if (args["time"] != null) tween.time = Convert.ToSingle(args["time"]);
        object ease = args["easetype"];
        if (ease != null) tween.easeType = ease is EaseType e ? e : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
        tween.ignoreTimeScale = args["ignoretimescale"] is bool b && b;
        return tween;
    }

    void Update()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        bool done = elapsed >= time;
        float k = done ? 1f : Ease(elapsed / time);

        if (onUpdate != null)
        {
            onUpdateTarget.SendMessage(onUpdate, done ? to : from + (to - from) * k);
        }
        else
        {
            Vector3 v = done ? end : start + (end - start) * k;
            if (rotate)
                transform.eulerAngles = v;
            else if (onlyX)
                transform.position = new Vector3(v.x, transform.position.y, transform.position.z);
            else
                transform.position = v;
        }

        if (done)
            Destroy(this);
    }

    float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case EaseType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeOutElastic:
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
            default:
                return t;
        }
    }
}
