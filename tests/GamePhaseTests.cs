/*
 * Drives the game through its phases as a player would, with button presses, touch commands and
 * timed waits, then checks the state held by the singletons C_Game, C_Data and UI_Game and by the
 * pools. Every test starts with ToGame, which turns the tutorial off unless asked; the tutorial
 * test keeps it and steps through it with the tutorial button. ToShooting cuts the AVOID countdown
 * short so the shooting tests begin after the stage change's 2 s hold on fire. Runs puts a 10 s
 * wall-clock limit on a wait, so a frame loop that never ends fails the test instead of hanging
 * the run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 9-12 of shared/JOBS.md: tutorial, AVOID phase, items, SHOOTING phase.</summary>
public class GamePhaseTests : GameTest
{
    /// <summary>
    /// Each press is followed by enough frames for the step it starts to play out before the test
    /// reads the next text.
    /// </summary>
    static void Tap(float wait)
    {
        Press("UI_Game.B_TutorialButton");
        Wait(wait);
    }

    [Fact]
    public void Tutorial_StepsThroughToTheEndAndSavesItDone()
    {
        ToGame(tutorial: true);
        Assert.Equal("SWIPE SCREEN", UI_Game.instance.tutorialTextMesh.text);
        Assert.Equal(1, C_Game.instance.SplashNumber);
        // The first swipe shows the tutorial button.
        Program.Command("touch 540 300");
        Program.Command("drag 800 600");
        Program.Command("lift");
        Tap(2f);
        // Step 1 points at the first red enemy and pauses.
        Assert.Equal("AVOID\nRED ENEMY", UI_Game.instance.tutorialTextMesh.text);
        Assert.True(UI_Game.instance.tutorialTextMesh.gameObject.activeInHierarchy);
        Assert.Equal("ui", UI_Game.instance.tutorialTextMesh.GetComponent<MeshRenderer>().sortingLayerName);
        // The tutorial holds the game paused while its text is up, so the test's waits, not game
        // time, carry it on.
        Assert.Equal(0f, Time.timeScale);
        Tap(3f);
        Tap(1f);
        // The 12 s wait lets the AVOID countdown run out, so the tutorial's item step appears in
        // SHOOTING.
        Tap(12f);
        Assert.Equal(Enum.GAME.SHOOTING, C_Game.instance.gameEnum);
        Assert.Equal("ITEM WILL\nHELP YOU", UI_Game.instance.tutorialTextMesh.text);
        Tap(1f);
        Tap(1f);
        Tap(25f);
        Assert.Equal("THIS WAS YOUR LIFE", UI_Game.instance.tutorialTextMesh.text);
        // The flag stays set until the final tap, which both clears it and saves it.
        Assert.True(C_Data.instance.Tutorial);
        Tap(0.1f);
        Assert.False(C_Data.instance.Tutorial);
        // The default of 1 makes this check fail if the key was never written.
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", 1));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Avoid_CountsDownWithRedEnemiesAndItemsThenShoots()
    {
        ToGame();
        Wait(1f);
        Assert.Equal(Enum.GAME.AVOID, C_Game.instance.gameEnum);
        Assert.True(C_Game.instance.Time < 9.5f);
        Assert.True(C_Game.instance.enemyList.Count > 3);
        Assert.True(C_Game.instance.itemList.Count > 0);
        // The most recent spawn is expected to wear the red avoid sprite.
        NormalEnemy red = C_Game.instance.enemyList.Last().GetComponent<NormalEnemy>();
        Assert.Equal("avoid", red.body.GetComponent<SpriteRenderer>().sprite.name);
        Fill(EnemyPool.instance.GetPool()); // no free enemy: spawning waits in both phases
        C_Game.instance.enemyList.Clear(); // the cleared ones, now taken far off
        // The countdown, already under 9.5, reaches zero inside these 10 s, and the time limit
        // turns a spawner that loops while it looks for a free enemy into a failure rather than a
        // hang.
        Assert.True(Runs(10f));
        Assert.Equal(Enum.GAME.SHOOTING, C_Game.instance.gameEnum);
        Assert.Equal(1, C_Game.instance.Stage);
        // These two seconds cover the hold on fire with the pool still full.
        Assert.True(Runs(2f));
    }

    [Fact]
    public void Avoid_EnemyTouchingTheUnitCostsHalfASecondAndGoes()
    {
        ToGame();
        Wait(1f);
        // With spawning stopped, only the enemy placed below can touch the unit.
        C_Enemy.instance.StopMakeEnemy();
        GameObject enemy;
        EnemyPool.instance.GetPool().TryGetNextObject(C_Game.instance.unit.transform.position, Quaternion.identity, out enemy);
        enemy.transform.localScale = Vector3.one;
        float before = C_Game.instance.Time;
        Engine.Step();
        // One frame costs the 0.5 s penalty plus its own step of countdown; from 9.0 with a 0.02
        // step that gives 8.48, compared to two decimals.
        Assert.Equal(before - 0.5f - Engine.step, C_Game.instance.Time, 2);
        Assert.False(enemy.activeSelf);
        Assert.True(UI_Game.instance.holeAni.activeSelf);
    }

    [Fact]
    public void Items_PickedUpInAvoidBecomeASubUnitOnTheOrbit()
    {
        ToGame();
        GameObject item;
        Vector3 at = C_Game.instance.unit.transform.position;
        ItemPool.instance.itemPools.First(p => p.name == "CHAIN").TryGetNextObject(at, Quaternion.identity, out item);
        // Taken straight from the pool, the item must be listed by hand, as the spawned items in
        // itemList are.
        C_Game.instance.itemList.Add(item);
        Engine.Step();
        Assert.False(item.activeSelf);
        Assert.DoesNotContain(item, C_Game.instance.itemList);
        Assert.Equal(1, C_Game.instance.ChainNumber);
        Assert.Equal("x1", UI_Game.instance.chain.text);
        GameObject sub = C_Game.instance.equipItemList.Single();
        Assert.Equal("CHAIN(Clone)", sub.name);
        Vector3 onOrbit = sub.transform.GetChild(0).position;
        // The sub-unit's first child sits on an orbit of radius 4.3 about the world origin, within
        // 0.6 of where the item was picked up.
        Assert.Equal(4.3f, ((Vector2)onOrbit).magnitude, 2);
        Assert.True(Vector2.Distance(onOrbit, at) < 0.6f);
    }

    static void ToShooting()
    {
        ToGame();
        // A countdown this small runs out in the first frame, ending AVOID.
        C_Game.instance.Time = 0.01f;
        // The stage change holds fire for 2 s.
        Wait(2.5f);
    }

    [Fact]
    public void Shooting_KillPaysCoinsAddsTimeAndLeavesTheList()
    {
        ToShooting();
        Assert.Equal(Enum.GAME.SHOOTING, C_Game.instance.gameEnum);
        Assert.True(Active("Bullet_NORMAL(Clone)") > 0);
        GameObject enemy = C_Game.instance.enemyList.First(e => e.activeSelf);
        int coins = C_Data.instance.Coin;
        int runCoins = C_Game.instance.inGameCoinCount;
        int kills = C_Data.instance.EnemyCount;
        float time = C_Game.instance.Time;
        // 100 damage is expected to kill it outright.
        enemy.GetComponent<IEnemy>().OnCollisionBullet(100f);
        Assert.False(enemy.activeSelf);
        Assert.DoesNotContain(enemy, C_Game.instance.enemyList);
        // A kill pays 5 coins to both the saved total and the run total and adds 0.55 s to the
        // clock.
        Assert.Equal(coins + 5, (int)C_Data.instance.Coin);
        Assert.Equal(runCoins + 5, C_Game.instance.inGameCoinCount);
        Assert.Equal(time + 0.55f, C_Game.instance.Time, 3);
        Assert.Equal(kills + 1, (int)C_Data.instance.EnemyCount);
    }

    [Fact]
    public void Shooting_BulletsOnTheTargetScoreAndFullTimeClearsTheStage()
    {
        ToShooting();
        // With no new enemies the bullets keep striking the ones already out, so the score Count
        // rises and is shown in timeText.
        C_Enemy.instance.StopMakeEnemy();
        Wait(2f);
        Assert.True(C_Game.instance.Count > 0);
        Assert.Equal(C_Game.instance.Count.ToString(), UI_Game.instance.timeText.text);

        // A clock of 10 counts as full time and clears the stage; the next AVOID phase starts with
        // every listed enemy active, no normal bullets left and the first background shown.
        C_Game.instance.Time = 10f;
        Wait(1f);
        Assert.Equal(Enum.GAME.AVOID, C_Game.instance.gameEnum);
        Assert.All(C_Game.instance.enemyList, e => Assert.True(e.activeSelf));
        Assert.Equal(0, Active("Bullet_NORMAL(Clone)"));
        Assert.True(UI_Game.instance.background[0].activeSelf);
    }
}
