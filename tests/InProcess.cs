using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Tests that drive the game's classes in this process share the stand-in engine, one at a time.</summary>
[CollectionDefinition("Engine")]
public class EngineCollection
{
}

/// <summary>
/// The engine as the host boots it (assets, the objects kept across scenes with data/ in their
/// tables), an empty scene and a new save folder for each test.
/// </summary>
public static class InProcess
{
    private static bool booted;

    public static void Reset()
    {
        StandIn.PersistentDataPath = HostRun.NewSaveDir();
        if (!booted)
        {
            booted = true;
            StandIn.RegisterScene("Empty", () => { });
            StandIn.Build(() =>
            {
                Boot.RegisterAssets();
                Boot.KeptObjects(new Options());
            });
        }
        SceneManager.LoadScene("Empty");
        StandIn.RunFrame();
    }

    /// <summary>Runs a coroutine over frames until it ends.</summary>
    public static void Run(IEnumerator routine)
    {
        bool done = false;
        SingletonMonoBehaviour<DBManager>.Instance.StartCoroutine(Then(routine, () => done = true));
        for (int i = 0; i < 300 && !done; i++)
        {
            StandIn.RunFrame();
        }
        Assert.True(done);
    }

    private static IEnumerator Then(IEnumerator routine, Action done)
    {
        yield return routine;
        done();
    }
}
