// The public helpers' jobs, then the rules, branches and error paths the jobs rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MyDoTween;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>
/// Runs the game's helpers end to end through xUnit facts: timers, time events, UI tweens, pools
/// and effects, scroll snapping, game-over flow, traffic waves, road switching, the HTTP settings
/// request, math helpers, the countdown and localized text. Most facts begin with one of the shared
/// setup helpers (Stand, Drive or Fresh). They then advance simulated time with Run, RunUntil,
/// Cruise or WaitNet before asserting, so each expected value depends on the time passed in.
/// Several facts write PlayerPrefs keys directly to place saved timestamps in the past or to preset
/// a selection before the code under test reads them.
/// </summary>
public class RuleTests
{
    [Fact]
    public void Timers_OnceRepeatForeverAndRemovalInsideACallback()
    {
        Stand();
        int once = 0, thrice = 0, forever = 0, self = 0;
        // Each timer fires every 100 ms, so the 1.02 s run allows ten calls. The forever timer is
        // expected to reach 10, the counted ones to stop at 1 and 3, and the self-removing one to
        // stop after its first call.
        Timer.addTimer(100, o => once++, 1);
        Timer.addTimer(100, o => thrice++, 3);
        Timer.addTimer(100, o => forever++);
        TimerData td = null;
        // td is declared before the assignment so the lambda captures the variable. By the time
        // the callback runs, td holds the returned TimerData, which lets the timer remove itself
        // from inside its own callback.
        td = Timer.addTimer(100, o => { self++; Timer.removeTimer(td); });
        Run(1.02f);
        Assert.Equal(new[] { 1, 3, 10, 1 }, new[] { once, thrice, forever, self });
    }

    [Fact]
    public void DurationTimer_CountsDownTheCooldownKeptAcrossStarts()
    {
        Stand();
        var ticks = new List<object>();
        DurationTimer.addDurationTimer("gift", 3, o => ticks.Add(o), o => ticks.Add(o), o => ticks.Add("end"));
        Assert.Empty(ticks);
        // Saving a start one second earlier leaves 2 of the 3 seconds, so the second registration
        // is expected to tick 2, 1 and 0 and then end within 2.1 s.
        PlayerPrefs.SetInt("gift", (int)Timer.ConvertDateTimeInt(DateTime.Now) - 1);
        DurationTimer.addDurationTimer("gift", 3, o => ticks.Add(o), o => ticks.Add(o), o => ticks.Add("end"));
        Run(2.1f);
        Assert.Equal(new object[] { 2, 1, 0, "end" }, ticks);
        // After resetTimer, a zero-length registration adds no entries synchronously, so the count
        // stays at the four entries from the countdown.
        DurationTimer.resetTimer("gift");
        DurationTimer.addDurationTimer("gift", 0, o => ticks.Add(o), null, null);
        Assert.Equal(4, ticks.Count);
    }

    [Fact]
    public void TimeEvent_RepeatsClockSetBackAndChangedInterval()
    {
        Stand();
        var events = new GameObject("TimeEvent").AddComponent<GaldeVex.TimeEvent>();
        var fired = new List<string>();
        // Unix seconds in UTC, used to place the box_bn, box_ed and day_ed values relative to the
        // present.
        int now = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        events.registerTimeEventListener("box", fired.Add, 60, 2);
        // Before any frame runs, remainingTime reports -1. After one short frame it is expected to
        // report about the full 60 s interval, with times still at 2.
        Assert.Equal(-1, events.remainingTime("box"));
        Run(0.1f);
        Assert.InRange(events.remainingTime("box"), 59, 60);
        Assert.Equal(2, events.times("box"));

        // box_bn set 61 s back and box_ed 1 s back make the event due, so the next second fires it
        // once and times drops from 2 to 1.
        PlayerPrefs.SetInt("box_bn", now - 61);
        PlayerPrefs.SetInt("box_ed", now - 1);
        Run(1);
        Assert.Equal(new[] { "box" }, fired);
        Assert.Equal(1, events.times("box"));
        // After a restart and the same past window, the second firing uses up the count, so times
        // reports -1.
        events.restartTimeEventListener("box");
        PlayerPrefs.SetInt("box_bn", now - 61);
        PlayerPrefs.SetInt("box_ed", now - 1);
        Run(1);
        Assert.Equal(2, fired.Count);
        Assert.Equal(-1, events.times("box"));
        // Restarting once times is used up is expected to leave remainingTime at -1.
        events.restartTimeEventListener("box");
        Run(1);
        Assert.Equal(-1, events.remainingTime("box"));

        // With a count of 0 and day_re set to 40, remainingTime is expected to equal day_re even
        // though day_bn lies 100 s ahead. day_ed is expected to be rewritten to about now + 40.
        events.registerTimeEventListener("day", fired.Add, 60, 0);
        PlayerPrefs.SetInt("day_bn", now + 100);
        PlayerPrefs.SetInt("day_re", 40);
        Run(1);
        Assert.Equal(40, events.remainingTime("day"));
        Assert.InRange(PlayerPrefs.GetInt("day_ed") - now, 39, 41);

        // A week_ed only 30 s after week_bn is expected to be widened back to the registered 60 s,
        // without any extra firing.
        events.reRegisterTimeEventListener("week", fired.Add, 60, 0);
        PlayerPrefs.SetInt("week_ed", PlayerPrefs.GetInt("week_bn") + 30);
        Run(1);
        Assert.Equal(60, PlayerPrefs.GetInt("week_ed") - PlayerPrefs.GetInt("week_bn"));
        Assert.Equal(2, fired.Count);
    }

    [Fact]
    public void UiTweens_PlayForwardAndReverseWithTheirEvents()
    {
        Stand();
        var go = new GameObject("tweens", typeof(RectTransform));
        var text = go.AddComponent<Text>();
        var color = go.AddComponent<TweenColor>();
        var num = go.AddComponent<TweenNumChanged>();
        var pos = go.AddComponent<TweenPosition>();
        var rot = go.AddComponent<TweenRotation>();
        var scale = go.AddComponent<TweenScale>();
        // playAwake is off, so nothing moves until playForward is called. With a 0.5 s duration,
        // each Run(0.6f) is enough to finish a tween.
        foreach (var t in go.GetComponents<TweenBase>()) { t.playAwake = false; t.duration = 0.5f; }
        color.beginColor = Color.clear; color.endColor = Color.white;
        num.beginValue = 10; num.endValue = 20; num.prefix = "x";
        pos.endPos = new Vector2(30, 40);
        rot.endEuler = new Vector3(0, 0, 90);
        scale.beginScale = Vector3.zero; scale.endScale = new Vector3(2, 2, 2);
        string log = "";
        color.onForwardStart.AddListener(() => log += "start ");
        color.onForwardComplete.AddListener(() => log += "done ");
        color.onReverseComplete.AddListener(() => log += "back ");
        Run(0.1f);
        foreach (var t in new TweenBase[] { color, pos, rot, scale }) t.playForward();
        // playForward is expected to apply beginColor at once, before any time passes.
        Assert.Equal(Color.clear, text.color);
        Run(0.6f);
        Assert.Equal("start done ", log);
        Assert.Equal(Color.white, text.color);
        Assert.Equal(new Vector2(30, 40), ((RectTransform)go.transform).anchoredPosition);
        Assert.Equal(90, go.transform.localEulerAngles.z, 1);
        Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);
        // TweenNumChanged writes the prefix followed by the end value, so 10 to 20 with prefix "x"
        // yields "x20".
        num.playForward();
        Run(0.6f);
        Assert.Equal("x20", text.text);
        // pos was never given a start position, so reversing it is expected to end at
        // Vector2.zero, while color returns to Color.clear.
        color.playReverse();
        pos.playReverse();
        Run(0.6f);
        Assert.Equal("start done back ", log);
        Assert.Equal(Color.clear, text.color);
        Assert.Equal(Vector2.zero, ((RectTransform)go.transform).anchoredPosition);
        // Calling playReverse again right after a finished reverse is expected to snap the color
        // back to endColor at once.
        color.playReverse();
        Assert.Equal(Color.white, text.color);

        var world = new GameObject("moves");
        var move = world.AddComponent<TweenTransPosition>();
        var moveY = world.AddComponent<TweenTransPositionY>();
        move.playAwake = moveY.playAwake = false;
        move.endPos = new Vector3(1, 2, 3);
        move.duration = 0.5f;
        moveY.endPos = 9;
        moveY.duration = 0.5f;
        Run(0.1f);
        move.playForward();
        Run(0.6f);
        Assert.Equal(new Vector3(1, 2, 3), world.transform.localPosition);
        // TweenTransPositionY moves only y, so x and z keep the 1 and 3 left by the full move.
        moveY.playForward();
        Run(0.6f);
        Assert.Equal(new Vector3(1, 9, 3), world.transform.localPosition);
        move.playReverse();
        // doComplete right after playReverse jumps straight to the reverse end, the zero start,
        // without advancing time.
        move.doComplete();
        Assert.Equal(Vector3.zero, world.transform.localPosition);
    }

    [Fact]
    public void PoolsAndEffects_BoomSmokeEatSkidMarksFollowerAndMaterials()
    {
        Stand();
        // Skid marks are counted before the start click, so half a second of driving must add to
        // the count.
        int marks = Skidmarks.Instance.markCount;
        Click("UI_SelectCarMenu(Clone)/Panel/Button_Start");
        Run(0.5f);
        Assert.True(Skidmarks.Instance.markCount > marks);
        Assert.True(PoolManager.Pools.ContainsKey("pengzhuang"));
        var car = SelectCarManager.Instance.CurPlayerTrans;
        var effect = SelectCarManager.Instance.CurPlayerEffect;
        effect.BoomEffect();
        // The spawned BoomEffect child is expected to sit exactly on the car's BoomEffect anchor.
        Assert.Equal(car.Find("BoomEffect").position, car.Find("BoomEffect/BoomEffect").position);
        effect.GameOverSmoke();
        Run(0.1f);
        // Single also asserts that exactly one SimpleFollowTarget exists under Pools, and that it
        // sits on the car's GameOverSmokeEffect anchor.
        var smoke = Find("Pools").GetComponentsInChildren<SimpleFollowTarget>().Single();
        Assert.Equal(car.Find("GameOverSmokeEffect").position, smoke.transform.position);
        Run(0.6f);
        Assert.True(car.Find("PenqiEffect").gameObject.activeSelf);
        Assert.Equal("birth", car.Find("PenqiEffect/flame").GetComponent<Animation>().playing);
        // OnEat is expected to parent an EatCoinsEffect particle directly to the car and add one
        // TweenPosition under the energy image. The particle must be gone 2.1 s later.
        effect.OnEat();
        Assert.Contains(car.GetComponentsInChildren<ParticleSystem>(), p => p.name == "EatCoinsEffect" && p.transform.parent == car);
        Assert.Single(Find("UI_GameMenu(Clone)/Panel/Image_Energy").GetComponentsInChildren<TweenPosition>());
        Run(2.1f);
        Assert.DoesNotContain(car.GetComponentsInChildren<ParticleSystem>(), p => p.name == "EatCoinsEffect");

        // The shadow is expected to follow the car's z while staying at a height of 0.01.
        var shadow = Find("PlayerShadow").transform;
        Assert.Equal(car.position.z, shadow.position.z, 2);
        Assert.Equal(0.01f, shadow.position.y, 3);
        var traffic = CarAhead(1, 50);
        Assert.Contains(traffic.GetComponent<Renderer>().material.name, new[] { "audi_red", "audi_blue" });
    }

    [Fact]
    public void ScreenHelpers_SnapToTheNearestChildSortOrderAndWidth()
    {
        Stand();
        var root = new GameObject("list", typeof(RectTransform)).transform;
        var grid = new GameObject("grid", typeof(RectTransform)).transform;
        grid.SetParent(root, false);
        new GameObject("center", typeof(RectTransform)).transform.SetParent(root, false);
        // The items sit at x 0, 200 and 400, and the grid starts at -350, which puts item2 at 50
        // and item1 at -150. item2 is therefore nearest the center, and snapping moves the grid to
        // -400 so that item2 lands on 0.
        var items = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            items[i] = new GameObject("item" + i, typeof(RectTransform)).transform;
            items[i].SetParent(grid, false);
            ((RectTransform)items[i]).anchoredPosition = new Vector2(200 * i, 0);
        }
        ((RectTransform)grid).anchoredPosition = new Vector2(-350, 0);
        var snap = root.gameObject.AddComponent<ScrollRectSnap>();
        snap.childs = items;
        string centered = null;
        snap.onCenter += go => centered = go.name;
        // A null event is passed to start the snap, and two seconds are allowed for it to settle.
        snap.OnInitializePotentialDrag(null);
        Run(2);
        Assert.Equal("item2", centered);
        Assert.Equal(-400, ((RectTransform)grid).anchoredPosition.x, 0);

        var canvas = Get<Canvas>("UI_Loading");
        Assert.True(canvas.overrideSorting);
        Assert.Equal(100, canvas.sortingOrder);

        // The screen is landscape while SpriteXScale starts and portrait afterwards. The expected
        // x scale is the landscape aspect over the portrait aspect: 1.7778 / 0.5625 ≈ 3.16.
        Screen.width = 1280; Screen.height = 720;
        var wide = new GameObject("wide").AddComponent<SpriteXScale>();
        Run(0.1f);
        Screen.width = 720; Screen.height = 1280;
        Assert.Equal(1280f / 720 / (720f / 1280), wide.transform.localScale.x, 3);
    }

    [Fact]
    public void GameManager_SaveOfferedOncePerCrashAndOncePerRun_WarningAndEnergyBounds()
    {
        Drive();
        var gm = GameManager.Instance;
        int warnings = 0, hides = 0, offers = 0, overs = 0;
        gm.onShowWarning += () => warnings++;
        gm.onHideWarning += () => hides++;
        gm.onShowSaveGame += () => offers++;
        gm.onGameOver += () => overs++;
        // The three assignments must raise exactly one warning and one hide, and 1000 must be
        // capped at totalEnergy.
        gm.Energy = 10;
        gm.Energy = 5;
        gm.Energy = 1000;
        Assert.Equal(GameData.Instance.totalEnergy, gm.Energy);
        Assert.Equal((1, 1), (warnings, hides));

        gm.PreGameOver();
        // A second check on the same crash must not offer the save again.
        gm.CheckSaveGame();
        gm.CheckSaveGame();
        Assert.Equal(1, offers);
        gm.SaveGame(false);
        Assert.Equal(GameStatus.Running, gm.Status);
        // The save is spent for the run, so the next crash offers nothing and ends the game
        // instead, raising onGameOver once.
        gm.PreGameOver();
        gm.CheckSaveGame();
        Assert.Equal((1, 1), (offers, overs));
        int count = AdManager.gameOverCount;
        // A direct GameOver after the game has already ended must neither raise onGameOver again
        // nor increase AdManager.gameOverCount.
        gm.GameOver();
        Assert.Equal((1, count), (overs, AdManager.gameOverCount));
    }

    [Fact]
    public void Waves_TwoCarCoolDownSameTypeAndSameLaneRuns()
    {
        Drive();
        var cars = CarController.Instance;
        var waves = new List<(CarType type, int lane, bool turns)[]>();
        // Each of the 400 waves is generated from an empty car list and recorded as the type, lane
        // and turn flag of every car it holds.
        for (int i = 0; i < 400; i++)
        {
            cars.clearAllCar();
            cars.CreateCar();
            waves.Add(cars.carList.Select(c => (c.carType, c.PosIndex, c.BCanTurn)).ToArray());
        }
        for (int i = 0; i < waves.Count; i++)
            if (waves[i].Length == 2)
            {
                // The two cars in a wave must use different lanes, and each of the next twoCarDown
                // waves must hold a single car.
                Assert.NotEqual(waves[i][0].lane, waves[i][1].lane);
                Assert.All(waves.Skip(i + 1).Take(cars.twoCarDown), w => Assert.Single(w));
            }
        Assert.Contains(waves, w => w.Length == 2);

        // Across the flattened car sequence, every window of theSameCarDown + 1 cars must contain
        // at least two types.
        var types = waves.SelectMany(w => w).Select(c => c.type).ToList();
        for (int i = 0; i + cars.theSameCarDown < types.Count; i++)
            Assert.True(types.Skip(i).Take(cars.theSameCarDown + 1).Distinct().Count() > 1, "same type run at " + i);

        int run = 0, last = 0;
        foreach (var w in waves)
        {
            if (w.Length == 2) { run = 0; last = 0; continue; }
            // A turning car's lane is negated, so turning and going straight in the same lane
            // count as different. For example, lanes 1, 1, -1 give runs 1, 2, 1; two-car waves
            // reset the run.
            int lane = w[0].turns ? -w[0].lane : w[0].lane;
            run = lane == last ? run + 1 : 1;
            last = lane;
            Assert.True(run <= cars.turnCarDown, "same lane run too long");
        }
    }

    [Fact]
    public void CarTurn_BlockedByACarInTheOtherLane()
    {
        Drive();
        CarController.Instance.clearAllCar();
        // A turning car ahead in lane 1 and a car slightly further ahead in lane -1: the turner is
        // expected to still hold lane 1 after 1.5 s.
        var turning = CarAhead(1, 45);
        turning.BCanTurn = true;
        CarAhead(-1, 55);
        Run(1.5f);
        Assert.Equal(1, turning.PosIndex);
    }

    [Fact]
    public void AutoGod_TheFirstHitsInvincibilityEndsOnceSoALaterRushKeepsItsOwn()
    {
        Fresh();
        // Marks PlayerCar3 as owned and sets CurSelectIndex to 2 before game1 loads, so the run
        // starts with that selection.
        PlayerPrefs.SetInt("PlayerCar3", 1);
        PlayerPrefs.SetInt("CurSelectIndex", 2);
        Scenes.Load("game1");
        Run(0.1f);
        Click("UI_SelectCarMenu(Clone)/Panel/Button_Start");
        RunUntil(() => GameManager.Instance.Status == GameStatus.Running, 5);
        // Two cars placed 8 ahead are hit in turn, as their forward velocity shows, and the game
        // must keep running.
        var first = CarAhead(-1, 8);
        RunUntil(() => first.GetComponent<Rigidbody>().velocity.z > 0, 2);
        var second = CarAhead(-1, 8);
        RunUntil(() => second.GetComponent<Rigidbody>().velocity.z > 0, 1);
        Assert.Equal(GameStatus.Running, GameManager.Instance.Status);
        Run(2);
        int ends = 0;
        // The handler is attached only after the 2 s wait, so it counts only the god-mode end that
        // follows the held touch. A hit during the hold must not end the game.
        GameManager.Instance.onGodEnd += () => ends++;
        Touch(true);
        Run(1.2f);
        var other = CarAhead(-1, 8);
        RunUntil(() => other.GetComponent<Rigidbody>().velocity.z > 30, 2);
        Assert.Equal(GameStatus.Running, GameManager.Instance.Status);
        Touch(false);
        Run(0.5f);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void Road_SwitchesThroughATransitionAfterKeepNumPieces()
    {
        Drive();
        var seen = new List<RoadInfo>();
        // Road pieces are collected in increasing z order until nine have been seen, with 60 as
        // the Cruise limit.
        Cruise(() =>
        {
            foreach (var r in Find("RoadController").GetComponentsInChildren<RoadInfo>())
                if (!seen.Contains(r) && seen.All(s => s.transform.position.z < r.transform.position.z)) seen.Add(r);
            return seen.Count >= 9;
        }, 60);
        var names = seen.Select(r => r.roadType.ToString()).ToArray();
        int keep = Find("RoadController").GetComponent<RoadController>().keepNum;
        // With keep 3 the expected sequence is: indexes 0–2 ThreeWay_1, 3 the transition, 4 and 5
        // a new type, and 7 the transition again. Nine pieces cover index 2·keep + 1 only while
        // keep is 3 or less.
        Assert.Equal(Enumerable.Repeat("ThreeWay_1", keep), names.Take(keep));
        Assert.Equal("ThreeWay_guodu1", names[keep]);
        Assert.NotEqual("ThreeWay_1", names[keep + 1]);
        Assert.Equal(names[keep + 1], names[keep + 2]);
        Assert.Equal("ThreeWay_guodu1", names[2 * keep + 1]);
    }

    [Fact]
    public void Http_BadSignatureErrorAndTimeoutLeaveTheSettings()
    {
        // Console output is captured so the logged errors can be searched, and the original writer
        // is restored in finally.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        // Bound to a free loopback port, this listener never replies, so the third case can only
        // end through the 1 s timeout.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            // The cases are a wrong secret expecting a serverSign log, an unknown route expecting
            // 404, and the silent listener expecting the third message.
            foreach (var (url, secret, timeOut, expect) in new[]
            {
                (Server.Url + "?r=api/setting2", "not the secret", 15f, "serverSign:"),
                (Server.Url + "?r=api/missing", StringManager.secret, 15f, "404"),
                ("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", StringManager.secret, 1f, "请求Ads数据超时"),
            })
            {
                Fresh();
                Server.Secret = secret;
                Scenes.Load("game1");
                StringManager.postAdRateURLStr = url;
                int ended = 0;
                // Each case waits for exactly one onRequestEnd. It then checks that initAdEnum is
                // still _eNone and that bannerIDStr was never saved.
                HttpManager.Instance.onRequestEnd += (ref HttpAdData d) => ended++;
                HttpManager.Instance.timeOut = timeOut;
                WaitNet(() => ended == 1);
                Assert.True(output.ToString().Contains(expect), output.ToString());
                Assert.Equal(InitAdEnum._eNone, HttpManager.Instance.httpAdData.initAdEnum);
                Assert.False(PlayerPrefs.HasKey("bannerIDStr"));
            }
        }
        finally
        {
            Console.SetOut(console);
            Server.Secret = StringManager.secret;
            silent.Stop();
        }
    }

    [Fact]
    public void MathfUtil_RectChancesRangesHashAndXor()
    {
        Vector3 a = new Vector3(0, 0), b = new Vector3(1, 0), c = new Vector3(1, 1), d = new Vector3(0, 1);
        // The corners a, b, c and d run around the unit square, so (0.5, 0.5) is inside and (1.5,
        // 0.5) is outside.
        Assert.True(MathfUtil.isINRect(new Vector3(0.5f, 0.5f), a, b, c, d));
        Assert.False(MathfUtil.isINRect(new Vector3(1.5f, 0.5f), a, b, c, d));
        // Over 300 trials, Rand100(0) must never succeed, while Rand100(100) and IsRandSuccess(1)
        // must always succeed.
        Assert.DoesNotContain(Enumerable.Range(0, 300), i => MathfUtil.Rand100(0));
        Assert.All(Enumerable.Range(0, 300), i => Assert.True(MathfUtil.Rand100(100)));
        Assert.All(Enumerable.Range(0, 300), i => Assert.True(MathfUtil.IsRandSuccess(1)));
        // Maps 5 within 0..10 to 150 within 100..200, and clamps 15 to 200 and -5 to 100.
        Assert.Equal(150, MathfUtil.InverseLerp(5, 0, 10, 100, 200));
        Assert.Equal(200, MathfUtil.InverseLerp(15, 0, 10, 100, 200));
        Assert.Equal(100, MathfUtil.InverseLerp(-5, 0, 10, 100, 200));
        Assert.Equal("2ed53a07a916b0e47ddd38b84c2bab86", MathfUtil.MD5("rushway"));

        // XORM returns 0 on success, and applying the same key and end a second time must restore
        // the input.
        Assert.Equal(0, MathfUtil.XORM(out var coded, "hello", "key", 4));
        Assert.NotEqual("hello", coded);
        MathfUtil.XORM(out var plain, coded, "key", 4);
        Assert.Equal("hello", plain);
        // With begin 1 and end 2, index 1 changes while indexes 0 and 3 keep their letters.
        MathfUtil.XORM(out var part, "abcd", "k", 2, 1);
        Assert.Equal('a', part[0]);
        Assert.Equal('d', part[3]);
        Assert.NotEqual('b', part[1]);
        // Rejected inputs are an end past the four characters, a begin after the end, a negative
        // begin and an empty key. Each must return -1 and an empty output.
        foreach (var (end, begin, key) in new[] { (5, 0, "k"), (2, 3, "k"), (2, -1, "k"), (2, 0, "") })
        {
            Assert.Equal(-1, MathfUtil.XORM(out var bad, "abcd", key, end, begin));
            Assert.Equal("", bad);
        }
    }

    [Fact]
    public void Countdown_ShowsTicksCompletesPausesAndHides()
    {
        Stand();
        var countdown = UI_CountdownMenu.Instance;
        int ticks = 0, done = 0;
        // After one frame the text shows 3, and after 1.5 s it shows 2. A 5 s pause must hold back
        // completion, and 1.6 s after resuming there are three ticks and one completion.
        countdown.ShowCountdown(3, Vector2.one, () => ticks++, () => done++);
        Run(1f / 60);
        Assert.Equal("3", Text("UI_CountdownMenu/Panel/Text_Countdown"));
        Run(1.5f);
        Assert.Equal("2", Text("UI_CountdownMenu/Panel/Text_Countdown"));
        countdown.IsPause = true;
        Run(5);
        Assert.Equal(0, done);
        countdown.IsPause = false;
        Run(1.6f);
        Assert.Equal((3, 1), (ticks, done));
        countdown.ShowCountdown(3, Vector2.one, null, () => done++);
        // Hiding right after a new ShowCountdown cancels it: completion never fires and the text
        // ends up disabled.
        countdown.HideCountdown();
        Run(4);
        Assert.Equal(1, done);
        Assert.False(Get<Text>("UI_CountdownMenu/Panel/Text_Countdown").enabled);
    }

    [Fact]
    public void LangText_FillsTheScoreBetweenThePieces()
    {
        // The locale is set before Drive and cleared at the end of the test.
        Environment.SetEnvironmentVariable("LOCALE_LANGUAGE", "en");
        Drive();
        Cruise(() => GameManager.Instance.Score > 0, 5);
        var go = new GameObject("score", typeof(RectTransform));
        go.AddComponent<Text>();
        var lang = go.AddComponent<UI_LangText>();
        // splitStr marks where the score goes, so a score of 12 gives "SCORE 12 M". With bReSize
        // set, the width is expected to match the text's preferredWidth.
        lang.en = "SCORE @score M"; lang.splitStr = "@score"; lang.enSize = 30; lang.bReSize = true;
        lang.show();
        int score = GameManager.Instance.Score;
        Assert.Equal("SCORE " + score + " M", go.GetComponent<Text>().text);
        Assert.Equal(go.GetComponent<Text>().preferredWidth, ((RectTransform)go.transform).sizeDelta.x);
        Environment.SetEnvironmentVariable("LOCALE_LANGUAGE", null);
    }
}
