/*
 * Builds in code the objects of the four scenes, wiring each component's fields the way a scene
 * file and the inspector would. Register pairs each scene name with a builder. BuildMain makes the
 * manager object, the bullet, particle, enemy and item pools and the sub-unit prefabs. The other
 * builders make the camera, controllers and UI of the lobby, select and game scenes. Fill and
 * Blank give each public reference field still empty a blank sprite, clip or child object, and
 * they run after the hand-set fields so those are kept. The game builder also refills the
 * filled-bar list, and the static constructor completes the buttons table.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EZObjectPools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds each scene's objects, as a scene file and the inspector would, since
/// none exist here. Every object field still empty is filled with a blank child named after it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each name must match an Enum.UPGRADE member, since BuildMain parses it, and the order sets
    /// the index shared by the item pools and C_Data.subUnits.
    /// </summary>
    static readonly string[] subUnitKinds = { "SPLASH", "CHAIN", "NOCKBACK", "GUIDE" };

    /// <summary>Images shown as filled bars (show prints their fill).</summary>
    public static readonly List<Image> filled = new List<Image>();

    /// <summary>
    /// "Type.Method" -> the objects that button sits on: it can be pressed only while one of them
    /// is on screen. A method not listed is on screen with its component.
    /// </summary>
    public static readonly Dictionary<string, Func<Component, GameObject[]>> buttons = new Dictionary<string, Func<Component, GameObject[]>>
    {
        { "UI_Game.B_TutorialButton", c => new[] { ((UI_Game)c).tutorialButton, ((UI_Game)c).tutorialRealButton } },
        { "UI_Game.B_AD", c => new[] { ((UI_Game)c).ShowAdButton } },
        { "UI_Game.B_CREDIT_CLOSE", c => new[] { ((UI_Game)c).creditPopup } },
        { "Upgrade.B_UPGRADE", c => new[] { ((Upgrade)c).upgradeButton } },
        { "Store.B_BUY", c => new[] { ((Store)c).buyButton } },
    };

    /// <summary>
    /// Adds the pause-screen buttons, which share one lookup, so they need no entry each in the
    /// initializer above.
    /// </summary>
    static Scenes()
    {
        // These four can be pressed only while the pause popup is active.
        foreach (string pause in new[] { "B_RESUME", "B_SOUND", "B_MUSIC", "B_CREDIT" })
            buttons["UI_Game." + pause] = c => new[] { ((UI_Game)c).pausePopup };
        // These five can be pressed while either popup is active, because a press needs only one
        // listed object on screen.
        foreach (string both in new[] { "B_HOME", "B_RETRY", "B_RATEUS", "B_LEADERBOARD", "B_ACHIVEMENT" })
            buttons["UI_Game." + both] = c => new[] { ((UI_Game)c).pausePopup, ((UI_Game)c).gameOverPopup };
    }

    /// <summary>
    /// Program.Main calls this before its first LoadScene, so every name it loads already has a
    /// builder.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("01. Main", BuildMain);
        Engine.RegisterScene("02. Lobby", BuildLobby);
        Engine.RegisterScene("03. Select", BuildSelect);
        Engine.RegisterScene("04. Game", BuildGame);
    }

    // ---- 01. Main: the persistent managers and the pools ----

    static void BuildMain()
    {
        // The managers share this one root, and each sets its static instance in Awake where that
        // code is shown.
        GameObject root = Make("Manager", null, 0, 0);
        C_Data data = root.AddComponent<C_Data>();
        root.AddComponent<C_Scene>();
        // Fill gives the sound manager's still-empty fields blank children or clips.
        Fill(root.AddComponent<C_Sound>());
        root.AddComponent<C_AD>();
        root.AddComponent<C_GPGS>();
        root.AddComponent<C_InApp>();

        C_Particle particle = root.AddComponent<C_Particle>();
        // The particle pools are one-element arrays of five clones each, and, like every Pool,
        // they grow when all clones are out.
        particle.particlePools = new[] { Pool("particlePool", MakeParticle("EnemyParticle"), 5, root) };
        particle.feverParticlePools = new[] { Pool("feverParticlePool", MakeParticle("FeverParticle"), 5, root) };
        particle.itemParticlePool = Pool("itemParticlePool", MakeParticle("ItemParticle"), 5, root);

        BulletPools bullets = root.AddComponent<BulletPools>();
        // Each bullet prefab carries its kind, so a clone needs no setup for it; each pool starts
        // with 20 clones.
        bullets.normalPool = Pool("normalPool", MakeBullet(Enum.UPGRADE.NORMAL), 20, root);
        bullets.splashPool = Pool("splashPool", MakeBullet(Enum.UPGRADE.SPLASH), 20, root);
        bullets.guidPool = Pool("guidPool", MakeBullet(Enum.UPGRADE.GUIDE), 20, root);
        bullets.knockbackPool = Pool("knockbackPool", MakeBullet(Enum.UPGRADE.NOCKBACK), 20, root);
        bullets.chainPool = Pool("chainPool", MakeBullet(Enum.UPGRADE.CHAIN), 20, root);
        // Bullets keep the attack C_Select sets on them, which a grown clone would lack: these
        // pools don't grow (the shooters skip a shot when none is free).
        foreach (EZObjectPool p in new[] { bullets.normalPool, bullets.splashPool, bullets.guidPool, bullets.knockbackPool, bullets.chainPool })
            p.autoResize = false;

        BulletParticlePools bulletParticles = root.AddComponent<BulletParticlePools>();
        // The chain effect gets only its script; the splash effect gets a 1.2 trigger circle, a
        // particle system wired to SplashEffect.ps and a 0.3 s self-hide.
        GameObject chain = Prefab("ChainEffect");
        chain.AddComponent<ChainEffect>();
        bulletParticles.chainPools = Pool("chainPools", chain, 3, root);
        GameObject splash = Prefab("SplashEffect");
        Circle(splash, 1.2f, true);
        splash.AddComponent<SplashEffect>().ps = splash.AddComponent<ParticleSystem>();
        splash.AddComponent<DeActiveSelf>().time = 0.3f;
        bulletParticles.splashEffectPool = Pool("splashEffectPool", splash, 3, root);

        // Separate prefabs and pools for the game scene's enemies and the select screen's.
        EnemyPool enemies = root.AddComponent<EnemyPool>();
        enemies.pool = Pool("enemyPool", MakeEnemy(), 20, root);
        enemies.selectPool = Pool("selectEnemyPool", MakeEnemy(), 5, root);
        enemies.breakSubUnitPool = Pool("breakSubUnitPool", MakeParticle("BreakParticle"), 3, root);

        ItemPool items = root.AddComponent<ItemPool>();
        // Both arrays are sized by subUnitKinds, so index i names one kind in both: index 1 is
        // CHAIN's item pool and CHAIN's sub-unit prefab.
        items.itemPools = new EZObjectPool[subUnitKinds.Length];
        data.subUnits = new Transform[subUnitKinds.Length];
        for (int i = 0; i < subUnitKinds.Length; i++)
        {
            items.itemPools[i] = Pool(subUnitKinds[i], MakeItem(subUnitKinds[i]), 3, root);
            // System.Enum is spelled out because Enum here is the game's own type holding UPGRADE;
            // a name with no member would throw ArgumentException.
            data.subUnits[i] = SubUnitPrefab(subUnitKinds[i], (Enum.UPGRADE)System.Enum.Parse(typeof(Enum.UPGRADE), subUnitKinds[i])).transform;
        }

        // The controller gets its own root rather than a place under Manager.
        Make("Controller", null, 0, 0).AddComponent<C_Controller>();
    }

    static EZObjectPool Pool(string name, GameObject template, int size, GameObject root)
    {
        // The pool object is a child of the manager root and is named after the pool.
        EZObjectPool pool = Make(name, root, 0, 0).AddComponent<EZObjectPool>();
        pool.template = template;
        pool.poolSize = size;
        // A pool grows when every clone is out, so no spawn waits for a free one.
        pool.autoResize = true;
        return pool;
    }

    static GameObject MakeParticle(string name)
    {
        // A particle hides itself half a second after it shows, so the clone is inactive again for
        // the pool's next spawn.
        GameObject p = Prefab(name);
        p.AddComponent<ParticleSystem>();
        p.AddComponent<MeshScript>().myMesh = p.AddComponent<MeshRenderer>();
        p.AddComponent<DeActiveSelf>().time = 0.5f;
        return p;
    }

    static GameObject MakeBullet(Enum.UPGRADE kind)
    {
        // The kind goes into the name, as in Bullet_SPLASH.
        GameObject b = Prefab("Bullet_" + kind);
        b.AddComponent<SpriteRenderer>();
        // A 0.2 trigger circle, so Bullet's trigger callbacks fire on enemies, the target and the
        // hole edge.
        Circle(b, 0.2f, true);
        b.AddComponent<Bullet>().kind = kind;
        return b;
    }

    static GameObject MakeEnemy()
    {
        GameObject e = Prefab("Enemy");
        // Bullet checks this tag on a hit; the enemy's own circle is solid, not a trigger.
        e.tag = "enemy";
        Circle(e, 0.5f, false);
        NormalEnemy enemy = e.AddComponent<NormalEnemy>();
        enemy.body = Make("body", e, 0, 0);
        enemy.body.AddComponent<SpriteRenderer>();
        // The bar is a grandchild: under hp, which sits 0.7 above the enemy's centre.
        enemy.hpbar = Make("hpbar", Make("hp", e, 0, 0.7f), 0, 0);
        enemy.hpbar.AddComponent<SpriteRenderer>();
        enemy.myColor = new[] { new Color(0.3f, 0.6f, 1f), new Color(0.3f, 1f, 0.6f), new Color(1f, 1f, 0.3f), new Color(1f, 0.6f, 0.2f), new Color(1f, 0.3f, 0.6f), new Color(0.7f, 0.3f, 1f) };
        // Runs after body, hpbar and the colours are set, so only the fields still empty get
        // blanks.
        Fill(enemy);
        return e;
    }

    static GameObject MakeItem(string kind)
    {
        GameObject i = Prefab("Item_" + kind);
        Circle(i, 0.4f, true);
        i.AddComponent<SpriteRenderer>();
        Item item = i.AddComponent<Item>();
        item.kind = kind;
        item.c = new Color(0.5f, 0.8f, 1f);
        return i;
    }

    /// <summary>
    /// Root at the centre; child 0 (the SubUnit) on the orbit facing the centre, its child 0 the
    /// sprite.
    /// </summary>
    static GameObject SubUnitPrefab(string name, Enum.UPGRADE kind)
    {
        GameObject root = Prefab(name);
        // At 4.3, the orbit's radius; the 180 degree turn points the unit's up axis, along which
        // bullets fly, at the root: from (0, 4.3) the up axis becomes (0, -1).
        GameObject unit = Make("subUnit", root, 0, 4.3f);
        unit.transform.localRotation = Quaternion.Euler(0, 0, 180);
        Make("sprite", unit, 0, 0).AddComponent<SpriteRenderer>();
        ShootSubUnit sub = unit.AddComponent<ShootSubUnit>();
        sub.kind = kind;
        sub.effect = Make("effect", unit, 0, 0).AddComponent<SpriteRenderer>();
        return root;
    }

    // ---- 02. Lobby ----

    static void BuildLobby()
    {
        // The back light and title sit at y 4, and the start prompt at y -6 fades in over one
        // second.
        MakeCamera();
        GameObject lobby = Make("UI_Lobby", null, 0, 0);
        lobby.AddComponent<UI_Lobby>();
        GameObject light = Make("backLight", lobby, 0, 4);
        light.AddComponent<SpriteRenderer>().sprite = new Sprite("backLight");
        light.AddComponent<BackLight>();
        Make("title", lobby, 0, 4).AddComponent<Image>().sprite = new Sprite("title");
        GameObject start = Make("startText", lobby, 0, -6);
        start.AddComponent<Text>().text = "TOUCH TO START";
        FadeIn fade = start.AddComponent<FadeIn>();
        fade.isText = true;
        fade.time = 1f;
    }

    // ---- 03. Select ----

    static void BuildSelect()
    {
        MakeCamera();
        GameObject select = Make("C_Select", null, 0, 0);
        C_Select cs = select.AddComponent<C_Select>();

        // The upgrade and store rows are prefabs with blank-filled fields, set as the content
        // templates.
        GameObject row = Prefab("Upgrade");
        Fill(row.AddComponent<Upgrade>());
        cs.upgradeContent = row.transform;
        GameObject storeRow = Prefab("Store");
        Fill(storeRow.AddComponent<Store>());
        cs.storeContent = storeRow.transform;
        // Reads C_Data.instance for the counts, so the Main scene's manager must already exist;
        // one sprite is made per level, named portrait0, portrait1 and so on.
        cs.portraits = Sprites("portrait", C_Data.instance.upgrade.upgradeMaxValue);
        cs.storePortraits = Sprites("storePortrait", C_Data.instance.store.storeMaxValue);
        // The target is at y 9.5, the same height as the select enemy controller.
        cs.target = Make("target", null, 0, 9.5f).transform;

        // Shown by C_Select.Start, so it starts hidden; shoots up at the falling enemies.
        GameObject unit = Make("Select_Unit", null, 0, 5.51f);
        unit.AddComponent<Unit>().effect = Make("effect", unit, 0, 0).AddComponent<SpriteRenderer>();
        unit.SetActive(false);
        cs.unitObject = unit;
        // The shown unit starts as this same hidden unit.
        cs.currentShowUnit = unit;
        // Runs last, so the rows, sprites, target and unit set above are kept.
        Fill(cs);

        Fill(Make("UI_Select", null, 0, 0).AddComponent<UI_Select>());
        Make("C_Enemy_Select", null, 0, 9.5f).AddComponent<C_Enemy_Select>();
        // A trigger circle of radius 5 tagged hole: Bullet hides itself on leaving it.
        GameObject hole = Make("hole", null, 0, 7.5f);
        hole.tag = "hole";
        Circle(hole, 5f, true);
    }

    // ---- 04. Game ----

    static void BuildGame()
    {
        // The camera follows the unit through CameraMoveScript.
        GameObject cam = MakeCamera();

        GameObject center = Make("Center", null, 0, 0);
        // A child of Center at the orbit radius, turned 180 degrees to face it, like the sub-unit
        // prefabs.
        GameObject unitObject = Make("Unit", center, 0, 4.3f);
        unitObject.transform.localRotation = Quaternion.Euler(0, 0, 180);
        unitObject.tag = "unit";
        Circle(unitObject, 0.5f, false);
        Unit unit = unitObject.AddComponent<Unit>();
        unit.effect = Make("effect", unitObject, 0, 0).AddComponent<SpriteRenderer>();
        cam.AddComponent<CameraMoveScript>().unit = unitObject.transform;

        GameObject target = Make("Target", null, 0, 0);
        target.AddComponent<Target>();
        Circle(target, 0.5f, true);
        // A trigger of radius 6 that bullets leave to be hidden; its collider goes to the UI as
        // well.
        GameObject hole = Make("hole", null, 0, 0);
        hole.tag = "hole";
        CircleCollider2D holeCollider = Circle(hole, 6f, true);
        GameObject orbit = Make("orbit", null, 0, 0);
        orbit.tag = "orbit";
        // The orbit trigger has the unit's radius, 4.3.
        Circle(orbit, 4.3f, true);
        // A button over the field: touches on it don't turn the gun.
        GameObject pauseButton = Make("pauseButton", null, 4.5f, 9f);
        pauseButton.tag = "unTouch";
        Circle(pauseButton, 1f, true);

        // Made before C_Game, so its Start (tutorial texts) runs first.
        UI_Game ui = BuildGameUI(holeCollider);

        GameObject game = Make("C_Game", null, 0, 0);
        C_Game cg = game.AddComponent<C_Game>();
        cg.centerObject = center;
        cg.target = target.transform;
        cg.cam = cam;
        cg.unit = unit;
        cg.coins = Make("coins", game, 0, 0);
        // Twenty inactive coin images wait under coins.
        for (int i = 0; i < 20; i++)
            Make("coinEffect", cg.coins, 0, 0).AddComponent<Image>().gameObject.SetActive(false);
        // The distortion effect starts hidden and hides itself 0.2 s after it shows.
        cg.distortionEffect = Hidden(Make("distortionEffect", game, 0, 0), 0.2f);
        // Runs after the hand-set fields, so only the fields still empty get blanks.
        Fill(cg);

        Make("C_Enemy", null, 0, 0).AddComponent<C_Enemy>();
        Make("C_Item", null, 0, 0).AddComponent<C_Item>();
        C_Touch touch = Make("C_Touch", null, 0, 0).AddComponent<C_Touch>();
        touch.center = center;
        touch.unit = unitObject;
        touch.touchCamera = cam.GetComponent<Camera>();

        UI_JoyStick stick = Make("UI_JoyStick", null, 0, 0).AddComponent<UI_JoyStick>();
        // Screen-space: the stick's centre in pixels.
        stick.joyStickCenter = Make("joyStickCenter", stick.gameObject, 540, 300);
        Fill(stick);
        // BuildGameUI cleared the list, so after each game load it holds only this scene's bar.
        filled.Add(ui.hpbar);
    }

    static UI_Game BuildGameUI(Collider2D holeCollider)
    {
        GameObject canvas = Make("UI_Game", null, 0, 0);
        UI_Game ui = canvas.AddComponent<UI_Game>();
        ui.holeCollider = holeCollider;
        // Drops bars from an earlier load of the game scene before this one's is added.
        filled.Clear();
        ui.hpbar = Make("hpbar", canvas, 0, 0).AddComponent<Image>();
        // Hidden effects start inactive and hide themselves again 0.3 s or 0.5 s after they show.
        ui.holeAni = Hidden(Make("holeAni", canvas, 0, 0), 0.3f);
        ui.holeAni.AddComponent<SpriteRenderer>();
        ui.bombEffect = Hidden(Make("bombEffect", canvas, 0, 0), 0.5f);
        ui.mark = Make("mark", canvas, 0, 0);
        ui.mark.AddComponent<SpriteRenderer>();
        ui.tutorialCircle = Make("tutorialCircle", canvas, 0, 0);
        ui.tutorialCircle.AddComponent<ScalePyoing>();
        ui.tutorialRealButton = Make("tutorialRealButton", canvas, 0, 0);
        ui.tutorialRealButton.AddComponent<Image>();
        // The caption is the text of tutorialText, the PLAY / NEXT label sits on the button.
        ui.tutorialText = Make("tutorialText", canvas, 0, 0);
        GameObject caption = Make("tutorialTextMesh", ui.tutorialText, 0, 0);
        ui.tutorialTextMesh = caption.AddComponent<TextMesh>();
        caption.AddComponent<MeshRenderer>();
        caption.AddComponent<TextMeshScript>().myTextMesh = ui.tutorialTextMesh;
        // The PLAY / NEXT label is a Text on the button, unlike the caption's TextMesh above.
        ui.tutorialTextObject = Make("tutorialTextObject", ui.tutorialRealButton, 0, 0).AddComponent<Text>();
        ui.attackedSprite = Sprites("attacked", 2);
        // Must run here: the hiding loop and the re-parenting below use objects only Fill makes,
        // such as the popups and doubleText, which would still be null otherwise.
        Fill(ui);
        // Fill made doubleText a blank object; this gives it its label.
        ui.doubleText.AddComponent<Text>().text = "x2";
        foreach (GameObject popup in new[] { ui.gameOverPopup, ui.pausePopup, ui.creditPopup, ui.tutorialPopup, ui.mark, ui.gameOverEffect,
            ui.gameOverParticle1, ui.gameOverParticle2, ui.doubleText, ui.tutorialButton, ui.tutorialRealButton, ui.tutorialNextButtonUnTouch,
            ui.firstTutorialImage, ui.tutorialCircle, ui.tutorialLine, ui.tutorialText })
        {
            // Every popup, effect and tutorial piece starts hidden.
            popup.SetActive(false);
        }
        // The ad button and the result texts sit on the game over popup, the sound and music
        // icons on the pause popup.
        foreach (Component c in new Component[] { ui.ShowAdButton.transform, ui.gameOverCoin, ui.gameOverScore, ui.gameOverBestScore })
            c.transform.SetParent(ui.gameOverPopup.transform, false);
        // The x2 text moves onto the game over popup too, so it shows and hides with it.
        ui.doubleText.transform.SetParent(ui.gameOverPopup.transform, false);
        ui.sound.transform.SetParent(ui.pausePopup.transform, false);
        ui.music.transform.SetParent(ui.pausePopup.transform, false);
        return ui;
    }

    // ---- helpers ----

    static GameObject MakeCamera()
    {
        GameObject cam = Make("Main Camera", null, 0, 0);
        // The camera sits at z -10, and the tag is what Unity's Camera.main looks up.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    static GameObject Make(string name, GameObject parent, float x, float y)
    {
        // Objects with no parent go at the scene root.
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Prefab(string name)
    {
        return Engine.Prefab(new GameObject(name));
    }

    static CircleCollider2D Circle(GameObject go, float radius, bool trigger)
    {
        // Returns the collider, so a caller can hand it on, as BuildGame does with the hole's.
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>An effect that hides itself the given time after it shows; hidden at start.</summary>
    static GameObject Hidden(GameObject go, float time)
    {
        go.AddComponent<DeActiveSelf>().time = time;
        go.SetActive(false);
        return go;
    }

    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
            sprites[i] = new Sprite(name + i);
        return sprites;
    }

    /// <summary>
    /// Every public object field still empty gets a blank child named after it (or a blank sprite,
    /// clip or one-element array).
    /// </summary>
    static void Fill(Component owner)
    {
        foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Skips fields already set; the second test counts a Unity object that compares equal
            // to null, such as a destroyed one, as empty, which a plain null check misses.
            if (f.GetValue(owner) != null && !(f.GetValue(owner) is UnityEngine.Object o && o == null))
                continue;
            // For an array field the blank is made for the element type and then wrapped in a
            // one-element array.
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            object value = Blank(type, f.Name, owner.gameObject);
            // Types Blank can't make, such as numbers, strings and the game's own scripts, are
            // left as they are.
            if (value == null)
                continue;
            if (f.FieldType.IsArray)
            {
                Array array = Array.CreateInstance(type, 1);
                array.SetValue(value, 0);
                value = array;
            }
            f.SetValue(owner, value);
        }
    }

    static object Blank(Type type, string name, GameObject parent)
    {
        if (type == typeof(Sprite))
            return new Sprite(name);
        if (type == typeof(AudioClip))
            return new AudioClip(name);
        if (type == typeof(GameObject))
            return Make(name, parent, 0, 0);
        if (type == typeof(Transform))
            return Make(name, parent, 0, 0).transform;
        // Only concrete component types from the same assembly as GameObject get a blank child
        // carrying that component.
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == typeof(GameObject).Assembly)
            return Make(name, parent, 0, 0).AddComponent(type);
        return null;
    }
}
