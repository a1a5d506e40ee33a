/*
 * Switches scenes by name, first marking the scene LOADING and emptying every pool and the enemy
 * count.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class C_Scene : MonoBehaviour
{
    public static C_Scene instance;
    public Enum.SCENE scene;

    private void Awake()
    {
        instance = this;
    }

    public void GoToLobbyScene()
    {
        scene = Enum.SCENE.LOADING;
        InitAllPoolClear();
        C_AD.instance.HideBanner();
        // Counted on each return to the lobby.
        C_Data.instance.CountRate++;
        SceneManager.LoadScene("02. Lobby");
    }
    public void GoToSelectScene()
    {
        scene = Enum.SCENE.LOADING;
        InitAllPoolClear();
        
        C_Data.instance.upgrade.upgradeList.Clear();
        C_AD.instance.HideBanner();
        SceneManager.LoadScene("03. Select");
    }
    public void GoToGameScene()
    {
        scene = Enum.SCENE.LOADING;
        InitAllPoolClear();
        SceneManager.LoadScene("04. Game");
    }

    /// <summary>
    /// Runs before LoadScene so pooled objects are inactive and the enemy count is 0 when the next
    /// scene starts.
    /// </summary>
    private void InitAllPoolClear()
    {
        BulletPools.instance.Clear();
        BulletParticlePools.instance.Clear();
        EnemyPool.instance.Clear();
        C_Particle.instance.Clear();
        ItemPool.instance.Clear();
        C_Data.instance.EnemyCount = 0;
    }
}
