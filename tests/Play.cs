// Starts the game afresh for each test, as `dotnet run --project host` does, and keeps what it logs.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected readonly StringWriter log = new StringWriter();
    protected string screen;

    // The test runs on a pool thread; spare threads let Firebase continuations arrive on time.
    static Play()
    {
        System.Threading.ThreadPool.SetMinThreads(8, 8);
    }

    protected Play()
    {
        Console.SetError(TextWriter.Synchronized(log));
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Firebase.FirebaseApp.ResetForTests();
        typeof(SessionData).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        Localization.language = "Romanian";
    }

    protected string Start()
    {
        return screen = Host.Start();
    }

    protected string Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            screen = Host.Command(command);
        }
        return screen;
    }
}
