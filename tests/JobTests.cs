/*
 * Drives the game from launch through the lobby into the select screen and checks what each screen
 * shows, saves and hands on to the game. Each test starts from a fresh launch through GameTest
 * helpers: Wait advances game time, Press clicks a named button, and ToSelect reaches the select
 * screen. Saved upgrade levels are written to ObscuredPrefs before ToSelect, so the select screen
 * reads them as it loads. ScoreOfOneNormalBullet ends two tests: it starts a game and measures one
 * bullet's score to show which upgrade level the bullets carry.
 */
using System.Linq;
using Ads;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-8 of shared/JOBS.md: start, lobby, select screen, upgrade, showcase, store.</summary>
public class StartAndSelectTests : GameTest
{
    [Fact]
    public void Start_TurnsLoggingOffStartsServicesAndOpensLobby()
    {
        // A tenth of a second lets the start scene run its setup and load the lobby before
        // anything is checked.
        Wait(0.1f);
        Assert.False(Debug.logger.logEnabled);
        Assert.True(Advertising.initialized);
        Assert.Equal("Local Player", GameServices.GameService.player);
        // The order of the registered product ids is part of the assertion, not only the set.
        Assert.Equal(new[] { "no_ads", "coin_double" }, Payments.Billing.registeredIds);
        Assert.Equal("02. Lobby", Engine.sceneName);
    }

    [Fact]
    public void Lobby_PlaysLobbyMusicAndStartGoesToSelect()
    {
        Wait(0.1f);
        Assert.Equal("lobby", C_Sound.instance.musicSource.clip.name);
        Press("UI_Lobby.B_START");
        Assert.Equal("03. Select", Engine.sceneName);
    }

    [Fact]
    public void SelectScreen_ShowsSavedLevelsStoreRowsAndArmsBullets()
    {
        // Written before ToSelect so the rows load these levels; other rows fall back to level 1,
        // as the expected 3, 1, 1, 4, 1 shows.
        ObscuredPrefs.SetInt("Normal Gun", 3);
        ObscuredPrefs.SetInt("Guide Gun", 4);
        ToSelect();
        var rows = C_Data.instance.upgrade.upgradeList;
        Assert.Equal(new[] { 3, 1, 1, 4, 1 }, rows.Select(r => r.lv));
        Assert.Equal(2f, C_Data.instance.upgrade.GetUpgradeState("GUIDE"));
        // The store rows are read in child order of the scroll content, so index 0 is the first
        // product row.
        Store[] stores = C_Select.instance.storeViewContent.Cast<Transform>().Select(t => t.GetComponent<Store>()).ToArray();
        Assert.Equal(new[] { "No Ads", "", "Double Coins" }, stores.Select(s => s.nameText.text));
        Assert.Equal(2f, stores[0].portrait.transform.localScale.x);

        // Normal bullets now carry the saved level: one on the centre target scores 3.
        Assert.Equal(3, ScoreOfOneNormalBullet());
    }

    /// <summary>From the select screen into a game: what one normal bullet on the centre target scores.</summary>
    static int ScoreOfOneNormalBullet()
    {
        // With the tutorial on, the game would not go straight to play.
        C_Data.instance.Tutorial = false;
        Press("UI_Select.B_START");
        Wait(0.1f);
        // The spawner is stopped and every enemy removed so that nothing but the fired bullet can
        // change the score.
        C_Enemy.instance.StopMakeEnemy();
        EnemyPool.instance.Clear();
        C_Game.instance.enemyList.Clear();
        GameObject bullet;
        // Angle 180 points the bullet down, from y 2 toward the target at the centre.
        BulletPools.instance.normalPool.TryGetNextObject(new Vector3(0, 2, 0), Quaternion.Euler(0, 0, 180), out bullet);
        bullet.GetComponent<IBullet>().Move();
        Wait(0.5f);
        // Count is the run's score, so the return value is what that single hit added.
        return C_Game.instance.Count;
    }

    [Fact]
    public void Upgrade_PaysRaisesSavesAndRefreshesRows_TooFewCoinsBuyNothing()
    {
        ToSelect();
        Press("Upgrade#1.B_UPGRADE");
        Upgrade[] rows = C_Data.instance.upgrade.upgradeList.ToArray();
        // A fresh save holds 100 coins, so 50 left means this upgrade cost 50.
        Assert.Equal(50, (int)C_Data.instance.Coin);
        Assert.Equal(2, rows[0].lv);
        Assert.Equal(2, ObscuredPrefs.GetInt("Normal Gun", 0));
        Assert.Equal("50", UI_Select.instance.coinText.text);
        // Every row is refreshed: none is affordable with 50 coins now.
        Assert.All(rows, r => Assert.False(r.upgradeButton.activeSelf));

        // Called directly because Press refuses a hidden button; this shows the row's own coin
        // check also blocks the purchase.
        rows[0].B_UPGRADE(); // its button is hidden; the row's own check refuses too
        Assert.Equal(50, (int)C_Data.instance.Coin);
        Assert.Equal(2, rows[0].lv);
        // The bought level reaches the bullets at once, without the select screen loading again.
        Assert.Equal(2, ScoreOfOneNormalBullet());
    }

    [Fact]
    public void Showcase_ShowsTheChosenUnitAndDropsThePrevious()
    {
        ToSelect();
        Press("Upgrade#2.B_SELECT");
        GameObject chain = C_Select.instance.currentShowUnit;
        Assert.Equal("CHAIN(Clone)", chain.name);
        Assert.False(C_Select.instance.unitObject.activeSelf);
        Wait(1f);
        Assert.True(Active("Bullet_CHAIN(Clone)") > 0);

        Press("Upgrade#4.B_SELECT");
        // Unity's overloaded == reports a destroyed object as null, so this proves the previous
        // showcase unit was destroyed, not only hidden.
        Assert.True(chain == null);
        Assert.Equal("GUIDE(Clone)", C_Select.instance.currentShowUnit.name);

        Press("Upgrade#1.B_SELECT");
        Assert.True(C_Select.instance.unitObject.activeSelf);
    }

    [Fact]
    public void SelectDemo_EnemiesComeDownAndLeaveTheListWhenShotOrEscaped()
    {
        ToSelect();
        // Twelve seconds gives the demo spawner time to send several enemies down, some of them
        // shot or gone past the bottom.
        Wait(12f);
        var listed = C_Select.instance.enemyList;
        int made = EnemyPool.instance.GetSelectPool().transform.childCount;
        Assert.True(made >= 2);
        Assert.All(listed, e => Assert.True(e.activeSelf));
        // Fewer listed than made means shot or escaped enemies were taken off the list while their
        // pooled objects remain.
        Assert.True(listed.Count < made);
        Assert.True(C_Particle.instance.particlePools[0].transform.childCount > 0);

        // With no free enemy the spawner waits a frame at a time, and takes the next one freed at once.
        EZObjectPools.EZObjectPool pool = EnemyPool.instance.GetSelectPool();
        // With every pooled enemy active the spawner finds none free; Runs(2f) confirms it keeps
        // waiting without failing.
        Fill(pool);
        Assert.True(Runs(2f));
        pool.transform.GetChild(0).gameObject.SetActive(false);
        // A single step is enough for the waiting spawner to take the enemy just freed.
        Engine.Step();
        Assert.True(pool.transform.GetChild(0).position.y > 9); // at the spawner
    }

    [Fact]
    public void Store_PurchaseGoesToBillingWhichAnswersUnpaid()
    {
        ToSelect();
        Press("Store#1.B_BUY");
        Press("Store#3.B_BUY");
        Assert.False(C_Data.instance.NoAds);
        Assert.False(C_Data.instance.CoinDouble);
    }

    [Fact]
    public void SelectToGame_LoadsGameSceneAndDropsSelectScreen()
    {
        ToSelect();
        Upgrade row = C_Data.instance.upgrade.upgradeList[0];
        Press("UI_Select.B_START");
        Assert.Equal("04. Game", Engine.sceneName);
        Assert.True(C_Select.instance == null);
        // The row was destroyed with the select scene, so Unity's == reports it null, yet its
        // managed fields can still be read.
        Assert.True(row == null);
        Assert.Equal(1, row.lv);
        Assert.Equal(Enum.SCENE.GAME, C_Scene.instance.scene);
    }
}
