/*
 * Exercises the game scene's later jobs, from shooting and weapons through controls, popups,
 * services, saved data and effect components, plus the rules and error paths they rest on. The
 * abstract LaterTest gathers the shared moves: reaching the shooting phase with an empty field,
 * placing enemies, firing pooled bullets, forcing escapes through the hole, breaking the last sub
 * unit, capturing console output and restarting on the same save. Most tests call ToGame, then
 * ToShooting, then build exactly the field they need with Place, so spawner randomness cannot
 * interfere. Game and UI read the current scene singletons on every use, so they follow a scene
 * reload to the new instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ads;
using CodeStage.AntiCheat.ObscuredTypes;
using EZObjectPools;
using GameServices;
using Payments;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Ways into the game's states that jobs 13-24 share.</summary>
public abstract class LaterTest : GameTest
{
    protected static C_Game Game { get { return C_Game.instance; } }
    protected static UI_Game UI { get { return UI_Game.instance; } }

    /// <summary>
    /// From the game scene: the countdown run out, SHOOTING at stage 1; unless asked for, spawner
    /// and unit stopped, field empty.
    /// </summary>
    protected static void ToShooting(bool spawn = false)
    {
        // Setting the countdown to 0 and waiting 0.7 s lets the game switch to the shooting phase
        // on its own.
        Game.Time = 0;
        Wait(0.7f);
        // With spawn set, the spawner and the unit's shooting are left running, as the pattern
        // test needs.
        if (spawn)
            return;
        C_Enemy.instance.StopMakeEnemy();
        Game.unit.StopShoot();
        // Both the pool and the game's enemy list are emptied; clearing only one would leave
        // listed enemies with no objects or active enemies the game does not track.
        EnemyPool.instance.Clear();
        Game.enemyList.Clear();
    }

    /// <summary>Enemies from the pool at x, y pairs (listed as C_Enemy lists them), grown in.</summary>
    protected static List<GameObject> Place(params float[] xy)
    {
        // Each call first removes every enemy, so a later Place replaces the earlier field rather
        // than adding to it.
        EnemyPool.instance.Clear();
        Game.enemyList.Clear();
        List<GameObject> placed = new List<GameObject>();
        // Values are read in pairs, so an odd count leaves a last x with no y and xy[i + 1]
        // throws.
        for (int i = 0; i < xy.Length; i += 2)
        {
            GameObject e;
            EnemyPool.instance.GetPool().TryGetNextObject(new Vector3(xy[i], xy[i + 1], 0), Quaternion.identity, out e);
            Game.enemyList.Add(e);
            placed.Add(e);
        }
        // Placed enemies grow in from small; 1.6 s waits until they are full size and can be hit.
        Wait(1.6f);
        return placed;
    }

    /// <summary>A pooled bullet fired from x, y, facing angle (0 = up).</summary>
    protected static void Fire(EZObjectPool pool, float x, float y, float angle)
    {
        GameObject b;
        // Angle 0 points up and 180 down, so Fire(pool, 2, 0, 0) sends a bullet straight up the
        // line x = 2.
        pool.TryGetNextObject(new Vector3(x, y, 0), Quaternion.Euler(0, 0, angle), out b);
        // Taking from the pool only places the bullet; Move is what sets it flying.
        b.GetComponent<IBullet>().Move();
    }

    /// <summary>Dead, or its hp bar below full.</summary>
    protected static bool Hurt(GameObject e)
    {
        // A hp bar scale x under 9.2 counts as hurt; a dead enemy is inactive, and its bar is not
        // read.
        return !e.activeSelf || e.GetComponent<NormalEnemy>().hpbar.transform.localScale.x < 9.2f;
    }

    /// <summary>One enemy shot dead by two normal bullets (stage 1 hp is at most 1.2).</summary>
    protected static void Kill()
    {
        GameObject e = Place(2, 2)[0];
        Fire(BulletPools.instance.normalPool, 2, 0, 0);
        // The pause between shots keeps the second bullet from reaching the enemy together with
        // the first.
        Wait(0.2f);
        Fire(BulletPools.instance.normalPool, 2, 0, 0);
        Wait(0.4f);
        Assert.False(e.activeSelf);
    }

    /// <summary>n enemies inside the hole, then past its edge in one frame: physics sends the exits.</summary>
    protected static void Escape(int n)
    {
        List<GameObject> escaping = new List<GameObject>();
        for (int i = 0; i < n; i++)
        {
            GameObject e;
            // Every escaper starts at x 5, one unit apart in y, inside the hole's edge.
            EnemyPool.instance.GetPool().TryGetNextObject(new Vector3(5, i, 0), Quaternion.identity, out e);
            Game.enemyList.Add(e);
            escaping.Add(e);
        }
        // This first step lets physics register each enemy as inside the hole before it is moved
        // out.
        Engine.Step();
        foreach (GameObject e in escaping)
            e.transform.position = new Vector3(7, e.transform.position.y, 0);
        Engine.Step();
    }

    /// <summary>What an escape with no sub unit left does: game over, popup after 0.6 s.</summary>
    protected static void Break()
    {
        // Runs the coroutine used when an escape finds no sub unit left, so game over starts
        // without placing and escaping an enemy.
        Game.StartCoroutine(Game.BreakSubUnit());
        Wait(0.7f);
    }

    protected static int Played(string clip)
    {
        // Counts every play of the named clip so far in the test, so callers compare totals before
        // and after an action.
        return C_Sound.instance.audioSource.played.Count(c => c.name == clip);
    }

    /// <summary>A button of the pause popup, paused and resumed around it.</summary>
    protected static void Toggle(string button)
    {
        // Pause opens the popup that holds the sound, music and credit buttons, and resume closes
        // it again so play goes on.
        Press("UI_Game.B_PAUSE");
        Press(button);
        Press("UI_Game.B_RESUME");
    }

    /// <summary>
    /// Sends the Escape key through the same command path a user of the harness would type.
    /// </summary>
    protected static void EscapeKey() { Program.Command("key Escape"); }

    protected static string Output(Action a)
    {
        // Console.Out is swapped only for the duration of the action; the finally block puts the
        // old writer back even when the action or an assertion inside it throws.
        StringWriter w = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(w);
        try { a(); }
        finally { Console.SetOut(old); }
        return w.ToString();
    }

    /// <summary>Quit, then a fresh start on the same save file.</summary>
    protected static void Restart()
    {
        // Checked before quitting, since Reset clears the engine's error count along with
        // everything else.
        Assert.Equal(0, Engine.errors);
        // The save file path is kept across Reset so the fresh start reads what the quit just
        // wrote.
        string path = PlayerPrefs.path;
        Engine.Quit();
        Engine.Reset();
        PlayerPrefs.path = path;
        SceneManager.LoadScene("01. Main");
        Engine.Step();
    }

    /// <summary>Signed turn from one angle to another, in (-180, 180].</summary>
    protected static float Turn(float from, float to)
    {
        // C# % keeps the sign of the dividend, so 360 is added and % taken again to land in [0,
        // 360); for example from 350 to 10: -340 % 360 is -340, plus 360 gives 20.
        float d = ((to - from) % 360 + 360) % 360;
        // Anything past 180 is taken the other way round: from 10 to 350 gives 340, returned as
        // -20; exactly 180 stays 180.
        return d > 180 ? d - 360 : d;
    }
}

/// <summary>Jobs 13-15: weapons, patterns, the hole.</summary>
public class ShootingJobTests : LaterTest
{
    [Fact]
    public void Weapons_SplashHitsAroundChainJumpsFiveKnockbackPushesGuideHomes()
    {
        ToGame();
        ToShooting();
        // Stage 1 enemies would die to a single hit and hide which weapon did what, so a higher
        // stage keeps them alive to show damage.
        Game.Stage = 5; // enemies of 5.6-8.4 hp: every hit shows on the hp bar, none dies
        BulletPools pools = BulletPools.instance;

        // The first two enemies are close together near x 2.5 and the third is far off on the
        // left, out of the splash's reach.
        List<GameObject> e = Place(2.5f, 3, 3.6f, 2.4f, -3, 3);
        Fire(pools.splashPool, 2.5f, 0, 0);
        Wait(0.6f);
        Assert.True(Hurt(e[0]) && Hurt(e[1]), "splash: the hit enemy and its neighbour");
        Assert.False(Hurt(e[2]));

        // Seven enemies in a column at x -3, fired at from below, so the chain must hit the first
        // and jump up the column; the seventh, at y 3, is one jump too far.
        e = Place(-3, -3, -3, -2, -3, -1, -3, 0, -3, 1, -3, 2, -3, 3);
        Fire(pools.chainPool, -3, -4.5f, 0);
        Wait(2.5f);
        Assert.Equal(6, e.Count(Hurt));
        Assert.False(Hurt(e[6]));

        // The enemy starts about 3.9 units from the centre, so a magnitude under 2.5 afterwards
        // shows the knockback moved it inward.
        GameObject k = Place(3, -2.5f)[0];
        Fire(pools.knockbackPool, 3, -5, 0);
        Wait(0.6f);
        Assert.True(Hurt(k));
        Assert.True(k.transform.position.magnitude < 2.5f, "pushed back toward the centre");

        GameObject g = Place(2, 2)[0];
        // The guided bullet flies down from (2, -3) while the enemy is at (2, 2), so a hit can
        // only come from homing.
        Fire(pools.guidPool, 2, -3, 180); // fired away from it
        Wait(1f);
        Assert.True(Hurt(g));
    }

    [Fact]
    public void KnockbackKill_PooledEnemyTakesKnockbackDamageAgainWhenReused()
    {
        ToGame();
        ToShooting();
        GameObject e = Place(3, -2.5f)[0];
        Fire(BulletPools.instance.knockbackPool, 3, -5, 0);
        Wait(0.6f);
        Assert.False(e.activeSelf); // 2 damage against at most 1.2 hp
        // Place clears the pool before taking, so the same pooled object comes back, proving the
        // reused enemy is hit by knockback again.
        Assert.Same(e, Place(3, -2.5f)[0]);
        Fire(BulletPools.instance.knockbackPool, 3, -5, 0);
        Wait(0.6f);
        Assert.False(e.activeSelf);
    }

    [Fact]
    public void Pattern_MarkPausesMusicSpawnsAPatternThenNormalAgain()
    {
        ToGame();
        ToShooting(spawn: true);
        ((CircleCollider2D)UI.holeCollider).radius = 100; // the run goes on while enemies fly off
        UnityEngine.Random.InitState(2); // the pattern roll: BIG
        // 101 is the first count above the threshold of 100, so this assignment alone starts the
        // pattern.
        Game.Count = 101;
        Assert.True(UI.mark.activeSelf);
        Assert.True(Game.patternTime);
        Assert.True(C_Sound.instance.musicSource.paused);
        Assert.Equal(1, Played("pattern"));

        Wait(1f);
        // A local scale of 3 marks the big pattern enemy.
        Assert.Contains(Game.enemyList, x => x.transform.localScale.x == 3f);
        // Together with the previous wait, 5.5 s have passed since the mark, past the pattern's
        // duration.
        Wait(4.5f);
        Assert.False(UI.mark.activeSelf);
        Assert.False(Game.patternTime);
        Wait(1f); // the spawn after the big one: NORMAL again
        Assert.NotEqual(3f, Game.enemyList.Last().transform.localScale.x);
    }

    [Fact]
    public void Hole_EscapeBreaksOldestSubUnitThenGameOverSavesPostsAndShowsAd()
    {
        ToGame();
        ToShooting();
        // Two sub units make SplashNumber 2, so the run survives two escapes and the third ends
        // it.
        Game.MakeSubUnit();
        Game.MakeSubUnit();
        // Index 0 is the first sub unit made, the one the first escape must break.
        GameObject oldest = Game.equipItemList[0];
        Game.Count = 42;
        Game.inGameCoinCount = 7;

        Escape(1);
        Wait(0.6f);
        Assert.Equal(1, Game.SplashNumber);
        Assert.DoesNotContain(oldest, Game.equipItemList);
        Assert.False(oldest.activeSelf);
        Assert.Empty(Game.enemyList);

        Escape(1);
        Wait(0.6f);
        Assert.Equal(0, Game.SplashNumber);
        Assert.False(UI.gameOverPopup.activeSelf);

        // These two stay on the field to show that game over sends the remaining enemies away.
        List<GameObject> left = Place(2, 2, -2, -2);
        Escape(1);
        // 0.7 s covers the 0.6 s delay before the game-over popup.
        Wait(0.7f);
        Assert.True(UI.gameOverPopup.activeSelf);
        Assert.All(left, e => Assert.False(e.activeSelf)); // they leave the disabled hole
        // Score, best and coins read 42, 42 and 7: a first run makes its score the best.
        Assert.Equal(new[] { "42", "42", "7" }, new[] { UI.gameOverScore.text, UI.gameOverBestScore.text, UI.gameOverCoin.text });
        Assert.Equal(42, ObscuredPrefs.GetInt("BestCount", 0));
        Assert.Equal(42, GameService.scores[Value.LEADERBOARD_ID]);
        Assert.Equal(1, Advertising.interstitialRequests);
    }
}

/// <summary>Jobs 16-19: aim, pause, home / retry, sound and music.</summary>
public class ControlJobTests : LaterTest
{
    static void Finger(TouchPhase phase, float x, float y)
    {
        // World point to screen pixels through the (moving) camera: 20 units over 1920 px.
        Vector3 c = Camera.main.transform.position;
        // 1920 px over 20 world units is 96 px per unit, and (540, 960) is the screen centre; for
        // example x 5 with the camera at x 0 maps to 1020 px.
        Input.SetTouch(phase, new Vector2(540 + (x - c.x) * 96, 960 + (y - c.y) * 96));
        // One step lets the game read the touch in this phase before the next is set.
        Engine.Step();
    }

    [Fact]
    public void Aim_SwipeUnlessOnUnTouch_JoystickAndLeftRightButtons()
    {
        ToGame();
        Transform center = Game.centerObject.transform, unit = Game.unit.transform;
        // The swipe begins on the pause button, so the aim code ignores it and the later move
        // turns nothing.
        Finger(TouchPhase.Began, 4.5f, 9f); // on the pause button
        Finger(TouchPhase.Moved, 5, 0);
        Finger(TouchPhase.Ended, 5, 0);
        Assert.Equal(0f, center.eulerAngles.z);

        Finger(TouchPhase.Began, 5, 0);
        // A touch on the field moves the unit toward the finger's x rather than rotating the ring.
        Assert.True(unit.position.x > 4);
        Finger(TouchPhase.Moved, -5, 0);
        Assert.True(unit.position.x < -4);
        Finger(TouchPhase.Ended, -5, 0);

        float z = center.eulerAngles.z;
        Program.Command("stick 700 400"); // the press, up-right of the stick's centre (540, 300), turns nothing
        Assert.Equal(z, center.eulerAngles.z);
        Program.Command("stick 540 500"); // dragged straight up: 58 degrees back anticlockwise
        Program.Command("lift");
        // Turn takes the signed difference so the check works across the 0/360 wrap.
        Assert.InRange(Turn(z, center.eulerAngles.z), 57.5f, 58.5f);

        z = center.eulerAngles.z;
        Press("UI_Game.B_LEFT");
        Wait(1f);
        // Holding left for a second turns anticlockwise by 49 to 54 degrees, and right by the same
        // amount the other way.
        Assert.InRange(Turn(z, center.eulerAngles.z), 49f, 54f);
        z = center.eulerAngles.z;
        Press("UI_Game.B_RIGHT");
        Wait(1f);
        Assert.InRange(Turn(z, center.eulerAngles.z), -54f, -49f);
    }

    [Fact]
    public void Pause_FreezesCountdownUntilResume_CreditOpensAndCloses()
    {
        ToGame();
        Press("UI_Game.B_PAUSE");
        // Time.timeScale 0 is what stops the countdown; Game.Time is compared before and after a
        // second of waiting.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(UI.pausePopup.activeSelf);
        float left = Game.Time;
        Wait(1f);
        Assert.Equal(left, Game.Time);

        Press("UI_Game.B_RESUME");
        Wait(1f);
        Assert.False(UI.pausePopup.activeSelf);
        // After resume the countdown falls by nearly the full second waited.
        Assert.True(Game.Time < left - 0.9f);

        Press("UI_Game.B_PAUSE");
        Press("UI_Game.B_CREDIT");
        Assert.True(UI.creditPopup.activeSelf);
        Press("UI_Game.B_CREDIT_CLOSE");
        Assert.False(UI.creditPopup.activeSelf);
    }

    static int FieldObjects()
    {
        // Counts active enemies placed under the enemy pool and active items whose names start
        // with Item_, both of which must be cleared on leaving the game.
        return Engine.SceneObjects().Count(o => o.activeInHierarchy && o.transform.parent != null && (o.transform.parent.name == "enemyPool" || o.name.StartsWith("Item_")));
    }

    [Fact]
    public void HomeAndRetry_RetryToSelectKeepsRunCoins_HomeToLobbyDropsThem_PoolsCleared()
    {
        ToGame();
        Wait(1f);
        // The old C_Game instance is held so its coin count can be read after the scene has been
        // replaced.
        C_Game run = Game;
        run.inGameCoinCount = 30;
        Assert.True(FieldObjects() > 0);
        Press("UI_Game.B_PAUSE");
        Press("UI_Game.B_RETRY");
        Assert.Equal("03. Select", Engine.sceneName);
        // Leaving from the pause popup restores time to normal speed.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, FieldObjects());
        Assert.Equal(30, run.inGameCoinCount);

        Press("UI_Select.B_START");
        Wait(1f);
        run = Game;
        run.inGameCoinCount = 30;
        Assert.True(FieldObjects() > 0);
        Press("UI_Game.B_PAUSE");
        Press("UI_Game.B_HOME");
        Assert.Equal("02. Lobby", Engine.sceneName);
        Assert.Equal(0, FieldObjects());
        // Home resets the run's coins on the same old instance that retry left at 30.
        Assert.Equal(0, run.inGameCoinCount);
    }

    [Fact]
    public void SoundAndMusicToggles_SavedIconsFollowMusicStops()
    {
        ToGame();
        Assert.True(C_Sound.instance.musicSource.isPlaying);
        Press("UI_Game.B_PAUSE");
        Press("UI_Game.B_SOUND");
        Press("UI_Game.B_MUSIC");
        // Both settings are written to the save at once, so a restart would keep them off.
        Assert.False(ObscuredPrefs.GetBool("Sound", true));
        Assert.False(ObscuredPrefs.GetBool("Music", true));
        Assert.Equal("offSprite", UI.sound.sprite.name);
        Assert.Equal("offSprite", UI.music.sprite.name);
        Assert.False(C_Sound.instance.musicSource.isPlaying);

        Press("UI_Game.B_SOUND");
        Press("UI_Game.B_MUSIC");
        Assert.True(C_Data.instance.Sound && C_Data.instance.Music);
        Assert.True(ObscuredPrefs.GetBool("Sound", false));
        Assert.Equal("onSprite", UI.sound.sprite.name);
        Assert.Equal("onSprite", UI.music.sprite.name);

        // Off in shooting, on again in the next avoid: the next shooting starts its track again.
        Press("UI_Game.B_RESUME");
        ToShooting();
        // Music is switched off during shooting, the countdown set to 10 so the game goes back to
        // avoiding, and then music switched on during that phase.
        Toggle("UI_Game.B_MUSIC");
        Game.Time = 10;
        Wait(1f);
        Toggle("UI_Game.B_MUSIC");
        // The next shooting phase must start its own track rather than resume nothing.
        ToShooting();
        Assert.Equal("inGame", C_Sound.instance.musicSource.clip.name);
        Assert.True(C_Sound.instance.musicSource.isPlaying);
    }
}

/// <summary>Jobs 20-24: game service, rate us, rewarded ad, saved data, effect components.</summary>
public class ServiceAndEffectJobTests : LaterTest
{
    [Fact]
    public void GameService_ScoreAndKillAchievementsOnceBestPostedScreensShown()
    {
        ToGame();
        ToShooting();
        // Each assignment is checked against the score thresholds at once; the asserted list is
        // the exact order in which unlocks were reported.
        Game.Count = 1001;
        Game.Count = 3500;
        Game.Count = 3501;
        Assert.Equal(new[] { "whiteHole_score1000", "whiteHole_score3000", "whiteHole_score2000" }, GameService.achievements);
        // An unlock is also saved under its own id, which is how it is known to be done.
        Assert.True(ObscuredPrefs.GetBool("whiteHole_score2000", false));
        GameService.achievements.Clear();
        // Every threshold already unlocked, so 3600 reports nothing new.
        Game.Count = 3600;
        Assert.Empty(GameService.achievements);

        // One kill on top of 99 makes the enemy total reach 100.
        C_Data.instance.EnemyCount = 99;
        Kill();
        Assert.Equal(new[] { "whiteHole_enemy100" }, GameService.achievements);

        Break();
        // Both buttons print what they would show, so their console output is captured and
        // searched.
        string shown = Output(() => { Press("UI_Game.B_LEADERBOARD"); Press("UI_Game.B_ACHIVEMENT"); });
        Assert.Contains(Value.LEADERBOARD_ID, shown);
        Assert.Contains("3600", shown);
        Assert.Contains("whiteHole_enemy100", shown);
    }

    [Fact]
    public void RateUs_OpensTheStorePage()
    {
        ToGame();
        Press("UI_Game.B_PAUSE");
        // The rate button opens the store page, which the harness logs as an OpenURL line.
        Assert.Contains("OpenURL: market://details?id=" + Value.MARKET_ANDROID_ID, Output(() => Press("UI_Game.B_RATEUS")));
    }

    [Fact]
    public void RewardedAd_StopsMusicHidesButtonAndCreditsRunCoinsAgain()
    {
        ToGame();
        ToShooting();
        Game.inGameCoinCount = 40;
        Break();
        // The coins after game over are taken as the base, so the check sees only the rewarded
        // credit of the run's 40.
        int coins = C_Data.instance.Coin;
        C_Sound.instance.musicSource.Play();
        Press("UI_Game.B_AD");
        Assert.False(C_Sound.instance.musicSource.isPlaying);
        Assert.Equal(1, Advertising.rewardedRequests);
        Assert.False(UI.ShowAdButton.activeSelf);
        Assert.True(UI.doubleText.activeSelf);
        // The buttons stay locked while the coins fly: home is refused until they have landed.
        Press("UI_Game.B_HOME");
        Assert.Equal("04. Game", Engine.sceneName);
        // 0.6 s lets the coin flight finish and the credit land.
        Wait(0.6f);
        Assert.Equal(coins + 40, (int)C_Data.instance.Coin);
        Press("UI_Game.B_HOME");
        Assert.Equal("02. Lobby", Engine.sceneName);
    }

    [Fact]
    public void SavedData_CoinsBestTotalsAndFlagsSurviveRestart()
    {
        ToGame();
        ToShooting();
        Press("UI_Game.B_PAUSE");
        Press("UI_Game.B_SOUND");
        Press("UI_Game.B_RESUME");
        Game.Count = 77;
        // The kill pays 5 coins on top of a fresh save's 100, giving 105 after restart.
        Kill(); // 5 coins at stage 1
        // Game over is what saves the best count and the enemy totals.
        Break();
        Press("UI_Game.B_HOME");
        Restart();
        C_Data data = C_Data.instance;
        Assert.Equal(105, (int)data.Coin);
        Assert.Equal(77, data.BestCount);
        Assert.Equal(1, (int)data.BestEnemyCount);
        Assert.Equal(1, (int)data.TotalEnemyCount);
        Assert.Equal(3, (int)data.CountRate); // lobby visits: two starts and home
        Assert.False(data.Sound);
        Assert.False(data.Tutorial);
    }

    [Fact]
    public void EffectComponents_FadeRotateSortFollowPopHidePullPoison()
    {
        // The lobby's start text fades in over 1 s; the light behind the title turns a degree a second.
        Wait(0.5f);
        Text start = Engine.SceneObjects().Find(o => o.name == "startText").GetComponent<Text>();
        // Half way through a one-second fade the alpha sits near 0.5.
        Assert.InRange(start.color.a, 0.3f, 0.7f);
        Wait(0.6f);
        Assert.Equal(1f, start.color.a, 3);
        // After 1.1 s at one degree a second the light stands a little above one degree.
        Assert.InRange(Engine.SceneObjects().Find(o => o.name == "backLight").transform.eulerAngles.z, 0.9f, 1.2f);

        ToGame();
        Vector3 u = Game.unit.transform.position, cam = Game.cam.transform.position;
        // The camera sits at a fifth of the unit's x and a tenth of its y, 10 units back.
        Assert.True(Vector3.Distance(new Vector3(u.x / 5, u.y / 10, -10), cam) < 1e-4f, "camera follows the unit, scaled");
        ToShooting();
        Kill();
        MeshRenderer particle = Engine.SceneObjects().Find(o => o.name == "EnemyParticle(Clone)").GetComponent<MeshRenderer>();
        // Layer and order are compared together so a failure shows both.
        Assert.Equal(new object[] { "particle", 10 }, new object[] { particle.sortingLayerName, particle.sortingOrder });

        // ScalePyoing pops on unscaled time while the tutorial pauses; DeActiveSelf hides bombEffect after 0.5 s.
        Transform circle = UI.tutorialCircle.transform;
        circle.localScale = new Vector3(2, 2, 1);
        circle.GetComponent<ScalePyoing>().SetScale();
        Time.timeScale = 0;
        // With time stopped the pop starts from 0, and only unscaled time can bring it back to 2
        // in 0.4 s.
        Assert.Equal(0f, circle.localScale.x);
        Wait(0.4f);
        Assert.Equal(2f, circle.localScale.x, 3);
        Time.timeScale = 1;
        // Time is set back first, so the hide delay counts on normal time.
        UI.bombEffect.SetActive(true);
        Wait(0.4f);
        Assert.True(UI.bombEffect.activeSelf);

        Wait(0.2f);
        Assert.False(UI.bombEffect.activeSelf);

        // BlackHoleEffect pulls the parent of what enters; far from the field.
        GameObject hole = new GameObject("blackHole"), prey = new GameObject("prey"), body = new GameObject("body");
        // Placed far from the field so the game's own enemies and holes cannot touch it.
        hole.transform.position = new Vector3(20, 20, 0);
        hole.AddComponent<CircleCollider2D>().isTrigger = true;
        hole.AddComponent<BlackHoleEffect>();
        prey.transform.position = new Vector3(20.8f, 20, 0);
        body.transform.SetParent(prey.transform, false);
        // The collider sits on a child, so a pull on the parent shows that the effect moves the
        // parent of what enters.
        body.AddComponent<CircleCollider2D>();
        Wait(3f);
        Assert.True(Vector3.Distance(prey.transform.position, hole.transform.position) < 0.01f);

        // PoisionEffect follows its enemy and hides with it.
        GameObject enemy = Place(2, 2)[0];
        PoisionEffect poison = new GameObject("poison").AddComponent<PoisionEffect>();
        // The poison is tied to the enemy that Place just grew in.
        poison.StartEffect(enemy, 1);
        enemy.transform.position = new Vector3(3, 1, 0);
        Engine.Step();
        // One step is enough for the effect to take the enemy's new position.
        Assert.Equal(new Vector3(3, 1, 0), poison.transform.position);
        enemy.SetActive(false);
        Engine.Step();
        Assert.False(poison.gameObject.activeSelf);
    }
}

/// <summary>The rules and error paths jobs 12-23 rest on.</summary>
public class RuleTests : LaterTest
{
    [Fact]
    public void SoundOff_SilencesEffects_MusicOff_NextPhaseStartsNoMusic()
    {
        ToGame();
        Press("UI_Game.B_PAUSE");
        Press("UI_Game.B_SOUND");
        Press("UI_Game.B_MUSIC");
        string track = C_Sound.instance.musicSource.clip.name;
        // Totals taken after both are off, so any sound the shooting phase plays would raise the
        // count.
        int played = C_Sound.instance.audioSource.played.Count;
        Press("UI_Game.B_RESUME");
        ToShooting(); // stage-change sound and in-game music are due
        Assert.Equal(played, C_Sound.instance.audioSource.played.Count);
        // The clip is unchanged as well as stopped: the new phase did not load its track.
        Assert.Equal(track, C_Sound.instance.musicSource.clip.name);
        Assert.False(C_Sound.instance.musicSource.isPlaying);
    }

    [Fact]
    public void HoleWithNoSubUnit_TwoEscapesInOneFrameStartGameOverOnce_NoAdsShowsNoAd()
    {
        // Set before ToGame so the game scene reads it as it loads and shows no banner.
        C_Data.instance.NoAds = true;
        ToGame();
        Assert.False(Advertising.bannerShown);
        ToShooting();
        // Two exits in one frame with no sub unit; the single gameOver play shows game over
        // started only once.
        Escape(2);
        Wait(0.7f);
        Assert.True(UI.gameOverPopup.activeSelf);
        Assert.Equal(1, Played("gameOver"));
        Assert.Equal(0, Advertising.interstitialRequests);
    }

    [Fact]
    public void PatternThresholds_Above100Once_ThenAbove250TimesN_BlockedUntilClearedAfter5s()
    {
        ToGame();
        // Each count is paired with the pattern total expected after it: 100 is not above 100, 200
        // stays within the block that 101 set, and 600 comes while 251's block is still on.
        int[] counts = { 100, 101, 200, 251, 600 };
        int[] patterns = { 0, 1, 1, 2, 2 };
        for (int i = 0; i < counts.Length; i++)
        {
            Game.Count = counts[i];
            Assert.Equal(patterns[i], Played("pattern"));
        }
        Assert.True(Game.checkPattern);
        // The block lasts five seconds: still on at 4.9 s and cleared by 5.1 s.
        Wait(4.9f);
        Assert.True(Game.checkPattern);
        Wait(0.2f);
        Assert.False(Game.checkPattern);
        // 500 is not above 250 times 2, so no pattern; 501 is, and starts the third.
        Game.Count = 500;
        Assert.Equal(2, Played("pattern"));
        Game.Count = 501;
        Assert.Equal(3, Played("pattern"));
    }

    [Fact]
    public void Escape_ClosesCreditThenPause_ThenOpensPause_GameOverGoesToLobby()
    {
        ToGame();
        ToShooting();
        Press("UI_Game.B_PAUSE");
        Press("UI_Game.B_CREDIT");
        // Escape closes the top popup first, credit, leaving pause open beneath it.
        EscapeKey();
        Assert.False(UI.creditPopup.activeSelf);
        Assert.True(UI.pausePopup.activeSelf);
        Press("UI_Game.B_RESUME");
        Wait(0.2f);

        Press("UI_Game.B_PAUSE");
        EscapeKey();
        Assert.False(UI.pausePopup.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Wait(0.2f);
        EscapeKey();
        Assert.True(UI.pausePopup.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Wait(0.2f);
        EscapeKey(); // the pause it opened closes with the next press
        Assert.False(UI.pausePopup.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Wait(0.2f);

        Break();
        Press("UI_Game.B_PAUSE");
        // After game over, Escape closes the pause popup but stays in the game; only the next
        // press leaves for the lobby.
        EscapeKey();
        Assert.False(UI.pausePopup.activeSelf);
        Assert.Equal("04. Game", Engine.sceneName);
        Wait(0.2f);
        EscapeKey();
        Wait(0.1f);
        Assert.Equal("02. Lobby", Engine.sceneName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Press_RefusesAButtonWhoseObjectIsHidden_PressesItOnceShown()
    {
        ToGame();
        ToShooting();
        // A hidden button is refused with a message and no request is made.
        Assert.Contains("UI_Game.B_AD is hidden", Output(() => Program.Command("press UI_Game.B_AD")));
        Assert.Equal(0, Advertising.rewardedRequests);
        Break();
        Press("UI_Game.B_AD");
        Assert.Equal(1, Advertising.rewardedRequests);
    }

    [Fact]
    public void ClearData_WipesSavesOnQuit()
    {
        ToSelect();
        Press("Upgrade#1.B_UPGRADE");
        C_Data.instance.Tutorial = false;
        // Setting clearData marks the save for wiping when the game quits, which Restart causes.
        C_Data.instance.clearData = true;
        Restart();
        Assert.Equal(100, (int)C_Data.instance.Coin);
        Assert.True(C_Data.instance.Tutorial);
        // Read through plain PlayerPrefs with a default of -1, so -1 shows the key is gone.
        Assert.Equal(-1, PlayerPrefs.GetInt("Normal Gun", -1));
    }

    [Fact]
    public void PaidBilling_GrantsNoAdsAndCoinDouble_WhichDoublesKillCoins()
    {
        ToSelect();
        // From here billing answers every purchase as paid.
        Billing.answerPaid = true;
        Press("Store#1.B_BUY");
        Press("Store#3.B_BUY");
        Assert.True(ObscuredPrefs.GetBool("NoAds", false));
        Assert.True(ObscuredPrefs.GetBool("CoinDouble", false));

        C_Data.instance.Tutorial = false;
        Press("UI_Select.B_START");
        Wait(0.1f);
        Assert.False(Advertising.bannerShown);
        ToShooting();
        int coins = C_Data.instance.Coin;
        Kill();
        // 5 coins at stage 1, doubled by CoinDouble, gives 10.
        Assert.Equal(coins + 10, (int)C_Data.instance.Coin); // 2 x 5 x stage 1
        Assert.Equal("+10", UI.plusCoin.text);
    }
}
