/*
 * Drives one enemy that is enabled again after each life. On enable it sets hit points from the
 * scene and stage, then tints and grows the enemy. A caller then picks a movement pattern through
 * Move, whose coroutine is kept in move so the damage and exit handlers can stop it. Bullet hits
 * lower hp, flash the sprite and update the bar, and CheckDead pays coins scaled by stage and size
 * before deactivating the object. From the second OnDisable onward, disabling spawns a particle,
 * plays a death sound and stops every coroutine.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NormalEnemy : MonoBehaviour, IEnemy
{
    /// <summary>
    /// Passed to C_Particle.MakeParticle in OnDisable to pick which death particle appears.
    /// </summary>
    public int index;
    /// <summary>
    /// Holds the running pattern coroutine so CheckDead, OnTriggerExit2D and OnCollisionEnter2D can
    /// stop the movement before deactivating.
    /// </summary>
    Coroutine move;
    /// <summary>
    /// Non-null while a hit flash runs; AttackedEffect clears it after attackedTime, so overlapping
    /// hits start only one flash.
    /// </summary>
    Coroutine attacked;
    /// <summary>
    /// Base movement speed, restored to 1.1 in OnDisable when the enemy is recycled.
    /// </summary>
    float speed = 1.1f;
    WaitForSeconds scalingTime = new WaitForSeconds(0.6f);
    /// <summary>
    /// Share of the 0–99 heading roll given to right-and-down; the remaining 90 split evenly into
    /// three 30-wide bands for the other quadrants.
    /// </summary>
    int rightBottomPercent = 10;
    /// <summary>
    /// Horizontal components for the diagonal fall in SelectCoroutine; one is picked at random.
    /// </summary>
    float[] selectDirection = { -0.5f, 0.5f };

    private float hp;
    private float maxHp;

    SpriteRenderer sr;
    public Sprite avoid;
    public Sprite shoot;

    public GameObject hpbar;
    public GameObject body;

    /// <summary>
    /// Tint stops for SetColor, one per band of ten stages; stages up to 49 read indices 0 through
    /// 5.
    /// </summary>
    public Color[] myColor;

    void Awake()
    {
        // Awake precedes OnEnable, so sr is cached by the time OnEnable recolours the sprite.
        sr = this.body.GetComponent<SpriteRenderer>();
    }

    GameObject chainObject;

    float chainNextTime = 0.15f;

    /// <summary>
    /// True while GetKnockBack moves the enemy; further knockback hits are ignored until it clears,
    /// their damage included.
    /// </summary>
    bool knockback;

    GameObject breakParticle;

    WaitForSeconds attackedTime = new WaitForSeconds(0.2f);

    void OnEnable()
    {
        // Nothing is reset in the main scene or when no C_Scene exists.
        if (C_Scene.instance != null && C_Scene.instance.scene != Enum.SCENE.MAIN)
        {
            //select에서는 hp 3으로 고정
            if (C_Scene.instance.scene == Enum.SCENE.SELECT)
            {
                this.hp = 3;
                //game에서는 stage에 1.4를 곱해서 hp 초기화,  stage 1은 1로 고정
            }
            else if (C_Scene.instance.scene == Enum.SCENE.GAME)
            {
                // Example: stage 5 gives 7 hp before the random size factor; stage 1 is pinned to
                // 1, and a zero result such as stage 0 is raised to 1.
                this.hp = C_Game.instance.Stage * 1.4f;
                if (C_Game.instance.Stage == 1)
                {
                    this.hp = 1;
                }
                else if (this.hp == 0)
                {
                    this.hp = 1;
                }
            }

            // Clears state left from a previous life, since the same object is enabled again after
            // being disabled.
            body.transform.localPosition = new Vector3(0, 0, 0);
            attacked = null;
            knockback = false;
            if (C_Scene.instance.scene == Enum.SCENE.GAME)
            {
                // Stops any running scale tween before restarting the grow-in from zero.
                transform.DOKill();
                transform.localScale = new Vector3(0, 0, 1);
                
                // Each mode gets its own sprite, and the hp bar's parent is shown only outside
                // avoid mode.
                if (C_Game.instance.gameEnum == Enum.GAME.AVOID)
                {
                    sr.color = new Color(1f, 1f, 1f, 1f); sr.sprite = avoid;
                    hpbar.gameObject.transform.parent.gameObject.SetActive(false);
                   
                }
                else
                {
                    sr.color = new Color(1f, 1f, 1f, 1f); sr.sprite = shoot;
                    hpbar.gameObject.transform.parent.gameObject.SetActive(true);
                }
                SetColor();
                // One random factor scales both hp and final size, so larger enemies are tougher:
                // with factor 1.2, 7 hp becomes 8.4 and the target scale is 1.2 × WORLD_SCALE,
                // reached over 1.5 s.
                float Scaling = Random.Range(0.8f, 1.2f) ;
                this.hp =this.hp * Scaling;
                


                transform.DOScale(1f* Value.WORLD_SCALE* Scaling, 1.5f).SetEase(Ease.InOutBack); ;
            }
            // maxHp is captured after scaling so HpEffect starts the bar full; in the select scene
            // it stays 3.
            this.maxHp = this.hp;
            HpEffect();
        }

    }
    /// <summary>
    /// In shooting mode, interpolates between consecutive myColor stops by a tenth per stage within
    /// each band of ten. Example: stage 13 uses t = 0.3, giving myColor[1] + 0.3 × (myColor[2] −
    /// myColor[1]). Stage 50 and above falls back to white, and alpha is 1 in every branch.
    /// </summary>
    private void SetColor()
    {
        if (C_Scene.instance.scene == Enum.SCENE.GAME && C_Game.instance.gameEnum == Enum.GAME.SHOOTING)
        {
            if (C_Game.instance.Stage < 10)
            {
                Color difference = myColor[1] - myColor[0];
                sr.color = new Color(myColor[0].r + difference.r * (0.1f * (C_Game.instance.Stage % 10)), myColor[0].g + difference.g * (0.1f * (C_Game.instance.Stage % 10))
                    , myColor[0].b + difference.b * (0.1f * (C_Game.instance.Stage % 10)), 1);
                Debug.Log(sr.color);
            }
            else if (C_Game.instance.Stage < 20)
            {
                Color difference = myColor[2] - myColor[1];
                sr.color = new Color(myColor[1].r + difference.r * (0.1f * (C_Game.instance.Stage % 10)), myColor[1].g + difference.g * (0.1f * (C_Game.instance.Stage % 10))
                 , myColor[1].b + difference.b * (0.1f * (C_Game.instance.Stage % 10)), 1);
            }
            else if (C_Game.instance.Stage < 30)
            {
                Color difference = myColor[3] - myColor[2];
                sr.color = new Color(myColor[2].r + difference.r * (0.1f * (C_Game.instance.Stage % 10)), myColor[2].g + difference.g * (0.1f * (C_Game.instance.Stage % 10))
                 , myColor[2].b + difference.b * (0.1f * (C_Game.instance.Stage % 10)), 1);
            }
            else if (C_Game.instance.Stage < 40)
            {
                Color difference = myColor[4] - myColor[3];
                sr.color = new Color(myColor[3].r + difference.r * (0.1f * (C_Game.instance.Stage % 10)), myColor[3].g + difference.g * (0.1f * (C_Game.instance.Stage % 10))
                 , myColor[3].b + difference.b * (0.1f * (C_Game.instance.Stage % 10)), 1);
            }
            else if (C_Game.instance.Stage < 50)
            {
                Color difference = myColor[5] - myColor[4];
                sr.color = new Color(myColor[4].r + difference.r * (0.1f * (C_Game.instance.Stage % 10)), myColor[4].g + difference.g * (0.1f * (C_Game.instance.Stage % 10))
                 , myColor[4].b + difference.b * (0.1f * (C_Game.instance.Stage % 10)), 1);
            }
            else
            {
                sr.color = Color.white;
            }
        }
    }
    /// <summary>
    /// Starts the coroutine for the given pattern only when the parent object is active and keeps
    /// it in move; the pulsing Scaling coroutine starts either way, and unlisted patterns start no
    /// movement.
    /// </summary>
    public void Move(Enum.PATTERN pattern)
    {
        if (this.transform.parent.gameObject.activeSelf == true)
        {
            switch (pattern)
            {
                //nomal, 회전 , 총알, 그룹, 정보변경, 방어패턴
                case Enum.PATTERN.NORMAL:
                    move = StartCoroutine(NormalCoroutine());
                    break;

                case Enum.PATTERN.ROTATE:
                    move = StartCoroutine(RotateCoroutine());
                    break;

                case Enum.PATTERN.GUN:
                    move = StartCoroutine(GunCoroutine());
                    break;

                case Enum.PATTERN.CONGESTION:
                    move = StartCoroutine(CongestionCoroutine());
                    break;

                case Enum.PATTERN.SELECT:
                    move = StartCoroutine(SelectCoroutine());
                    break;

                case Enum.PATTERN.DEFENSE:
                    move = StartCoroutine(DefenseCoroutine());
                    break;
                case Enum.PATTERN.BIG:
                    move = StartCoroutine(BigCoroutine());
                    break;

            }
        }
        StartCoroutine(Scaling());
    }

    /// <summary>
    /// Every 0.6 s gives the body a 0.2 s scale shake and, when that ends, snaps it back to half
    /// size; it never exits by itself and ends only when coroutines are stopped or the object is
    /// deactivated.
    /// </summary>
    IEnumerator Scaling()
    {
        while (true)
        {
            body.transform.DOShakeScale(0.2f, 0.2f, 5, 90, false).OnComplete(() =>
            {
                body.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            });
            yield return scalingTime;
        }
    }
    /// <summary>
    /// Clamps hp at zero, then tweens the bar's x scale to 9.28 times the remaining fraction over
    /// 0.3 s; 3.5 of 7 hp gives 4.64.
    /// </summary>
    void HpEffect()
    {
        if (this.hp < 0)
        {
            this.hp = 0;
        }
        float value = hp / maxHp;
        hpbar.transform.DOScaleX(value * 9.28f, 0.3f);
    }
    IEnumerator NormalCoroutine()
    {
        int random = Random.Range(0, 100);
        Vector2 direction = Vector2.zero;

        // test is (100 − 10) / 3 = 30, so rolls 0–9 head right and down, 10–39 right and up, 40–69
        // left and down, and 70–99 left and up; the four bands cover every roll.
        int test = ((100 - rightBottomPercent) / 3);
        if (random < rightBottomPercent)                                        //0~9
        {

            direction = new Vector2(Random.Range(0f, 1f), Random.Range(-1f, 0f)).normalized;
        }

        else if (random < rightBottomPercent + test)
        {
            direction = new Vector2(Random.Range(0f, 1f), Random.Range(0f, 1f)).normalized;
        }

        else if (random < rightBottomPercent + (test * 2))
        {
            direction = new Vector2(Random.Range(-1f, 0f), Random.Range(-1f, 0f)).normalized;
        }
        else if (random < rightBottomPercent + (test * 3))
        {
            direction = new Vector2(Random.Range(-1f, 0f), Random.Range(0f, 1f)).normalized;
        }
        // Speed grows with the first upgrade's level: level 20 gives 1.1 + 20 / 200 = 1.2.
        float realSpeed = speed + C_Data.instance.upgrade.upgradeList[0].lv / 200f;
        
        while (true)
        {

            // The child body spins while the root translates, so the spin does not bend the path.
            body.transform.Rotate(Vector3.forward * Time.deltaTime * Value.ITEM_ROTATE_SPEED);
            transform.Translate(direction * Time.deltaTime * realSpeed * ((C_Game.instance.Stage / 3000) + 1f));

            yield return null;
        }
    }
    IEnumerator BigCoroutine()
    {
        // Cancels the grow-in tween so the fixed scale of 3 sticks; CheckDead pays the large
        // reward when scale.x is exactly 3.
        transform.DOKill();
        transform.localScale = new Vector3(3, 3, 1);

        int random = Random.Range(0, 100);
        Vector2 direction = Vector2.zero;

        int test = ((100 - rightBottomPercent) / 3);
        if (random < rightBottomPercent)                                        //0~9
        {

            direction = new Vector2(Random.Range(0f, 1f), Random.Range(-1f, 0f)).normalized;

        }

        else if (random < rightBottomPercent + test)
        {
            direction = new Vector2(Random.Range(0f, 1f), Random.Range(0f, 1f)).normalized;

        }

        else if (random < rightBottomPercent + (test * 2))
        {
            direction = new Vector2(Random.Range(-1f, 0f), Random.Range(-1f, 0f)).normalized;
        }
        else if (random < rightBottomPercent + (test * 3))
        {
            direction = new Vector2(Random.Range(-1f, 0f), Random.Range(0f, 1f)).normalized;
        }


        // Big enemies get 30 times the hp set in OnEnable, and the bar is reset to full for the
        // new maximum.
        hp = hp * 30;
        maxHp = hp;
        HpEffect();
        while (true)
        {
            body.transform.Rotate(Vector3.forward * Time.deltaTime * Value.ITEM_ROTATE_SPEED);
            // Moves at half a unit per second, ignoring speed and upgrades.
            transform.Translate(direction/2 * Time.deltaTime);
            yield return null;
        }
    }


    /// <summary>
    /// Picks a heading with the same four-band roll as NormalCoroutine but moves at a fixed 1.1 ×
    /// 1.6 × speed, about 1.94 units per second at base speed.
    /// </summary>
    IEnumerator DefenseCoroutine()
    {
        int random = Random.Range(0, 100);
        Vector2 direction = Vector2.zero;

        int test = ((100 - rightBottomPercent) / 3);
        if (random < rightBottomPercent)                                        //0~9
        {
            
            direction = new Vector2(Random.Range(0f, 1f), Random.Range(-1f, 0f)).normalized;
            
        }

        else if (random < rightBottomPercent + test)
        {
            direction = new Vector2(Random.Range(0f, 1f), Random.Range(0f, 1f)).normalized;

        }

        else if (random < rightBottomPercent + (test * 2))
        {
            direction = new Vector2(Random.Range(-1f, 0f), Random.Range(-1f, 0f)).normalized;
        }
        else if (random < rightBottomPercent + (test * 3))
        {
            direction = new Vector2(Random.Range(-1f, 0f), Random.Range(0f, 1f)).normalized;
        }

        while (true)
        {

            body.transform.Rotate(Vector3.forward * Time.deltaTime * Value.ITEM_ROTATE_SPEED);
            transform.Translate(direction * 1.1f * Time.deltaTime * speed * 1.6f);

            yield return null;
        }
    }

    IEnumerator RotateCoroutine()
    {
        // Reads the shared heading from C_Enemy once, so later changes there do not steer this
        // enemy.
        Vector2 direction = C_Enemy.instance.direction;
        while (true)
        {

            body.transform.Rotate(Vector3.forward * Time.deltaTime * Value.ITEM_ROTATE_SPEED);
            transform.Translate(direction*Value.WORLD_SCALE * Time.deltaTime * speed*1.2f);
            yield return null;
        }
    }
    IEnumerator GunCoroutine()
    {
        // Stops the grow-in tween, then multiplies whatever scale the transform has at that moment
        // by a random 0.5–1 factor.
        transform.DOKill();
        float test2 = Random.Range(0.5f, 1f);
        transform.localScale = transform.localScale * test2;

        int random = Random.Range(0, 100);
        Vector2 direction = Vector2.zero;

        int test = ((100 - rightBottomPercent) / 3);

        if (random < rightBottomPercent)                                        //0~9
        {

            direction = new Vector2(Random.Range(0f, 1f), Random.Range(-1f, 0f)).normalized;

        }

        else if (random < rightBottomPercent + test)
        {
            direction = new Vector2(Random.Range(0f, 1f), Random.Range(0f, 1f)).normalized;

        }

        else if (random < rightBottomPercent + (test * 2))
        {
            direction = new Vector2(Random.Range(-1f, 0f), Random.Range(-1f, 0f)).normalized;
        }
        else if (random < rightBottomPercent + (test * 3))
        {
            direction = new Vector2(Random.Range(-1f, 0f), Random.Range(0f, 1f)).normalized;
        }

        while (true)
        {
            body.transform.Rotate(Vector3.forward * Time.deltaTime * Value.ITEM_ROTATE_SPEED);
            // Travels at 2.5 × speed, 2.75 units per second at base speed.
            transform.Translate(direction * Time.deltaTime * speed *2.5f);
            yield return null;
        }
    }



    IEnumerator CongestionCoroutine()
    {
        Vector2 direction = C_Enemy.instance.direction;
        // Adds up to ±0.1 per axis to the shared heading so grouped enemies fan out slightly; the
        // result is not normalized, so its length can differ from the shared vector's.
        direction = new Vector2(C_Enemy.instance.direction.x + Random.Range(-0.1f, 0.1f), C_Enemy.instance.direction.y + Random.Range(-0.1f, 0.1f));
        while (true)
        {

            body.transform.Rotate(Vector3.forward * Time.deltaTime * Value.ITEM_ROTATE_SPEED);

            transform.Translate(direction * Time.deltaTime * speed*1.3f);
            yield return null;
        }
    }

    IEnumerator SelectCoroutine()
    {
        Vector2 direction = Vector2.zero;
        // The guide unit falls diagonally with x of −0.5 or 0.5, which makes the vector about 1.12
        // long; every other unit falls straight down at speed.
        if (C_Select.instance.currentShowUnit.name == "GUIDE(Clone)")
        {
            direction = new Vector2(selectDirection[Random.Range(0, 2)], -1);
        }
        else
        {
            direction = new Vector2(0, -1);
        }
        while (true)
        {
            body.transform.Rotate(Vector3.forward * Time.deltaTime * Value.ITEM_ROTATE_SPEED);

            transform.Translate(direction * Time.deltaTime * speed);
            yield return null;
        }
    }

    IEnumerator GetChain()
    {
        // Takes a chain effect from the pool at this enemy's position, plays the chain sound and
        // hands this enemy to ChainEffect.SetAttack.
        BulletParticlePools.instance.chainPools.TryGetNextObject(this.transform.position, this.transform.rotation, out chainObject);
        C_Sound.instance.PlayChainSound();
        chainObject.GetComponent<ChainEffect>().SetAttack(this.gameObject);
        yield return new WaitForSeconds(chainNextTime);
    }

    /// <summary>
    /// Each frame moves the enemy a growing fraction of the way toward the target (0.005, 0.010,
    /// …). In the select scene it ends once the fraction passes 0.05, about 11 frames; in the game
    /// it ends once it passes 0.1, about 21 frames. Either way it then clears knockback.
    /// </summary>
    IEnumerator GetKnockBack()
    {
        float time = 0;
        knockback = true;
        while (true)
        {
            // With no C_Game instance the enemy is in the select scene, so the select target is
            // used.
            if (C_Game.instance == null)
            {
                time += 0.005f;
                Vector2 pos = Vector2.Lerp(this.transform.position, C_Select.instance.target.position, time);
                this.transform.position = pos;

                if (time > 0.05f)
                {
                    knockback = false;
                    break;
                }
            }
            else
            {
                time += 0.005f;
                Vector2 pos = Vector2.Lerp(this.transform.position, C_Game.instance.target.position, time);
                this.transform.position = pos;

                if (time > 0.1f)
                {
                    knockback = false;
                    break;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Fades the sprite out and back in over 0.2 s, then clears attacked so the next hit can flash
    /// again.
    /// </summary>
    IEnumerator AttackedEffect(float hp)
    {

        sr.DOFade(0, 0.1f).OnComplete(() =>
        {
            sr.DOFade(1, 0.1f);
        });
        yield return attackedTime;

        attacked = null;

    }

    /// <summary>
    /// A chain hit starts the chain effect and then also takes ordinary damage through the else
    /// branch, because only knockback has its own damage path. Knockback hits are dropped entirely
    /// while a knockback is running. Every damage path updates the bar, starts at most one flash
    /// and checks for death.
    /// </summary>
    public void OnCollisionBullet(float attack, Enum.CONDITION c = Enum.CONDITION.NORMAL)
    {
        if (this.gameObject.activeSelf)
        {
            if (c == Enum.CONDITION.CHAIN)
            {
                StartCoroutine(GetChain());
            }
            if (c == Enum.CONDITION.KNOCKBACK)
            {
                if (knockback == false)
                {
                    StartCoroutine(GetKnockBack());
                    this.hp -= attack;
                    HpEffect();
                    if (attacked == null)
                    {
                        attacked = StartCoroutine(AttackedEffect(attack));
                    }
                    CheckDead();
                }
            }
            else
            {
                this.hp -= attack;
                HpEffect();
                if (attacked == null)
                {
                    attacked = StartCoroutine(AttackedEffect(attack));
                }
                CheckDead();
            }
        }
    }
    void OnTriggerExit2D(Collider2D c)
    {
        if (this.gameObject.activeSelf)
        {

            // In the select scene, leaving the hole just removes and hides the enemy. In shooting
            // mode it also plays the hole animation, shakes the screen, sends a break particle to
            // the first equipped item and starts BreakSubUnit. Avoid mode ignores leaving the
            // hole.
            if (c.CompareTag("hole"))             //orbit를 벗어났다
            {
                if (C_Game.instance == null)
                {
                    StopCoroutine(move);
                    C_Select.instance.enemyList.Remove(this.gameObject);
                    if (this.gameObject.activeSelf)
                    {
                        this.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (C_Game.instance.gameEnum == Enum.GAME.SHOOTING)
                    {
                        StopCoroutine(move);

                        UI_Game.instance.InitHoleAnimation();//hole 애니메이션

                        C_Game.instance.ShakeScreen();//화면 흔들기

                        if (C_Game.instance.equipItemList.Count > 0)
                        {
                            //부서지는 부속품 파티클
                            if (EnemyPool.instance.breakSubUnitPool.TryGetNextObject(this.gameObject.transform.position, Quaternion.identity, out breakParticle))
                            {
                                
                                // The particle flies to the first child of the first equipped item
                                // and hides itself when the 0.3 s move ends.
                                breakParticle.transform.DOMove(C_Game.instance.equipItemList[0].transform.GetChild(0).position, 0.3f).OnComplete(()=> {
                                    breakParticle.SetActive(false);
                                });
                            }
                        }
                        
                        //부속품을 날리고, 부숨
                        C_Game.instance.StartCoroutine(C_Game.instance.BreakSubUnit());
                        // BreakSubUnit was started on C_Game rather than on this object, so
                        // deactivating this object next does not stop it.
                        C_Game.instance.enemyList.Remove(this.gameObject);
                        this.gameObject.SetActive(false);
                    }
                }
            }
            else if (c.CompareTag("orbit"))        //orbit에 닿았다 (보호막 부숨)
            {
                // Leaving the orbit trigger removes the enemy only in avoid mode.
                if (C_Game.instance.gameEnum == Enum.GAME.AVOID)
                {
                    StopCoroutine(move);
                    this.gameObject.SetActive(false);
                    sr.DOFade(0, 0.3f).OnComplete(() =>
                    {
                        this.gameObject.SetActive(false);
                    });
                }
            }
        }
    }
    void OnCollisionEnter2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("unit"))
        {
            // Touching a unit removes the enemy only in avoid mode.
            if (C_Game.instance.gameEnum == Enum.GAME.AVOID)
            {

                StopCoroutine(move);
                this.gameObject.SetActive(false);

            }

        }

    }

    /// <summary>
    /// Each kill pays 5 × stage, or 25 × stage for a scale-3 enemy from BigCoroutine, and both
    /// double when CoinDouble is set; stage 4 gives 20, 100, 40 or 200 coins. The amount goes to
    /// the saved coins, the in-game count and the pop-up text.
    /// </summary>
    void CheckDead()
    {
        if (this.hp <= 0)
        {
            StopCoroutine(move);
            // Kills in the select scene pay nothing and only leave the select enemyList.
            if (C_Game.instance == null)
            {
                C_Select.instance.enemyList.Remove(this.gameObject);
                this.gameObject.SetActive(false);
            }
            else
            {
                //재화 올리기
                if (C_Data.instance.CoinDouble)
                {
                    if (this.transform.localScale.x == 3f)
                    {
                        C_Data.instance.Coin += (50 * C_Game.instance.Stage);
                        C_Game.instance.inGameCoinCount += (50 * C_Game.instance.Stage);
                        UI_Game.instance.UpdatePlusCoinText((50 * C_Game.instance.Stage));
                    }
                    else
                    {
                        C_Data.instance.Coin += (10 * C_Game.instance.Stage);
                        C_Game.instance.inGameCoinCount += (10 * C_Game.instance.Stage);
                        UI_Game.instance.UpdatePlusCoinText((10 * C_Game.instance.Stage));
                    }
                }
                else
                {
                    if (this.transform.localScale.x == 3f)
                    {
                        C_Data.instance.Coin += (25 * C_Game.instance.Stage);
                        C_Game.instance.inGameCoinCount += (25 * C_Game.instance.Stage);
                        UI_Game.instance.UpdatePlusCoinText((25 * C_Game.instance.Stage));
                    }
                    else
                    {
                        C_Data.instance.Coin += (5 * C_Game.instance.Stage);
                        C_Game.instance.inGameCoinCount += (5 * C_Game.instance.Stage);
                        UI_Game.instance.UpdatePlusCoinText((5 * C_Game.instance.Stage));
                    }
                }

                C_Game.instance.ShakeEnemyScreen();
                C_Game.instance.enemyList.Remove(this.gameObject);
                // Deactivation triggers OnDisable, which plays the death particle and sound.
                this.gameObject.SetActive(false);
                C_Data.instance.EnemyCount++;

                if (!C_Game.instance.patternTime)
                {
                    // Each kill outside pattern time adds 0.55 to the game's Time.
                    C_Game.instance.Time += 0.55f;
                }

            }
        }
    }

    /// <summary>
    /// False until the first OnDisable; that first call only sets the flag, so the effects run from
    /// the second disable onward.
    /// </summary>
    bool disable = false;
    void OnDisable()
    {
        if (disable)
        {
            if (C_Particle.instance != null)
            {
                // Also resets speed, body tweens and all coroutines so nothing from this life
                // carries into the next enable.
                C_Particle.instance.MakeParticle(index, this.gameObject.transform.position);
                this.speed = 1.1f;
                this.body.transform.DOKill();
                StopAllCoroutines();
                if (C_Game.instance != null)
                {
                    // Avoid mode plays the fever death sound; without a C_Game instance the plain
                    // sound plays if C_Sound exists.
                    if (C_Game.instance.gameEnum == Enum.GAME.AVOID)
                    {
                        C_Sound.instance.PlayEnemyDieFever();
                    }
                    else
                    {
                        C_Sound.instance.PlayEnemyDie();
                    }
                }
                else
                {
                    if (C_Sound.instance != null)
                        C_Sound.instance.PlayEnemyDie();
                }
            }
        }
        else
        {
            disable = true;
        }

    }
}
