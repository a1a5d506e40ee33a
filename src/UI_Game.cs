/*
 * Drives the in-game HUD through the static instance: other game code calls its Update/Init
 * methods to refresh coins, score count, HP bar, hit flashes and mode indicators, and the UI
 * buttons call its B_ handlers. Start launches two endless coroutines, one polling Escape to close
 * popups or pause, the other spinning the mode rings and background. Time.timeScale is the shared
 * pause switch: the pause popup, Escape handling and the tutorial steps all set it to 0 or 1.
 * B_TutorialButton walks a numbered tutorial using C_Game.tutorialCount and the layout arrays
 * filled at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Game : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is only valid once this object has woken; if several exist, the
    /// last one to wake wins.
    /// </summary>
    public static UI_Game instance;

    /// <summary>
    /// Real-time wait, so the Escape repeat delay still runs out while Time.timeScale is 0; a
    /// scaled wait would never finish during pause.
    /// </summary>
    private WaitForSecondsRealtime ws = new WaitForSecondsRealtime (0.1f);

    /// <summary>
    /// Every B_ handler acts only while this is NotTouch.
    /// </summary>
    public Enum.BUTTON buttonState = Enum.BUTTON.NotTouch;

    public Text timeText;
    public Text coinText;

    public GameObject gameOverPopup;
    public GameObject pausePopup;

    public GameObject holeAni;
    public GameObject outSideAni;
    public GameObject outSideFeverAni;

    public Image sound;
    public Image music;

    public Sprite onSprite;
    public Sprite offSprite;
    public Sprite onPlay;
    public Sprite offPlay;

    public Sprite[] attackedSprite;

    public GameObject bombEffect;

    public SpriteRenderer i_avoid;
    public SpriteRenderer i_shooting;

    public Image hpbar;
    public GameObject[] background;
    public SpriteRenderer[] backgroundSpriteRenderer;

    public Image logtitle;

    public Collider2D holeCollider;
    public GameObject creditPopup;

    public GameObject gameOverEffect;
    public GameObject off;

    public GameObject gameOverParticle1;
    public GameObject gameOverParticle2;

    public Text gameOverCoin;
    public Text gameOverScore;
    public Text gameOverBestScore;

    public GameObject mark;

    public Text chain;

    public Text splash;

    public Text guide;

    public Text canon;

    public GameObject ShowAdButton;
    public GameObject adButtonText;

    public GameObject doubleText;

    public Text plusCoin;

    //Tutorial
    public GameObject tutorialCircle;
    public GameObject tutorialLine;
    public GameObject tutorialText;
    public TextMesh tutorialTextMesh;

    public GameObject tutorialButton;
    public GameObject tutorialRealButton;
    public Sprite nextSprite;
    public Text tutorialTextObject;

    public GameObject tutorialPopup;

    public GameObject tutorialNextButtonUnTouch;

    public GameObject firstTutorialImage;

    public GameObject imageBG;

    /// <summary>
    /// Indexed by tutorialCount. InitTutorialPosition overwrites slots 0, 3 and 6 at Start,
    /// replacing any inspector values there.
    /// </summary>
    public Vector3[] tutorialCircle_Position = new Vector3[8];
    public Vector3[] tutorialLine_Position = new Vector3[8];
    public Vector3[] tutorialText_Position = new Vector3[8];

    public Vector3[] tutorialCircle_Scale = new Vector3[8];

    public string[] tutorialText_text = new string[8];

    /// <summary>
    /// While true, B_TutorialButton ignores presses. In this file it is cleared only at tutorial
    /// steps 5 and 8.
    /// </summary>
    public bool waitTutorialButton;
    /// <summary>
    /// Holds the running RotateUnit coroutine so B_LEFT and B_RIGHT start it at most once and
    /// afterwards only flip its direction.
    /// </summary>
    private Coroutine rotateUnit;
    /// <summary>
    /// Direction RotateUnit reads each frame: true turns toward negative z, false toward positive
    /// z.
    /// </summary>
    private bool right;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Tutorial layout is filled before anything reads it, and both toggle icons are matched to the
    /// saved C_Data flags.
    /// </summary>
    void Start()
    {
        InitTutorialPosition ();
        UpdateCoinText ();
        InitSoundSprite ();
        InitMusicSprite ();

        StartCoroutine(animationRotate());

        StartCoroutine(Updates());
    }

    /// <summary>
    /// Polls Escape every frame and acts on the first open item in priority order: credits, pause,
    /// game over, or else opens pause. GetKey stays true while the key is held, so after handling
    /// it waits 0.1 s real time; holding Escape therefore repeats every 0.1 s, opening pause and
    /// then closing it again.
    /// </summary>
    IEnumerator Updates()
    {
        while (true)
        {
            if (Input.GetKey (KeyCode.Escape))
            {
                C_Sound.instance.PlayButton ();
                if (creditPopup.activeSelf)
                {
                    creditPopup.SetActive (false);
                }
                else if (pausePopup.activeSelf)
                {
                    pausePopup.SetActive (false);
                    // Closing pause this way must also restart the game clock that the pause step
                    // stopped.
                    Time.timeScale = 1;
                }
                else if (gameOverPopup.activeSelf)
                {
                    C_Scene.instance.GoToLobbyScene ();
                    // Time.timeScale is global and survives scene loads, so it is set back to 1
                    // here.
                    Time.timeScale = 1;
                }
                else if (!C_Data.instance.Tutorial)
                {
                    Time.timeScale = 0;
                    pausePopup.SetActive (true);
                }
                yield return ws;
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Slot 0 is the swipe step, 3 the timer step and 6 the score step; texts 0–7 match
    /// tutorialCount values.
    /// </summary>
    void InitTutorialPosition()
    {
        tutorialCircle_Position [0] = new Vector3 (0, -4.34f, 0);
        tutorialLine_Position [0] = new Vector3 (2.26f, -3.24f, 0);
        tutorialText_Position [0] = new Vector3 (3.6f, -2.8f, 0);
        tutorialCircle_Scale [0] = new Vector3 (2.4f, 2.4f, 1);

        tutorialLine_Position [3] = new Vector3 (3.704f, 6.454f, 0);
        tutorialText_Position [3] = new Vector3 (4.486f, 7.057f, 0);

        tutorialCircle_Position [6] = new Vector3 (0, 0, 0);
        tutorialCircle_Scale [6] = new Vector3 (2, 2, 1);

        tutorialLine_Position [6] = new Vector3 (1.707f, 1.057f, 0);
        tutorialText_Position [6] = new Vector3 (2.71f, 1.53f, 0);

        tutorialText_text [0] = "SWIPE SCREEN";
        tutorialText_text [1] = "AVOID\nRED ENEMY";
        tutorialText_text [2] = "GET\nITEM";

        tutorialText_text [3] = "DEFENSE MODE\nTIMER";
        tutorialText_text [4] = "ITEM WILL\nHELP YOU";
        tutorialText_text [5] = "KILL\nBLUE ENEMY";

        tutorialText_text [6] = "HIT = SCORE";
        tutorialText_text [7] = "THIS WAS YOUR LIFE";
    }

    /// <summary>
    /// The outer ring pulses between its current scale and 1.3 forever (-1 loops, yoyo). Each frame
    /// only the ring for the current mode spins, SHOOTING or otherwise, while imageBG always spins.
    /// Rotation uses scaled deltaTime, so everything stops while timeScale is 0.
    /// </summary>
    IEnumerator animationRotate()
    {
        outSideAni.transform.DOScale (new Vector3 (1.3f, 1.3f, 0), 1f).SetLoops (-1, LoopType.Yoyo);
        while (true)
        {
            if (C_Game.instance.gameEnum == Enum.GAME.SHOOTING )
                outSideAni.transform.Rotate (Vector3.forward * Time.deltaTime * Value.UNIT_ROTATE_SPEED);
            else
                outSideFeverAni.transform.Rotate (Vector3.forward * Time.deltaTime * Value.UNIT_ROTATE_SPEED);
            imageBG.transform.Rotate (Vector3.forward * Time.deltaTime * Value.UNIT_ROTATE_SPEED);
            yield return null;
        }
    }


    /// <summary>
    /// DOKill(false) stops any running fade without completing it, so rapid pickups restart from
    /// alpha 0: 0.1 s fade in, then 0.1 s fade out.
    /// </summary>
    public void UpdatePlusCoinText(int coin)
    {
        plusCoin.DOKill (false);
        plusCoin.color = new Color (plusCoin.color.r, plusCoin.color.g, plusCoin.color.b, 0);
        plusCoin.DOFade (1, 0.1f).OnComplete (delegate() {
            plusCoin.DOFade (0, 0.1f);
        });
        plusCoin.text = "+" + coin;
    }

    /// <summary>
    /// Cross-fades the mode indicators over 0.8 s and shows the normal ring; UpdateGoAvoidColor
    /// does the mirror image.
    /// </summary>
    public void UpdateGoShootingColor()
    {
        i_avoid.DOFade (0, 0.8f);
        i_shooting.DOFade (1, 0.8f);
        outSideFeverAni.SetActive (false);
        outSideAni.SetActive (true);
    }

    public void UpdateGoAvoidColor()
    {
        i_avoid.DOFade (1, 0.8f);
        i_shooting.DOFade (0, 0.8f);
        outSideFeverAni.SetActive (true);
        outSideAni.SetActive (false);
    }

    public void UpdateCoinText()
    {
        coinText.text = C_Data.instance.Coin.ToString ();
    }

    public void UpdateEnemyCountText()
    {
        timeText.text = C_Game.instance.Count.ToString ();
    }

    /// <summary>
    /// Divides by 10 to map 0–10 onto fill 0–1, e.g. 7.5 becomes 0.75, tweened over 0.3 s; the fill
    /// amount is clamped to 0–1.
    /// </summary>
    public void UpdateHpBar(float time)
    {
        hpbar.DOFillAmount (time / 10f, 0.3f);
    }

    /// <summary>
    /// Flashes the bar and every background renderer red for 0.1 s, then back to white. The foreach
    /// variable is fresh per iteration, so each callback recolours its own renderer.
    /// </summary>
    public void HpBarColliderEffect()
    {
        hpbar.DOColor (Color.red, 0.1f).OnComplete (delegate() {
            hpbar.DOColor (Color.white, 0.1f);
        });

        foreach(SpriteRenderer sr in backgroundSpriteRenderer)
        {
            sr.DOColor (Color.red, 0.1f).OnComplete (delegate() {
                sr.DOColor (Color.white, 0.1f);
            });
        }
    }

    /// <summary>
    /// Restores timeScale before leaving, since this is reachable from the paused popup, and clears
    /// the run's coin tally.
    /// </summary>
    public void B_HOME()
    {
        if (buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            Time.timeScale = 1;
            C_Game.instance.inGameCoinCount = 0;
            C_Scene.instance.GoToLobbyScene ();
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    public void B_RETRY()
    {
        if(buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            Time.timeScale = 1;
            C_Scene.instance.GoToSelectScene ();
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    public void B_PAUSE()
    {
        if(buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            Time.timeScale = 0;
            pausePopup.SetActive (true);
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    public void B_RESUME()
    {
        if(buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            Time.timeScale = 1;
            pausePopup.SetActive (false);
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    public void B_SOUND()
    {
        if(buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            // Flips the saved flag, then refreshes the icon from it.
            C_Data.instance.Sound = C_Data.instance.Sound ? false : true;
            InitSoundSprite ();
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    public void B_MUSIC()
    {
        if(buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            C_Data.instance.Music = C_Data.instance.Music ? false : true;
            InitMusicSprite ();
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    public void B_LEADERBOARD()
    {
        if(buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            C_GPGS.instance.ShowLeaderBoard ();
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    public void B_ACHIVEMENT()
    {
        if(buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            C_GPGS.instance.ShowAchievement ();
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    public void B_RATEUS()
    {
        if(buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            // The market: scheme opens the store app's page for Value.MARKET_ANDROID_ID.
            Application.OpenURL ("market://details?id=" + Value.MARKET_ANDROID_ID);
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    public void B_CREDIT()
    {
        if(buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            creditPopup.SetActive (true);
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    public void B_CREDIT_CLOSE()
    {
        if(buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            creditPopup.SetActive (false);
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    public void B_AD()
    {
        if (buttonState == Enum.BUTTON.NotTouch)
        {
            C_Sound.instance.PlayButton ();
            buttonState = Enum.BUTTON.Touch;
            // Music is stopped before the rewarded video starts.
            C_Sound.instance.StopMusic ();
            C_AD.instance.ShowRewardedVideo ();
            buttonState = Enum.BUTTON.NotTouch;
        }
    }

    /// <summary>
    /// Sound and music icons share the same on/off sprite pair.
    /// </summary>
    void InitSoundSprite()
    {
        sound.sprite = C_Data.instance.Sound ? onSprite : offSprite;
    }

    void InitMusicSprite()
    {
        music.sprite = C_Data.instance.Music ? onSprite : offSprite;
    }

    /// <summary>
    /// Shows the hit mark in solid red with a random attacked sprite. Random.Range with ints
    /// excludes its upper bound, so any index from 0 to Length-1 can be picked; the array needs at
    /// least one sprite. InitEnemyColliderUnit does the same steps.
    /// </summary>
    public void InitHoleAnimation()
    {
        SpriteRenderer holeRenderer = holeAni.GetComponent<SpriteRenderer>();
        holeRenderer.color = new Color32(255, 0, 0, 255);
        holeRenderer.sprite = attackedSprite[Random.Range (0, attackedSprite.Length)];
        holeAni.transform.rotation = Random.rotation;
        holeAni.transform.rotation = new Quaternion (holeAni.transform.rotation.x, holeAni.transform.rotation.y, 0, 0);
        holeAni.SetActive (true);
    }

    public void InitEnemyColliderUnit()
    {
        SpriteRenderer holeRenderer = holeAni.GetComponent<SpriteRenderer> ();
        holeRenderer.sprite = attackedSprite[Random.Range (0, attackedSprite.Length)];
        holeRenderer.color = new Color32 (255, 0, 0, 255);
        holeAni.transform.rotation = Random.rotation;
        holeAni.transform.rotation = new Quaternion (holeAni.transform.rotation.x, holeAni.transform.rotation.y, 0, 0);
        holeAni.SetActive (true);
    }

    /// <summary>
    /// Score comes from the run's count, best score from saved data, and coins from this run's
    /// tally.
    /// </summary>
    public void InitGameOver()
    {
        gameOverScore.text = C_Game.instance.Count.ToString ();
        gameOverBestScore.text = C_Data.instance.BestCount.ToString ();
        gameOverCoin.text = C_Game.instance.inGameCoinCount.ToString ();
    }

    /// <summary>
    /// Each accepted press hides the overlay and advances tutorialCount, then runs the branch for
    /// the new value: 1 starts enemies, 2 spawns items, 3 points at the HP bar, 4 resumes with Time
    /// set to 10, 5 circles the first enemy, 6 uses the preset layout, 7 closes the popup and 8
    /// ends the tutorial. Pointing steps end with timeScale 0 so play stays frozen until the next
    /// press. Values above 8 only hide the overlay.
    /// </summary>
    public void B_TutorialButton()
    {
        if (!waitTutorialButton)
        {
            TutorialObjectDeActive ();
            C_Game.instance.tutorialCount++;

            if( C_Game.instance.tutorialCount == 1)
            {
                waitTutorialButton = true;

                firstTutorialImage.SetActive (false);
                C_Enemy.instance.StartMakeEnemy ();
            }
            else if( C_Game.instance.tutorialCount == 2)
            {
                Time.timeScale = 1;
                waitTutorialButton = true;
                C_Item.instance.MakeItems ();
            }
            else if (C_Game.instance.tutorialCount == 3)
            {
                Time.timeScale = 1;
                TutorialObjectActive ();
                tutorialCircle.SetActive (false);

                // Native size, then tripled: for example a 100×40 sprite becomes 300×120 for the
                // large PLAY button.
                Image img = tutorialRealButton.GetComponent<Image> ();
                img.sprite = onPlay;
                img.SetNativeSize ();
                Vector2 v = tutorialRealButton.GetComponent<RectTransform> ().sizeDelta;
                tutorialRealButton.GetComponent<RectTransform> ().sizeDelta = v * 3;
                tutorialTextObject.text = "PLAY";

                tutorialRealButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -830);

                // Converts the HP bar's position from screen to world coordinates so the
                // world-space line and text can sit 4 units to its right.
                Vector3 pos = Camera.main.ScreenToWorldPoint (hpbar.transform.position);
                tutorialLine.transform.position = new Vector3 (pos.x + 4, pos.y, 0);
                // A y scale of −1 flips the line vertically; steps 4 and 5 set it back to 1.
                tutorialLine.transform.localScale = new Vector3 (1, -1, 1);
                tutorialText.transform.position = new Vector3 (pos.x + 4, pos.y - 1, 0);
                // Index 3 shows the timer text.
                tutorialTextMesh.text = tutorialText_text [C_Game.instance.tutorialCount];

                tutorialCircle.GetComponent<ScalePyoing> ().SetScale ();
                Time.timeScale = 0;
            }
            else if (C_Game.instance.tutorialCount == 4)
            {
                tutorialPopup.SetActive (false);
                Time.timeScale = 1;
                tutorialLine.transform.localScale = new Vector3 (1, 1, 1);
                waitTutorialButton = true;
                // Sets C_Game's Time to 10 as play resumes.
                C_Game.instance.Time = 10;

                // Restores the small NEXT button that step 3 replaced, at its corner position.
                tutorialRealButton.GetComponent<Image> ().sprite = nextSprite;
                tutorialRealButton.GetComponent<Image> ().SetNativeSize ();

                tutorialRealButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (484.8f, -913.5f);

                tutorialTextObject.text = "NEXT";

                tutorialButton.SetActive (false);
                tutorialNextButtonUnTouch.SetActive (false);
                tutorialRealButton.SetActive (false);
            }
            else if (C_Game.instance.tutorialCount == 5)
            {
                Time.timeScale = 1;
                tutorialLine.transform.eulerAngles = new Vector3(0, 0, 0);
                tutorialLine.transform.localScale = new Vector3 (1, 1, 1);
                TutorialObjectActive ();
                // Needs at least one entry in enemyList; the circle is placed on the first one,
                // and index 5 shows the blue-enemy text.
                tutorialCircle.transform.position = C_Game.instance.enemyList [0].transform.position;
                tutorialCircle.transform.localScale = new Vector3 (1, 1, 1);
                Vector3 pos = tutorialCircle.transform.position;
                tutorialLine.transform.position = new Vector3 (pos.x + 1.48f, pos.y + 0.3f, pos.z);
                tutorialText.transform.position = new Vector3 (pos.x + 3.59f, pos.y + 0.76f, pos.z);
                tutorialTextMesh.text = tutorialText_text [C_Game.instance.tutorialCount];
                waitTutorialButton = false;
                tutorialCircle.GetComponent<ScalePyoing> ().SetScale ();
                Time.timeScale = 0;
            }
            else if (C_Game.instance.tutorialCount == 6)
            {
                Time.timeScale = 1;

                TutorialObjectActive ();
                // Index 6 uses the preset layout: circle at the origin with scale 2.
                tutorialCircle.transform.localScale = tutorialCircle_Scale [C_Game.instance.tutorialCount];
                tutorialCircle.transform.position = tutorialCircle_Position [C_Game.instance.tutorialCount];
                tutorialLine.transform.position = tutorialLine_Position [C_Game.instance.tutorialCount];
                tutorialText.transform.position = tutorialText_Position [C_Game.instance.tutorialCount];
                tutorialTextMesh.text = tutorialText_text [C_Game.instance.tutorialCount];

                Image img = tutorialRealButton.GetComponent<Image> ();
                img.sprite = onPlay;
                img.SetNativeSize ();
                Vector2 v = tutorialRealButton.GetComponent<RectTransform> ().sizeDelta;
                tutorialRealButton.GetComponent<Image> ().SetNativeSize ();
                tutorialRealButton.GetComponent<RectTransform> ().sizeDelta = v * 3;

                tutorialRealButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -830);
                tutorialTextObject.text = "PLAY";

                tutorialCircle.GetComponent<ScalePyoing> ().SetScale ();
                Time.timeScale = 0;
            }
            else if (C_Game.instance.tutorialCount == 7)
            {
                tutorialPopup.SetActive (false);
                Time.timeScale = 1;
                waitTutorialButton = true;
                tutorialButton.SetActive (false);
                tutorialRealButton.SetActive (false);
            }
            else if (C_Game.instance.tutorialCount == 8)
            {
                tutorialPopup.SetActive (false);
                Time.timeScale = 1;
                waitTutorialButton = false;
                // Clearing the saved Tutorial flag lets Escape open pause again in Updates.
                C_Data.instance.Tutorial = false;
                tutorialButton.SetActive (false);
                tutorialRealButton.SetActive (false);
            }
        }
    }

    /// <summary>
    /// The circle, line and text are always shown or hidden together.
    /// </summary>
    public void TutorialObjectDeActive()
    {
        tutorialCircle.SetActive (false);
        tutorialLine.SetActive (false);
        tutorialText.SetActive (false);
    }

    public void TutorialObjectActive()
    {
        tutorialCircle.SetActive (true);
        tutorialLine.SetActive (true);
        tutorialText.SetActive (true);
    }

    /// <summary>
    /// Sets the direction before the check, so a press while rotation is already running just
    /// changes its direction.
    /// </summary>
    public void B_LEFT()
    {
        right = false;
        if (rotateUnit == null)
        {
            rotateUnit = StartCoroutine (RotateUnit ());
        }
    }

    /// <summary>
    /// Never stops once started. Turns centerObject at 0.5 × 100 = 50 degrees per second of scaled
    /// time, so it halts while timeScale is 0.
    /// </summary>
    IEnumerator RotateUnit()
    {
        while (true)
        {
            if (right)
            {
                C_Game.instance.centerObject.transform.Rotate (Vector3.forward * Time.deltaTime * 0.5f * -100f);
            }
            else
            {
                C_Game.instance.centerObject.transform.Rotate (Vector3.forward * Time.deltaTime * 0.5f * 100f);
            }
            yield return null;
        }
    }

    public void B_RIGHT()
    {
        right = true;
        if (rotateUnit == null)
        {
            rotateUnit = StartCoroutine (RotateUnit ());
        }
    }
}
