/*
 * Drives the remove-ads purchase button. It greys out and disables the Button while a purchase is
 * pending or once AdManager reports the no-ads purchase, and re-enables it otherwise. Subscribing
 * to GoodsManager's purchase-end event lets it recheck the button after each purchase attempt. A
 * successful purchase also sets the no-ads flag and destroys the ads object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 移除广告商品
/// </summary>
public class NoAdGoodsInfo : GoodsInfo {

    private Button btn;

	// Use this for initialization
	protected override void Start () {
        base.Start();

        btn = GetComponent<Button>();
        if (btn == null)
        {
            Debug.LogError("NoAdGoodsInfo必须作用在按钮上");
            return;
        }
        checkNoAd();
        GoodsManager.Instance.onGoodsBuyBegin += OnGoodsBuyBegin;
        GoodsManager.Instance.onGoodsBuyEnd += OnGoodsBuyEnd;
    }

    /// <summary>
    /// Removing handlers that Start never added, as happens when it returned early, does nothing
    /// for C# events.
    /// </summary>
    void OnDestroy()
    {
        GoodsManager.Instance.onGoodsBuyBegin -= OnGoodsBuyBegin;
        GoodsManager.Instance.onGoodsBuyEnd -= OnGoodsBuyEnd;
    }

    public override void BuySuccess()
    {
        base.BuySuccess();

        // 免除广告
        AdManager.Instance.IsBuyNoAd = true;
        TalnonexAds.Ads.destroy();

        checkNoAd();
    }

    public void OnBuyButtonClick()
    {
        if (!StaticClass.checkGooglePlayServer())
        {
            return;
        }

        GoodsManager.Instance.Buy(this);
        btn.image.color = Color.gray;
        btn.enabled = false;
    }

    void checkNoAd()
    {
        if (AdManager.Instance.IsBuyNoAd)
        {
            btn.image.color = Color.gray;
            btn.enabled = false;
        }
        else
        {
            btn.image.color = Color.white;
            btn.enabled = true;
        }
    }

    void OnGoodsBuyBegin()
    {
        
    }

    void OnGoodsBuyEnd()
    {
        checkNoAd();
    }
}
