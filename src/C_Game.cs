/*
 * Runs one play session as a singleton that other controllers reach through C_Game.instance,
 * alternating between an avoid phase and a shooting phase. Setting Time to 10 or more starts
 * ChangeMode, which drains Time every frame and at zero switches to shooting, raises Stage and
 * restarts enemy spawning; the next refill to 10 runs the stage-clear effect and returns to
 * avoiding. The Count setter turns the score into achievements and pattern phases. Sub-units in
 * equipItemList act as lives for BreakSubUnit, and an empty list leads to GameOver. Tutorial steps
 * are keyed on tutorialCount and pause play by setting timeScale to 0.
 */
using DG.Tweening;
using EZObjectPools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class C_Game : MonoBehaviour
{
    public static C_Game instance;
    /// <summary>
    /// Live enemies and items on screen; StageClearCoroutine and GameOver empty these lists, so an
    /// object not added here is not removed by a stage clear.
    /// </summary>
    public List<GameObject> enemyList = new List<GameObject>();
    public List<GameObject> itemList = new List<GameObject>();
    /// <summary>
    /// Equipped sub-units in equip order; index 0 is the one BreakSubUnit removes first and the one
    /// tutorial steps 4 and 7 point at.
    /// </summary>
    public List<GameObject> equipItemList = new List<GameObject>();

    public GameObject centerObject;
    public Transform subUnitParent;
    public Transform target;
    public GameObject cam;

    public Enum.GAME gameEnum;
    public Unit unit;

    private int stage;
    public int Stage
    {
        get { return stage; }
        set { stage = value; }
    }

    public GameObject coins; // 코인
    public Transform coin; // 이펙트 코인
    private float time;
    public float Time
    {
        get { return time; }
        // Clamps at 10 and, on reaching it, starts a new ChangeMode run: setting 12 stores 10,
        // starts the coroutine and sends 10 to the bar. Values below 10, including the countdown
        // inside ChangeMode, only update the bar.
        set 
        {
            time = value;
            if (time >= 10f)
            {
                time = 10f;
                StartCoroutine(ChangeMode());
            }
            UI_Game.instance.UpdateHpBar(time);
        }
    }

    

    private int count;
    public int Count
    {
        get { return count; }
        set
        {
            count = value;
            UI_Game.instance.UpdateEnemyCountText();
            // The else-if chain grants at most one score achievement per assignment, highest
            // first: a jump from 900 to 3100 unlocks the 3000 one now, then 2000 and 1000 on the
            // next two assignments. The C_Data flags stop repeats in the session and the
            // ObscuredPrefs flags store them across runs.
            if (count > 3000 && !C_Data.instance.score3000)
            {
                C_GPGS.instance.UpdateAchievement("whiteHole_score3000");
                C_Data.instance.score3000 = true;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("whiteHole_score3000", true);
            }
            else if (count > 2000 && !C_Data.instance.score2000)
            {
                C_GPGS.instance.UpdateAchievement("whiteHole_score2000");
                C_Data.instance.score2000 = true;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("whiteHole_score2000", true);
            }
            else if (count > 1000 && !C_Data.instance.score1000)
            {
                C_GPGS.instance.UpdateAchievement("whiteHole_score1000");
                C_Data.instance.score1000 = true;
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("whiteHole_score1000", true);
            }
            // Pattern thresholds are multiples of 250: at 251 a pattern starts and patternCount
            // becomes 2, so the next one needs more than 500 and checkPattern back at false, which
            // this class never sets. Below that, the separate one-off first pattern fires once the
            // count passes 100.
            if (count > 250 * patternCount && checkPattern == false)
            {
                checkPattern = true;
                patternCount++;
                StartCoroutine(C_Enemy.instance.ChangePattern(false));
                StartCoroutine(ChangePattern());
            }
            else if (count > 100 && firstPattern == false)
            {
                firstPattern = true;
                StartCoroutine(C_Enemy.instance.ChangePattern(true));
                StartCoroutine(ChangePattern());
            }
        }
    }

    private bool firstPattern; // 첫 패턴전에 지나갔는지
    public bool checkPattern;
    /// <summary>
    /// Multiplier for the next 250-point pattern threshold.
    /// </summary>
    private int patternCount = 1;
    public int inGameCoinCount;

    // 화면 연출
    [System.NonSerialized]
    public bool stageClearStop;
    public GameObject distortionEffect;

    /// <summary>
    /// True from the moment the countdown hits zero until shooting begins 0.5 s later; C_Item
    /// checks it to hold off item spawning.
    /// </summary>
    public bool changeMode;
    /// <summary>
    /// Lets the first ChangeMode run, started from Start, skip the stage-clear effect and the enemy
    /// stop.
    /// </summary>
    private bool firstMode;
    public bool patternTime;

    // 타임 체크 이펙트
    private bool timeCheckEffect = true;

    /// <summary>
    /// Each of the four setters below mirrors its count to a UI label as "x" plus the number, so 3
    /// shows "x3"; NockbackNumber writes to the canon label.
    /// </summary>
    private int chainNumber;
    private int splashNumber;
    private int guideNumber;
    private int nockbackNumber;

    public int ChainNumber
    {
        get { return chainNumber; }
        set
        {
            chainNumber = value;
            UI_Game.instance.chain.text = "x" + chainNumber;
        }
    }
    public int SplashNumber
    {
        get { return splashNumber; }
        set
        {
            splashNumber = value;
            UI_Game.instance.splash.text = "x" + splashNumber;
        }
    }
    public int GuideNumber
    {
        get { return guideNumber; }
        set
        {
            guideNumber = value;
            UI_Game.instance.guide.text = "x" + guideNumber;
        }
    }
    public int NockbackNumber
    {
        get { return nockbackNumber; }
        set 
        {
            nockbackNumber = value;
            UI_Game.instance.canon.text = "x" + nockbackNumber;
        }
    }

    public int tutorialCount;


    private void Awake()
    {
        // Assigned in Awake so other components can reach the instance from their Start; the scene
        // is marked GAME so C_Particle picks game pools.
        instance = this;
        C_Scene.instance.scene = Enum.SCENE.GAME;
        gameEnum = Enum.GAME.AVOID;
        firstMode = true;
        if (!C_Data.instance.NoAds)
        {
            C_AD.instance.ShowBanner();
        }
    }

    private void Start()
    {
        // 서브 유닛 개수
        ChainNumber = 0;
        SplashNumber = 0;
        GuideNumber = 0;
        NockbackNumber = 0;
        
        // 게임 시작
        if (C_Data.instance.Tutorial)
        {
            tutorialCount = 0;
            Tutorial();
        }
        else
        {
            // Goes through the setter, so this is what starts the first ChangeMode and its
            // 10-second countdown; the tutorial path leaves Time alone.
            Time = 10f;
            C_Enemy.instance.StartMakeEnemy();
            C_Item.instance.MakeItems();
        }
    }

    /// <summary>
    /// Shows the tutorial overlay, gives the player one splash sub-unit and, for step 0, places
    /// circle, line and text from the per-step arrays indexed by tutorialCount. Other step values
    /// only show the overlay and add the unit.
    /// </summary>
    public void Tutorial()
    {

        UI_Game.instance.tutorialPopup.SetActive(true);
        UI_Game.instance.firstTutorialImage.SetActive(true);
        UI_Game.instance.TutorialObjectActive();

        UI_Game.instance.tutorialLine.SetActive(false);
        UI_Game.instance.tutorialText.SetActive(false);
        MakeSubUnit();

        if(tutorialCount == 0)
        {
            UI_Game.instance.tutorialCircle.transform.position = UI_Game.instance.tutorialCircle_Position[tutorialCount];
            UI_Game.instance.tutorialLine.transform.position = UI_Game.instance.tutorialLine_Position[tutorialCount];
            UI_Game.instance.tutorialText.transform.position = UI_Game.instance.tutorialText_Position[tutorialCount];
            UI_Game.instance.tutorialCircle.transform.localScale = UI_Game.instance.tutorialCircle_Scale[tutorialCount];

            UI_Game.instance.tutorialTextMesh.text = UI_Game.instance.tutorialText_text[instance.tutorialCount];
            UI_Game.instance.tutorialCircle.GetComponent<ScalePyoing>().SetScale();
        }
        
    }

    /// <summary>
    /// Spawns a splash sub-unit under subUnitParent, counts it, and pops its visible child from
    /// scale 0 to 1 over 0.3 s.
    /// </summary>
    public void MakeSubUnit()
    {
        Transform splashUnit = Instantiate(C_Data.instance.ReturnSubUnit("SPLASH"), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0), instance.subUnitParent).transform;
        SplashNumber++;
        // Angle of this object's position around the origin in degrees, minus 90 so a point
        // straight above gives 0: (0, 1) gives 90 - 90 = 0; at the origin Atan2 returns 0, giving
        // -90.
        float t_angle = Mathf.Atan2(transform.position.y, transform.position.x) / Mathf.PI * 180 - 90;

        splashUnit.rotation = Quaternion.AngleAxis(t_angle, Vector3.forward);
        splashUnit.GetChild(0).localScale = new Vector3(0, 0, 1);
        splashUnit.GetChild(0).DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutBack);

        // Being in equipItemList makes the unit a life for BreakSubUnit and lets ChangeMode start
        // and stop its shooting.
        instance.equipItemList.Add(splashUnit.gameObject);
        instance.itemList.Remove(gameObject);
    }

    /// <summary>
    /// Flags a pattern phase, swaps the timer text for a blinking mark, and restores both when the
    /// wait ends.
    /// </summary>
    private IEnumerator ChangePattern()
    {
        C_Sound.instance.PlayPattern();
        C_Sound.instance.PauseMusic();
        patternTime = true;
        UI_Game.instance.timeText.gameObject.SetActive(false);
        UI_Game.instance.mark.SetActive(true);
        UI_Game.instance.mark.GetComponent<SpriteRenderer>().DOFade(0.2f, 0.2f).SetLoops(-1, LoopType.Yoyo);
        // Duration grows by a third of a second per stage: stage 0 lasts 5 s, stage 3 lasts 6 s,
        // stage 4 about 6.33 s; the float divisor keeps the fraction.
        yield return new WaitForSeconds(5f + stage / 3f);
        patternTime = false;
        // The endless yoyo fade is killed before alpha is set back to 1, or the tween would keep
        // overwriting it.
        UI_Game.instance.mark.GetComponent<SpriteRenderer>().DOKill();
        UI_Game.instance.mark.GetComponent<SpriteRenderer>().DOFade(1, 0f);
        UI_Game.instance.mark.SetActive(false);
        UI_Game.instance.timeText.gameObject.SetActive(true);
    }

    private WaitForSeconds changeModeTime = new WaitForSeconds(0.5f);

    /// <summary>
    /// Avoid phase plus the switch into shooting. Except on the first run, it first clears the
    /// stage, stops all shooting and enemy spawning, shows the backgrounds and empties bullets,
    /// waits 0.5 s and restarts spawning for avoiding. It then drains Time frame by frame until it
    /// drops below 0, switches everything to shooting, and ends by raising Stage.
    /// </summary>
    private IEnumerator ChangeMode()
    {
        
        if(firstMode == false)
        {
            StageClearEffect();
            C_Sound.instance.PlayStageChange();

            UI_Game.instance.UpdateGoAvoidColor();

            unit.StopShoot();
            C_Enemy.instance.StopMakeEnemy();
            UI_Game.instance.logtitle.DOFade(1, 0f);

            foreach (var subUnit in equipItemList)
            {
                subUnit.transform.GetChild(0).GetComponent<SubUnit>().StopShoot();
            }

            // 배경 색깔 바꾸고 총알 사라지게 처리
            foreach (GameObject background in UI_Game.instance.background)
            {
                background.SetActive(true);
            }
            BulletPools.instance.Clear();
            UI_Game.instance.timeText.color = Color.red;

            yield return changeModeTime;

            C_Sound.instance.PlayFever();

            gameEnum = Enum.GAME.AVOID;
            C_Enemy.instance.StartMakeEnemy();
        }
        else
        {
            firstMode = false;
            C_Sound.instance.PlayFever();
            gameEnum = Enum.GAME.AVOID;
        }

        while (true)
        {
            // With timeScale 0, deltaTime is 0, so a paused tutorial freezes the countdown.
            if (UnityEngine.Time.deltaTime > 0) 
            {
                Time -= UnityEngine.Time.deltaTime;
            }

            // timeCheckEffect makes the warning blink and sound start once per countdown, when
            // under 3 s remain; it is rearmed when the countdown ends.
            if(Time < 3 && timeCheckEffect == true)
            {
                timeCheckEffect = false;
                UI_Game.instance.logtitle.DOFade(0.1f, 0.2f).SetLoops(-1, LoopType.Yoyo);
                C_Sound.instance.PlayTimeSound();
            }
            
            if (Time < 0)
            {
                // Set to 0 so the bar never receives a negative value; 0 is below 10, so this does
                // not start another ChangeMode.
                Time = 0;
                UI_Game.instance.logtitle.DOKill();
                timeCheckEffect = true;
                C_Sound.instance.PlayStageChange();

                UI_Game.instance.UpdateGoShootingColor();

                changeMode = true;
                StageClearEffect();
                unit.ShootStart();
                C_Enemy.instance.StopMakeEnemy();

                UI_Game.instance.logtitle.DOFade(0.2f, 0f);
                UI_Game.instance.timeText.color = Color.white;

                // 배경 색깔 바꿈

                foreach (GameObject background in UI_Game.instance.background)
                {
                    background.SetActive(false);
                }

                foreach (var subUnit in equipItemList)
                {
                    subUnit.transform.GetChild(0).GetComponent<SubUnit>().StartShoot();
                }

                yield return changeModeTime;

                C_Sound.instance.PlayInGame();
                break;
            }

            yield return null;
        }

        // Each finished countdown raises Stage by one, which lengthens later pattern phases.
        gameEnum = Enum.GAME.SHOOTING;
        Stage++;
        changeMode = false;
        C_Enemy.instance.StartMakeEnemy();

        // Tutorial step 4: the loop body runs once, because it clears waitTutorialButton, and only
        // if that flag was set. After 1 s of shooting it circles the first sub-unit, which must
        // exist, then freezes play with timeScale 0.
        if (instance.tutorialCount == 4)
        {
            while (UI_Game.instance.waitTutorialButton)
            {
                yield return new WaitForSeconds(1f);
                UI_Game.instance.tutorialPopup.SetActive(true);
                UI_Game.instance.tutorialRealButton.SetActive(true);
                UI_Game.instance.tutorialButton.SetActive(true);
                UI_Game.instance.tutorialNextButtonUnTouch.SetActive(true);
                UI_Game.instance.TutorialObjectActive();
                UI_Game.instance.tutorialCircle.transform.position = equipItemList[0].transform.GetChild(0).position;
                UI_Game.instance.tutorialCircle.transform.localScale = new Vector3(1, 1, 1);
                Vector3 pos = UI_Game.instance.tutorialCircle.transform.position;
                
                // Line and text go on the side of the circle nearer the centre: for a circle at
                // (2, 1) the line lands at (0.52, 0.7) and the text at (0, 0); on the left side
                // the line is mirrored with scale -1 and the offsets flip.
                if(pos.x >= 0)
                {
                    UI_Game.instance.tutorialLine.transform.eulerAngles = new Vector3(0, 0, 180);
                    UI_Game.instance.tutorialLine.transform.position = new Vector3(pos.x - 1.48f, pos.y - 0.3f, pos.z);
                    UI_Game.instance.tutorialText.transform.position = new Vector3(pos.x - 2f, pos.y - 1, pos.z);
                }
                else
                {
                    UI_Game.instance.tutorialLine.transform.eulerAngles = new Vector3(0, 0, 180);
                    UI_Game.instance.tutorialLine.transform.localScale = new Vector3(-1, 1, 1);
                    UI_Game.instance.tutorialLine.transform.position = new Vector3(pos.x + 1.48f, pos.y + 0.3f, pos.z);
                    UI_Game.instance.tutorialText.transform.position = new Vector3(pos.x + 2, pos.y - 1, pos.z);
                }

                UI_Game.instance.tutorialTextMesh.text = UI_Game.instance.tutorialText_text[instance.tutorialCount];
                UI_Game.instance.waitTutorialButton = false;
                UI_Game.instance.tutorialCircle.GetComponent<ScalePyoing>().SetScale();
                UnityEngine.Time.timeScale = 0;
            }
        }
    }

    private WaitForSeconds gameOverTime = new WaitForSeconds(0.6f);
    /// <summary>
    /// Non-null once GameOver has started; BreakSubUnit checks it so the game-over sequence starts
    /// once.
    /// </summary>
    private Coroutine gameOver;
    /// <summary>
    /// Ends the run: records a new best count, stops music, spawning and shooting, clears lists and
    /// bullet pools, grows the game-over effect to scale 15 over 0.6 s, then shows the popup and,
    /// unless ads are off, an interstitial.
    /// </summary>
    public IEnumerator GameOver()
    {
        C_AD.instance.HideBanner();
        C_Sound.instance.StopMusic();
        C_Sound.instance.PlayGameOver();

        // Strictly greater, so tying the best leaves it unchanged.
        if (count > C_Data.instance.BestCount)
        {
            C_Data.instance.BestCount = count;
        }
        C_Enemy.instance.StopMakeEnemy();
        UI_Game.instance.InitGameOver();

        // Puts the camera and the timer text back at their rest positions before the game-over
        // effect.
        cam.transform.position = new Vector3(0, 0, -10f);
        UI_Game.instance.timeText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

        unit.StopShoot();
        itemList.Clear();
        enemyList.Clear();
        BulletParticlePools.instance.Clear();
        BulletPools.instance.Clear();

        UI_Game.instance.holeCollider.enabled = false;
        UI_Game.instance.gameOverParticle1.SetActive(true);
        UI_Game.instance.gameOverParticle2.SetActive(true);
        UI_Game.instance.gameOverEffect.SetActive(true);
        UI_Game.instance.off.SetActive(false);
        UI_Game.instance.timeText.gameObject.SetActive(false);
        UI_Game.instance.gameOverEffect.transform.DOScale(new Vector3(15, 15, 1), 0.6f);

        yield return gameOverTime;
        
        // Stage goes back to 0 only after the wait, so anything reading it during those 0.6 s
        // still sees the stage reached.
        Stage = 0;
        UI_Game.instance.gameOverPopup.SetActive(true);
        UI_Game.instance.coinText.GetComponent<RectTransform>().anchoredPosition = new Vector2(568f, 1006f);

        if (!C_Data.instance.NoAds)
        {
            C_AD.instance.ShowInterstitialAd();
        }
    }

    private WaitForSeconds subUnitTime = new WaitForSeconds(0.3f);
    private GameObject itemParticle;
    /// <summary>
    /// Spends one life: after 0.3 s the oldest sub-unit is uncounted, bursts into particles tinted
    /// with its sprite colour, fades out and leaves equipItemList. With no sub-unit left it starts
    /// GameOver instead.
    /// </summary>
    public IEnumerator BreakSubUnit()
    {
        if(equipItemList.Count > 0)
        {
            yield return subUnitTime;
            GameObject item = equipItemList[0];

            // Instantiated copies carry a "(Clone)" suffix, so these names map each prefab to its
            // counter; any other name changes no counter.
            switch (item.name)
            {
                case "SPLASH(Clone)": SplashNumber--; break;
                case "CHAIN(Clone)": ChainNumber--; break;
                case "NOCKBACK(Clone)": NockbackNumber--; break;
                case "GUIDE(Clone)": GuideNumber--; break;
            }
            if (C_Particle.instance.itemParticlePool.TryGetNextObject(item.transform.GetChild(0).position, item.transform.rotation, out itemParticle))
            {
                SpriteRenderer spriteRenderer = item.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
                ParticleSystem.MainModule main =
                    itemParticle.GetComponent<ParticleSystem>().main;
                // Sprite RGB with a random alpha from 0.5 to 1 for each burst.
                Color color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, UnityEngine.Random.Range(0.5f, 1f));
                main.startColor = color;
            }

            // Tutorial step 7 works like step 4 in ChangeMode, but pauses first and then waits
            // until something else sets timeScale above 0 before the sub-unit is removed.
            if(instance.tutorialCount == 7)
            {
                while (UI_Game.instance.waitTutorialButton)
                {
                    UI_Game.instance.tutorialPopup.SetActive(true);
                    UnityEngine.Time.timeScale = 0;
                    UI_Game.instance.tutorialRealButton.SetActive(true);
                    UI_Game.instance.tutorialButton.SetActive(true);
                    UI_Game.instance.tutorialNextButtonUnTouch.SetActive(true);
                    UI_Game.instance.TutorialObjectActive();
                    UI_Game.instance.tutorialCircle.transform.position = equipItemList[0].transform.GetChild(0).position;
                    UI_Game.instance.tutorialCircle.transform.localScale = new Vector3(1, 1, 1);
                    Vector3 pos = UI_Game.instance.tutorialCircle.transform.position;

                    if (pos.x >= 0)
                    {
                        UI_Game.instance.tutorialLine.transform.eulerAngles = new Vector3(0, 0, 180);
                        UI_Game.instance.tutorialLine.transform.position = new Vector3(pos.x - 1.48f, pos.y - 0.3f, pos.z);
                        UI_Game.instance.tutorialText.transform.position = new Vector3(pos.x - 3.4f, pos.y - 0.8f, pos.z);
                    }
                    else
                    {
                        UI_Game.instance.tutorialLine.transform.eulerAngles = new Vector3(0, 0, 180);
                        UI_Game.instance.tutorialLine.transform.localScale = new Vector3(-1, 1, 1);
                        UI_Game.instance.tutorialLine.transform.position = new Vector3(pos.x + 1.48f, pos.y + 0.3f, pos.z);
                        UI_Game.instance.tutorialText.transform.position = new Vector3(pos.x + 3.4f, pos.y - 0.8f, pos.z);
                    }

                    UI_Game.instance.tutorialTextMesh.text = UI_Game.instance.tutorialText_text[instance.tutorialCount];
                    UI_Game.instance.waitTutorialButton = false;
                    UI_Game.instance.tutorialCircle.GetComponent<ScalePyoing>().SetScale();
                    if (UnityEngine.Time.timeScale <= 0)
                    {
                        while (true)
                        {
                            if (UnityEngine.Time.timeScale > 0)
                            {
                                break;
                            }
                            yield return new WaitForSeconds(UnityEngine.Time.deltaTime);
                        }
                    }
                    else
                    {
                        yield return null;
                    }
                }
            }


            // The object is disabled only when the 0.2 s fade completes, but it leaves the list at
            // once, so later calls take the next unit.
            item.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().DOFade(0, 0.2f).OnComplete(() =>
            {
                item.SetActive(false);
            });
            item.transform.DOScale(new Vector3(1.3f, 1.3f, 1), 0.2f);
            equipItemList.Remove(item);
        }
        else
        {
            // gameOver stays set after the first call, so further hits with no sub-units left
            // start nothing.
            if (gameOver == null)
            {
                gameOver = StartCoroutine(GameOver());
            }
        }
    }

    /// <summary>
    /// Recentres and enables the distortion effect for a 0.2 s position shake, and resets the outer
    /// frame to scale 1 before its scale shake so repeated calls start from rest.
    /// </summary>
    public void ShakeScreen()
    {
        distortionEffect.transform.position = new Vector3(0, 0, 0);
        distortionEffect.SetActive(true);
        distortionEffect.transform.DOShakePosition(0.2f, 3f, 10, 90, false, true);
        UI_Game.instance.outSideAni.transform.localScale = new Vector3(1, 1, 1);
        UI_Game.instance.outSideAni.transform.DOShakeScale(0.2f, 0.2f, 5);
    }

    /// <summary>
    /// Runs the same effects with the same values as ShakeScreen.
    /// </summary>
    public void ShakeSmallScreen()
    {
        distortionEffect.transform.position = new Vector3(0, 0, 0);
        distortionEffect.SetActive(true);
        distortionEffect.transform.DOShakePosition(0.2f, 3f, 10, 90, false, true);
        UI_Game.instance.outSideAni.transform.localScale = new Vector3(1, 1, 1);
        UI_Game.instance.outSideAni.transform.DOShakeScale(0.2f, 0.2f, 5);
    }

    public void ShakeEnemyScreen()
    {
        // Shakes the camera rotation for 0.3 s; the completion callback sets rotation back to
        // identity so the camera ends level.
        cam.transform.DOShakeRotation(0.3f, 2f, 100).OnComplete(() => {
            // 끝난 후에 원상 복귀 시키기
            cam.transform.rotation = Quaternion.identity;
        });
    }

    private WaitForSeconds targetTime = new WaitForSeconds(0.1f);
    private int countTargetHit;
    /// <summary>
    /// countTargetHit makes calls within 0.1 s of a started shake do nothing, so frame shakes never
    /// overlap.
    /// </summary>
    public IEnumerator ShakeTargetHit()
    {
        if (countTargetHit == 0)
        {
            countTargetHit++;
            UI_Game.instance.outSideAni.transform.DOShakeScale(0.1f, 0.5f, 5);
            yield return targetTime;
            countTargetHit--;
        }
    }

    /// <summary>
    /// Wrapper that lets non-coroutine callers start the clear.
    /// </summary>
    public void StageClearEffect()
    {
        StartCoroutine(StageClearCoroutine());
    }

    private WaitForSeconds waitClearTime = new WaitForSeconds(2f);

    /// <summary>
    /// Clears the field: for 2 s stageClearStop is true, enemies are hidden, each item bursts into
    /// particles in its own colour and is hidden, and both lists are emptied so later loops skip
    /// the hidden objects.
    /// </summary>
    private IEnumerator StageClearCoroutine()
    {
        stageClearStop = true;
        // 화면 움직임 처리
        cam.transform.position = new Vector3(0, 0, -10f);
        UI_Game.instance.timeText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

        foreach(GameObject enemy in enemyList)
        {
            enemy.SetActive(false);
        }

        foreach(GameObject item in itemList)
        {
            if (C_Particle.instance.itemParticlePool.TryGetNextObject(item.transform.position, item.transform.rotation, out itemParticle))
            {
                ParticleSystem.MainModule main =
                    itemParticle.GetComponent<ParticleSystem>().main;
                    main.startColor = item.GetComponent<Item>().c;
            }
            item.SetActive(false);
        }
        itemList.Clear();
        enemyList.Clear();

        UI_Game.instance.bombEffect.SetActive(true);
        yield return waitClearTime;
        stageClearStop = false;

    }

    WaitForSeconds coinTime = new WaitForSeconds(0.006f);

    /// <summary>
    /// Coin reward animation: scatters every child of coins, one per 0.006 s, flies them all to the
    /// coin icon, then credits inGameCoinCount. buttonState is Touch while it runs and NotTouch
    /// after.
    /// </summary>
    public IEnumerator MakeCoin()
    {
        UI_Game.instance.buttonState = Enum.BUTTON.Touch;
        // This local count hides the score field; it only paces the sound to every tenth coin,
        // such as coins 10, 20 and 30.
        int count = 0;
        foreach (Transform t in coins.transform)
        {
            // Integer Random.Range excludes the maximum, so positions fall within -530..529 by
            // -910..909.
            t.GetComponent<RectTransform>().anchoredPosition = new Vector2(UnityEngine.Random.Range(-530, 530), Random.Range(-910, 910));
            t.gameObject.SetActive(true);
            count++;

            if (count % 10 == 0)
            {
                C_Sound.instance.PlayCoin();
            }

            yield return coinTime;
        }

        foreach (Transform t in coins.transform)
        {
            t.DOMove(coin.position, 0.2f).OnComplete(() =>
            {
                t.gameObject.SetActive(false);
            });
        }

        yield return new WaitForSeconds(0.1f);
        C_Data.instance.Coin += inGameCoinCount;
        UI_Game.instance.buttonState = Enum.BUTTON.NotTouch;
    }
}
