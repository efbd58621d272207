using UnityEngine;

/// <summary>
/// The run: status, score, level, energy, gold and record, and the events the other scripts follow.
/// </summary>
public class GameManager : MonoBehaviour
{
    public delegate void GameManagerEvent();

    /// <summary>
    /// Interstitials show on every ad_rate-th game over; the settings request may change it, and 0
    /// turns ads off.
    /// </summary>
    public static int ad_rate = 3;
    public static int pop_times = 0;
    public static bool isShowSelfRecommend = false;

    private static GameManager _instance;
    public static GameManager Instance
    {
        get { return _instance; }
    }

    public event GameManagerEvent onGameStart;
    public event GameManagerEvent onShowSaveGame;
    public event GameManagerEvent onSaveGame;
    public event GameManagerEvent onGameOver;
    public event GameManagerEvent onPreGameOver;
    public event GameManagerEvent onLevelUp;
    public event GameManagerEvent onGamePause;
    public event GameManagerEvent onGamePauseResume;
    public event GameManagerEvent onScoreChanged;
    public event GameManagerEvent onEnergyChanged;
    public event GameManagerEvent onEnergyOut;
    public event GameManagerEvent onNewRecored;
    public event GameManagerEvent onShowWarning;
    public event GameManagerEvent onHideWarning;
    public event GameManagerEvent onGod;
    public event GameManagerEvent onGodEnd;
    public event GameManagerEvent onGoldChanged;

    [Tooltip("最左边的车道")]
    public int MinRoad = -1;
    [Tooltip("最右边的车道")]
    public int MaxRoad = 1;
    [Tooltip("车道间距")]
    public float RoadDis = 2;
    [Tooltip("车和路落后多远时删除(负数)")]
    public float DelDis = -60;

    [HideInInspector]
    public bool isNewRecord = false;

    private GameStatus _status = GameStatus.Ready;
    private bool _isPause;
    private int _curLevel;
    private int _score;
    private float _distance;
    private float _energy;
    private bool _isWarning;
    private bool _isSaved;
    private bool _isSaveChecked;

    public GameStatus Status
    {
        get { return _status; }
    }

    public bool IsPause
    {
        get { return _isPause; }
        set
        {
            _isPause = value;
            GameManagerEvent e = value ? onGamePause : onGamePauseResume;
            if (e != null) e();
        }
    }

    public int CurLevel
    {
        get { return _curLevel; }
    }

    public int Score
    {
        get { return _score; }
    }

    public int BestScore
    {
        get { return PlayerPrefs.GetInt(StringManager.record, 0); }
    }

    public int Gold
    {
        get { return PlayerPrefs.GetInt(StringManager.gold, 0); }
        set
        {
            PlayerPrefs.SetInt(StringManager.gold, value);
            if (onGoldChanged != null) onGoldChanged();
        }
    }

    /// <summary>
    /// Kept between 0 and totalEnergy. Falling below warningEnergy warns once; going back above it
    /// ends the warning.
    /// </summary>
    public float Energy
    {
        get { return _energy; }
        set
        {
            _energy = Mathf.Clamp(value, 0, GameData.Instance.totalEnergy);
            if (onEnergyChanged != null) onEnergyChanged();

            bool low = _energy < GameData.Instance.warningEnergy;
            if (low != _isWarning)
            {
                _isWarning = low;
                GameManagerEvent e = low ? onShowWarning : onHideWarning;
                if (e != null) e();
            }
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        Energy = GameData.Instance.origEnergy;
    }

    void Update()
    {
        if (_status != GameStatus.Running || _isPause)
        {
            return;
        }

        // The score follows the distance the player car has driven.
        _distance += SelectCarManager.Instance.CurPlayerInfo.CurSpeed * Time.deltaTime;
        int score = (int)(_distance * GameData.Instance.scorePerMeter);
        if (score != _score)
        {
            _score = score;
            if (onScoreChanged != null) onScoreChanged();
        }

        if (!isNewRecord && _score > BestScore)
        {
            isNewRecord = true;
            if (onNewRecored != null) onNewRecored();
        }

        LevelData[] levels = DataSetting.Instance.dataList;
        while (_curLevel + 1 < levels.Length && _score >= levels[_curLevel + 1].score)
        {
            _curLevel++;
            if (onLevelUp != null) onLevelUp();
        }

        // The rush drains faster: the car's bad-state multiplier scales the drain.
        Energy -= GameData.Instance.consumeEnergy * SelectCarManager.Instance.PlayerCarAttribute.curBadState * Time.deltaTime;
        if (_energy <= 0)
        {
            _status = GameStatus.PreEnd;
            if (onEnergyOut != null) onEnergyOut();
            SelectCarManager.Instance.CurPlayerController.onEnergyOut();
        }
    }

    /// <summary>
    /// The first-run guide: the car drives, but no traffic comes and nothing drains or scores until
    /// the guide calls GameStart.
    /// </summary>
    public void GameGuide()
    {
        _status = GameStatus.Guide;
    }

    public void GameStart()
    {
        _status = GameStatus.Running;
        StaticClass.HideAd();
        if (onGameStart != null) onGameStart();
    }

    public void OnGod()
    {
        if (onGod != null) onGod();
    }

    public void OnGodEnd()
    {
        if (onGodEnd != null) onGodEnd();
    }

    /// <summary>
    /// The crash.
    /// </summary>
    public void PreGameOver()
    {
        _status = GameStatus.Crash;
        if (onPreGameOver != null) onPreGameOver();
    }

    /// <summary>
    /// Runs when the stopped car has braked; several brakes of one stop ask once. The revive is
    /// offered once a run; after that the run ends.
    /// </summary>
    public void CheckSaveGame()
    {
        if (_isSaveChecked || _status == GameStatus.GameOver)
        {
            return;
        }
        _isSaveChecked = true;
        if (_isSaved)
        {
            GameOver();
        }
        else if (onShowSaveGame != null)
        {
            onShowSaveGame();
        }
    }

    public int getSaveGameGold()
    {
        return GameData.Instance.saveGameGold;
    }

    /// <summary>
    /// Revives: traffic is cleared, the car is put back in its lane and speeds up again.
    /// </summary>
    public void SaveGame(bool byGold)
    {
        _isSaved = true;
        _isSaveChecked = false;
        CarController.Instance.clearAllCar();
        SelectCarManager.Instance.CurPlayerController.OnSaveGame();
        _status = GameStatus.Running;
        SelectCarManager.Instance.CurPlayerInfo.OnLevelUp();
        if (onSaveGame != null) onSaveGame();
    }

    public void GameOver()
    {
        if (_status == GameStatus.GameOver)
        {
            return;
        }
        _status = GameStatus.GameOver;
        if (_score > BestScore)
        {
            PlayerPrefs.SetInt(StringManager.record, _score);
        }
        StaticClass.ShowBannerAd();
        // The count is read before it goes up, so game overs 0, ad_rate, 2 * ad_rate... show the ad.
        StaticClass.ShowInterstitial();
        AdManager.gameOverCount++;
        if (onGameOver != null) onGameOver();
    }

    public int getRewardGold()
    {
        return _score / GameData.Instance.scorePerGold;
    }
}
