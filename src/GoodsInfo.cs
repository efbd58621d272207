using UnityEngine;

/// <summary>
/// Something to buy: with gold (a car unlocked with useVirtual) or from the store under productId.
/// </summary>
public class GoodsInfo : MonoBehaviour
{
    [Tooltip("价格:虚拟货币解锁时为金币,否则为真实货币")]
    public float price;
    [Tooltip("商店里的商品ID")]
    public string productId;
    [Tooltip("购买后得到的金币")]
    public int gold;

    protected virtual void Start()
    {
    }

    /// <summary>
    /// A gold pack adds its gold; then the buy-gold panel finishes the purchase.
    /// </summary>
    public virtual void BuySuccess()
    {
        if (gold > 0)
        {
            GameManager.Instance.Gold += gold;
            UI_BuyGoldPanel.Instance.buySuccess();
        }
    }
}
