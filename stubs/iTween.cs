// Stand-in for the iTween library: move, scale and fade tweens run as a component on the tweened
// object over the engine's frames, with the keys the game passes (any case). There is no
// renderer, so a fade only runs its time; positions are local, as world values are here.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInBack, spring }

    public enum LoopType { none, loop }

    private string kind;
    private Vector3 from;
    private Vector3 to;
    private float time;
    private float delay;
    private float elapsed;
    private EaseType ease;
    private bool loop;
    private string onComplete;
    private GameObject onCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => iTween.Launch(target, "position", args, false);

    public static void MoveFrom(GameObject target, Hashtable args) => iTween.Launch(target, "position", args, true);

    public static void ScaleTo(GameObject target, Hashtable args) => iTween.Launch(target, "scale", args, false);

    public static void ScaleFrom(GameObject target, Hashtable args) => iTween.Launch(target, "scale", args, true);

    public static void FadeTo(GameObject target, Hashtable args) => iTween.Launch(target, "alpha", args, false);

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            Destroy(tween);
        }
    }

    // A from-tween starts at the given values and ends where the object stands; a new tween takes
    // over from one of the same kind running on the object.
    private static void Launch(GameObject target, string kind, Hashtable args, bool reverse)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.kind == kind)
            {
                Destroy(old);
            }
        }
        Vector3 current = kind == "scale" ? target.transform.localScale : target.transform.localPosition;
        Vector3 given = args[kind] is Vector3 vector ? vector : current;
        given = new Vector3(iTween.Number(args, "x", given.x), iTween.Number(args, "y", given.y), given.z);
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.from = reverse ? given : current;
        tween.to = reverse ? current : given;
        tween.time = iTween.Number(args, "time", 1f);
        tween.delay = iTween.Number(args, "delay", 0f);
        tween.ease = args["easetype"] is EaseType ease ? ease : EaseType.linear;
        tween.loop = args["looptype"] is LoopType loop && loop == LoopType.loop;
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
        tween.Apply(0f);
    }

    private static float Number(Hashtable args, string key, float defaultValue) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : defaultValue;

    private void Update()
    {
        this.elapsed += Time.deltaTime;
        if (this.elapsed < this.delay)
        {
            return;
        }
        float t = Math.Min(1f, (this.elapsed - this.delay) / this.time);
        this.Apply(t);
        if (t < 1f)
        {
            return;
        }
        if (this.loop)
        {
            this.elapsed = this.delay;
            return;
        }
        Destroy(this);
        if (this.onComplete != null)
        {
            this.onCompleteTarget.SendMessage(this.onComplete);
        }
    }

    private void Apply(float t)
    {
        // Back-in pulls back a little before it goes; spring overshoots and settles.
        float k = this.ease == EaseType.easeInBack ? t * t * (2.7f * t - 1.7f)
            : this.ease == EaseType.spring ? 1f - (float)(Math.Pow(1f - t, 2) * Math.Cos(3 * Math.PI * t)) : t;
        Vector3 value = this.from + (this.to - this.from) * k;
        if (this.kind == "position")
        {
            base.transform.localPosition = value;
        }
        else if (this.kind == "scale")
        {
            base.transform.localScale = value;
        }
    }
}
