// One test a job of ../shared/jobs.md, through the start's scenes as a player or caller would.
using System;
using System.IO;
using System.Linq;
using PathologicalGames;
using TalnonexAds;
using TalnonexSocial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>
/// Tests share static state, such as the publisher server, GameManager.ad_rate, the purchasing
/// switch and LOCALE_LANGUAGE. They run one at a time because the harness turns off parallel runs.
/// Several tests set such values back at their end, Fresh resets the purchasing switch, and most
/// tests start from Fresh through Stand or Drive.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Path prefixes of the car-select menu clone and the in-game menu clone, which Find, Text and
    /// Click resolve.
    /// </summary>
    const string Menu = "UI_SelectCarMenu(Clone)/Panel/";
    const string GameMenu = "UI_GameMenu(Clone)/Panel/";

    [Fact]
    public void Launch_WaitsThenLoadsGame1()
    {
        Fresh();
        Scenes.Load(Scenes.Launch);
        // The launch scene hands over to game1 between 1.4 and 1.6 seconds: there is no car row
        // after 1.4 s and there is one after another 0.2 s.
        Run(1.4f);
        Assert.Null(Find("CarRow"));
        Run(0.2f);
        Assert.NotNull(Find("CarRow"));
    }

    [Fact]
    public void ChooseCar_RowMovesAndShowsLockPriceShadowAndColour()
    {
        Stand();
        var row = SelectCarManager.Instance;
        // At the first car the right arrow is disabled. One left click moves the row to index 1,
        // and after 1 s of travel the row sits at z = 10.
        Assert.False(Get<Button>(Menu + "SelectRightCar/Image_SelectRightCar").enabled);
        Click(Menu + "SelectLeftCar/Image_SelectLeftCar");
        Run(1);
        Assert.Equal(1, row.CurSelectIndex);
        Assert.Equal(10, row.transform.position.z, 2);
        Assert.True(Find(Menu + "CarSkill/CarSkill2").activeSelf);
        Assert.False(Find(Menu + "CarSkill/CarSkill1").activeSelf);
        // A locked car shows its gold price, 500 here, in place of the start text.
        Assert.Equal("500", Text(Menu + "Button_Start/virtualMoneyIcon/moneyText"));
        Assert.False(Find(Menu + "Button_Start/gameStartText").activeSelf);
        // The shadow sprite and the camera background follow the chosen index: shadow2 and
        // colors[1] for index 1.
        Assert.Equal("shadow2", Get<SpriteRenderer>("PlayerShadow").sprite.name);
        Assert.Equal(Camera.main.GetComponent<ChangeCameraColor>().colors[1], Camera.main.backgroundColor);

        // LOCALE_LANGUAGE is set before the slip that reaches the real-money car, because its
        // price text is formatted when shown. At that car the left arrow is disabled.
        Environment.SetEnvironmentVariable("LOCALE_LANGUAGE", "en");
        InputManager.Instance.distributeInputInfo(InputType.Enum_SceneSlipRight);
        Assert.Equal("$0.99", Text(Menu + "Button_Start/realMoneyText"));
        Assert.False(Get<Button>(Menu + "SelectLeftCar/Image_SelectLeftCar").enabled);
        Environment.SetEnvironmentVariable("LOCALE_LANGUAGE", "zh");
        // Slipping away and back rebuilds the same car's price, now formatted for zh.
        InputManager.Instance.distributeInputInfo(InputType.Enum_SceneSlipLeft);
        InputManager.Instance.distributeInputInfo(InputType.Enum_SceneSlipRight);
        Assert.Equal("￥6.00", Text(Menu + "Button_Start/realMoneyText"));
        // Clearing the variable keeps the locale out of later tests.
        Environment.SetEnvironmentVariable("LOCALE_LANGUAGE", null);

        // Two slips left return to the first car, so the start click saves index 0.
        InputManager.Instance.distributeInputInfo(InputType.Enum_SceneSlipLeft);
        InputManager.Instance.distributeInputInfo(InputType.Enum_SceneSlipLeft);
        Click(Menu + "Button_Start");
        Assert.Equal(0, PlayerPrefs.GetInt("CurSelectIndex"));
    }

    [Fact]
    public void Sound_TogglesKeptWithIconAndGatesPlaying()
    {
        Stand();
        var audio = AudioManager.Instance;
        Assert.True(audio.bgmAudioSource.isPlaying);
        // Button_Open toggles sound. The first click turns it off, stops the music, stores 0 in
        // IsOpenAudio and swaps the icon to sound_off.
        Click(Menu + "Button_Open");
        Assert.False(audio.IsOpenAudio);
        Assert.False(audio.bgmAudioSource.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("IsOpenAudio"));
        Assert.Equal("sound_off", Get<Image>(Menu + "Button_Open/Image").sprite.name);
        // While sound is off, play2DSound must not reach the source, so the last one-shot stays
        // the very same object.
        var before = audio.audioSource2D.lastOneShot;
        audio.play2DSound("Start");
        Assert.Same(before, audio.audioSource2D.lastOneShot);

        // The second click turns sound back on, after which the same call plays Start.
        Click(Menu + "Button_Open");
        audio.play2DSound("Start");
        Assert.Equal("Start", audio.audioSource2D.lastOneShot.name);
        Click(Menu + "Button_Start");
        // The start click plays click on the camera's source, and the drive loop is playing once
        // speed reaches 29.
        Assert.Equal("click", Camera.main.GetComponent<AudioSource>().lastOneShot.name);
        RunUntil(() => Info.CurSpeed >= 29, 10);
        var drive = SelectCarManager.Instance.PlayerSound.playDrive;
        Assert.True(drive._audioSource.isPlaying);
        Run(1);
        // Engine pitch is linear in speed. For example, with minPitch 0.5, maxPitch 1.5 and speed
        // at half of MaxSpeed, it is 0.5 + 1.0 × 0.5 = 1.0. The check is to 2 decimals.
        Assert.Equal(drive.minPitch + (drive.maxPitch - drive.minPitch) * Info.CurSpeed / Info.MaxSpeed, drive._audioSource.pitch, 2);
        Click(GameMenu + "Button_Pause");
        Assert.Equal("dianji", audio.audioSource2D.lastOneShot.name);
    }

    [Fact]
    public void UnlockWithGold_TakesThePriceAndKeepsTheCar()
    {
        // With 600 gold, the start click unlocks the car at index 1, priced 500. That leaves 100
        // gold and gives its body the Standard shader.
        Stand(gold: 600);
        Click(Menu + "SelectLeftCar/Image_SelectLeftCar");
        var car = SelectCarManager.Instance.PlayerGoodsInfo;
        Assert.False(car.bUnLock);
        Click(Menu + "Button_Start");
        Assert.True(car.bUnLock);
        Assert.Equal(100, GameManager.Instance.Gold);
        Assert.Equal("Standard", car.transform.Find("obj").GetComponent<Renderer>().material.shader.name);
        Assert.True(Find(Menu + "Button_Start/gameStartText").activeSelf);

        // Reloading with 100 gold and PlayerCar2 cleared puts that car back to locked. Since 100
        // is below 500, the click unlocks nothing, takes nothing and does not start the run.
        PlayerPrefs.SetInt(StringManager.gold, 100);
        PlayerPrefs.SetInt("PlayerCar2", 0);
        Scenes.Load("game1");
        Run(0.1f);
        Click(Menu + "SelectLeftCar/Image_SelectLeftCar");
        Click(Menu + "Button_Start");
        Assert.False(SelectCarManager.Instance.PlayerGoodsInfo.bUnLock);
        Assert.Equal(100, GameManager.Instance.Gold);
        Assert.False(SelectCarManager.Instance.IsClickStart);
    }

    [Fact]
    public void BuyWithMoney_UnpaidStoreFailsEveryListener_PaidStoreDelivers()
    {
        Stand();
        // Each purchase event appends its name, so the string records both the order and the count
        // of calls.
        string events = "";
        var goods = GoodsManager.Instance;
        goods.onGoodsBuyBegin += () => events += "begin ";
        goods.onGoodsBuyFailed += () => events += "failed ";
        goods.onGoodsBuySuccess += () => events += "success ";
        goods.onGoodsBuyEnd += () => events += "end ";
        // Two left clicks reach the car sold for real money, and Fresh left the store refusing
        // payment.
        Click(Menu + "SelectLeftCar/Image_SelectLeftCar");
        Click(Menu + "SelectLeftCar/Image_SelectLeftCar");
        Click(Menu + "Button_Start");
        // Only begin fires on the click, and the waiting overlay shows. Failed and end arrive one
        // frame later and hide it.
        Assert.Equal("begin ", events);
        Assert.True(UI_Waiting.Instance.gameObject.activeSelf);
        Run(Program.FrameTime);
        Assert.Equal("begin failed end ", events);
        Assert.False(UI_Waiting.Instance.gameObject.activeSelf);
        Assert.False(SelectCarManager.Instance.PlayerGoodsInfo.bUnLock);
        // Two more failed no-ad purchases add two begin-failed-end triples, three in all, and the
        // button stays enabled.
        for (int i = 0; i < 2; i++) { Click(Menu + "Button_NoAd"); Run(Program.FrameTime); }
        Assert.Equal("begin failed end begin failed end begin failed end ", events);
        Assert.True(Get<Button>(Menu + "Button_NoAd").enabled);

        // Once the store pays, the no-ad purchase sticks: the flag is set, the button is disabled,
        // and the last ads call is destroy.
        UnityEngine.Purchasing.StandardPurchasingModule.PaysForPurchases = true;
        Click(Menu + "Button_NoAd");
        Run(Program.FrameTime);
        Assert.True(AdManager.Instance.IsBuyNoAd);
        Assert.False(Get<Button>(Menu + "Button_NoAd").enabled);
        Assert.Equal("destroy", Ads.calls.Last());

        // From 0 gold, the second pack in the gold shop leaves 1200 and closes the shop.
        Click("UI_GoldMenu/Panel/Image_GoldBG/Button_Buy");
        Click("UI_BuyGoldMenu(Clone)/Panel/Pack2");
        Run(Program.FrameTime);
        Assert.Equal(1200, GameManager.Instance.Gold);
        Assert.False(Find("UI_BuyGoldMenu(Clone)").activeSelf);

        // A result pushed straight into IAPResult skips begin but still fires failed and end to
        // the listeners attached above.
        events = "";
        IAPResult.Instance.onIAPResult("failed");
        Assert.Equal("failed end ", events);
    }

    [Fact]
    public void StartRun_CarLeavesCameraGlidesGameMenuShows()
    {
        Stand();
        // The gate transform is taken before the start and checked at y = -3 once the camera has
        // settled.
        var gate = Find("First_Way/gate").transform;
        Click(Menu + "Button_Start");
        // Right after the click, the car leaves the row (tag Player, no parent) and carries the
        // camera as a child, but the run has not started yet.
        Assert.False(Find("UI_SelectCarMenu(Clone)").activeSelf);
        var car = SelectCarManager.Instance.CurPlayerTrans;
        Assert.Equal("Player", car.tag);
        Assert.Null(car.parent);
        Assert.Equal(car, Camera.main.transform.parent);
        Assert.NotEqual(GameStatus.Running, GameManager.Instance.Status);
        // After 1.1 s the camera has glided to the FollowTarget offset and the status is Running.
        Run(1.1f);
        Assert.Equal(Camera.main.GetComponent<FollowTarget>().offset, Camera.main.transform.localPosition);
        Assert.Equal(-3, gate.localPosition.y, 2);
        Assert.Equal(GameStatus.Running, GameManager.Instance.Status);
        Assert.True(Find("UI_GameMenu(Clone)").activeSelf);
    }

    [Fact]
    public void Guide_StopsTimeAtEachCarAndGoesOnWithTheMatchingTap()
    {
        // guide: true skips the usedTimes preset in Fresh, so the guide runs.
        Stand(guide: true);
        Click(Menu + "Button_Start");
        RunUntil(() => Find("UI_Tips/Panel/Image_right").activeSelf, 15);
        // At the first tip, time is frozen and only di_shi cars are on the road.
        Assert.Equal(GameStatus.Guide, GameManager.Instance.Status);
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain(CarController.Instance.carList, c => c.carType != CarType.di_shi);
        // The wrong tap, left at a right tip, leaves time stopped. The tip's own click resumes
        // time and hides the tip within 0.5 s.
        GuidTipsManager.Instance.onLeft();
        Assert.Equal(0, Time.timeScale);
        Run(0.1f);
        Click("UI_Tips/Panel/Image_right");
        Assert.Equal(1, Time.timeScale);
        Run(0.5f);
        Assert.False(Find("UI_Tips/Panel/Image_right").activeSelf);
        RunUntil(() => Find("UI_Tips/Panel/Image_left").activeSelf, 15);
        Click("UI_Tips/Panel/Image_left");
        RunUntil(() => Find("UI_Tips/Panel/Image_mid").activeSelf, 15);
        // The last tip takes a touch instead of a click. Finishing returns to Running, leaves
        // usedTimes at 1 and hides the tips.
        Touch(true);
        Assert.Equal(GameStatus.Running, GameManager.Instance.Status);
        Assert.Equal(1, PlayerPrefs.GetInt("usedTimes"));
        Assert.False(Find("UI_Tips").activeSelf);

        // The guide check holds for usedTimes 2 and not for 3.
        PlayerPrefs.SetInt("usedTimes", 2);
        Scenes.Load("game1");
        Assert.True(GuidTipsManager.Instance.checkShowGuidTips);
        PlayerPrefs.SetInt("usedTimes", 3);
        Scenes.Load("game1");
        Assert.False(GuidTipsManager.Instance.checkShowGuidTips);
    }

    [Fact]
    public void Drive_LanesSpeedPressAndRush()
    {
        Drive();
        var car = SelectCarManager.Instance.CurPlayerTrans;
        float dis = GameManager.Instance.RoadDis;
        // Lanes sit at -RoadDis and +RoadDis. Left then right crosses over, and a second right at
        // the edge keeps the car there.
        Click(GameMenu + "Area_Left");
        Run(0.5f);
        Assert.Equal(-dis, car.position.x, 2);
        Click(GameMenu + "Area_Right");
        Run(0.5f);
        Assert.Equal(dis, car.position.x, 2);
        Click(GameMenu + "Area_Right");
        Run(0.5f);
        Assert.Equal(dis, car.position.x, 2);

        // Speed settles at 30 and shows as three digits, "030". Holding press lifts it above 30
        // until released.
        RunUntil(() => Info.CurSpeed >= 30, 10);
        Run(1);
        Assert.Equal(30, Info.CurSpeed, 2);
        Assert.Equal("030", Text(GameMenu + "Text_Speed"));
        InputManager.Instance.distributeInputInfo(InputType.Enum_ScenePressOn);
        Assert.True(Info.CurSpeed > 30);
        InputManager.Instance.distributeInputInfo(InputType.Enum_ScenePressUp);

        // A stopped car 8 m ahead meets the rush held by the touch: bad state 2, the other car is
        // pushed past 30, and the run goes on.
        var other = CarAhead(1, 8);
        Touch(true);
        Assert.Equal(2, SelectCarManager.Instance.PlayerCarAttribute.curBadState);
        RunUntil(() => other.GetComponent<Rigidbody>().velocity.z > 30, 2);
        Assert.Equal(GameStatus.Running, GameManager.Instance.Status);
        // Letting go ends the rush, and within 0.5 s the bad state is back to 1.
        Input.CancelTouch();
        Run(0.5f);
        Assert.Equal(1, SelectCarManager.Instance.PlayerCarAttribute.curBadState);
    }

    [Fact]
    public void Traffic_WavesAheadRemovedBehindAndEnergyPickups()
    {
        Drive();
        var cars = CarController.Instance;
        float z = SelectCarManager.Instance.CurPlayerTrans.position.z;
        // One wave makes one or two cars, all origDistance ahead of the player and in lanes ±1.
        cars.CreateCar();
        Assert.InRange(cars.carList.Count, 1, 2);
        Assert.All(cars.carList, c => Assert.Equal(z + GameData.Instance.origDistance, c.transform.position.z, 0));
        Assert.All(cars.carList, c => Assert.Contains(Math.Abs(c.PosIndex), new[] { 1 }));
        var first = cars.carList[0];
        // A car moved to DelDis minus 1 from the player is past the removal line, so within 0.1 s
        // it is dropped from the list and deactivated.
        first.transform.position = new Vector3(first.transform.position.x, 0, z + GameManager.Instance.DelDis - 1);
        Run(0.1f);
        Assert.DoesNotContain(first, cars.carList);
        Assert.False(first.gameObject.activeInHierarchy);

        // An energy pickup 6 m ahead in lane -1, where the run starts, adds oneEnergy. The range
        // allows up to 3 units drained on the way.
        GameManager.Instance.Energy = 40;
        var energy = CarAhead(-1, 6, CarType.energy);
        RunUntil(() => !energy.gameObject.activeInHierarchy, 3);
        Assert.InRange(GameManager.Instance.Energy, 40 + GameData.Instance.oneEnergy - 3, 40 + GameData.Instance.oneEnergy);
        Assert.DoesNotContain(energy, cars.carList);

        cars.clearAllCar();
        // A car made with the turning flag drifts from lane 1 to lane -1 within 10 s.
        var turning = CarController.Instance.CreateCar(1, CarType.audi, true);
        RunUntil(() => turning.PosIndex == -1, 10);
    }

    [Fact]
    public void Road_PiecesSpawnAheadAndRecycleBehind()
    {
        Drive();
        var roads = Find("RoadController").transform;
        // last gives the farthest road piece, which must stay more than checkRoadView ahead of the
        // camera both at the start and after 400 m.
        Func<float> last = () => roads.Cast<Transform>().Max(t => t.position.z);
        Assert.True(last() - Camera.main.transform.position.z > GameData.Instance.checkRoadView);
        RunUntil(() => SelectCarManager.Instance.CurPlayerTrans.position.z > 400, 30);
        Assert.True(last() - Camera.main.transform.position.z > GameData.Instance.checkRoadView);
        // Four to six pieces stay in use, and a recycled piece waits inactive under a pool named
        // after it plus "Pool".
        Assert.InRange(roads.childCount, 4, 6);
        Assert.Contains(Find("Pools").GetComponentsInChildren<RoadInfo>(true), r => !r.gameObject.activeSelf && r.transform.parent.name == r.name + "Pool");
    }

    [Fact]
    public void Energy_DrainsWarnsAndRunsOutIntoTheEmptyCar()
    {
        Drive();
        var gm = GameManager.Instance;
        float before = gm.Energy;
        Run(1);
        // One second of driving drains consumeEnergy, checked to 1 decimal.
        Assert.Equal(before - GameData.Instance.consumeEnergy, gm.Energy, 1);
        // One unit above warningEnergy drains below it within 2 s. That turns on the warning icon,
        // overlay and sound, and 0.2 s later the car is tinted.
        gm.Energy = GameData.Instance.warningEnergy + 1;
        RunUntil(() => Find(GameMenu + "Image_Energy/Image_Warning").activeSelf, 2);
        Assert.True(Get<Image>("UI_Warning/Panel").enabled);
        Assert.True(SelectCarManager.Instance.PlayerSound.playWarning._audioSource.isPlaying);
        Run(0.2f);
        Assert.NotEqual(Color.white, SelectCarManager.Instance.CurPlayerTrans.Find("obj").GetComponent<Renderer>().material.color);
        // The gauge fill is the energy fraction: 20 of 100 gives 0.2.
        Assert.Equal(gm.Energy / GameData.Instance.totalEnergy, Get<Image>(GameMenu + "Image_Energy/Image1").fillAmount, 3);
        // At 0.1 the tank empties within a second, an EmptyCar appears, and the revive offer
        // follows with speed 0.
        gm.Energy = 0.1f;
        RunUntil(() => gm.Status != GameStatus.Running, 1);
        Assert.NotNull(Find("EmptyCar(Clone)"));
        RunUntil(() => Find("UI_SaveGameMenu(Clone)").activeSelf, 5);
        Run(0.1f);
        Assert.Equal(0, Info.CurSpeed);
    }

    [Fact]
    public void Score_GrowsLevelsUpAndKeepsANewRecord()
    {
        Fresh();
        // A saved record of 100 means the first points fire no new-record event, and crossing 100
        // fires it exactly once.
        PlayerPrefs.SetInt(StringManager.record, 100);
        Scenes.Load("game1");
        Run(0.1f);
        int newRecords = 0;
        GameManager.Instance.onNewRecored += () => newRecords++;
        Click(Menu + "Button_Start");
        RunUntil(() => GameManager.Instance.Score > 0, 5);
        Assert.Equal(0, newRecords);
        // Cruise clears traffic and refills energy each frame, so the run lasts long enough to
        // pass the record and reach level 1, where the top speed is 40.
        Cruise(() => newRecords == 1, 10);
        Assert.True(Camera.main.transform.Find("NewRecord").gameObject.activeSelf);
        Assert.True(Get<Text>(GameMenu + "Text_NewRecord").enabled);
        Cruise(() => GameManager.Instance.CurLevel == 1, 40);
        Assert.Equal(40, Info.CurMaxSpeed);
        Assert.Equal(1, newRecords);
        Assert.Equal(GameManager.Instance.Score.ToString(), Text(GameMenu + "Text_Score"));
        // Ending the run keeps the score as the new record.
        GameManager.Instance.GameOver();
        Assert.Equal(GameManager.Instance.Score, PlayerPrefs.GetInt(StringManager.record));
    }

    /// <summary>A new run that ends in a car ahead, up to the revive offer.</summary>
    static void CrashIntoACar()
    {
        // A car 8 m ahead in lane -1, where Drive leaves the player, is hit within the 5 s wait.
        Drive();
        CarAhead(-1, 8);
        RunUntil(() => Find("UI_SaveGameMenu(Clone)").activeSelf, 5);
    }

    [Fact]
    public void CrashAndRevive_WithGoldVideoOrClose()
    {
        Drive(gold: 150);
        CarAhead(-1, 8);
        // The crash stops the car and offers a revive for 100 gold, so 150 less 100 leaves 50.
        RunUntil(() => GameManager.Instance.Status == GameStatus.Crash, 2);
        RunUntil(() => Find("UI_SaveGameMenu(Clone)").activeSelf, 3);
        Run(0.1f);
        Assert.Equal(0, Info.CurSpeed);
        Assert.Equal("100", Text("UI_SaveGameMenu(Clone)/Panel/Button_Coins/Image_Conis/Text_Coins"));
        Click("UI_SaveGameMenu(Clone)/Panel/Button_Coins");
        Assert.Equal(50, GameManager.Instance.Gold);
        Assert.Equal(GameStatus.Running, GameManager.Instance.Status);
        // Reviving clears the traffic and brings back the game menu and speed.
        Assert.Empty(CarController.Instance.carList);
        Assert.True(Find("UI_GameMenu(Clone)").activeSelf);
        RunUntil(() => Info.CurSpeed > 20, 5);

        // Each later crash starts from a new Drive with 0 gold, too little for the revive. The
        // coins button opens the gold shop, and closing the shop ends the game.
        CrashIntoACar();
        Click("UI_SaveGameMenu(Clone)/Panel/Button_Coins");
        Assert.True(Find("UI_BuyGoldMenu(Clone)").activeSelf);
        Click("UI_BuyGoldMenu(Clone)/Panel/Button_Close");
        Assert.Equal(GameStatus.GameOver, GameManager.Instance.Status);

        CrashIntoACar();
        Click("UI_SaveGameMenu(Clone)/Panel/Button_Coins");
        // Once the store pays, buying Pack1 from the revive offer revives the run and leaves 400
        // gold.
        UnityEngine.Purchasing.StandardPurchasingModule.PaysForPurchases = true;
        Click("UI_BuyGoldMenu(Clone)/Panel/Pack1");
        Run(Program.FrameTime);
        Assert.Equal(GameStatus.Running, GameManager.Instance.Status);
        Assert.Equal(400, GameManager.Instance.Gold);

        CrashIntoACar();
        // A video revive also resumes the run.
        Click("UI_SaveGameMenu(Clone)/Panel/Button_Video");
        Run(0.1f);
        Assert.Equal(GameStatus.Running, GameManager.Instance.Status);

        CrashIntoACar();
        // Doing nothing for 3.1 s lets the offer run out into game over.
        Run(3.1f);
        Assert.Equal(GameStatus.GameOver, GameManager.Instance.Status);
        Assert.True(Find("UI_GameOver(Clone)").activeSelf);
    }

    [Fact]
    public void Pause_StopsEverythingResumeCountsDown()
    {
        Drive();
        var car = SelectCarManager.Instance.CurPlayerTrans;
        // While paused, neither the car's z nor the score moves over a second of frames.
        Click(GameMenu + "Button_Pause");
        float z = car.position.z;
        int score = GameManager.Instance.Score;
        Run(1);
        Assert.Equal(z, car.position.z);
        Assert.Equal(score, GameManager.Instance.Score);
        // Resume starts a countdown. After 1 s it reads 3 and the game is still paused; 2.1 s
        // later play resumes and the car moves on.
        Click(GameMenu + "Button_Resume");
        Run(1);
        Assert.Equal("3", Text("UI_CountdownMenu/Panel/Text_Countdown"));
        Assert.True(GameManager.Instance.IsPause);
        Run(2.1f);
        Assert.False(GameManager.Instance.IsPause);
        Assert.True(Find(GameMenu + "Button_Pause").activeSelf);
        Run(0.5f);
        Assert.True(car.position.z > z);
    }

    [Fact]
    public void GameOver_AddsRewardAndRestartsIntoAGameScene()
    {
        Drive(gold: 10);
        Cruise(() => GameManager.Instance.Score >= 200, 20);
        GameManager.Instance.GameOver();
        // The reward is the score divided by 10 in whole numbers: 237 points give 23.
        int reward = GameManager.Instance.getRewardGold();
        Assert.Equal(GameManager.Instance.Score / 10, reward);
        Assert.Equal(reward.ToString(), Text("UI_GameOver(Clone)/Panel/Text_RewardGold"));
        Run(0.1f);
        // The first tap on the panel adds the reward to the 10 gold and hides the reward text. The
        // gold menu shows the sum 1.5 s later.
        Click("UI_GameOver(Clone)/Panel");
        Assert.Equal(10 + reward, GameManager.Instance.Gold);
        Assert.False(Find("UI_GameOver(Clone)/Panel/Text_RewardGold").activeSelf);
        Run(1.5f);
        Assert.Equal((10 + reward).ToString(), Text("UI_GoldMenu/Panel/Image_GoldBG/Text_Gold"));
        var old = GameManager.Instance;
        // A second tap restarts the game: a new GameManager, the car row again, and the gold kept.
        Click("UI_GameOver(Clone)/Panel");
        RunUntil(() => GameManager.Instance != old, 3);
        Assert.NotNull(Find("CarRow"));
        Assert.Equal(10 + reward, GameManager.Instance.Gold);
    }

    [Fact]
    public void ShareRateAndLeaderboard_GoThroughTheSocialSdk()
    {
        Fresh();
        // The record of 4321 is posted without a run, since GameOver is called right after the
        // load.
        PlayerPrefs.SetInt(StringManager.record, 4321);
        Scenes.Load("game1");
        Run(0.1f);
        GameManager.Instance.GameOver();
        // Each button leaves its SDK call last in USocial.calls, and Rank also posts the best
        // score to the leaderboard.
        Click("UI_GameOver(Clone)/Panel/Button_Share");
        Assert.StartsWith("share ", USocial.calls.Last());
        Assert.Contains(StringManager.shareURL, USocial.calls.Last());
        Click("UI_GameOver(Clone)/Panel/Button_Rate");
        Assert.Equal("rateApp " + StringManager.appIdStr, USocial.calls.Last());
        Click("UI_GameOver(Clone)/Panel/Button_Rank");
        Assert.Equal("showLeaderBoards", USocial.calls.Last());
        Assert.Equal(4321, USocial.scores[StringManager.leaderboardIdStr]);
    }

    [Fact]
    public void Ads_SetUpAtLaunchInterstitialByRateAndRemoveAdsForGood()
    {
        // The server's rate reaches GameManager.ad_rate over the loopback network. The server is
        // set to 3 right after, so later loads see 3.
        Server.AdRate = 2;
        Stand();
        WaitNet(() => GameManager.ad_rate == 2);
        Server.AdRate = 3;
        Assert.True(AdManager.isInitAds);
        Assert.Contains(Ads.calls, c => c.StartsWith("prepareVideo"));
        // With gameOverCount at 0, a game over shows the banner at position 1 and an interstitial.
        AdManager.gameOverCount = 0;
        Ads.calls.Clear();
        GameManager.Instance.GameOver();
        Assert.Equal(new[] { "showBannerWithPosition 1", "showInterstitial" }, Ads.calls);
        Stand();
        WaitNet(() => GameManager.ad_rate == 3);
        // gameOverCount is not reset here, so it carries on from the game over above, and with
        // rate 2 this game over ends by preparing the next interstitial.
        GameManager.ad_rate = 2;
        Ads.calls.Clear();
        GameManager.Instance.GameOver();
        Assert.Equal("prepareInterstitial", Ads.calls.Last());

        // With no-ads bought, a game over makes two destroy calls and nothing else.
        AdManager.Instance.IsBuyNoAd = true;
        Stand();
        PlayerPrefs.SetInt("IsBuyNoAd", 1);
        Ads.calls.Clear();
        GameManager.Instance.GameOver();
        Assert.Equal(new[] { "destroy", "destroy" }, Ads.calls);
        // Restores the rate that later tests expect.
        GameManager.ad_rate = 3;
    }

    [Fact]
    public void AdSettingsAndCrossPromotion_FromThePublisherServer()
    {
        Fresh();
        // HadRequest 0 makes the scene ask the server for ad settings and cross-promotion.
        PlayerPrefs.SetInt("HadRequest", 0);
        Server.AdRate = 4;
        Scenes.Load("game1");
        WaitNet(() => GameManager.ad_rate == 4 && Find("SelfRecommendView(Clone)") != null);
        Server.AdRate = 3;
        GameManager.ad_rate = 3;
        // The reply sets the banner id, the ad init source and HadRequest. It also shows the view
        // once (PopTimes 1) with an image 1 pixel wide.
        Assert.Equal("banner-rushway-21", PlayerPrefs.GetString("bannerIDStr"));
        Assert.Equal((int)InitAdEnum._eHttp, PlayerPrefs.GetInt("initAdEnum"));
        Assert.Equal(1, PlayerPrefs.GetInt("HadRequest"));
        Assert.Equal(1, PlayerPrefs.GetInt("PopTimes"));
        Assert.True(GameManager.isShowSelfRecommend);
        Assert.Equal(1, Get<Image>("SelfRecommendView(Clone)/Panel/Image_SelfRecommend").sprite.texture.width);
        // Both the promotion list and its image are cached under the data folder.
        string cache = Application.persistentDataPath + StringManager.fileSavePath + "selfRecommend.txt";
        Assert.True(File.Exists(cache));
        Assert.True(File.Exists(Application.persistentDataPath + StringManager.imgSavePath + "101.png"));
        Click("SelfRecommendView(Clone)/Panel/Image_SelfRecommend/Button_Close");
        Run(0.5f);
        Assert.Null(Find("SelfRecommendView(Clone)"));
        Assert.False(GameManager.isShowSelfRecommend);

        // With PopTimes cleared, the view shows again from the cache, and no api/ads request
        // follows those counted before the reload.
        PlayerPrefs.SetInt("PopTimes", 0);
        int asked = Server.requests.Count;
        Scenes.Load("game1");
        WaitNet(() => Find("SelfRecommendView(Clone)") != null);
        Assert.DoesNotContain(Server.requests.Skip(asked), r => r.StartsWith("api/ads"));
        Assert.Equal(1, PlayerPrefs.GetInt("PopTimes"));
    }

    [Fact]
    public void SignIn_OpensAtTheDaysFirstLaunchAndAClaimAddsTheCoins()
    {
        // Fresh set Today to this day, so the panel opens with day one marked as today.
        Stand(gold: 5);
        var panel = Find("UI_SignIn(Clone)").GetComponent<UI_SignIn>();
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("day_today", panel.childs[0].GetComponent<Image>().sprite.name);
        // A second claim adds nothing: 5 plus one claim of 50 is 55.
        Click("UI_SignIn(Clone)/Panel/Button_Claim");
        Click("UI_SignIn(Clone)/Panel/Button_Claim");
        Assert.Equal(55, GameManager.Instance.Gold);
        Run(2.1f);
        Assert.False(panel.gameObject.activeSelf);
        // A reload the same day, here into game2, shows no panel.
        Scenes.Load("game2");
        Run(0.1f);
        Assert.Null(Find("UI_SignIn(Clone)"));

        // With the last sign-in yesterday, day one is masked as done, day two is today and day
        // three is open. The claim adds 100, for 155 in all.
        PlayerPrefs.SetInt("SignInToday", DateTime.Today.DayOfYear - 1);
        Scenes.Load("game1");
        Run(0.1f);
        panel = Find("UI_SignIn(Clone)").GetComponent<UI_SignIn>();
        Assert.True(panel.childs[0].Find("Image_Mask").gameObject.activeSelf);
        Assert.Equal("day_today", panel.childs[1].GetComponent<Image>().sprite.name);
        Assert.False(panel.childs[2].Find("Image_Mask").gameObject.activeSelf);
        Click("UI_SignIn(Clone)/Panel/Button_Claim");
        Assert.Equal(155, GameManager.Instance.Gold);
        Assert.True(panel.childs[1].Find("Image_Mask").gameObject.activeSelf);
    }

    [Fact]
    public void LogFile_WritesDeviceInfoAndBufferedLines()
    {
        // Init writes device info into the newest .txt file in Assets/LogFile/.
        LogFile.Instance.Init();
        var dir = new DirectoryInfo("Assets/LogFile/");
        var file = dir.GetFiles("*.txt").OrderBy(f => f.LastWriteTime).Last();
        Assert.Contains("SystemInfo.deviceModel : ", File.ReadAllText(file.FullName));
        Debug.Log("first line");
        Debug.Log("second line");
        // Lines are buffered: after two logs the second is not yet on disk, and the file holds the
        // third line once it is logged.
        Assert.DoesNotContain("second line", File.ReadAllText(file.FullName));
        Debug.Log("third line");
        Assert.Contains("<Log>third line", File.ReadAllText(file.FullName));
    }

    [Fact]
    public void Lighting_PresetsCycleHardShadowsAtACrashQualitySet()
    {
        Drive();
        // During a run the quality level is 2.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        var sun = Get<Light>("Directional Light");
        var lights = LightController.Instance;
        Color before = sun.color;
        // Within changeTime plus duration the sun's colour moves to another preset, and a crash
        // then turns on hard shadows.
        Cruise(() => sun.color != before, lights.changeTime + lights.duration);
        CarAhead(-1, 8);
        RunUntil(() => GameManager.Instance.Status == GameStatus.Crash, 2);
        Assert.Equal(LightShadows.Hard, sun.shadows);
    }

    [Fact]
    public void Language_TextsSizesAndImagesByLocale()
    {
        // With LOCALE_LANGUAGE unset, as earlier tests leave it, the locale counts as English.
        Assert.True(StringManager.checkEn());
        foreach (var (lang, text, size, image) in new[] { ("zh", "最高分 77", 44, "title_zh"), ("en", "BEST 77", 40, "title_en") })
        {
            // The variable is set before Fresh and the scene load, so the texts, font size and
            // title image are chosen for that locale.
            Environment.SetEnvironmentVariable("LOCALE_LANGUAGE", lang);
            Fresh();
            PlayerPrefs.SetInt(StringManager.record, 77);
            Scenes.Load("game1");
            Run(0.1f);
            GameManager.Instance.GameOver();
            Run(0.1f);
            Assert.Equal(text, Text("UI_GameOver(Clone)/Panel/Image_Score/Text_Best"));
            Assert.Equal(size, Get<Text>("UI_GameOver(Clone)/Panel/Image_Score/Text_Best").fontSize);
            Assert.Equal(image, Get<Image>(Menu + "Image_Title").sprite.name);
        }
        // Unset again so that later tests see the default locale.
        Environment.SetEnvironmentVariable("LOCALE_LANGUAGE", null);
    }
}
