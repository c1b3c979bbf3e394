// Test helper: a fresh scene and clock for each test, and frames run as Unity's player loop would.
using System;
using UnityEngine;

public abstract class SceneTest : IDisposable
{
    public const float Frame = 1f / 30f;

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
}
