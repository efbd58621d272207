/*
 * Offers to continue a run, either by paying gold or by watching a video ad, while a countdown of
 * saveTime seconds runs through UI_CountdownMenu. init finds the child widgets by path and wires
 * up the buttons. show refreshes whether a video is available, shows the current cost and starts
 * the countdown. Closing, hiding or disabling the panel stops the countdown, and Close then calls
 * GameOver. Too little gold pauses the countdown and opens the gold shop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UI_SaveGameMenu : UI_Base
{
	private static UI_SaveGameMenu _instance=null;
	private Text Text_Coins;
	private Button Button_Close;
	private Button Button_Coins;
	private Button Button_Video;
	private Image Image_Conis;

	private static TweenCallback cp;
	[Tooltip("复活倒计时时间")]
	public float saveTime = 3;//复活倒计时时间

	public static UI_SaveGameMenu Instance {
		get {
			return _instance;
		}
	}

	void Awake(){
		_instance = this;
	}

	public override void init ()
	{
		base.init ();

		// The paths must match the prefab hierarchy; a missing child makes GetComponent throw
		// here.
		Text_Coins = transform.FindChild("Panel/Button_Coins/Image_Conis/Text_Coins").GetComponent<Text>();
		Button_Close = transform.FindChild("Panel/Image_Title/Button_Close").GetComponent<Button>();
		Button_Coins = transform.FindChild("Panel/Button_Coins").GetComponent<Button>();
		Button_Video = transform.FindChild("Panel/Button_Video").GetComponent<Button>();
		Image_Conis = transform.FindChild("Panel/Button_Coins/Image_Conis").GetComponent<Image>();

		Button_Close.onClick.AddListener(OnClickCloseBtn);
		Button_Coins.onClick.AddListener(OnClickSaveByGold);
		Button_Video.onClick.AddListener(OnClickSaveByWatchVideo);
		GameManager.Instance.onSaveGame += OnSaveGame;
	}

	public override void show ()
	{
		base.show ();

		// Video availability is checked at each offer; while none is ready, the button is grey
		// and disabled.
		bool canShowVideo = (TalnonexAds.Ads.canShowVideo (1, StringManager.unityZoneId) == 1);
		Button_Video.enabled = canShowVideo;
		Button_Video.image.color = canShowVideo ? Color.white : Color.gray;

		Text_Coins.text = GameManager.Instance.getSaveGameGold().ToString();
		UI_CountdownMenu.Instance.ShowCountdown(saveTime,new Vector2(1,1),delegate {
			AudioManager.Instance.play2DSound("dianji");
		},delegate {
			OnClickCloseBtn();
		});
	}

	void OnDestroy(){
		GameManager.Instance.onSaveGame -= OnSaveGame;
	}

	void OnSaveGame ()
	{

	}

	void OnDisable(){
		UI_CountdownMenu.Instance.HideCountdown();
	}

	public override void hide ()
	{
		base.hide ();

		UI_CountdownMenu.Instance.HideCountdown();
	}

	void OnClickCloseBtn()
	{
		UI_CountdownMenu.Instance.HideCountdown();
		GameManager.Instance.GameOver();
	}

	public void OnClickSaveByGold()
	{
		int cost = GameManager.Instance.getSaveGameGold ();
		// For example, a cost of 30 with 50 gold leaves 20 and calls SaveGame(true); with 20 gold
		// nothing is spent and the shop opens instead.
		if (GameManager.Instance.Gold >= cost) {
			GameManager.Instance.Gold -= cost;
			GameManager.Instance.SaveGame(true);
		} else {
			// The countdown is paused while the shop is open, and nothing in this class resumes
			// it.
			UI_CountdownMenu.Instance.IsPause = true;

			UI_Manager.Instance.showUI(UI_Manager.Instance.getUI_BuyGoldMenu());
		}
	}

	private void OnClickSaveByWatchVideo()
	{
		// This greys out and disables all three buttons for a 3000 delay; the separate timer below
		// re-enables the video button after the same delay.
		delayEnableBtn ();

		UI_CountdownMenu.Instance.IsPause = true;
		Button_Video.enabled = false;
		Button_Video.image.color = Color.gray;
		Timer.addTimer(3000,delegate {
			Button_Video.enabled = true;
			Button_Video.image.color = Color.white;
		});
		// The music stops while the ad plays; AdsResult.onVideoAdsResult restarts it when the
		// result comes back.
		StaticClass.showVideo();
		AudioManager.Instance.stopBgm();
	}

	void delayEnableBtn ()
	{
		Button_Close.enabled = false;
		Button_Coins.enabled = false;
		Button_Video.enabled = false;

		Button_Close.image.color = Color.gray;
		Button_Coins.image.color = Color.gray;
		Button_Video.image.color = Color.gray;
		Image_Conis.color = Color.gray;
		Timer.addTimer (3000, delegate {
			Button_Close.enabled = true;
			Button_Coins.enabled = true;
			Button_Video.enabled = true;
			
			Button_Close.image.color = Color.white;
			Button_Coins.image.color = Color.white;
			Button_Video.image.color = Color.white;
			Image_Conis.color = Color.white;
		});
	}

}
