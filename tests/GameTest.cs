using System;
using System.IO;
using System.Threading.Tasks;
using Ads;
using EZObjectPools;
using GameServices;
using Payments;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the host does (scene builders, "01. Main" first) on a fresh save file;
/// every test ends with no script exception printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.path = prefs;
        Billing.answerPaid = false;
        Advertising.interstitialRequests = 0;
        Advertising.rewardedRequests = 0;
        GameService.achievements.Clear();
        GameService.scores.Clear();
        Scenes.Register();
        SceneManager.LoadScene("01. Main");
        Engine.Step();
    }

    public virtual void Dispose()
    {
        int errors = Engine.errors;
        Engine.Reset();
        File.Delete(prefs);
        Assert.Equal(0, errors);
    }

    protected static void Wait(float seconds) { Engine.Run(seconds); }

    /// <summary>
    /// Enemies cleared (a frame with time held sends their exits, the spawners' waits unmoved), then
    /// every clone of an enemy pool that no longer grows taken, far off the field.
    /// </summary>
    protected static void Fill(EZObjectPool pool)
    {
        EnemyPool.instance.Clear();
        Time.timeScale = 0;
        Engine.Step();
        Time.timeScale = 1;
        pool.autoResize = false;
        while (pool.TryGetNextObject(new Vector3(-50, -50, 0), Quaternion.identity)) { }
    }

    /// <summary>Frames run on another thread; false when they haven't ended in 10 s (a hang).</summary>
    protected static bool Runs(float seconds) { return Task.Run(() => Wait(seconds)).Wait(10000); }

    protected static void Press(string button) { Program.Press(button); }

    protected static void ToSelect()
    {
        Wait(0.1f);
        Press("UI_Lobby.B_START");
        Wait(0.1f);
    }

    /// <summary>To the game scene, past the tutorial unless asked for.</summary>
    protected static void ToGame(bool tutorial = false)
    {
        ToSelect();
        if (!tutorial)
            C_Data.instance.Tutorial = false;
        Press("UI_Select.B_START");
        Wait(0.1f);
    }

    protected static int Active(string name)
    {
        return Engine.SceneObjects().FindAll(o => o.name == name && o.activeInHierarchy).Count;
    }
}
