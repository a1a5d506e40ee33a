using System;
using System.IO;
using Ads;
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
