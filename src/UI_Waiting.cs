/*
 * Activates this object as a waiting overlay while GoodsManager reports a purchase in progress,
 * and deactivates it when the purchase ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Waiting : MonoBehaviour
{
    private Image Panel_Image;
    private MyDoTween.TweenColor Panel_TweenColor;

    public static UI_Waiting Instance { get { return _instance; } }
    private static UI_Waiting _instance = null;

    private void Awake()
    {
        _instance = this;
    }


    private void Start()
    {
        //グッズ
        GoodsManager.Instance.onGoodsBuyBegin += onShow;
        // These handlers stay subscribed while the object is inactive, so buy-begin can reactivate
        // it after the hide below.
        GoodsManager.Instance.onGoodsBuyEnd += onHide;

        //初期化
        onHide();
    }

    private void OnDestroy()
    {
        //グッズ
        GoodsManager.Instance.onGoodsBuyBegin -= onShow;
        GoodsManager.Instance.onGoodsBuyEnd -= onHide;
    }


    public void onShow() { gameObject.SetActive(true); }
    public void onHide() { gameObject.SetActive(false); }
}
