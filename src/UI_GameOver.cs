/*
 * Game-over screen. show fills in the reward and score, plays a sound, and swaps the distance
 * label for a localized new-record text when flagged. OnBeginGoldMoveTween credits the reward and
 * streams pooled gold icons to the gold menu, ending the sequence after one second. A tap either
 * skips the sequence by completing every child tween, or, once it has ended, restarts through the
 * loading screen.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PathologicalGames;
using MyDoTween;

public class UI_GameOver : UI_Base {

	private static UI_GameOver _instance=null;
	public static UI_GameOver Instance
	{
		get{ return _instance;}
	}
	#region curVal
	private Text Text_Score;
	private Text Text_Distance;
	private Button Button_ReStart;
	private Button Button_Restart;
	private Text Text_RewardGold;
	#endregion

    [Tooltip("金币移动动画间隔")]
    public float goldMoveTweenDelta = 0.3f;
    private MyDoTween.TweenBase[] tweens;
	#region init
	private void Awake()
	{
		_instance = this;
	}
	public override void init ()
	{
		base.init ();
	
		Text_Score = transform.FindChild ("Panel/Image_Score/Text_Score").GetComponent<Text> ();
		Text_Distance = transform.FindChild ("Panel/Image_Score/Text_Distance").GetComponent<Text> ();
        // The restart tap target is the whole panel's Button, which onRestart disables so the
        // panel stops taking clicks once loading starts.
        Button_ReStart = transform.FindChild("Panel").GetComponent<Button>();
		Text_RewardGold = transform.FindChild ("Panel/Text_RewardGold").GetComponent<Text> ();
	}
	
	void Start () 
	{
        tweens = GetComponentsInChildren<MyDoTween.TweenBase>();
	}

    TimerData td;
    bool isTweenEnd;
	public override void show ()
	{
		base.show ();

		int _iReward=GameManager.Instance.getRewardGold ();
		
		Text_RewardGold.text = _iReward.ToString();

        Text_Score.text = GameManager.Instance.Score.ToString();
        AudioManager.Instance.play2DSound("biaoti");

        if (GameManager.Instance.isNewRecord)
        {
            AudioManager.Instance.play2DSound("NewRecord");
            // Cleared once consumed, so a later show does not repeat it unless GameManager sets it
            // again.
            GameManager.Instance.isNewRecord = false;

            UI_LangText _ult = Text_Distance.GetComponent<UI_LangText>();
            _ult.en = "NEW RECORD";
            _ult.zh = "新纪录";
            _ult.show();
        }

    }

    void OnDestroy()
    {
    }

    public void onShare()
    {
		StaticClass.Share (string.Empty);
    }

    public void onEvaluation()
    {
		StaticClass.Evaluate ();
    }

    public void onRank()
    {
		StaticClass.ShowRank ();
	}

    public void onRestart()
    {
        Button_ReStart.enabled = false;

        //游戏重启
        UI_Loading.Instance.show();
    }

    public void earlySettlement()
    {
        // Makes a two-step tap: the first finishes the animation, the second restarts.
        if (!isTweenEnd)
        {
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].doComplete();
            }
            OnTweenEnd();
        }
        else
        {
            onRestart();
        }
    }

    public void OnTweenEnd()
    {
        // Guarded so the one-second timer and an early tap cannot both run the ending; it stops
        // the spawn timer, fades in the restart hint and hides the reward count.
        if (!isTweenEnd)
        {
            Timer.removeTimer(td);
            td = null;
            transform.FindChild("Panel/Text_TapToRestart").GetComponent<MyDoTween.TweenColor>().playForward();
            Text_RewardGold.gameObject.SetActive(false);
            isTweenEnd = true;
        }
    }

    public void OnBeginGoldMoveTween()
    {
        // Gold is credited up front; the flying icons are only visual.
        GameManager.Instance.Gold += GameManager.Instance.getRewardGold();
        doBeginGoldMoveTween(Vector2.zero);
        Timer.addTimer(1000, (o1) =>
        {
            OnTweenEnd();
        });
    }

    public void doBeginGoldMoveTween(Vector2 pos, bool resetPos = false)
    {
        // Spawns a gold icon every goldMoveTweenDelta seconds; td holds the timer so it can be
        // removed below and in OnTweenEnd.
        td= Timer.addTimer((uint)(1000 * goldMoveTweenDelta), (o2) =>
        {
            //金币移动动画
            Transform _gold = PoolManager.Pools["UI_RewardGold"].Spawn("UI_RewardGold");

            Transform _image = _gold.FindChild("Panel/Image");
			if(resetPos)
			{
				(_image as RectTransform).anchoredPosition = pos;
			}
			
			// Each icon flies to the gold menu's coin image in 0.4 seconds and returns to the pool
			// on arrival if the pool still counts it as spawned.
			_image.DOMove(UI_GoldMenu.Instance.Image_Gold.position, 0.4f).SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    if (PoolManager.Pools["UI_RewardGold"].IsSpawned(_gold))
                    {
                        PoolManager.Pools["UI_RewardGold"].Despawn(_gold);
                    }
                });
            
        }, 99999);

        Timer.addTimer(1000, (o1) =>
        {
            Timer.removeTimer(td);
        });
    }
	#endregion

}
