using UnityEngine;

namespace Stores
{
}

/// <summary>
/// Game flow. The order matters: the car drives while Status is at most PreEnd, takes input below
/// StatusEnd, and Crash and GameOver lie past StatusEnd. Ready is the car stand, Guide the first-run
/// guide.
/// </summary>
public enum GameStatus
{
    Ready,
    Guide,
    Running,
    PreEnd,
    StatusEnd,
    Crash,
    GameOver,
}

/// <summary>
/// Each value is also the name of the car's pool. audi..zhiboche are the small cars and
/// bian_pingche..xin_guhai005_wuliu the big ones; each group stays contiguous and between its bounds.
/// </summary>
public enum CarType
{
    car,
    audi,
    zhiboche,
    car004,
    bian_pingche,
    xin_guhai005_wuliu,
    car010,
    ji_jiu_che,
    di_shi,
    energy,
}

public enum RoadType
{
    None,
    ThreeWay_1,
    ThreeWay_2,
    ThreeWay_3,
    ThreeWay_4,
    ThreeWay_1_2,
    ThreeWay_1_3,
    ThreeWay_2_1,
    ThreeWay_2_3,
    ThreeWay_3_1,
    ThreeWay_3_2,
    FourWay,
    ThreeWay2FourWay_Left,
    ThreeWay2FourWay_Right,
    FourWay2ThreeWay_Left,
    FourWay2ThreeWay_Right,
    ThreeWay_guodu1,
}

public enum TipsType
{
    left,
    right,
    rush,
}

public enum AttributeType
{
    chu_shi_qi_you_10,
    qi_you_liang_shang_xian_15,
    yuan_shi_qi_you_xiao_hao_su_du_jian_man_1_5,
    qi_you_dao_ju_bu_chong_liang_x_2,
    chong_ci_zhuang_tai_qi_you_xiao_hao_jiang_di_zhi_2_5_bei,
    shou_ci_fa_sheng_peng_zhuang_zi_dong_shi_yong_chong_ci,
    chong_ci_zhuang_tai_qi_you_xiao_hao_jiang_di_zhi_2_bei,
}

public enum InitAdEnum
{
    _eNone,
    _eHttp,
}

public enum InputType
{
    Enum_None,
    Enum_SceneScreenLeft,
    Enum_SceneScreenMid_Begin,
    Enum_SceneScreenMid_End,
    Enum_SceneScreenRight,
    Enum_SceneSlipLeft,
    Enum_SceneSlipRight,
    Enum_SceneSlipUp,
    Enum_SceneSlipDown,
    Enum_ScenePressOn,
    Enum_ScenePressUp,
}

/// <summary>
/// 解锁用的货币,useReal:真实货币；useVirtual:虚拟货币
/// </summary>
public enum UnlockType
{
    useReal,
    useVirtual,
}
