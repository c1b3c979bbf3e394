// Test helper: a fresh scene and clock for each test, and frames run as Unity's player loop would.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public abstract class SceneTest : IDisposable
{
    public const float Frame = 1f / 30f;
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    protected SceneTest()
    {
        EngineLoop.Reset();
        WJUtils.PurchasedInTests = false;
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        WJUtils.PurchasedInTests = false;
    }

    /// <summary>Runs frames of 1/30 s for the given game time.</summary>
    protected static void Run(float seconds)
    {
        float end = Time.time + seconds;
        while (Time.time < end - 1e-4f)
        {
            EngineLoop.RunFrame(Frame);
        }
    }

    /// <summary>Runs frames until the condition holds, at most the given game time; returns whether it held.</summary>
    protected static bool RunUntil(Func<bool> condition, float maxSeconds)
    {
        float end = Time.time + maxSeconds;
        while (!condition())
        {
            if (Time.time >= end) return false;
            EngineLoop.RunFrame(Frame);
        }
        return true;
    }

    /// <summary>The named object at a path ("Art/PlayerCar"), made with its parents where the scene lacks it.</summary>
    public static GameObject Make(string path)
    {
        GameObject go = null;
        foreach (string name in path.Split('/'))
        {
            Transform t = go == null ? (GameObject.Find(name) != null ? GameObject.Find(name).transform : null) : go.transform.Find(name);
            GameObject next = t != null ? t.gameObject : new GameObject(name);
            if (t == null && go != null) next.transform.parent = go.transform;
            go = next;
        }
        return go;
    }

    /// <summary>The console lines written while the action ran: the stand-ins log what the game asked of them.</summary>
    public static string Logged(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    static FieldInfo Field(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Members);
            if (f != null) return f;
        }
        throw new MissingFieldException(name);
    }

    public static T Get<T>(object o, string name) { return (T)Field(o, name).GetValue(o); }

    /// <summary>Puts into a scene's field what its set-up would have made from a prefab (a prefab loads here as a blank placeholder).</summary>
    public static void Set(object o, string name, object value) { Field(o, name).SetValue(o, value); }

    /// <summary>Runs a scene's own step whose set-up around it needs prefab content.</summary>
    public static object Call(object o, string name, params object[] args)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(Members))
                if (m.Name == name && m.GetParameters().Length == args.Length) return m.Invoke(o, args);
        throw new MissingMethodException(name);
    }
}
