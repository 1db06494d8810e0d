// The engine's part of loading a scene: builds each scene's objects from the game's components, with the inspector
// values and wiring its scripts expect, and the prefabs they instantiate. No art: names stand for pictures.
using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each scene's objects when the engine reports the scene loaded, and answers path loads
/// with prefabs built on demand.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The holder stays inactive and survives scene loads, so prefabs under it never run and last
    /// for the whole session. The built map keeps one prefab per name.
    /// </summary>
    static GameObject prefabs;
    static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

    public static void Install()
    {
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Object.DontDestroyOnLoad(prefabs);
        // A new Session installs again, so the map drops prefabs from the previous holder.
        built.Clear();
        // Path loads are answered by BuildAsset.
        Resources.builder = BuildAsset;
        // Removing before adding keeps a repeated Install from registering Build twice.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= Build;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += Build;
    }

    static void Build(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        switch (scene.name)
        {
            // The Splash scene only gets its Splash component, with no camera or canvas.
            case "Splash": Make("Splash").AddComponent<Splash>(); break;
            case "Story": Story(); break;
            case "BeginScene": BeginScene(); break;
            case "MainGame": MainGame(); break;
            case "Shop": Shop(); break;
            case "SceneUnlock": SceneUnlock(); break;
            case "TempUnlock": TempUnlock(); break;
            default: Console.WriteLine("no scene " + scene); break;
        }
    }

    // ---- helpers ----

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // SetParent with worldPositionStays false, followed by localPosition, makes x and y
        // relative to the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // Activity is set after parenting, so a child created with active false stays hidden under
        // an active parent.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Tap(string name, GameObject parent, Action onClick, bool active = true)
    {
        GameObject go = Ui(name, parent, active);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        // A null onClick adds no listener, leaving the button for the caller to wire.
        if (onClick != null) b.onClick.AddListener(() => onClick());
        return b;
    }

    static Animator Anim(GameObject go, params string[] events)
    {
        Animator a = go.AddComponent<Animator>();
        // Events come in triples of state, time and method. "Show", "1", "HideUI" calls HideUI at
        // time 1 of the Show state. A leftover pair or single is ignored.
        for (int i = 0; i + 2 < events.Length; i += 3)
        {
            a.events.Add(new Animator.Event { state = events[i], time = float.Parse(events[i + 1], System.Globalization.CultureInfo.InvariantCulture), method = events[i + 2] });
        }
        return a;
    }

    static SkeletonAnimation Skeleton(GameObject go, string animation)
    {
        SkeletonAnimation s = go.AddComponent<SkeletonAnimation>();
        if (animation != null) s.AnimationName = animation;
        return s;
    }

    static void Set(object target, string field, object value)
    {
        // Finds public or private instance fields. An unknown field name gives a null FieldInfo
        // and a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static Sprite Picture(string name)
    {
        return new Sprite { name = name };
    }

    static Camera MainCamera()
    {
        return Make("Main Camera", null, 0, 0).AddComponent<Camera>();
    }

    /// <summary>A prefab, built once: kept asleep under an inactive holder, copied by Instantiate.</summary>
    static GameObject Prefab(string name, Action<GameObject> build, bool ui = false)
    {
        // Unity's bool test on an Object is false once it is destroyed, so a destroyed prefab is
        // rebuilt under the current holder.
        if (built.TryGetValue(name, out GameObject done) && done) return done;
        GameObject go = ui ? Ui(name, prefabs) : Make(name, prefabs);
        // The prefab is registered before build runs, so a build that asks for the same name gets
        // this object instead of recursing.
        built[name] = go;
        build(go);
        return go;
    }

    static GameObject Effect(string name, float seconds)
    {
        // Effects are copies that remove themselves after the given seconds.
        return Prefab(name, go => go.AddComponent<AutoDestroy>().timeToDestroy = seconds);
    }

    /// <summary>Prefabs that the scripts and the character data load by path.</summary>
    static Object BuildAsset(string path)
    {
        // "Characters/NAME/Player" builds the playable character NAME, any other third part under
        // Characters builds NAME's graphic, and every other path becomes a one-second effect named
        // by the whole path.
        string[] parts = path.Split('/');
        if (parts.Length == 3 && parts[0] == "Characters") return parts[2] == "Player" ? Character(parts[1]) : Graphic(parts[1]);
        return Effect(path, 1f);
    }

    static GameObject Graphic(string name)
    {
        return Prefab(name + "Graphic", go =>
        {
            GameObject skeleton = Make("Skeleton", go);
            Skeleton(skeleton, "idle");
            skeleton.AddComponent<SpineColorSystem>()._startColor = Color.white;
        });
    }

    static GameObject Character(string name)
    {
        return Prefab(name, go => Pig(go, name));
    }

    static void Pig(GameObject go, string name)
    {
        // Sets the pig 0.8 above its parent, the standing point that Program's hazard check
        // measures from.
        go.transform.localPosition = new Vector3(0, 0.8f, 0);
        // The skeleton starts with the suit data, which matches PlayerAnimation's _suit asset by
        // name.
        Skeleton(Make("Skeleton", go), "idle").skeletonDataAsset = new SkeletonDataAsset { name = name + " suit" };
        go.AddComponent<Player>();
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        go.AddComponent<CircleCollider2D>().radius = 0.3f;
        go.AddComponent<JumpSystem>();
        PlayerAnimation anim = go.AddComponent<PlayerAnimation>();
        anim._nude = new SkeletonDataAsset { name = name + " nude" };
        anim._suit = new SkeletonDataAsset { name = name + " suit" };
        anim.dieParticle = Effect("DieParticle", 1f);
    }

    // ---- scenes ----

    static void Story()
    {
        // The Play button calls the Story component's PlayGame.
        Story story = Make("Story").AddComponent<Story>();
        GameObject canvas = Ui("Canvas", null);
        Label("StoryText", canvas, "Once, a little pig hopped from bubble to bubble...");
        Tap("Play", canvas, story.PlayGame);
    }

    static void BeginScene()
    {
        MainCamera();
        BackGroundSwitch background = Make("Background").AddComponent<BackGroundSwitch>();
        Skeleton(background.gameObject, null);
        // The three background names and the three change names are given in matching order, with
        // "night-to-day" following "night".
        background.backgroundName = new List<string> { "day", "sunset", "night" };
        background.changeStateName = new List<string> { "day-to-sunset", "sunset-to-night", "night-to-day" };
        background.loopPerBG = 3;

        GameObject title = Make("TitleBubble", null, 0, 1);
        Skeleton(title, "play idle");
        title.AddComponent<CircleCollider2D>();
        // The title bubble has a collider and UISplashScene, which makes it a tap target that Show
        // lists.
        UISplashScene splash = title.AddComponent<UISplashScene>();
        splash.pig = Skeleton(Make("TitlePig", null, 0, 1), "idle");
        splash.clipButton = new AudioClip { name = "Button" };
        splash.audio = title.AddComponent<AudioSource>();
        splash.audio.clip = new AudioClip { name = "Music" };
        splash.audio.loop = true;
        // The music starts looping as the scene is built, before the first step.
        splash.audio.Play();

        // The second tap target: the bust effect is hidden until used, and the pig inside has no
        // gravity so it stays airborne.
        GameObject bubble = Make("FlyingPigBubble", null, -2, 2);
        bubble.AddComponent<CircleCollider2D>();
        FlyPigAfterDead fly = bubble.AddComponent<FlyPigAfterDead>();
        GameObject bust = Make("BustEffect", bubble);
        bust.SetActive(false);
        fly.bustEffect = Skeleton(bust, "bust");
        GameObject pig = Make("FlyingPig", bubble);
        fly.pigAnim = Skeleton(pig, "fly");
        Rigidbody2D body = pig.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        pig.AddComponent<CircleCollider2D>().radius = 0.3f;
        fly.animator = Anim(pig);
        fly.animator.Play("fly");

        Water(-3);
        // The ball is placed just above the water surface at y -3.
        GameObject ball = Make("BeachBall", null, 2, -2.25f);
        ball.AddComponent<Rigidbody2D>().mass = 2;
        ball.AddComponent<CircleCollider2D>().radius = 0.25f;
        ball.AddComponent<ZippyWater2DCenterOfMass>().CenterOfMass = new Vector2(0, -0.1f);
        ball.AddComponent<ZippyWater2DBeachBall>();
    }

    static GameObject Water(float y)
    {
        GameObject water = Make("Water", null, 0, y);
        water.AddComponent<ZippyWater2D>();
        ZippyWater2DAnimateColors colors = water.AddComponent<ZippyWater2DAnimateColors>();
        colors.topColor = new Gradient();
        colors.bottomColor = new Gradient();
        // The collider is 100000 wide, so the water lies under every x position the run reaches.
        water.AddComponent<BoxCollider2D>().size = new Vector2(100000, 1.5f);
        return water;
    }

    static void MainGame()
    {
        Camera camera = MainCamera();
        // At time 1 of ShowEffect, the camera's animator calls EnableInputSystem.
        Anim(camera.gameObject, "ShowEffect", "1", "EnableInputSystem");
        camera.gameObject.AddComponent<NoiseAndGrain>().enabled = false;
        CameraEffectSystem effect = camera.gameObject.AddComponent<CameraEffectSystem>();

        GameObject canvas = Ui("Canvas", null);
        // The swap icon starts hidden. Show prints "input swapped!" only while it is active.
        effect.iconChangeInput = Ui("InputSwapIcon", canvas, false);
        JumpButton("X", canvas, BlockType.Xtype);
        JumpButton("O", canvas, BlockType.Otype);
        Label("Score", canvas, "0").gameObject.AddComponent<UIScoreText>();
        Label("Coins", canvas).gameObject.AddComponent<UICoinText>();

        GameObject bar = Ui("ProgressBar", canvas);
        ProcessBarCustom process = bar.AddComponent<ProcessBarCustom>();
        process.fill = Ui("Fill", bar).AddComponent<Image>();
        bar.AddComponent<AudioSource>().clip = new AudioClip { name = "Warning" };
        UIProgressBar progress = bar.AddComponent<UIProgressBar>();
        progress.originColor = new Color(0.2f, 0.8f, 0.2f);
        progress.mask = Ui("Mask", bar).AddComponent<Image>();
        progress._animator = Anim(bar);

        // The hints are found by name in Show, so HintX and HintO must keep these names.
        GameObject tutorialRoot = Ui("Tutorial", canvas);
        Tutorial tutorial = tutorialRoot.AddComponent<Tutorial>();
        tutorial.tutorial = Ui("TutorialPanel", tutorialRoot, false);
        Anim(tutorial.tutorial);
        tutorial.tutorialX = Ui("HintX", tutorial.tutorial, false);
        Anim(tutorial.tutorialX);
        tutorial.tutorialO = Ui("HintO", tutorial.tutorial, false);
        Anim(tutorial.tutorialO);

        BossUi(canvas);

        GameObject mainUi = Ui("MainUI", canvas);
        Anim(mainUi);
        UIMainGame uiMain = mainUi.AddComponent<UIMainGame>();
        Button shop = Tap("Shop", mainUi, uiMain.OpenShop);
        Anim(shop.gameObject);
        // The HideShop clip takes the shop button off the screen.
        mainUi.GetComponent<Animator>().events.Add(new Animator.Event { state = "HideShop", time = 0.2f, hides = shop.gameObject });
        // The shop notice starts hidden, and Show prints it when it finds the object.
        shop.gameObject.AddComponent<ShopButton>().unlockNotifyIcon = Ui("ShopNotify", shop.gameObject, false);

        Pause(canvas);
        GameObject gameOver = GameOverScreen(canvas);

        PoolingSystem pool = Make("PoolingSystem").AddComponent<PoolingSystem>();
        // Each entry gives the pool id, the prefab to copy and the number to make up front.
        pool._poolObjects = new List<PoolObject>
        {
            Pool(PoolID.BlockX, Bubble("BlockX", BlockType.Xtype), 4),
            Pool(PoolID.BlockO, Bubble("BlockO", BlockType.Otype), 4),
            Pool(PoolID.BlockSpike, Spike(), 2),
            Pool(PoolID.BlockSwap, Swap(), 2),
            Pool(PoolID.Coin, Coin(), 2),
            Pool(PoolID.BlockBoss, Boss(), 1),
            Pool(PoolID.ChangeInput, Rune(), 1),
            Pool(PoolID.Rotate2, Rotating("Rotate2", 2), 1),
            Pool(PoolID.Rotate3, Rotating("Rotate3", 3), 1)
        };

        // The start bubble has no Block, which is how Show labels it "start". It is both the first
        // entry of _blockList and _startPos.
        GameObject start = Make("StartBubble");
        GameObject startBubble = Make("Bubble", start);
        startBubble.AddComponent<CircleCollider2D>();
        Skeleton(startBubble, "bubble-play idle");
        Anim(startBubble);
        startBubble.AddComponent<CollisionSystem>();
        startBubble.AddComponent<StateSystem>();
        startBubble.AddComponent<BlockStart>();

        GameObject manager = Make("GameManager");
        GameManager game = manager.AddComponent<GameManager>();
        game.gameOverScreen = gameOver;

        BlockManager blocks = Make("BlockManager").AddComponent<BlockManager>();
        blocks._startPos = start.transform;
        blocks._startValue = 5;
        blocks._blockList = new List<GameObject> { start };
        blocks.arrow = Make("Arrow");
        blocks.clockEffect = Skeleton(Make("ClockEffect"), null);
        blocks._Leveltext = Label("LevelText", canvas);

        Text time = Label("TimeLabel", canvas);
        time.gameObject.AddComponent<TimeManager>().textDebug = time;

        // The water is a trigger here rather than solid ground, so the pig can fall into it.
        WaterCollider water = Water(-3).AddComponent<WaterCollider>();
        water.GetComponent<BoxCollider2D>().isTrigger = true;
        water.popupDeath = Prefab("DeathPopup", go => { });
        water.waveDie = Effect("Wave", 1f);
    }

    static void JumpButton(string name, GameObject canvas, BlockType type)
    {
        // The button is made without a listener, so ClickJump, added below, is its only click
        // handler.
        Button button = Tap(name, canvas, null);
        UIJumpButton jump = button.gameObject.AddComponent<UIJumpButton>();
        jump.type = type;
        jump._active = true;
        button.onClick.AddListener(jump.ClickJump);
    }

    static void BossUi(GameObject canvas)
    {
        GameObject root = Ui("BossUI", canvas);
        // Animator triples: HideUI at 1 in Show, FinishBossUI at 0.5 in Hide, and ClearContent at
        // 0.5 in Off.
        Anim(root, "Show", "1", "HideUI", "Hide", "0.5", "FinishBossUI", "Off", "0.5", "ClearContent");
        UIBossBattle boss = root.AddComponent<UIBossBattle>();
        // These sprite fields are private on UIBossBattle, so they are set by reflection.
        Set(boss, "XImage", Picture("X"));
        Set(boss, "OImage", Picture("O"));
        Set(boss, "nextSlot", Picture("next"));
        Set(boss, "slotImage", Picture("filled"));
        boss.parentPanel = Ui("BossList", root, false);
        boss.image = Ui("BossSign", root, false);
        boss.image.AddComponent<Image>();
        boss.inputPanel = Ui("InputPanel", root, false);
        // "Slots" must be the input panel's first child, since Program.Boss reads GetChild(0).
        Ui("Slots", boss.inputPanel);
        // In the slot template, "Content" is the first child and "NextMarker" the second. Program
        // reads the sprite from child 0.
        boss.slotGo = Ui("Slot", root, false);
        boss.slotGo.AddComponent<Image>();
        Ui("Content", boss.slotGo).AddComponent<Image>();
        Ui("NextMarker", boss.slotGo, false);
    }

    static void Pause(GameObject canvas)
    {
        GameObject panel = Ui("PausePanel", canvas, false);
        UIPause pause = panel.AddComponent<UIPause>();
        // Pause shows the panel before calling TimePause, and Resume calls TimePause before hiding
        // the panel.
        Tap("Pause", canvas, () => { panel.SetActive(true); pause.TimePause(); });
        Tap("Resume", panel, () => { pause.TimePause(); panel.SetActive(false); });
        pause.ignoreRaycast = Ui("IgnoreRaycast", panel);
        pause.soundToggle = Ui("Sound", panel).AddComponent<Toggle>();
        // The listener drops the new value and calls OnChangeSetting, which can read the toggle
        // itself.
        pause.soundToggle.onValueChanged.AddListener(on => pause.OnChangeSetting());
        pause.removeAds = Tap("RemoveAds", panel, pause.BuyRemoveAds);
        Tap("Page", panel, pause.OpenFBPage);
    }

    static GameObject GameOverScreen(GameObject canvas)
    {
        GameObject screen = Ui("GameOver", canvas, false);
        // The milestone panel starts first: it reads the old best and the saved characters before UIGameOver uses them.
        GameObject milestones = Ui("Milestones", screen);
        ArchivermentScorePanel panel = milestones.AddComponent<ArchivermentScorePanel>();
        UIGameOver ui = screen.AddComponent<UIGameOver>();
        ui._score = Label("RunScore", screen);
        ui._highScore = Label("Best", screen);
        ui._coin = Label("TotalCoins", screen);
        // The "coins needed" label holds the count as its child, and both start hidden.
        ui.textRemain = Label("CoinsNeededLabel", screen, "Coins needed to unlock:").gameObject;
        ui.textCountCoin = Label("CoinsNeeded", ui.textRemain).gameObject;
        ui.textRemain.SetActive(false);
        ui.btnUnlock = Tap("Unlock", screen, ui.UnlockChar).gameObject;
        ui.watchVideoGiftPanel = Ui("GiftPanel", screen, false);
        Tap("Gift", ui.watchVideoGiftPanel, ui.ShowGiftVideo);
        ui.watchx2Panel = Ui("X2Panel", screen, false);
        // The same x2 button is also handed to the reward popup below.
        Button x2 = Tap("WatchX2", ui.watchx2Panel, ui.ShowRewardVideox2);
        ui.listMissionUI = new List<GameObject>();
        ui.leaderBoard = Make("LeaderBoard").AddComponent<LeaderBoard>();
        Tap("Replay", screen, ui.ReplayGame);
        Tap("Leaderboard", screen, ui.ShowLeaderBoard);

        panel.slider = Ui("HighSlider", milestones).AddComponent<Slider>();
        // The slider's maximum of 500 equals the highest milestone score.
        panel.slider.maxValue = 500;
        panel.mileStone100 = Milestone(milestones, 100);
        panel.mileStone300 = Milestone(milestones, 300);
        panel.mileStone500 = Milestone(milestones, 500);
        CharacterData characters = Resources.Load<CharacterData>("Datas/DataChar");
        // Takes the first three special characters in list order. Fewer than three makes an index
        // below throw.
        List<string> special = characters.list.FindAll(c => c.isSpecial).ConvertAll(c => c.name);
        panel.characterName1 = special[0];
        panel.characterName2 = special[1];
        panel.characterName3 = special[2];
        panel.timeSliderRun = 1;

        GameObject rate = Ui("RateUs", screen);
        RateUsPopup rateUs = rate.AddComponent<RateUsPopup>();
        rateUs.ratePopup = Ui("RatePopup", rate, false);
        Label("RateText", rateUs.ratePopup, "Enjoying the game? Rate us!");
        Tap("Rate", rateUs.ratePopup, rateUs.Rate);
        // "Later" only hides the popup.
        Tap("Later", rateUs.ratePopup, () => rateUs.ratePopup.SetActive(false));
        rateUs._animator = Anim(rate);

        RewardPopup reward = Ui("Reward", screen).AddComponent<RewardPopup>();
        reward.rewardButton = x2;
        reward.coinText = Label("RunCoins", reward.gameObject);
        return screen;
    }

    static GameObject Milestone(GameObject parent, int score)
    {
        // A score of 300 gives "Milestone300", a "Locked300" label reading "300 points", a hidden
        // "Reward300" button and a hidden "NewReward300" marker.
        GameObject stone = Ui("Milestone" + score, parent);
        Ui("Icon", stone);
        Label("Locked" + score, stone, score + " points");
        Tap("Reward" + score, stone, null, false);
        Ui("NewReward" + score, stone, false);
        return stone;
    }

    // ---- bubbles ----

    static PoolObject Pool(PoolID id, GameObject prefab, int count)
    {
        return new PoolObject { ID = id, _prefabGameObject = prefab, _startValue = count };
    }

    static GameObject Bubble(string name, BlockType type, Action<GameObject> extra = null)
    {
        // The root holds the collider-and-Block child "Bubble" as its first child, which Program
        // reads. The extra step runs last, so it sees Block, BlockAutoDestroy and the rest.
        return Prefab(name, root =>
        {
            GameObject bubble = Make("Bubble", root);
            bubble.AddComponent<CircleCollider2D>();
            Skeleton(bubble, type == BlockType.Xtype ? "bubble-x idle" : "bubble-o idle");
            Anim(bubble);
            bubble.AddComponent<Block>()._type = type;
            bubble.AddComponent<CollisionSystem>();
            bubble.AddComponent<StateSystem>();
            bubble.AddComponent<BlockAutoDestroy>();
            if (extra != null) extra(bubble);
        });
    }

    static GameObject Spike()
    {
        return Bubble("BlockSpike", BlockType.Xtype, bubble =>
        {
            bubble.GetComponent<Block>().isHasSpike = true;
            SpikeSystem spike = bubble.AddComponent<SpikeSystem>();
            // The spike bubble carries SpikeSystem timings of 1.5 and 1 seconds, and Program reads
            // SpikeSystem.isActive to print "(out)" or "(in)".
            spike._timeBetweenSpike = 1.5f;
            spike._timeSpikeOn = 1f;
        });
    }

    static GameObject Swap()
    {
        return Bubble("BlockSwap", BlockType.Xtype, bubble => bubble.AddComponent<SwapTypeSystem>()._timeToChangeType = 0.6f);
    }

    static GameObject Rune()
    {
        return Bubble("ChangeInput", BlockType.Xtype, bubble =>
        {
            bubble.GetComponent<Block>().isHasChangeInput = true;
            bubble.AddComponent<ChangeInputSystem>();
        });
    }

    static GameObject Boss()
    {
        return Bubble("BlockBoss", BlockType.Xtype, bubble =>
        {
            bubble.GetComponent<Block>().isHasWizard = true;
            // Boss bubbles set coutingMode on BlockAutoDestroy, and the other bubble prefabs leave
            // it at its default.
            bubble.GetComponent<BlockAutoDestroy>().coutingMode = true;
            bubble.AddComponent<BossSpawner>();
        });
    }

    /// <summary>A bubble with hazards turning around it (ObjectRotate triggers on a RotateChallenge).</summary>
    static GameObject Rotating(string name, int hazards)
    {
        // Two hazards make an X bubble and three make an O bubble.
        return Bubble(name, hazards == 2 ? BlockType.Xtype : BlockType.Otype, bubble =>
        {
            Block block = bubble.GetComponent<Block>();
            block.isHasRotate2 = hazards == 2;
            block.isHasRotate3 = hazards == 3;
            if (hazards == 2) bubble.AddComponent<Rotate2System>();
            else bubble.AddComponent<Rotate3System>();
            // The Rotator is a sibling of "Bubble" under the root, so HazardOnTop finds the
            // hazards with the root's GetComponentsInChildren.
            RotateChallenge rotate = Make("Rotator", bubble.transform.parent.gameObject).AddComponent<RotateChallenge>();
            rotate.speed = 90;
            // The array always has three slots, so with two hazards object3 stays null.
            GameObject[] objects = new GameObject[3];
            for (int i = 0; i < hazards; i++)
            {
                // The hazards are spaced evenly and offset by 0.5 radians on a 1.05 ring. For
                // three, the angles are about 0.5, 2.59 and 4.69, so the third sits near the
                // bottom.
                double angle = Math.PI * 2 * i / hazards + 0.5;
                objects[i] = Make("Hazard" + (i + 1), rotate.gameObject, (float)Math.Cos(angle) * 1.05f, (float)Math.Sin(angle) * 1.05f);
                CircleCollider2D c = objects[i].AddComponent<CircleCollider2D>();
                c.radius = 0.2f;
                c.isTrigger = true;
                objects[i].AddComponent<ObjectRotate>();
            }
            rotate.object1 = objects[0];
            rotate.object2 = objects[1];
            rotate.object3 = objects[2];
        });
    }

    static GameObject Coin()
    {
        // A coin is a trigger, so the pig passes through it rather than landing on it.
        return Prefab("Coin", coin =>
        {
            Skeleton(coin, "idle");
            CircleCollider2D c = coin.AddComponent<CircleCollider2D>();
            c.radius = 0.25f;
            c.isTrigger = true;
            coin.AddComponent<Coin>();
        });
    }

    // ---- shop and unlock screens ----

    static void Shop()
    {
        MainCamera();
        GameObject canvas = Ui("Canvas", null);
        UIShop shop = Make("Shop").AddComponent<UIShop>();
        GameObject scroll = Ui("Scroll", canvas);
        shop._content = Ui("Content", scroll);
        // The scroll snaps over the shop's content, so pages added there become the snap pages
        // that Click sets.
        scroll.AddComponent<HorizontalScrollSnap>().content = shop._content;
        // The page prefab is a UI object with its Lock hidden, built under the inactive holder
        // like every prefab.
        shop._charGraphicShop = Prefab("ShopPage", page =>
        {
            GameObject holder = Ui("Holder", page);
            Ui("Lock", holder, false).AddComponent<Canvas>();
        }, true);
        shop._costtext = Label("CharName", canvas);
        shop._coinText = Label("Coins", canvas);
        shop._comingSoonText = Label("ComingSoon", canvas, "More characters coming soon!");
        shop._comingSoonText.gameObject.SetActive(false);
        shop._unlockBtn = Tap("Unlock", canvas, shop.Unlock);
        Anim(shop._unlockBtn.gameObject);
        shop._playBtn = Tap("Play", canvas, shop.GotoGame);
        shop.purchaseBtn = Tap("Buy", canvas, shop.BuyChar);
        Tap("Back", canvas, shop.Back);
        shop.mysticColor = new Color(0, 0, 0);
        shop.unlockColor = Color.white;
    }

    static void SceneUnlock()
    {
        MainCamera();
        GameObject canvas = Ui("Canvas", null);
        GameObject screen = Make("UnlockScreen");
        UIUnlockChar unlock = screen.AddComponent<UIUnlockChar>();
        unlock._animator = Anim(screen);
        unlock._audio = screen.AddComponent<AudioSource>();
        unlock.unlock = new AudioClip { name = "Unlock" };
        unlock.background = Make("Background", screen);
        unlock.flare1 = Make("Flare1", screen);
        unlock.flare1.SetActive(false);
        unlock.flare2 = Make("Flare2", screen);
        Anim(unlock.flare2);
        unlock.animationSpine = Skeleton(Make("Chest", screen), "idle");
        unlock.nameField = Label("CharName", canvas);
        // Play starts hidden. Unlock plays the effect before calling Unlock.
        unlock.playButton = Tap("Play", canvas, unlock.Play, false);
        unlock.unlockButton = Tap("Unlock", canvas, () => { unlock.PlayUnlockEffect(); unlock.Unlock(); });
    }

    static void TempUnlock()
    {
        MainCamera();
        GameObject canvas = Ui("Canvas", null);
        UITempUnlock unlock = Make("TempUnlock").AddComponent<UITempUnlock>();
        // The temporary unlock screen has one Play button, which calls UITempUnlock.Play.
        unlock.unlock2 = new AudioClip { name = "Unlock" };
        unlock.nameField = Label("CharName", canvas);
        unlock.flare2 = Make("Flare2", unlock.gameObject);
        Anim(unlock.flare2);
        Tap("Play", canvas, unlock.Play);
    }
}
