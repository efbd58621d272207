/*
 * Gold counter and buy button. It shows GameManager's gold and animates from the previous amount
 * to the new one on every change. The buy button is greyed out and disabled when a game starts,
 * until enableBuyBtn is called.
 */
using UnityEngine;
using UnityEngine.UI;
using MyDoTween;

public class UI_GoldMenu : MonoBehaviour 
{
	private static UI_GoldMenu _instance=null;
	public static UI_GoldMenu Instance
	{
		get{ return _instance;}
	}

	#region curVal
	[HideInInspector]
	public RectTransform Image_Gold;
	private RectTransform Image_GoldBG;
	private RectTransform Text_Gold;
	private Text text_Gold;
	private Button Button_Buy;
	private TweenNumChanged _tnc;
	private CanvasGroup _cg;
	#endregion
	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		Image_GoldBG = transform.FindChild ("Panel/Image_GoldBG")as RectTransform;
		Image_Gold = transform.FindChild ("Panel/Image_GoldBG/Image_Gold") as RectTransform;
		Text_Gold = transform.FindChild ("Panel/Image_GoldBG/Text_Gold") as RectTransform;
		text_Gold= Text_Gold.GetComponent<Text> ();
		_tnc = Text_Gold.GetComponent<TweenNumChanged> ();
		Button_Buy = Image_GoldBG.FindChild("Button_Buy").GetComponent<Button>();
		
		GameManager.Instance.onGoldChanged += OnGoldChanged;
		SelectCarManager.Instance.onStartGameClick+=OnGameStart;
		GameManager.Instance.onGameOver+=OnGameOver;

		text_Gold.text = GameManager.Instance.Gold.ToString();
		// Seeds endValue so the first change counts up from the starting amount rather than from
		// zero.
		_tnc.endValue = GameManager.Instance.Gold;
	}
    void OnDestroy()
    {
        GameManager.Instance.onGoldChanged -= OnGoldChanged;
        SelectCarManager.Instance.onStartGameClick-=OnGameStart;
        GameManager.Instance.onGameOver-=OnGameOver;
    }
	void OnGoldChanged()
	{
		// The count-up starts at the amount shown before the change.
		_tnc.beginValue = _tnc.endValue;
		_tnc.endValue = GameManager.Instance.Gold;
		_tnc.playForward ();
	}
	void OnGameStart()
	{
		disableBuyBtn ();
	}
	void OnGameOver()
	{
	}
	
	public void disableBuyBtn()
	{
		Button_Buy.image.color=Color.gray;
		Button_Buy.enabled=false;
		if(_cg==null)
		{
			// A CanvasGroup is added on disable and destroyed on enable; the null check keeps
			// repeated disables from adding a second one.
			_cg=Button_Buy.gameObject.AddComponent<CanvasGroup>();
		}
	}
	
	public void enableBuyBtn()
	{
		Button_Buy.image.color=Color.white;
		Button_Buy.enabled=true;
		
		if(_cg!=null)
		{
			DestroyObject(_cg);
			_cg=null;
		}
	}
}
