/*
 * AttributeClass is a serializable settings block that holds one attribute type, its numeric
 * parameter, and the bad and good multipliers for the normal and rush states.
 * PlayerCarAttribute.setAttribute dispatches on that type to apply a one-off effect to shared game
 * state. It then calls stateAttribute, which copies the rush or normal multipliers into
 * curBadState and curGoodState. The bGod flag affects only that second step, because the per-type
 * methods ignore it.
 */
using UnityEngine;

/// <summary>
/// 小猫状态管理
/// </summary>
[System.Serializable]
public class AttributeClass
{
    /// <summary>
    /// 属性类型
    /// </summary>
    public AttributeType attributeType;
    /// <summary>
    /// 属性数值
    /// </summary>
    [Tooltip("其他参数")]
    public float num;

    //----------------------------固定处理---------------------------------

    /// <summary>
    /// 原始状态下减益倍数
    /// </summary>
    [Tooltip("原始状态下减益倍数")]
    public float origBadState = 1f;
    /// <summary>
    /// 冲刺状态下减益倍数
    /// </summary>
    [Tooltip("冲刺状态下减益倍数")]
    public float rushBadState = 2f;
    /// <summary>
    /// 原始状态下增益倍数
    /// </summary>
    [Tooltip("原始状态下增益倍数")]
    public float origGoodState = 1f;
    /// <summary>
    /// 冲刺状态下增益倍数
    /// </summary>
    [Tooltip("冲刺状态下增益倍数")]
    public float rushGoodState = 1f;
}

/// <summary>
/// Holds the per-cat attribute settings and the current multipliers derived from them; curBadState
/// and curGoodState stay at 1 until stateAttribute overwrites them.
/// </summary>
public class PlayerCarAttribute : MonoBehaviour
{
    public AttributeClass attributeClass;

    /// <summary>
    /// 当前状态减益倍数
    /// </summary>
    [HideInInspector]
    public float curBadState = 1f;
    /// <summary>
    /// 当前状态增益倍数
    /// </summary>
    [HideInInspector]
    public float curGoodState = 1f;

    /// <summary>
    /// Starts true; only the first-collision auto-rush attribute clears it.
    /// </summary>
    [HideInInspector]
    public bool useGod = true;
    /// <summary>
    /// 猫自身属性
    /// </summary>
    /// <param name="bGod">是否是加速</param>
    public void setAttribute(bool bGod = false)
    {
        // Types without a case fall through to default and apply no effect, but stateAttribute
        // still runs below.
        switch (attributeClass.attributeType)
        {
            case AttributeType.chu_shi_qi_you_10:
                chu_shi_qi_you_10_God(bGod);
                break;
            case AttributeType.qi_you_liang_shang_xian_15:
                qi_you_liang_shang_xian_15_God(bGod);
                break;
            case AttributeType.yuan_shi_qi_you_xiao_hao_su_du_jian_man_1_5:
                yuan_shi_qi_you_xiao_hao_su_du_jian_man_1_5_God(bGod);
                break;
            case AttributeType.qi_you_dao_ju_bu_chong_liang_x_2:
                qi_you_dao_ju_bu_chong_liang_x_2_God(bGod);
                break;
            case AttributeType.chong_ci_zhuang_tai_qi_you_xiao_hao_jiang_di_zhi_2_5_bei:
                chong_ci_zhuang_tai_qi_you_xiao_hao_jiang_di_zhi_2_5_bei_God(bGod);
                break;
            case AttributeType.shou_ci_fa_sheng_peng_zhuang_zi_dong_shi_yong_chong_ci:
                shou_ci_fa_sheng_peng_zhuang_zi_dong_shi_yong_chong_ci_God(bGod);
                break;
            case AttributeType.chong_ci_zhuang_tai_qi_you_xiao_hao_jiang_di_zhi_2_bei:
                chong_ci_zhuang_tai_qi_you_xiao_hao_jiang_di_zhi_2_bei_God(bGod);
                break;
            default:
                break;
        }

        // The effects below add or multiply, so each call to setAttribute applies them again on
        // top of the previous result.
        stateAttribute(bGod);
    }

    /// <summary>
    /// 初始气氧10->最终气氧气60
    /// </summary>
    /// <param name="bGod">是否是加速</param>
    private void chu_shi_qi_you_10_God(bool bGod = false)
    {
        // The float num is truncated, so a num of 10.7 adds 10 to Energy.
        GameManager.Instance.Energy += (int)attributeClass.num;
    }

    /// <summary>
    /// 气氧量上限15->最终气氧气
    /// </summary>
    /// <param name="bGod">是否是加速</param>
    private void qi_you_liang_shang_xian_15_God(bool bGod = false)
    {
        // Raises the stored energy cap by num truncated to an int; for example, totalEnergy 100
        // with num 15 becomes 115.
        GameData.Instance.totalEnergy += (int)attributeClass.num;
    }

    /// <summary>
    /// 原始气氧消耗速度减慢1.5
    /// </summary>
    /// <param name="bGod">是否是加速</param>
    private void yuan_shi_qi_you_xiao_hao_su_du_jian_man_1_5_God(bool bGod = false)
    {

    }

    /// <summary>
    /// 气氧道具补充量X2
    /// </summary>
    /// <param name="bGod">是否是加速</param>
    private void qi_you_dao_ju_bu_chong_liang_x_2_God(bool bGod = false)
    {
        // Multiplies the energy amount per pickup, so oneEnergy 10 with num 2 becomes 20, and
        // becomes 40 if this is applied a second time.
        GameData.Instance.oneEnergy = GameData.Instance.oneEnergy * attributeClass.num;
    }

    /// <summary>
    /// “冲刺”)状态下氧气消耗减慢2.5
    /// </summary>
    /// <param name="bGod">是否是加速</param>
    private void chong_ci_zhuang_tai_qi_you_xiao_hao_jiang_di_zhi_2_5_bei_God(bool bGod = false)
    {

    }

    /// <summary>
    /// 首次发生碰撞自动使用“冲刺”
    /// </summary>
    /// <param name="bGod">是否是加速</param>
    private void shou_ci_fa_sheng_peng_zhuang_zi_dong_shi_yong_chong_ci_God(bool bGod = false)
    {
        // Clears useGod, and nothing in this class sets it back to true.
        useGod = false;
    }

    /// <summary>
    /// “冲刺”)状态下氧气消耗降低为2倍
    /// </summary>
    /// <param name="bGod">是否是加速</param>
    private void chong_ci_zhuang_tai_qi_you_xiao_hao_jiang_di_zhi_2_bei_God(bool bGod = false)
    {

    }

    /// <summary>
    /// 状态决定这猫的增益和减益倍数
    /// </summary>
    /// <param name="bGod">是否是加速</param>
    public void stateAttribute(bool bGod = false)
    {
        // With bGod true and the default settings, curBadState becomes 2 and curGoodState becomes
        // 1; otherwise both take the original values, which are 1 by default.
        if(bGod)
        {
            curBadState = attributeClass.rushBadState;
            curGoodState = attributeClass.rushGoodState;
        }
        else
        {
            curBadState = attributeClass.origBadState;
            curGoodState = attributeClass.origGoodState;
        }
    }


}
