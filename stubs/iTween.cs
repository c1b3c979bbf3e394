// Stand-in for iTween (global namespace): ColorUpdate, ColorTo, FadeTo and Hash. A color or fade tween is
// an iTween component added to the target that moves its renderer's material color (ease out, as iTween's
// default ease) over the time, then removes itself and sends oncomplete to oncompletetarget by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Renderer rend;
    Color from, to;
    float time, elapsed;
    string oncomplete;
    GameObject oncompletetarget;
    bool stopped;

    // Keys and values in turn.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    // One step toward the color, meant to be called every frame; a time of 0 gets there at once.
    public static void ColorUpdate(GameObject target, Color color, float time)
    {
        Renderer r = target.renderer;
        if (r == null) return;
        float k = time > 0 ? Math.Min(1, Time.deltaTime / time) : 1;
        Color c = r.material.color;
        r.material.color = new Color(c.r + (color.r - c.r) * k, c.g + (color.g - c.g) * k, c.b + (color.b - c.b) * k, c.a + (color.a - c.a) * k);
    }

    public static void ColorTo(GameObject target, Color color, float time)
    {
        Launch(target, color, false, time, null, null);
    }

    // Keys: amount (end alpha), time, oncomplete (method name), oncompletetarget (GameObject).
    public static void FadeTo(GameObject target, Hashtable args)
    {
        Color c = Color.white;
        c.a = args.ContainsKey("amount") ? Convert.ToSingle(args["amount"]) : 0;
        Launch(target, c, true, args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1,
            args["oncomplete"] as string, args["oncompletetarget"] as GameObject);
    }

    // A new color tween replaces the ones running on the same object.
    static void Launch(GameObject target, Color color, bool alphaOnly, float time, string oncomplete, GameObject oncompletetarget)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            old.stopped = true;
            Destroy(old);
        }
        iTween it = target.AddComponent<iTween>();
        it.rend = target.renderer;
        it.from = it.rend != null ? it.rend.material.color : color;
        it.to = color;
        if (alphaOnly)
        {
            it.to = it.from;
            it.to.a = color.a;
        }
        it.time = time;
        it.oncomplete = oncomplete;
        it.oncompletetarget = oncompletetarget != null ? oncompletetarget : target;
    }

    void Update()
    {
        if (stopped) return;
        elapsed += Time.deltaTime;
        float p = time > 0 ? Math.Min(1, elapsed / time) : 1;
        float e = 1 - MathF.Pow(2, -10 * p);
        if (rend != null)
        {
            rend.material.color = p >= 1 ? to : new Color(from.r + (to.r - from.r) * e, from.g + (to.g - from.g) * e,
                from.b + (to.b - from.b) * e, from.a + (to.a - from.a) * e);
        }
        if (p < 1) return;
        stopped = true;
        Destroy(this);
        if (oncomplete != null && oncompletetarget != null)
        {
            oncompletetarget.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
        }
    }
}
