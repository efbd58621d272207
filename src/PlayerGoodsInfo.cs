/*
 * Store entry for one player car. Awake reads its unlock state from PlayerPrefs under goodsName,
 * unless it is unlocked by default. Start then draws the car's body with a black-and-white shader
 * while locked, or with Standard once unlocked. BuySuccess saves the unlock and switches to
 * Standard.
 */
using UnityEngine;
using Stores;

public class PlayerGoodsInfo : GoodsInfo
{
    private Material material;
    private Shader bwShader, standardShader;

    /// <summary>
    /// 主角车的名称,必须每一辆都不一样
    /// </summary>
    [Tooltip("主角车的名称,必须每一辆都不一样")]
    public string goodsName = "PlayerCar";
    /// <summary>
    ///该车使用哪一种货币解锁,useReal:真实货币；useVirtual:虚拟货币
    /// </summary>
    [Tooltip("该车使用哪一种货币解锁,useReal:真实货币；useVirtual:虚拟货币")]
    public UnlockType unlockType = UnlockType.useVirtual;
    /// <summary>
    /// 美元价格
    /// </summary>
    [Tooltip("美元价格")]
    public float dollar = 0.99f;
    /// <summary>
    /// 是否是默认解锁的
    /// </summary>
    [Tooltip("是否是默认解锁的")]
    public bool bDefaultUnLock = true;

    public bool bUnLock { get; set; }

    void Awake()
    {
        bwShader = Shader.Find("Talnonex/BWDiffuse");
        standardShader = Shader.Find("Standard");

        if (!bDefaultUnLock)
        {
            // The PlayerPrefs key is goodsName and 1 means bought, so two cars sharing a name
            // would unlock together.
            bUnLock = PlayerPrefs.GetInt(goodsName, 0) == 1 ? true : false;
        }
        else
        {
            bUnLock = true;
        }
    }

    protected override void Start()
    {
        base.Start();
        Init();
    }
    void Init()
    {
        material = transform.FindChild("obj").GetComponent<Renderer>().material;

        if (!bUnLock)
        {
            material.shader = bwShader;
            // _bwBlend 1 renders the locked car fully black and white.
            material.SetFloat("_bwBlend", 1);
        }
        else
        {
            material.shader = standardShader;
        }
    }

    public override void BuySuccess()
    {
        // Saving 1 lets the next Awake read the car as unlocked.
        PlayerPrefs.SetInt(goodsName, 1);
        bUnLock = true;
        if (!bUnLock)
        {
            material.shader = bwShader;
            material.SetFloat("_bwBlend", 1);
        }
        else
        {
            material.shader = standardShader;
        }
    }
}
