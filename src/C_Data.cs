/*
 * Keeps the player's saved data in one scene singleton: Awake reads each value from ObscuredPrefs
 * with a first-run default and builds the upgrade, store and sub-unit tables. Most property
 * setters write the new value back at once and push score, achievement or UI updates. Other
 * scripts reach it through instance, so its Awake has to run before they read it. When clearData
 * is set, quitting the application erases the saved keys.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class C_Data : MonoBehaviour
{
    public static C_Data instance;

    /// <summary>
    /// When true, OnApplicationQuit deletes every ObscuredPrefs key, so the next run starts from
    /// the InitData defaults.
    /// </summary>
    public bool clearData;

    public Transform[] subUnits;

    public D_Upgrade upgrade;
    public D_Store store;
    public D_SubUnit subUnit;

    #region 기억 저장
    private ObscuredInt coin;
    public ObscuredInt Coin
    {
        get
        {
            return coin;
        }
        set
        {
            coin = value;
            ObscuredPrefs.SetInt("Coin", coin);

            // Each label is refreshed only when its scene's controller instance is set, and the UI
            // singleton it then calls must exist too.
            if (C_Game.instance != null)
            {
                UI_Game.instance.UpdateCoinText();
            }

            if (C_Select.instance != null)
            {
                UI_Select.instance.UpdateCoinText();
            }
        }
    }

    private ObscuredBool sound;
    public ObscuredBool Sound
    {
        get
        {
            return sound;
        }
        set
        {
            sound = value;
            ObscuredPrefs.SetBool("Sound", sound);
        }
    }

    private ObscuredBool music;
    public ObscuredBool Music
    {
        get
        {
            return music;
        }
        set
        {
            music = value;
            ObscuredPrefs.SetBool("Music", music);

            // Turning music off stops the track at once; turning it on starts nothing, and the
            // next PlayMusic call starts it because PlayMusic checks this flag.
            if(!music)
            {
                C_Sound.instance.StopMusic();
            }
        }
    }

    private ObscuredBool noAds;
    public ObscuredBool NoAds
    {
        get
        {
            return noAds;
        }
        set
        {
            noAds = value;
            ObscuredPrefs.SetBool("NoAds", noAds);
        }
    }

    private ObscuredBool coinDouble;
    public ObscuredBool CoinDouble
    {
        get
        {
            return coinDouble;
        }
        set
        {
            coinDouble = true;
            ObscuredPrefs.SetBool("CoinDouble", coinDouble);
        }
    }

    private ObscuredInt enemyCount;
    public ObscuredInt EnemyCount
    {
        get
        {
            return enemyCount;
        }
        set
        {
            // The current count itself is not saved; only the best and lifetime totals below reach
            // ObscuredPrefs.
            enemyCount = value;

            // Any non-zero value, not just an increase, adds one to the saved lifetime total.
            if (enemyCount !=0)
            {
                TotalEnemyCount++;
            }
            // Goes through the BestEnemyCount setter so a new best is saved; e.g. with a best of
            // 40, setting the count to 41 makes the best 41.
            if (bestEnemyCount < EnemyCount)
            {
                BestEnemyCount = enemyCount;
            }

            //Achievement
            if(enemyCount==100)
            {
                // Reported only when the count lands exactly on 100 or 1000; a jump from 99 to 101
                // reports nothing.
                C_GPGS.instance.UpdateAchievement("whiteHole_enemy100");
            }

            else if(enemyCount==1000)
            {
                C_GPGS.instance.UpdateAchievement("whiteHole_enemy1000");
            }
        }
    }

    private ObscuredInt bestEnemyCount;
    public ObscuredInt BestEnemyCount
    {
        get
        {
            return bestEnemyCount;
        }
        set
        {
            bestEnemyCount = value;
            ObscuredPrefs.SetInt("BestEnemyCount", bestEnemyCount);
        }
    }

    private ObscuredInt totalEnemyCount;
    public ObscuredInt TotalEnemyCount
    {
        get
        {
            return totalEnemyCount;
        }
        set
        {
            totalEnemyCount = value;
            ObscuredPrefs.SetInt("TotalEnemyCount", totalEnemyCount);
        }
    }

    private ObscuredInt countRate;
    public ObscuredInt CountRate
    {
        get
        {
            return countRate;
        }
        set
        {
            countRate = value;
            ObscuredPrefs.SetInt("CountRate", countRate);
        }
    }

    private int bestCount;
    public int BestCount
    {
        get
        {
            return bestCount;
        }

        set
        {
            bestCount = value;
            // Every assignment submits to the leaderboard, even a lower value, and needs
            // C_GPGS.instance to exist; the save follows the submit.
            C_GPGS.instance.UpdateLeaderBoard(Value.LEADERBOARD_ID, bestCount);
            ObscuredPrefs.SetInt("BestCount", bestCount);
        }
    }

    /// <summary>
    /// These flags and the ones below are loaded in InitData, but nothing in this class saves them,
    /// so assigning them does not touch ObscuredPrefs.
    /// </summary>
    public bool score1000;
    public bool score2000;
    public bool score3000;

    #region 박스 획득
    public bool whiteHole_Normal;
    public bool whiteHole_BlackHole;
    public bool whiteHole_Splash;
    public bool whiteHole_KnockBack;
    public bool whiteHole_Guide;
    #endregion

    private ObscuredBool tutorial;
    public ObscuredBool Tutorial
    {
        get
        {
            return tutorial;
        }

        set
        {
            tutorial = value;
            ObscuredPrefs.SetBool("Tutorial",tutorial);
        }
    }

    /// <summary>
    /// instance is set before the tables are built; C_Select.Awake reads upgrade and store, so this
    /// Awake must come first.
    /// </summary>
    private void Awake()
    {
        instance = this;
        InitData();
        InitUpgradeData();
        InitStoreData(); 
        InitSubUnit();
    }

    private void InitData()
    {
        // Writing the backing fields directly skips the setters, so loading saves nothing and
        // makes no UI or leaderboard call; a first run gets the tutorial on, 100 coins, and music
        // and sound on.
        tutorial = ObscuredPrefs.GetBool("Tutorial", true);
        coin = ObscuredPrefs.GetInt("Coin", 100);
        music = ObscuredPrefs.GetBool("Music", true);
        sound = ObscuredPrefs.GetBool("Sound", true);
        noAds = ObscuredPrefs.GetBool("NoAds", false);
        coinDouble = ObscuredPrefs.GetBool("CoinDouble", false);

        bestEnemyCount = ObscuredPrefs.GetInt("BestEnemyCount", 0);
        totalEnemyCount = ObscuredPrefs.GetInt("TotalEnemyCount", 0);
        countRate = ObscuredPrefs.GetInt("CountRate", 0);
        bestCount = ObscuredPrefs.GetInt("BestCount", 0);

        score1000 = ObscuredPrefs.GetBool("whiteHole_score1000", false);
        score2000 = ObscuredPrefs.GetBool("whiteHole_score2000", false);
        score3000 = ObscuredPrefs.GetBool("whiteHole_score3000", false);

        whiteHole_Normal = ObscuredPrefs.GetBool("whiteHole_Normal", false);
        whiteHole_BlackHole = ObscuredPrefs.GetBool("whiteHole_BlackHole", false);
        whiteHole_Splash = ObscuredPrefs.GetBool("whiteHole_Splash", false);
        whiteHole_KnockBack = ObscuredPrefs.GetBool("whiteHole_KnockBack", false);
        whiteHole_Guide = ObscuredPrefs.GetBool("whiteHole_Guide", false);
    }

    #endregion

    private void InitUpgradeData()
    {
        upgrade = new D_Upgrade();
    }

    private void InitSubUnit()
    {
        subUnit = new D_SubUnit();
    }

    private void InitStoreData()
    {
        store = new D_Store();
    }

    public Transform ReturnSubUnit(string s)
    {
        // Linear scan by GameObject name that returns the first match, or null when none matches;
        // C_Select.InitSubUnit passes the result straight to Instantiate.
        foreach(Transform child in subUnits)
        {
            if(child.name==s)
            {
                return child;
            }
        }

        return null;
    }

    private void OnApplicationQuit()
    {
        // DeleteAll also removes keys this class does not own, such as the per-upgrade levels
        // C_Select reads by upgrade name.
        if(clearData)
            ObscuredPrefs.DeleteAll();
    }
}
