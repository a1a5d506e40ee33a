/*
 * Plays the game's sounds from one object kept across scene loads: effects go through Play as
 * one-shots on audioSource, and tracks go through PlayMusic on musicSource. Both check the saved
 * Sound or Music flag in C_Data and stay silent while the scene is LOADING, so C_Data.instance and
 * C_Scene.instance must exist whenever a play method runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_Sound : MonoBehaviour
{
    public static C_Sound instance;

    [Header("SOUND")]
    public AudioClip button;
    public AudioClip normalBullet;
    public AudioClip bomb;
    public AudioClip time;
    public AudioClip splash;
    public AudioClip canon;
    public AudioClip enemyDie;

    public AudioClip getItem;

    public AudioClip chain;
    public AudioClip guide;

    public AudioClip stageChange;

    public AudioClip enemyDieFever;

    public AudioClip gameOver;

    public AudioClip coin;

    public AudioClip pattern;

    [Header("MUSIC")]
    public AudioClip inGame;

    public AudioClip fever;
    public AudioClip lobby;

    public AudioClip fever2;
    public AudioClip fever3;

    [Header("SOURCE")]
    public AudioSource audioSource;
    public AudioSource musicSource;

    private void Awake()
    {
        instance = this;

        // Passing the component keeps its whole GameObject alive across scene loads.
        DontDestroyOnLoad(this);
    }

    public void PlayButton()
    {
        Play(button);
    }

    // Bullet
    public void PlayCanonBullet()
    {
        Play(canon);
    }

    public void PlayNormalBullet()
    {
        Play(normalBullet);
    }

    public void PlayGuideBullet()
    {
        Play(guide);
    }

    public void PlaySplashBullet()
    {
        Play(splash);
    }

    public void PlayChainSound()
    {
        Play(chain);
    }

    public void PlayEnemyDie()
    {
        Play(enemyDie);
    }

    public void PlayBomb()
    {
        Play(bomb);
    }

    public void PlayTimeSound()
    {
        Play(time);
    }

    // Music
    public void PlayInGame()
    {
        PlayMusic(inGame, true);
    }

    public void PlayFever()
    {
        // The integer Range excludes 100, so ra is 0 to 99: 0 to 32 picks fever, 33 to 65 picks
        // fever2 and 66 to 99 picks fever3, a 33/33/34 split.
        int ra = Random.Range(0, 100);

        if( ra < 33)
            PlayMusic(fever);
        else if(ra<66)
            PlayMusic(fever2);
        else if (ra < 100)
            PlayMusic(fever3);
    }

    public void PlayEnemyDieFever()
    {
        Play(enemyDieFever);
    }

    public void PlayLobby()
    {
        PlayMusic(lobby);
    }

    public void PlayGetItem()
    {
        Play(getItem);
    }
    
    public void PlayStageChange()
    {
        Play(stageChange);
    }

    public void PlayGameOver()
    {
        Play(gameOver);
    }

    public void PlayPattern()
    {
        Play(pattern);
    }

    public void PlayCoin()
    {
        Play(coin);
    }

    private void Play(AudioClip ac)
    {
        // PlayOneShot overlaps any effect still sounding rather than cutting it off.
        if (C_Data.instance.Sound && C_Scene.instance.scene != Enum.SCENE.LOADING)
            audioSource.PlayOneShot(ac);
    }

    private void PlayMusic(AudioClip ac, bool delay = false)
    {
        // Asking for the track already playing does nothing, so a running track is not restarted;
        // a stopped one starts again.
        if (C_Data.instance.Music && C_Scene.instance.scene != Enum.SCENE.LOADING && (musicSource.clip!=ac || !musicSource.isPlaying))
        {
            musicSource.clip = ac;
            // Only PlayInGame asks for the delay, which starts the track after one second.
            if (delay)
                musicSource.PlayDelayed(1f);
            else
                musicSource.Play();
        }
    }

    public void PauseMusic()
    {
        musicSource.Pause();

        // Each call starts its own resume timer, so a second pause within 2.5 s is lifted by the
        // first call's timer.
        StartCoroutine(RestartMuic());
    }

    IEnumerator RestartMuic()
    {
        yield return new WaitForSeconds(2.5f);

        musicSource.UnPause();
    }

    public void StopMusic()
    {
        // Afterwards the same clip can start again, since PlayMusic also plays when isPlaying is
        // false.
        musicSource.Stop();
    }
}
