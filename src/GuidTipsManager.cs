/*
 * Runs a three-step beginner tutorial on the first few plays: it spawns guide cars ahead of the
 * player, waits until the target car is close, freezes time and shows a tip, then resumes once the
 * player gives the matching input. The steps always go right, then left, then rush; onRight and
 * onLeft advance _tipsType and _curCheckCar together, and onMid ends the sequence. The number of
 * finished tutorials is kept in PlayerPrefs and compared with totalShowTimes in Awake to decide
 * whether tips are offered.
 */
using UnityEngine;

public class GuidTipsManager : MonoBehaviour
{
    static GuidTipsManager _instance = null;
    public static GuidTipsManager Instance
    {
        get { return _instance; }
    }

    bool _openCheckDistance = false; // 是否开启了距离检测
    bool _isShowing = false; // 是否已经显示
    TipsType _tipsType;

    Transform _oneCheckCar; // 检测距离时，用最前面那辆引导车
    Transform _twoCheckCar; // 检测距离时，用第二辆引导车
    Transform _threeCheckCar;
    Transform _curCheckCar; // 当前对比的小车
    int _usedTimes;

    [Tooltip("总共提示几次")]
    public int totalShowTimes = 3;
    [Tooltip("新手提示的车，统一速度")]
    public float tipsCarSpeed = 25;
    [Tooltip("第一辆车距离主角车多远")]
    public float firstCar2Player = 100;
    [Tooltip("提示引导车两两相距距离")]
    public float tipsCarDistance = 50;
    [Tooltip("左右转弯提示距离")]
    public float checkTurnTipsDistance = 10;
    [Tooltip("冲刺提示距离")]
    public float checkRushTipsDistance = 10;
    [HideInInspector]
    public bool checkShowGuidTips { get; set; }
    [HideInInspector]
    public bool isTipsing { get; set; } // 是否已经进入了提示阶段（刷出来车的时候就算进入了提示了）


    void Awake()
    {
        _instance = this;
        checkShowGuidTips = false;
        isTipsing = false;

        // With the default totalShowTimes of 3, stored counts 0, 1 and 2 turn tips on, and 3 or
        // more leave them off; the count only rises in endTips.
        _usedTimes = PlayerPrefs.GetInt("usedTimes", 0);

        if (_usedTimes < totalShowTimes)
        {
            checkShowGuidTips = true;
        }
    }


    void Update()
    {
        if (_openCheckDistance && _curCheckCar != null)
        {
            if (_tipsType == TipsType.left)
            {
                // Fires once the target car's z lead over the player drops to the threshold or
                // below. For example, a car at z 110 and a player at z 100 fire with the default
                // 10.
                if (_curCheckCar.position.z - SelectCarManager.Instance.CurPlayerTrans.position.z <= checkTurnTipsDistance)
                {
                    _curCheckCar = null;// 最后一次提示已经显示，重置
                    showLeft();
                }
            }
            else if (_tipsType == TipsType.right)
            {
                if (_curCheckCar.position.z - SelectCarManager.Instance.CurPlayerTrans.position.z <= checkTurnTipsDistance)
                {
                    _curCheckCar = null; // 最后一次提示已经显示，重置
                    showRight();
                }
            }
            else if (_tipsType == TipsType.rush)
            {
                if (_curCheckCar.position.z - SelectCarManager.Instance.CurPlayerTrans.position.z <= checkRushTipsDistance)
                {
                    _curCheckCar = null; // 最后一次提示已经显示，重置
                    showMid();
                }
            }
        }
    }


    public void beginTips()
    {
        _openCheckDistance = true;
        isTipsing = true;
        _tipsType = TipsType.right;

        // The first argument is -1 for the first car and the clear car and 1 for the second and
        // third; all four use the same car type and get tipsCarSpeed below.
        Car _firstCar = CarController.Instance.CreateCar(-1, CarType.di_shi, false);
        Car _secondCar = CarController.Instance.CreateCar(1, CarType.di_shi, false);
        Car _threeCar = CarController.Instance.CreateCar(1, CarType.di_shi, false);
        Car clearCar = CarController.Instance.CreateCar(-1, CarType.di_shi, false);// 来车时，抢先生成一个车，刷掉怪物

        _firstCar.Speed = _secondCar.Speed = _threeCar.Speed = clearCar.Speed = tipsCarSpeed;

        _oneCheckCar = _firstCar.transform;
        _twoCheckCar = _secondCar.transform;
        _threeCheckCar = _threeCar.transform;
        Transform _clearCarTrans = clearCar.transform;

        // With the player at z 0 and default settings, the guide cars sit at z 100, 150 and 200,
        // and the clear car shares z 200 with the third car.
        float _posZ = SelectCarManager.Instance.CurPlayerTrans.position.z + firstCar2Player;
        _oneCheckCar.position = new Vector3(_oneCheckCar.position.x, _oneCheckCar.position.y, _posZ);
        _twoCheckCar.position = new Vector3(_twoCheckCar.position.x, _twoCheckCar.position.y, _posZ + tipsCarDistance);
        _threeCheckCar.position = new Vector3(_threeCheckCar.position.x, _threeCheckCar.position.y, _posZ + tipsCarDistance * 2);
        _clearCarTrans.position = new Vector3(_clearCarTrans.position.x, _clearCarTrans.position.y, _posZ + tipsCarDistance * 2);

        _curCheckCar = _oneCheckCar;
    }

    public void endTips()
    {
        _openCheckDistance = false;
        isTipsing = false;
        // Starts the game through GameManager, then saves the incremented count and hides every
        // tip panel.
        GameManager.Instance.GameStart();

        _usedTimes++;

        PlayerPrefs.SetInt("usedTimes", _usedTimes);
        UI_Tips.Instance.hideAll();
    }


    void showLeft()
    {
        _isShowing = true;
        // Freezing time holds the cars still while the tip waits. Update still runs, but
        // _curCheckCar was already cleared, so the same tip does not show again.
        Time.timeScale = 0f;
        UI_Tips.Instance.showLeft();
    }

    void showMid()
    {
        _isShowing = true;
        Time.timeScale = 0f;
        UI_Tips.Instance.showMid();
    }

    void showRight()
    {
        _isShowing = true;
        Time.timeScale = 0f;
        UI_Tips.Instance.showRight();
    }

    public void onLeft()
    {
        // Input is ignored unless a tip is on screen and this is the left step. A matching press
        // unfreezes time, moves to the rush step watched against the third car, and also steers
        // the player's car.
        if (_isShowing && _tipsType == TipsType.left)
        {
            _isShowing = false;
            Time.timeScale = 1f;
            _tipsType = TipsType.rush;
            _curCheckCar = _threeCheckCar;

            SelectCarManager.Instance.CurPlayerController.onSceneScreenLeft();
        }
    }

    public void onMid()
    {
        // Ending the tutorial clears isTipsing before the mid press is forwarded, so later input
        // takes GameInput's normal path.
        if (_isShowing && _tipsType == TipsType.rush)
        {
            _isShowing = false;
            Time.timeScale = 1f;
            endTips();

            SelectCarManager.Instance.CurPlayerController.onSceneScreenMid_Begin();
        }
    }

    public void onRight()
    {
        if (_isShowing && _tipsType == TipsType.right)
        {
            _isShowing = false;
            Time.timeScale = 1f;
            _tipsType = TipsType.left;
            _curCheckCar = _twoCheckCar;

            SelectCarManager.Instance.CurPlayerController.onSceneScreenRight();
        }
    }
}
