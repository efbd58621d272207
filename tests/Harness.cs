// Loads the start's scenes and drives frames, clicks and touches as a player would.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static readonly PublisherServer Server;

    static Game()
    {
        Server = new PublisherServer(StringManager.secret);
        Scenes.Register();
    }

    /// <summary>A new player: empty PlayerPrefs in a new data folder; the guide is done unless asked for.</summary>
    public static void Fresh(bool guide = false)
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rushway-tests", Guid.NewGuid().ToString("N"));
        StringManager.postAdRateURLStr = Server.Url + "?r=api/setting2";
        StringManager.postSelfRecommend = Server.Url + "?r=api/ads";
        Time.timeScale = 1;
        UnityEngine.Random.InitState(7);
        UnityEngine.Purchasing.StandardPurchasingModule.PaysForPurchases = false;
        if (!guide) PlayerPrefs.SetInt("usedTimes", 3);
        PlayerPrefs.SetInt("HadRequest", 1);
        PlayerPrefs.SetInt("Today", DateTime.Today.DayOfYear);
    }

    /// <summary>A fresh player on the car stand of game1.</summary>
    public static void Stand(bool guide = false, int gold = 0)
    {
        Fresh(guide);
        PlayerPrefs.SetInt(StringManager.gold, gold);
        Scenes.Load("game1");
        Run(0.1f);
    }

    /// <summary>On the road: the start button was pressed and the camera has glided into place.</summary>
    public static void Drive(int gold = 0)
    {
        Stand(false, gold);
        Click("UI_SelectCarMenu(Clone)/Panel/Button_Start");
        RunUntil(() => GameManager.Instance.Status == GameStatus.Running, 5);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Program.FrameTime); i++) Loop.Frame(Program.FrameTime);
    }

    /// <summary>Runs frames until the condition holds, letting real time pass for the network.</summary>
    public static void RunUntil(Func<bool> done, float seconds, int sleepMs = 1)
    {
        for (int i = 0; i < seconds / Program.FrameTime && !done(); i++) { Loop.Frame(Program.FrameTime); Thread.Sleep(sleepMs); }
        Assert.True(done(), "condition not reached in " + seconds + " s");
    }

    /// <summary>Waits for what the loopback server answers, giving each frame more real time.</summary>
    public static void WaitNet(Func<bool> done) => RunUntil(done, 20, 5);

    /// <summary>Drives on with the road kept clear and the tank full, so that the run lasts.</summary>
    public static void Cruise(Func<bool> done, float seconds) => RunUntil(() =>
    {
        CarController.Instance.clearAllCar();
        GameManager.Instance.Energy = GameData.Instance.totalEnergy;
        return done();
    }, seconds);

    public static GameObject Find(string path) => Program.Find(path);
    public static T Get<T>(string path) => Find(path).GetComponent<T>();
    public static string Text(string path) => Get<Text>(path).text;

    /// <summary>Clicks a button as a player can: only an active, enabled one.</summary>
    public static void Click(string path)
    {
        var b = Program.Clickable(path);
        Assert.True(b != null, path + " is not clickable");
        b.onClick.Invoke();
        Run(Program.FrameTime);
    }

    public static void Touch(bool down) { Input.SetTouch(down); Run(Program.FrameTime); }

    public static PlayerController Player => SelectCarManager.Instance.CurPlayerController;
    public static PlayerInfo Info => SelectCarManager.Instance.CurPlayerInfo;

    /// <summary>A traffic car of the given type in a lane, some metres ahead of the player.</summary>
    public static Car CarAhead(int lane, float metres, CarType type = CarType.audi)
    {
        var car = CarController.Instance.CreateCar(lane, type, false);
        var p = car.transform.position;
        car.transform.position = new Vector3(p.x, p.y, SelectCarManager.Instance.CurPlayerTrans.position.z + metres);
        car.Speed = 0;
        return car;
    }
}
