/*
 * Gold purchase screen that reacts to store events and to game state. While a run has not reached
 * StatusEnd, showing it disables the gold menu's buy button, and closing it or a successful buy
 * re-enables that button and returns to the previous screen. Once the game has ended, a successful
 * buy goes to the save-by-gold flow and closing ends the game. It subscribes to GoodsManager
 * events in Start and removes them in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_BuyGoldPanel : UI_Base 
{
	private static UI_BuyGoldPanel _instance=null;
	public static UI_BuyGoldPanel Instance
	{
		get{ return _instance;}
	}

	#region curVal
	private Button Button_Close;
	private Button Button_ReStore;
	private GameObject waitingPanel;
	#endregion

	#region init
	private void Awake()
	{
		_instance = this;
	}

	void Start () 
	{
		#region 初始化组件
		Button_Close = transform.FindChild("Panel/Button_Close").GetComponent<Button>();
		Button_ReStore = transform.FindChild("Panel/Button_ReStore").GetComponent<Button>();
        waitingPanel = GameObject.Find("/UI_Waiting");
		#endregion

        Debug.Log("waitingPanel" + waitingPanel);
		#region 初始化设置
		this.Button_ReStore.gameObject.SetActive(false);
        GoodsManager.Instance.onGoodsBuyEnd += OnGoodsBuyEnd;
        GoodsManager.Instance.onGoodsBuyFailed += OnGoodsBuyFailed;
		#endregion
	}
    void OnDestroy()
    {
        GoodsManager.Instance.onGoodsBuyEnd -= OnGoodsBuyEnd;
        GoodsManager.Instance.onGoodsBuyFailed -= OnGoodsBuyFailed;
    }
	public override void init ()
	{
		base.init ();
	
	}
	#endregion

	#region function
	/// <summary>
	/// 如果此时游戏不是结束状态，那么表示购买是进行中，那么关闭此UI显示购买按钮。
	/// </summary>
	public override void show ()
	{
		base.show ();

		// Status values below StatusEnd mean the run is still going; the comparison relies on the
		// enum's ordering.
		if(GameManager.Instance.Status<GameStatus.StatusEnd)
		{
			UI_GoldMenu.Instance.disableBuyBtn();
		}
	}

	public void buySuccess()
	{
		if(GameManager.Instance.Status>=GameStatus.StatusEnd)
		{
			UI_SaveGameMenu.Instance.OnClickSaveByGold();
		}
		else
		{
			UI_GoldMenu.Instance.enableBuyBtn();

			this.hide();
		}
	}

	public void enableCloseBtn(bool enable)
	{
	}

	public void enableRestoreBtn(bool enable)
	{
		// Disabling the component blocks clicks, and the tint is the visual cue: white when
		// usable, gray when not.
		Button_ReStore.enabled = enable;

		if(enable)
		{
			Button_ReStore.image.color = Color.white;
		}
		else
		{
			Button_ReStore.image.color = Color.gray;
		}
	}

	public void OnCloseBtnClose()
	{
		if(GameManager.Instance.Status>=GameStatus.StatusEnd)
		{
            GameManager.Instance.GameOver();
		}
		else
		{
			UI_GoldMenu.Instance.enableBuyBtn();

			this.hide();
		}
	}

    void OnGoodsBuyEnd()
    {
        enableCloseBtn(true);
        enableRestoreBtn(true);
    }
    void OnGoodsBuyFailed()
    {
        // Only acts when this panel is the screen on top; otherwise a failed purchase leaves the
        // screens as they are.
        if (UI_Manager.Instance.curUI == this)
        {
            this.OnCloseBtnClose();
        }
    }
    public void reStore()
    {
        Purchaser.instance.RestorePurchases();
        UI_Waiting.Instance.onShow();
    }
	#endregion
}
