/*
 * Wraps GameService sign-in, achievement and score reporting and the leaderboard and achievement
 * screens in a component that stores itself in the static instance on Awake, so callers reach it
 * through C_GPGS.instance once the manager object exists.
 */
using UnityEngine;
using GameServices;

/// <summary>
/// Game-service manager on the persistent manager object: sign-in, achievements, leaderboard.
/// </summary>
public class C_GPGS : MonoBehaviour
{
    public static C_GPGS instance;

    private void Awake()
    {
        instance = this;
    }

    public void InitGameService()
    {
        GameService.SignIn();
    }

    public void UpdateAchievement(string id)
    {
        GameService.ReportAchievement(id);
    }

    public void UpdateLeaderBoard(string id, int score)
    {
        GameService.ReportScore(id, score);
    }

    public void ShowLeaderBoard()
    {
        GameService.ShowLeaderboard();
    }

    public void ShowAchievement()
    {
        GameService.ShowAchievements();
    }
}
