/*
 * Hands out particle effects from pools chosen by scene and game mode, and hides all active pooled
 * particles on request. In the game scene the avoid phase draws from feverParticlePools and
 * shooting from particlePools; the select scene always uses particlePools.
 */
using UnityEngine;
using EZObjectPools;

public class C_Particle : MonoBehaviour
{
    public static C_Particle instance;
    public EZObjectPool[] particlePools;
    public EZObjectPool[] feverParticlePools;
    public EZObjectPool itemParticlePool;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// index must be valid in whichever array is chosen. Any other scene, such as LOADING during
    /// transitions, spawns nothing.
    /// </summary>
    public void MakeParticle(int index, Vector3 position)
    {
        if(C_Scene.instance.scene == Enum.SCENE.SELECT)
        {
            particlePools[index].TryGetNextObject(position, gameObject.transform.rotation);
        }
        else if(C_Scene.instance.scene == Enum.SCENE.GAME)
        {
            if (C_Game.instance.gameEnum == Enum.GAME.AVOID)
            {
                feverParticlePools[index].TryGetNextObject(position, gameObject.transform.rotation);
            }
            else
            {
                particlePools[index].TryGetNextObject(position, gameObject.transform.rotation);
            }
        }
    }

    /// <summary>
    /// Stops and hides every active particle object in all pools so none carry into the next scene;
    /// item particles are only hidden.
    /// </summary>
    public void Clear()
    {
        foreach (EZObjectPool pool in particlePools)
        {
            foreach (Transform go in pool.transform)
            {
                if (go.gameObject.activeSelf)
                {
                    go.GetComponent<ParticleSystem>().Clear();
                    go.gameObject.SetActive(false);
                }
            }
        }
        foreach (EZObjectPool pool in feverParticlePools)
        {
            foreach (Transform go in pool.transform)
            {
                if (go.gameObject.activeSelf)
                {
                    go.GetComponent<ParticleSystem>().Clear();
                    go.gameObject.SetActive(false);
                }
            }
        }
        foreach (Transform go in itemParticlePool.transform)
        {
            if (go.gameObject.activeSelf)
            {
                go.gameObject.SetActive(false);
            }
        }
    }
}
