/*
 * Keeps the car's speed. CurSpeed is tweened toward the level's CurMaxSpeed at Amount units per
 * second, rises each press call up to MaxSpeed, and is tweened to 0 by OnBrake, which then asks
 * GameManager to check saving. PlayerController moves the car by CurSpeed, and PlayerSound reads
 * it for engine pitch.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 游戏主角玩家附带属性类
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    public delegate void PlayerInfoEvent();

    /// <summary>
    /// 撞击到爆炸的时间间隔
    /// </summary>
    [Tooltip("撞击到爆炸的时间间隔")]
    public float fCollider2BoomTime = 1;

    /// <summary>
    /// Top speed while pressing, taken from level entry 9.
    /// </summary>
    private float _maxSpeed = 0;

    /// <summary>
    /// 当前困难等级最高速度
    /// </summary>
    [Tooltip("当前困难等级最高速度")]
    public float CurMaxSpeed = 20;
    /// <summary>
    /// 加速度
    /// </summary>
    [Tooltip("加速度")]
    public float Amount = 3;
    /// <summary>
    /// 当前速度
    /// </summary>
    [Tooltip("当前速度")]
    public float CurSpeed = 20;

    private bool _bPressOn = false;
    private Tweener _speedTween;

    public float MaxSpeed { get { return _maxSpeed; } }

    public event PlayerInfoEvent onMaxSpeedChanged;

    private void Start()
    {
        // Falls back to 150 when DataSetting is missing or has ten or fewer entries.
        _maxSpeed = DataSetting.Instance != null && 9 < DataSetting.Instance.dataList.Length ? DataSetting.Instance.dataList[9].maxspeed : 150;
        GameManager.Instance.onLevelUp += OnLevelUp;
    }

    private void OnDestroy()
    {
        GameManager.Instance.onLevelUp -= OnLevelUp;
    }

    public void OnLevelUp()
    {
        var curLevel = GameManager.Instance.CurLevel;
        if (curLevel < DataSetting.Instance.dataList.Length)
        {
            float newMax = DataSetting.Instance.dataList[curLevel].maxspeed;
            // A speed of 0, as after a brake, restarts the tween even when the maximum is
            // unchanged. Listeners are told before CurMaxSpeed changes.
            if (newMax != CurMaxSpeed || CurSpeed==0)
            {
                if(onMaxSpeedChanged!=null)onMaxSpeedChanged();
                CurMaxSpeed = newMax;
                // While the screen is pressed the tween waits; releasing restarts it toward the
                // new maximum.
                if (!_bPressOn)
                {
                    OnSpeedChanged();
                }
            }
        }
    }

    public void OnSpeedChanged()
    {
        // Duration is the gap divided by Amount, e.g. 20 to 50 with Amount 3 takes 10 s; an equal
        // speed gives duration 0.
        _speedTween = DOTween.To(() => CurSpeed, OnSpeed, CurMaxSpeed, Mathf.Abs(CurMaxSpeed - CurSpeed) / Amount).OnComplete(() =>
        {

        });
    }
    //碰到障碍物踩刹车
    public void OnBrake()
    {
        // A running speed-up would keep raising CurSpeed after the brake has stopped the car.
        _speedTween.Kill();
        // Speed falls to 0 over fCollider2BoomTime seconds before CheckSaveGame runs.
        DOTween.To(() => CurSpeed, OnSpeed, 0, fCollider2BoomTime).OnComplete(() =>
        {
            GameManager.Instance.CheckSaveGame();
        });
    }
    private void OnSpeed(float val)
    {
        CurSpeed = val;
    }

    public void onScenePressOn()
    {
        _bPressOn = true;
        if (CurSpeed < _maxSpeed)
        {
            // Each call adds Amount times the frame time, and the value is clamped to _maxSpeed
            // once reached.
            CurSpeed += Time.deltaTime * Amount;
        }
        else
        {
            CurSpeed = _maxSpeed;
        }
    }
    public void onScenePressUp()
    {
        _bPressOn = false;
        // Releasing tweens back toward CurMaxSpeed, downward if pressing went above it.
        OnSpeedChanged();
    }
}
