/*
 * Spawns pooled enemies at this object's position from a coroutine while the game scene is active,
 * and sets the spawn interval. In avoid mode every enemy gets the DEFENSE pattern. On tutorial
 * step one, the loop also places the tutorial markers and sets the time scale to zero. In shooting
 * mode the interval depends on the current pattern, the stage and the first upgrade's level, and
 * spawning pauses while stop is set. ChangePattern picks a random pattern and a nonzero direction,
 * then after five seconds clears the game's pattern flag and goes back to NORMAL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class C_Enemy : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so a later spawner replaces an earlier one as the shared instance.
    /// </summary>
    public static C_Enemy instance;
    GameObject enemy;
    /// <summary>
    /// While true, shooting mode spawns nothing and checks again every MAKE_ENEMY_TIME seconds;
    /// GetAllStop holds it true for two seconds.
    /// </summary>
    public bool stop = false;
    public Vector3 direction;
    Enum.PATTERN pattern;
    float responTime;
    /// <summary>
    /// Only the latest started loop is stored, so StopMakeEnemy stops that one.
    /// </summary>
    Coroutine makeEnemyCoroutine;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        direction = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
    }

    public void StartMakeEnemy()
    {
        makeEnemyCoroutine = StartCoroutine(MakeEnemy());
    }

    public void StopMakeEnemy()
    {
        // The check covers a call to StopMakeEnemy before StartMakeEnemy has run.
        if (makeEnemyCoroutine != null)
        {
            StopCoroutine(makeEnemyCoroutine);
        }
    }

    /// <summary>
    /// 슈팅 일시 정지(보스 등장 시)
    /// </summary>
    public IEnumerator GetAllStop()
    {
        stop= true;
        // This only takes effect when run with StartCoroutine, and the wait uses scaled time.
        yield return new WaitForSeconds(2f);
        stop = false;
    }

    /// <summary>
    /// stop = true 이면 함수 정지
    /// stop = false 이면 패턴에 따른 몹 소환
    /// </summary>
    IEnumerator MakeEnemy()
    {
        while (true)
        {
            // Breaking ends the coroutine, so spawning restarts only through another
            // StartMakeEnemy call.
            if (C_Scene.instance.scene == Enum.SCENE.LOADING)
            {
                break;
            }

            if (C_Scene.instance.scene == Enum.SCENE.GAME)
            {
                if (C_Game.instance.gameEnum == Enum.GAME.AVOID)
                {
                    // When the pool has no free object nothing is added, and the loop tries again
                    // on the next frame.
                    if (EnemyPool.instance.GetPool().TryGetNextObject(this.gameObject.transform.position, this.gameObject.transform.rotation, out enemy))
                    {
                        // 몹 리스트에 소환된 몹 추가
                        C_Game.instance.enemyList.Add(enemy);
                        // 몹 크기를 잘 준다.
                        enemy.transform.localScale = new Vector3(1f * Value.WORLD_SCALE, 1f * Value.WORLD_SCALE, 1f);

                        // 몹 소환 시간
                        responTime = Value.MAKE_ENEMY_TIME / 20;
                        // Avoid mode ignores the pattern field, and its wait is a twentieth of
                        // MAKE_ENEMY_TIME; for example, 2 seconds gives 0.1 seconds between
                        // spawns.
                        enemy.GetComponent<IEnemy>().Move(Enum.PATTERN.DEFENSE);
                        // 튜토리얼
                        if (C_Game.instance.tutorialCount == 1)
                        {
                            // The body clears waitTutorialButton, so it runs at most once per
                            // spawn, and the markers appear only after a one-second wait.
                            while (UI_Game.instance.waitTutorialButton)
                            {
                                yield return new WaitForSeconds(1f);
                                UI_Game.instance.TutorialObjectActive();
                                UI_Game.instance.tutorialCircle.transform.position = enemy.transform.position;
                                UI_Game.instance.tutorialCircle.transform.localScale = new Vector3(1f, 1f, 1f);
                                Vector3 pos = UI_Game.instance.tutorialCircle.transform.position;
                                // The line and text are offset by fixed world units from the
                                // circle's position.
                                UI_Game.instance.tutorialLine.transform.position = new Vector3(pos.x + 1.48f, pos.y + 0.3f, pos.z);
                                UI_Game.instance.tutorialText.transform.position = new Vector3(pos.x + 2f, pos.y + 1f, pos.z);
                                // tutorialCount is 1 here, so the second text entry is shown.
                                UI_Game.instance.tutorialTextMesh.text = UI_Game.instance.tutorialText_text[C_Game.instance.tutorialCount];
                                // 튜토리얼 버튼 동작 시작
                                UI_Game.instance.waitTutorialButton = false;
                                UI_Game.instance.tutorialCircle.GetComponent<ScalePyoing>().SetScale();
                                //버튼 누르기 기다리며 정지
                                Time.timeScale = 0f;
                            }
                        }
                        // WaitForSeconds counts scaled time, so while timeScale is zero the loop
                        // stays here until the scale is raised again.
                        yield return new WaitForSeconds(responTime);
                    }
                    else
                    {
                        yield return null;
                    }
                }
                else if (C_Game.instance.gameEnum == Enum.GAME.SHOOTING)
                {
                    if (!stop)
                    {
                        if (EnemyPool.instance.GetPool().TryGetNextObject(this.gameObject.transform.position, this.gameObject.transform.rotation, out enemy))
                        {
                            // 몹 리스트에 소환된 몹 추가
                            C_Game.instance.enemyList.Add(enemy);
                            // 몹 크기를 잘 준다.
                            enemy.transform.localScale = new Vector3(1f * Value.WORLD_SCALE, 1f * Value.WORLD_SCALE, 1f);
                            // The pattern is read on every spawn, so a ChangePattern call takes
                            // effect after the current wait ends.
                            switch (pattern)
                            {
                                case Enum.PATTERN.NORMAL:
                                    // Higher upgrade levels and stages shorten the interval. For
                                    // example, MAKE_ENEMY_TIME 1, level 10 and stage 3 give (1 -
                                    // 0.1) / (2 + 1) = 0.3 seconds.
                                    responTime = (Value.MAKE_ENEMY_TIME - C_Data.instance.upgrade.upgradeList[0].lv / 100f) / (2f + C_Game.instance.Stage / 3f);
                                    break;
                                case Enum.PATTERN.ROTATE:

                                    // ROTATE has the largest divisor, so it spawns fastest. Each
                                    // spawn also adds 0.1 to both axes of direction and
                                    // renormalizes it, turning it toward the diagonal; for
                                    // example, (1, 0) becomes about (0.996, 0.091).
                                    responTime = (Value.MAKE_ENEMY_TIME - C_Data.instance.upgrade.upgradeList[0].lv / 100f) / (10f + C_Game.instance.Stage / 3f);
                                    // 원 진형 생성 위치 차이
                                    direction = new Vector2(direction.x + 0.1f, direction.y + 0.1f).normalized;
                                    break;
                                case Enum.PATTERN.CONGESTION:
                                    responTime = (Value.MAKE_ENEMY_TIME - C_Data.instance.upgrade.upgradeList[0].lv / 100f) / (6f + C_Game.instance.Stage / 3f);
                                    break;
                                case Enum.PATTERN.GUN:
                                    // GUN has the smallest divisor, so it is the slowest of the
                                    // divided patterns.
                                    responTime = (Value.MAKE_ENEMY_TIME - C_Data.instance.upgrade.upgradeList[0].lv / 100f) / (1.1f + C_Game.instance.Stage / 3f);
                                    break;
                                case Enum.PATTERN.BIG:
                                    // BIG ignores the upgrade level, and its wait grows with the
                                    // stage; for example, stage 3 waits 6 seconds.
                                    responTime = 5f + C_Game.instance.Stage / 3f;
                                    break;
                            }

                            enemy.GetComponent<IEnemy>().Move(pattern);
                            yield return new WaitForSeconds(responTime);
                        }
                        else
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        // Stopping is polled at this interval, so spawning can resume up to
                        // MAKE_ENEMY_TIME seconds after stop clears.
                        yield return new WaitForSeconds(Value.MAKE_ENEMY_TIME);
                    }
                }
            }
        }
    }

    public void ChangeToNormalPattern()
    {
        pattern = Enum.PATTERN.NORMAL;
    }

    /// <summary>
    /// 패턴 랜덤으로 정해주기 5초 후 노말 패턴으로
    /// </summary>
    public IEnumerator ChangePattern(bool first)
    {
        // The integer Range excludes 100, giving 0 to 99. On the first call the split is 33/33/34
        // with no GUN; after that, each of the four patterns gets 25.
        int random = Random.Range(0,100);
        // 생성 패턴
        if (first)
        {
            if (random < 33)
            {
                pattern = Enum.PATTERN.CONGESTION;

            }

            else if (random < 66)
            {
                pattern = Enum.PATTERN.ROTATE;
                
            }
            else
            {
                pattern = Enum.PATTERN.BIG;
               
            }
        }
        else
        { 
            if (random < 25)
            {
                pattern = Enum.PATTERN.CONGESTION;

            }

            else if (random < 50)
            {
                pattern = Enum.PATTERN.ROTATE;

            }
            else if (random < 75)
            {
                pattern = Enum.PATTERN.GUN;

            }
            else
            {
                pattern = Enum.PATTERN.BIG;

            }
        }
        direction = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
        while (true)
        {
            // A vector too short to normalize comes back as zero, so the roll repeats once per
            // frame until the direction is nonzero.
            if (direction.x == 0f && direction.y == 0f)
            {
                direction = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;

            }
            else
                break;

            yield return null;
        }
        // 생성 중지 시간
        yield return new WaitForSeconds(5f);
        
        // 이벤트 종료, 버튼 누르기 가능
        C_Game.instance.checkPattern = false;
        
        // The pattern returns to NORMAL only after five seconds, and checkPattern is cleared
        // before that.
        ChangeToNormalPattern();
    }
}
