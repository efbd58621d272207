/*
 * Handles a purchase in one of two ways. A car unlocked with gold is paid for and granted on the
 * spot. Any other goods is remembered and sent to the store, and the store's answer comes back
 * later in BuyCallBack. Only the store path raises the begin, failed and end events.
 */
using UnityEngine;

/// <summary>
/// Buys goods: cars for gold at once, everything else through the store, whose answer comes back
/// in BuyCallBack.
/// </summary>
public class GoodsManager : MonoBehaviour
{
    public delegate void GoodsManagerEvent();

    private static GoodsManager _instance;
    public static GoodsManager Instance
    {
        get { return _instance; }
    }

    public event GoodsManagerEvent onGoodsBuyBegin;
    public event GoodsManagerEvent onGoodsBuyEnd;
    public event GoodsManagerEvent onGoodsBuySuccess;
    public event GoodsManagerEvent onGoodsBuyFailed;

    private GoodsInfo _buyingGoods;

    void Awake()
    {
        _instance = this;
    }

    public void Buy(GoodsInfo goods)
    {
        PlayerGoodsInfo car = goods as PlayerGoodsInfo;
        if (car != null && car.unlockType == UnlockType.useVirtual)
        {
            // Too little gold leaves the car locked.
            if (GameManager.Instance.Gold < goods.price)
            {
                return;
            }
            GameManager.Instance.Gold -= (int)goods.price;
            goods.BuySuccess();
            if (onGoodsBuySuccess != null) onGoodsBuySuccess();
            return;
        }

        // Kept until BuyCallBack, which checks the answer's product id against it before granting
        // the goods.
        _buyingGoods = goods;
        if (onGoodsBuyBegin != null) onGoodsBuyBegin();
        Purchaser.instance.BuyProductID(goods.productId);
    }

    public void BuyCallBack(string pid, bool success)
    {
        // The pending goods is cleared before any event runs, so one answer grants it at most
        // once. A success for another product id, or with nothing pending, still raises
        // onGoodsBuySuccess but grants nothing.
        GoodsInfo goods = _buyingGoods;
        _buyingGoods = null;
        if (success)
        {
            if (goods != null && goods.productId == pid)
            {
                goods.BuySuccess();
            }
            if (onGoodsBuySuccess != null) onGoodsBuySuccess();
        }
        else if (onGoodsBuyFailed != null)
        {
            onGoodsBuyFailed();
        }
        if (onGoodsBuyEnd != null) onGoodsBuyEnd();
    }
}
