/*
 * A scene component that holds the tuning numbers of a run. Awake puts it into a static field, so
 * other scripts read the values through Instance, which stays null until that Awake has run.
 */
using UnityEngine;

/// <summary>
/// Tuning values of a run.
/// </summary>
public class GameData : MonoBehaviour
{
    private static GameData _instance;
    public static GameData Instance
    {
        get { return _instance; }
    }

    [Tooltip("首次碰撞自动冲刺的持续时间(秒)")]
    public float autoGodTime = 1.5f;
    [Tooltip("前方保持多远有路")]
    public float checkRoadView = 300;
    [Tooltip("一个能量道具补充的能量")]
    public float oneEnergy = 10;
    [Tooltip("新车出现在主角车前方多远")]
    public float origDistance = 150;
    [Tooltip("初始能量")]
    public float origEnergy = 50;
    [Tooltip("能量上限")]
    public float totalEnergy = 100;
    [Tooltip("每秒消耗的能量")]
    public float consumeEnergy = 2;
    [Tooltip("能量低于多少时警告")]
    public float warningEnergy = 20;
    [Tooltip("每米的分数")]
    public float scorePerMeter = 1;
    /// <summary>
    /// GameManager.getRewardGold divides the score by this and drops the remainder: a score of 257
    /// at 10 per gold gives 25 gold.
    /// </summary>
    [Tooltip("多少分换一个金币")]
    public int scorePerGold = 10;
    [Tooltip("复活需要的金币")]
    public int saveGameGold = 100;

    void Awake()
    {
        _instance = this;
    }
}
