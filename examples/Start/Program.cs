// The start: does only what the Unity player would do for the first scene. It makes the scene's
// objects (the two logos that ApplicationScene looks up by name, then the object holding
// ApplicationScene) and runs frames until the game has loaded "Home" and finished its start-up.
// The engine stand-in's log shows what the game asked for on the way.
using System;
using UnityEngine;

public static class Program
{
    const float FrameTime = 1f / 30f;
    const float MaxSeconds = 20f;

    public static int Main()
    {
        bool firstRun = PlayerPrefs.GetInt("isFirstRunAfterInstall", 1) == 1;
        Console.WriteLine("[Start] first run after install: " + firstRun);

        new GameObject("Libiigame");
        new GameObject("Libiigame_1");
        ApplicationScene app = new GameObject("ApplicationScene").AddComponent<ApplicationScene>();

        while (Time.time < MaxSeconds && !(Application.loadedLevelName == "Home" && !app.IsInvoking("Done")))
        {
            EngineLoop.RunFrame(FrameTime);
        }

        bool done = Application.loadedLevelName == "Home" && app != null && !app.IsInvoking("Done");
        Console.WriteLine("[Start] level: " + Application.loadedLevelName + " after " + Time.time.ToString("0.00") + " s");
        Console.WriteLine("[Start] isFirstRunAfterInstall now: " + PlayerPrefs.GetInt("isFirstRunAfterInstall", 1));
        Console.WriteLine("[Start] purchased all: " + Common.s_IsPurchasedAll);
        Console.WriteLine(done ? "[Start] start-up done" : "[Start] start-up did not finish");
        return done ? 0 : 1;
    }
}
