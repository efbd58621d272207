// The start's part of the host: the launch scene and the game scene, built in code with the objects,
// inspector values and bindings the scripts look up. Art is a blank placeholder.
using System;
using DG.Tweening;
using MyDoTween;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each scene is built in code when it loads: Register maps scene names to builder methods, and the
/// builders create named objects, set fields and add persistent listeners in place of a saved
/// scene.
/// </summary>
public static class Scenes
{
    public const string Launch = "launcher";

    /// <summary>Registers the scenes, project settings and store products, as the project would hold them.</summary>
    public static void Register()
    {
        // Layer 8 gets the name "Car" so that NameToLayer("Car") in CarPrefab finds it.
        LayerMask.SetName(8, "Car");
        UnityEngine.SceneManagement.SceneManager.Register(Launch, BuildLauncher);
        // game1, game2 and game3 share one builder, so each gets the same layout.
        for (int i = 1; i <= 3; i++) UnityEngine.SceneManagement.SceneManager.Register("game" + i, BuildGame);
        // Each product id gets a display price string and a title, read through the purchasing
        // module.
        foreach (var (id, price, title) in new[]
        {
            (Purchaser.kProductIDRemoveAd, "$1.99", "Remove ads"), (Purchaser.kProductIDUnlockCar1, "$0.99", "Unlock car"),
            (Purchaser.kProductIDUnlockCar2, "$0.99", "Unlock car"), (Purchaser.kProductIDCoin1, "$0.99", "500 gold"),
            (Purchaser.kProductIDCoin2, "$1.99", "1200 gold"), (Purchaser.kProductIDCoin3, "$3.99", "2500 gold"),
        })
            UnityEngine.Purchasing.StandardPurchasingModule.SetProductMetadata(id, price, title);
    }

    /// <summary>Loads a scene now, as the host does for the first one.</summary>
    public static void Load(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        // A frame of zero length runs right after the load, so the new scene is stepped once
        // without advancing time.
        Loop.Frame(0);
    }

    // ---- helpers --------------------------------------------------------------------------------

    static GameObject Go(string name, Transform parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        // Passing false keeps local values, and the position below is set as local, relative to
        // the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>The UI object at path under root, made with its missing parents.</summary>
    static Transform Ui(Transform root, string path)
    {
        // Walks the path one name at a time, reusing existing children and creating only the
        // missing ones with a RectTransform. For example, "Panel/Image_GoldBG/Text_Gold" after
        // "Panel/Image_GoldBG/Image_Gold" adds only Text_Gold.
        var t = root;
        foreach (var part in path.Split('/'))
        {
            var next = t.Find(part);
            if (next == null) { next = new GameObject(part, typeof(RectTransform)).transform; next.SetParent(t, false); }
            t = next;
        }
        return t;
    }
    /// <summary>
    /// Adds a new component on each call, so two calls on one path give two components on the same
    /// object.
    /// </summary>
    static T Ui<T>(Transform root, string path) where T : Component => Ui(root, path).gameObject.AddComponent<T>();
    static Transform UiRoot(string name) => new GameObject(name, typeof(RectTransform)).transform;

    /// <summary>
    /// Every button also gets an Image; a listener is added only when a target is given, with
    /// method and optional arg.
    /// </summary>
    static Button ButtonAt(Transform root, string path, Object target = null, string method = null, object arg = null)
    {
        var t = Ui(root, path);
        t.gameObject.AddComponent<Image>();
        var b = t.gameObject.AddComponent<Button>();
        if (target != null) b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    /// <summary>
    /// The build action runs on a fresh object before MakePrefab, and the prefab's transform is
    /// returned, not the built object's.
    /// </summary>
    static Transform Prefab(string name, Action<GameObject> build)
    {
        var go = new GameObject(name);
        build(go);
        return go.MakePrefab().transform;
    }

    /// <summary>
    /// Placeholder assets carry only a name and, for clips, a length; Sound clips last 1.
    /// </summary>
    static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };
    static AudioClip Sound(string name) => new AudioClip { name = name, length = 1 };
    static Sprite Art(string name) => new Sprite { name = name };
    static Material Paint(string name) => new Material(Shader.Find("Standard")) { name = name };

    // ---- launch ---------------------------------------------------------------------------------

    static void BuildLauncher()
    {
        // Only the launch scene's camera and launcher are built here.
        Go("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        Go("launcher").AddComponent<launcher>();
    }

    // ---- game -----------------------------------------------------------------------------------

    static void BuildGame()
    {
        var managers = Go("GameManager");
        // GameManager, GameData and DataSetting share one object.
        managers.AddComponent<GameManager>();
        managers.AddComponent<GameData>();
        managers.AddComponent<DataSetting>();
        Go("ProfilerSetting").AddComponent<ProfilerSetting>();

        var audio = Go("AudioManager").AddComponent<AudioManager>();
        // The 2D source sits on the manager itself, while the looping music source is on its child
        // "Bgm".
        audio.audioSource2D = audio.gameObject.AddComponent<AudioSource>();
        audio.bgmAudioSource = Go("Bgm", audio.transform).AddComponent<AudioSource>();
        audio.bgmAudioSource.loop = true;
        audio.audioClips = new[] { Sound("Start"), Sound("biaoti"), Sound("NewRecord"), Sound("dianji") };

        Go("AdManager").AddComponent<AdManager>();
        Go("AdsResult").AddComponent<AdsResult>();
        Go("IAPResult").AddComponent<IAPResult>();
        Go("Purchaser").AddComponent<Purchaser>();
        var goods = Go("GoodsManager").AddComponent<GoodsManager>();
        Go("HttpManager").AddComponent<HttpManager>();
        Go("InputManager").AddComponent<InputManager>();

        // The Buy button is returned and wired only in BuildUiManager, once the UI_Manager it
        // calls exists.
        var buyGold = BuildScreens();
        BuildCarRow();
        BuildCamera();
        BuildLights();
        BuildTraffic();
        BuildUiManager(goods, buyGold);
    }

    static Button BuildScreens()
    {
        var countdown = UiRoot("UI_CountdownMenu");
        countdown.gameObject.AddComponent<UI_CountdownMenu>();
        // Created as Panel and then its child Text_Countdown.
        Ui<Text>(countdown, "Panel/Text_Countdown").fontSize = 120;

        var gold = UiRoot("UI_GoldMenu");
        gold.gameObject.AddComponent<UI_GoldMenu>();
        Ui(gold, "Panel/Image_GoldBG/Image_Gold");
        var goldText = Ui<Text>(gold, "Panel/Image_GoldBG/Text_Gold");
        // playAwake is false, so the tween waits to be started.
        goldText.gameObject.AddComponent<TweenNumChanged>().playAwake = false;
        var buy = ButtonAt(gold, "Panel/Image_GoldBG/Button_Buy");
        buy.gameObject.AddComponent<ButtonSound>().clip = Sound("click");

        var tips = UiRoot("UI_Tips");
        var uiTips = tips.gameObject.AddComponent<UI_Tips>();
        foreach (var side in new[] { "left", "mid", "right" })
        {
            // "left" becomes "Left", giving listeners onClickLeft and hideLeft.
            var suffix = char.ToUpper(side[0]) + side.Substring(1);
            var image = ButtonAt(tips, "Panel/Image_" + side, uiTips, "onClick" + suffix);
            // Each tips image carries two listeners on UI_Tips: its onClick method and its hide
            // method.
            image.onClick.AddPersistentListener(uiTips, "hide" + suffix);
            var tc = image.gameObject.AddComponent<TweenColor>();
            tc.playAwake = false; tc.duration = 0.3f; tc.beginColor = Color.clear;
            // All three tips images start inactive.
            image.gameObject.SetActive(false);
        }

        var warning = UiRoot("UI_Warning");
        warning.gameObject.AddComponent<UI_Warning>();
        Ui<Image>(warning, "Panel").color = Color.clear;
        // Ui finds the Panel made on the line before, so the Image and this TweenColor share one
        // object.
        var flash = Ui(warning, "Panel").gameObject.AddComponent<TweenColor>();
        // loops = -1 with Yoyo swings the panel between clear and half-transparent red, each way
        // lasting 0.5.
        flash.playAwake = false; flash.loops = -1; flash.loopType = LoopType.Yoyo;
        flash.beginColor = Color.clear; flash.endColor = new Color(1, 0, 0, 0.5f); flash.duration = 0.5f;

        var waiting = UiRoot("UI_Waiting");
        waiting.gameObject.AddComponent<UI_Waiting>();
        Ui<Image>(waiting, "Panel").color = new Color(0, 0, 0, 0.5f);

        // Built only when no instance exists; DontDestroyOnLoad keeps it across scene loads, so a
        // later game scene reuses the first one's loading screen.
        if (UI_Loading.Instance == null)
        {
            var loading = UiRoot("UI_Loading");
            var ui = loading.gameObject.AddComponent<UI_Loading>();
            loading.gameObject.AddComponent<UIDepth>().order = 100;
            foreach (var side in new[] { "left", "right" })
            {
                var image = Ui<Image>(loading, "Image_flash_" + side);
                var tp = image.gameObject.AddComponent<TweenPosition>();
                tp.playAwake = false; tp.duration = 0.5f;
                // The left image starts one screen width to the left and the right one a screen
                // width to the right.
                tp.beginPos = new Vector2(side == "left" ? -Screen.width : Screen.width, 0);
                var tc = image.gameObject.AddComponent<TweenColor>();
                tc.beginColor = Color.clear; tc.duration = 0.3f;
                // Only the left image's position tween calls onShowEnd on completion, so it fires
                // once per show, not once per side.
                if (side == "left") { ui.Image_flash_left_tp = tp; ui.Image_flash_left_tc = tc; tp.onForwardComplete.AddPersistentListener(ui, "onShowEnd"); }
                else { ui.Image_flash_right_tp = tp; ui.Image_flash_right_tc = tc; }
            }
            Object.DontDestroyOnLoad(loading.gameObject);
        }
        return buy;
    }

    static void BuildCarRow()
    {
        // The shadow sits 0.01 above y = 0.
        var shadow = Go("PlayerShadow", null, new Vector3(0, 0.01f, 0));
        shadow.AddComponent<SpriteRenderer>();
        shadow.AddComponent<SpriteXScale>();
        var follow = shadow.AddComponent<SimpleFollowTarget>();
        follow.bLockY = true;
        shadow.AddComponent<PlayerShadow>().shadows = new[] { Art("shadow1"), Art("shadow2"), Art("shadow3") };

        var row = Go("CarRow").AddComponent<SelectCarManager>();
        row.playerShadow = follow;
        // Cars are placed selectMoveDelta apart along z: z = 0, -10 and -20.
        row.selectMoveDelta = 10;
        // Indexed by car, so car i gets attributes[i].
        var attributes = new[] { AttributeType.chu_shi_qi_you_10, AttributeType.qi_you_dao_ju_bu_chong_liang_x_2, AttributeType.shou_ci_fa_sheng_peng_zhuang_zi_dong_shi_yong_chong_ci };
        row.carList = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            var car = Go("PlayerCar" + (i + 1), row.transform, new Vector3(0, 0, -i * row.selectMoveDelta));
            car.AddComponent<Rigidbody>().useGravity = false;
            var box = car.AddComponent<BoxCollider>();
            box.isTrigger = true; box.center = new Vector3(0, 0.6f, 0); box.size = new Vector3(1.6f, 1.2f, 4);
            car.AddComponent<Animation>();
            var pc = car.AddComponent<PlayerController>();
            pc.turnClip = Clip("TurnLeft", 0.3f); pc.fSmoothClip = Clip("daoche", 1);
            var pi = car.AddComponent<PlayerInfo>();
            pi.CurSpeed = 0; pi.Amount = 10;
            car.AddComponent<PlayerEffect>().endColor = new Color(1, 0, 0);
            var ps = car.AddComponent<PlayerSound>();
            // Every public AudioClass field of PlayerSound gets an AudioSource on a child named
            // after the field, with a pitch range of 0.8 to 1.6.
            foreach (var f in typeof(PlayerSound).GetFields())
                if (f.FieldType == typeof(AudioClass))
                    f.SetValue(ps, new AudioClass { _audioSource = Go(f.Name, car.transform).AddComponent<AudioSource>(), minPitch = 0.8f, maxPitch = 1.6f });
            var pg = car.AddComponent<PlayerGoodsInfo>();
            pg.goodsName = "PlayerCar" + (i + 1);
            // Car 1 is unlocked from the start. Car 2 costs 500 in virtual money with no product
            // id. Car 3 is bought with real money at price 6 through kProductIDUnlockCar1.
            pg.bDefaultUnLock = i == 0;
            pg.unlockType = i == 2 ? UnlockType.useReal : UnlockType.useVirtual;
            pg.price = i == 2 ? 6 : 500;
            pg.productId = i == 2 ? Purchaser.kProductIDUnlockCar1 : null;
            // num is 2 for car 2 and 10 for the others.
            car.AddComponent<PlayerCarAttribute>().attributeClass = new AttributeClass { attributeType = attributes[i], num = i == 1 ? 2 : 10 };

            Go("obj", car.transform).AddComponent<Renderer>().sharedMaterial = Paint("car" + (i + 1));
            var penqi = Go("PenqiEffect", car.transform);
            Go("flame", penqi.transform).AddComponent<Animation>();
            penqi.AddComponent<PenqiEffectController>();
            Go("AccelerationEffect", car.transform).SetActive(false);
            var wheels = Go("wheel", car.transform);
            // Two back wheels, at x = -0.7 and x = 0.7.
            foreach (var x in new[] { -0.7f, 0.7f })
                Go("wheel_back", wheels.transform, new Vector3(x, 0.3f, -1.4f)).AddComponent<CarWheelEffect>();
            Go("BoomEffect", car.transform, new Vector3(0, 1, 0));
            Go("GameOverSmokeEffect", car.transform, new Vector3(0, 1, 1.5f));
            Go("DefenseEffect", car.transform);
            row.carList[i] = car.transform;
        }
    }

    static void BuildCamera()
    {
        var cam = Go("Main Camera", null, new Vector3(0, 4, -10));
        cam.tag = "MainCamera";
        // Placed 4 up and 10 back, tilted 15 degrees downward.
        cam.transform.rotation = Quaternion.Euler(15, 0, 0);
        cam.AddComponent<Camera>().backgroundColor = new Color(0.3f, 0.5f, 0.8f);
        cam.AddComponent<AudioSource>();
        cam.AddComponent<FollowTarget>();
        var colors = cam.AddComponent<ChangeCameraColor>();
        colors.colors = new[] { new Color(0.4f, 0.4f, 0.4f), new Color(0.5f, 0.4f, 0.3f), new Color(0.3f, 0.4f, 0.5f) };
        cam.AddComponent<CameraEffect>();
        Go("NewRecord", cam.transform).SetActive(false);
    }

    static void BuildLights()
    {
        var sun = Go("Directional Light").AddComponent<Light>();
        sun.gameObject.AddComponent<LightSetting>();
        var fill = Go("Fill Light").AddComponent<Light>();
        var lights = Go("LightController").AddComponent<LightController>();
        lights.changeTime = 30; lights.duration = 2;
        // lightSettings1 drives the directional light and lightSettings2 the fill light, three
        // entries each; only the third sun entry sets _useOpenCarLight.
        lights.lightSettings1 = new[]
        {
            new GameLightSetting { _light = sun, _lightColor = Color.white, _intensity = 1 },
            new GameLightSetting { _light = sun, _lightColor = new Color(1, 0.6f, 0.4f), _intensity = 0.7f },
            new GameLightSetting { _light = sun, _lightColor = new Color(0.3f, 0.3f, 0.6f), _intensity = 0.3f, _useOpenCarLight = true },
        };
        lights.lightSettings2 = new[]
        {
            new GameLightSetting { _light = fill, _lightColor = Color.white, _intensity = 0.5f },
            new GameLightSetting { _light = fill, _lightColor = new Color(1, 0.7f, 0.5f), _intensity = 0.4f },
            new GameLightSetting { _light = fill, _lightColor = new Color(0.2f, 0.2f, 0.5f), _intensity = 0.2f },
        };
    }

    /// <summary>
    /// The child "lu", tagged Road, has a collider 10 wide and 1 thick, whose top is at y = 0. It
    /// runs along z for the given length.
    /// </summary>
    static GameObject Road(string name, float length)
    {
        var road = new GameObject(name);
        var lu = Go("lu", road.transform);
        lu.tag = "Road";
        var box = lu.AddComponent<BoxCollider>();
        box.center = new Vector3(0, -0.5f, 0); box.size = new Vector3(10, 1, length);
        return road;
    }

    static Transform CarPrefab(CarType type)
    {
        // The prefab is named after the CarType, which is also its pool name.
        return Prefab(type.ToString(), root =>
        {
            var body = Go("car", root.transform);
            var car = body.AddComponent<Car>();
            car.carType = type;
            car.turnMoveClip = Clip("TurnLeft", 1);
            car.godHitSpeed = new Vector3(6, 4, 10);
            var box = body.AddComponent<BoxCollider>();
            box.isTrigger = true; box.center = new Vector3(0, 0.6f, 0);
            // Energy gets a 1×1×1 box. Types from bian_pingche through xin_guhai005_wuliu are 6
            // long and the rest 4: bian_pingche gives 6, car010 gives 4. This depends on the enum
            // order.
            box.size = type == CarType.energy ? Vector3.one : new Vector3(1.6f, 1.2f, type >= CarType.bian_pingche && type <= CarType.xin_guhai005_wuliu ? 6 : 4);
            // Energy stops here, tagged Energy, with no Rigidbody, layer, AI or renderer.
            if (type == CarType.energy) { body.tag = "Energy"; return; }
            body.tag = "Car";
            body.layer = LayerMask.NameToLayer("Car");
            var rb = body.AddComponent<Rigidbody>();
            // Kinematic and without gravity, so physics does not move traffic cars.
            rb.isKinematic = true; rb.useGravity = false;
            body.AddComponent<Animation>();
            body.AddComponent<CarAI>();
            body.AddComponent<Renderer>();
            body.AddComponent<MaterialsChange>().materials = new[] { Paint(type + "_red"), Paint(type + "_blue") };
            Go("leftHalo", body.transform).AddComponent<Halo>();
            Go("rightHalo", body.transform).AddComponent<Halo>();
        });
    }

    static void Pool(Transform parent, Transform prefab, int limit = 30, int preload = 3)
    {
        var po = Go(prefab.name + "PoolObjects", parent).AddComponent<PoolObjects>();
        // The pool object is named prefab name plus "PoolObjects" and keyed by the prefab name; by
        // default it allows 30 objects and preloads 3.
        po.poolName = prefab.name; po.testPrefab = prefab; po.limitAmount = limit; po._preloadAmount = preload;
    }

    static void BuildTraffic()
    {
        var empty = Prefab("EmptyCar", go =>
        {
            go.tag = "EmptyCar";
            var box = go.AddComponent<BoxCollider>();
            // The empty car uses the same trigger box as the player cars.
            box.isTrigger = true; box.center = new Vector3(0, 0.6f, 0); box.size = new Vector3(1.6f, 1.2f, 4);
        });
        Go("CarController").AddComponent<CarController>().emptyCar = empty.gameObject;

        var firstWay = Road("First_Way", 350);
        // The first road starts at z = 25 and is 350 long.
        firstWay.transform.position = new Vector3(0, 0, 25);
        firstWay.AddComponent<First_Way>();
        var gate = Go("gate", firstWay.transform, new Vector3(0, 0, 10)).AddComponent<TweenTransPositionY>();
        // The gate drops from y = 0 to y = -3 over 1; playAwake is false, so it waits to be
        // played.
        gate.playAwake = false; gate.beginPos = 0; gate.endPos = -3; gate.duration = 1;

        Go("RoadController").AddComponent<RoadController>();
        Go("GuidTipsManager").AddComponent<GuidTipsManager>().tipsCarSpeed = 10;

        var pools = Go("Pools").transform;
        // One pool per CarType value, energy included.
        foreach (CarType type in Enum.GetValues(typeof(CarType))) Pool(pools, CarPrefab(type));
        foreach (var name in new[] { "ThreeWay_1", "ThreeWay_2", "ThreeWay_3", "ThreeWay_guodu1" })
        {
            var road = Road(name, 100);
            road.AddComponent<RoadInfo>();
            // Road pools allow 10 pieces and preload 4.
            Pool(pools, road.MakePrefab().transform, 10, 4);
        }
        foreach (var name in new[] { "pengzhuang", "BoomEffect", "GameOverSmokeEffect", "EatCoinsEffect" })
            Pool(pools, Prefab(name, go => go.AddComponent<ParticleSystem>()));
        Pool(pools, Prefab("PlayCollider", go => go.AddComponent<AudioSource>()));
        var energyImage = new GameObject("EnergyImage", typeof(RectTransform));
        energyImage.AddComponent<Image>();
        var tp = energyImage.AddComponent<TweenPosition>();
        tp.playAwake = false; tp.duration = 0.4f;
        Pool(pools, energyImage.MakePrefab().transform);
        var coin = new GameObject("UI_RewardGold", typeof(RectTransform));
        Ui<Image>(coin.transform, "Panel/Image");
        Pool(pools, coin.MakePrefab().transform);
    }

    static void BuildUiManager(GoodsManager goods, Button buyGold)
    {
        var manager = Go("UI_Manager").AddComponent<UI_Manager>();
        // The menu prefabs go in this order: car select, game, save, game over, buy gold.
        manager.ui_prefabsList = new[] { SelectCarMenu(), GameMenu(), SaveGameMenu(), GameOver(), BuyGoldMenu(goods) };
        manager.ui_signIn = SignIn();
        manager.selfRecommendView = SelfRecommend();
        // Instantiated copies get "(Clone)" appended to the prefab name, so this argument names a
        // shown copy of the buy gold menu.
        buyGold.onClick.AddPersistentListener(manager, "showUI", "UI_BuyGoldMenu(Clone)");
    }

    /// <summary>
    /// The component is added before build runs, so build can set its fields; the prefab is
    /// returned, not the live root.
    /// </summary>
    static GameObject Menu<T>(string name, Action<Transform, T> build) where T : Component
    {
        var root = UiRoot(name);
        var ui = root.gameObject.AddComponent<T>();
        build(root, ui);
        return root.gameObject.MakePrefab();
    }

    static UI_LangText Lang(Transform root, string path, string en, string zh, string split = "")
    {
        var text = Ui<Text>(root, path);
        var lang = text.gameObject.AddComponent<UI_LangText>();
        // English text uses font size 40 and Chinese 44; split defaults to empty.
        lang.en = en; lang.zh = zh; lang.splitStr = split; lang.enSize = 40; lang.zhSize = 44;
        return lang;
    }

    static GameObject SelectCarMenu() => Menu<UI_SelectCarMenu>("UI_SelectCarMenu", (root, ui) =>
    {
        ui.open = Art("sound_on"); ui.close = Art("sound_off");
        // Hiding the car select menu deactivates its root.
        ui.onHide.AddPersistentListener(root.gameObject, "SetActive", false);
        foreach (var side in new[] { "Left", "Right" })
        {
            ButtonAt(root, "Panel/Select" + side + "Car/Image_Select" + side + "Car");
            Ui<Image>(root, "Panel/Select" + side + "Car/Image_Select" + side + "Car/Image");
        }
        ButtonAt(root, "Panel/Button_Open", ui, "OnClickAudioOpen");
        Ui<Image>(root, "Panel/Button_Open/Image");
        // The three skill labels start hidden.
        for (int i = 1; i <= 3; i++) Lang(root, "Panel/CarSkill/CarSkill" + i, "SKILL " + i, "技能 " + i).gameObject.SetActive(false);
        ButtonAt(root, "Panel/Button_Start").gameObject.AddComponent<ButtonSound>().clip = Sound("click");
        Lang(root, "Panel/Button_Start/gameStartText", "START", "开始");
        Ui<Image>(root, "Panel/Button_Start/virtualMoneyIcon");
        Ui<Text>(root, "Panel/Button_Start/virtualMoneyIcon/moneyText");
        Ui<Text>(root, "Panel/Button_Start/realMoneyText");
        var noAd = ButtonAt(root, "Panel/Button_NoAd");
        var noAdGoods = noAd.gameObject.AddComponent<NoAdGoodsInfo>();
        // The remove-ads button has price 12 and calls OnBuyButtonClick on its own NoAdGoodsInfo.
        noAdGoods.productId = Purchaser.kProductIDRemoveAd; noAdGoods.price = 12;
        noAd.onClick.AddPersistentListener(noAdGoods, "OnBuyButtonClick");
        var title = Ui<Image>(root, "Panel/Image_Title").gameObject.AddComponent<UI_LangImage>();
        title.en = Art("title_en"); title.zh = Art("title_zh"); title.enSize = new Vector2(500, 120); title.zhSize = new Vector2(400, 160);
    });

    static GameObject GameMenu() => Menu<UI_GameMenu>("UI_GameMenu", (root, ui) =>
    {
        ui.coverPanel = Ui(root, "Panel/CoverPanel").gameObject;
        ui.coverPanel.SetActive(false);
        var pause = ButtonAt(root, "Panel/Button_Pause");
        var click = pause.gameObject.AddComponent<PlaySound>();
        click.audioClip = Sound("dianji");
        pause.onClick.AddPersistentListener(click, "playSound");
        ButtonAt(root, "Panel/Button_Resume");
        Ui<Text>(root, "Panel/Text_Score");
        Ui<TweenScale>(root, "Panel/Image_Energy").playAwake = false;
        Ui<Text>(root, "Panel/Image_Energy/Text_EnergyNum");
        Ui<Image>(root, "Panel/Image_Energy/Image1");
        Ui(root, "Panel/Image_Energy/Image").localPosition = new Vector3(-200, 0, 0);
        var warning = Ui<Image>(root, "Panel/Image_Energy/Image_Warning").gameObject;
        warning.SetActive(false);
        // The warning image is shown and hidden only through the menu's two events.
        ui.onShowWarning.AddPersistentListener(warning, "SetActive", true);
        ui.onHideWarning.AddPersistentListener(warning, "SetActive", false);
        Lang(root, "Panel/Text_NewRecord", "NEW RECORD", "新纪录");
        Ui<Text>(root, "Panel/Text_Speed").gameObject.AddComponent<UI_TextSpeed>();
        ButtonAt(root, "Panel/Area_Left", ui, "pointDown_left");
        ButtonAt(root, "Panel/Area_Right", ui, "pointDown_right");
    });

    static GameObject SaveGameMenu() => Menu<UI_SaveGameMenu>("UI_SaveGameMenu", (root, ui) =>
    {
        ButtonAt(root, "Panel/Button_Coins");
        Ui<Image>(root, "Panel/Button_Coins/Image_Conis");
        Ui<Text>(root, "Panel/Button_Coins/Image_Conis/Text_Coins");
        ButtonAt(root, "Panel/Image_Title/Button_Close");
        ButtonAt(root, "Panel/Button_Video");
        Lang(root, "Panel/Image_Title/Text_Title", "CONTINUE?", "继续?");
    });

    static GameObject GameOver() => Menu<UI_GameOver>("UI_GameOver", (root, ui) =>
    {
        ButtonAt(root, "Panel", ui, "earlySettlement");
        Ui<Text>(root, "Panel/Image_Score/Text_Score");
        Lang(root, "Panel/Image_Score/Text_Distance", "SCORE", "分数");
        // "@best" is given as the split string for the best-score text in both languages.
        Lang(root, "Panel/Image_Score/Text_Best", "BEST @best", "最高分 @best", "@best");
        Ui<Text>(root, "Panel/Text_RewardGold");
        var tap = Lang(root, "Panel/Text_TapToRestart", "TAP TO RESTART", "点击重新开始").gameObject.AddComponent<TweenColor>();
        tap.playAwake = false; tap.beginColor = Color.clear; tap.loops = -1; tap.loopType = LoopType.Yoyo;
        var coin = Ui<TweenScale>(root, "Panel/Image_Coin");
        coin.beginScale = Vector3.zero; coin.duration = 0.5f;
        // When the coin finishes growing from zero scale over 0.5, the menu's gold move starts.
        coin.onForwardComplete.AddPersistentListener(ui, "OnBeginGoldMoveTween");
        ButtonAt(root, "Panel/Button_Share", ui, "onShare");
        ButtonAt(root, "Panel/Button_Rate", ui, "onEvaluation");
        ButtonAt(root, "Panel/Button_Rank", ui, "onRank");
        ButtonAt(root, "Panel/Button_Restart", ui, "onRestart");
    });

    static GameObject BuyGoldMenu(GoodsManager goods) => Menu<UI_BuyGoldPanel>("UI_BuyGoldMenu", (root, ui) =>
    {
        ButtonAt(root, "Panel/Button_Close", ui, "OnCloseBtnClose");
        ButtonAt(root, "Panel/Button_ReStore", ui, "reStore");
        var packs = new[] { (Purchaser.kProductIDCoin1, 500), (Purchaser.kProductIDCoin2, 1200), (Purchaser.kProductIDCoin3, 2500) };
        for (int i = 0; i < packs.Length; i++)
        {
            var b = ButtonAt(root, "Panel/Pack" + (i + 1));
            var pack = b.gameObject.AddComponent<GoodsInfo>();
            // The packs give 500, 1200 and 2500 gold at prices 6, 12 and 18.
            pack.productId = packs[i].Item1; pack.gold = packs[i].Item2; pack.price = 6 * (i + 1);
            // Each pack button passes its own GoodsInfo to GoodsManager.Buy.
            b.onClick.AddPersistentListener(goods, "Buy", pack);
        }
    });

    static GameObject SignIn() => Menu<UI_SignIn>("UI_SignIn", (root, ui) =>
    {
        ui.buttonBg_small = Art("day_today"); ui.buttonBg_blue = Art("day");
        // Seven day slots, each with an Image and a mask that starts hidden.
        ui.childs = new Transform[7];
        for (int i = 0; i < 7; i++)
        {
            ui.childs[i] = Ui(root, "Panel/Day" + (i + 1));
            ui.childs[i].gameObject.AddComponent<Image>();
            Ui<Image>(root, "Panel/Day" + (i + 1) + "/Image_Mask").gameObject.SetActive(false);
        }
        ButtonAt(root, "Panel/Button_Claim", ui, "OnClick");
    });

    static GameObject SelfRecommend() => Menu<SelfRecommendView>("SelfRecommendView", (root, ui) =>
    {
        // The panel is clear, so only the children are seen.
        Ui<Image>(root, "Panel").color = Color.clear;
        ButtonAt(root, "Panel/Image_SelfRecommend");
        ButtonAt(root, "Panel/Image_SelfRecommend/Button_Open");
        ButtonAt(root, "Panel/Image_SelfRecommend/Button_Close");
    });
}
