/*
 * Wraps social, store and ad plugin calls in static methods for the game's UI. Ads depend on the
 * no-ad purchase and GameManager.ad_rate. Score submission and rating first require the Play
 * services check to return 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TalnonexSocial;
using TalnonexIAP;
using TalnonexAds;

public class StaticClass{
    private static StaticClass _instance = null;
	public static bool isShowAd = false;

	public StaticClass(){
	}

	public static StaticClass Instance{
		get{
			if(_instance==null){
				_instance = new StaticClass();
			}
			return _instance;
		}
	}

	//提交游戏分数
	public static bool SubmitScore(){
		Debug.Log("SubmitScore");
		if(checkGooglePlayServer()==false){
			return false;
		}
		// When not logged in, a login starts and false is returned, so the score is only sent on a
		// later call.
		if(USocial.isGameCenterLogined()==0){
			USocial.gameCenterLogin();
			return false;
		}
		USocial.submitScore(StringManager.leaderboardIdStr,PlayerPrefs.GetInt(StringManager.record,0));
		return true;
	}

	//显示banner广告
	public static void ShowBannerAd(){
		Debug.Log("Call showBannerWithPosition");
		isShowAd = true;

		// isShowAd is set even when ads are off; ad_rate 0 or a no-ad purchase destroys the ads
		// instead.
		if(!AdManager.Instance.IsBuyNoAd&&GameManager.ad_rate!=0){
			Debug.Log("showBannerWithPosition");
			Ads.showBannerWithPosition(1);
		}else{
			Ads.destroy();
		}
	}

	//显示插页广告
	public static void ShowInterstitial(){
        Debug.Log("Call showInterstitial");
		isShowAd = true;
		if(!AdManager.Instance.IsBuyNoAd&&GameManager.ad_rate!=0){
            Debug.Log("showInterstitial!!!!");
			// Example: ad_rate 3 shows the ad at game-over counts 3, 6 and 9, and only preloads it
			// at the others.
			if(AdManager.gameOverCount%GameManager.ad_rate==0){
				Ads.showInterstitial();
			}else{
				Ads.prepareInterstitial();
			}
		}else{
			Ads.destroy();
		}
	}

	//隐藏广告
	public static void HideAd(){
		isShowAd = false;
        Debug.Log("call hide ad");
		// Hiding is only attempted on Android and iOS builds.
		if(Application.platform==RuntimePlatform.Android||Application.platform==RuntimePlatform.IPhonePlayer){
            Debug.Log("hide ad");
			Ads.hideBanner();
			Ads.hideInterstitial();
		}
	}

	//分享功能
	public static void Share(string imgPath){
		Debug.Log("Share");
		string str = string.Empty;
		// Locale codes starting with zh get the Chinese message; the share link follows "==>".
		if(USocial.getLocaleLanguageCode().StartsWith("zh")){
			str = "我在《极限超车》里取得了" + GameManager.Instance.Score + "分，这游戏太好玩了，赶快来挑战我吧！";
		}else{
			str = "I get " + GameManager.Instance.Score + " score in Rush Way #rushway, come and play with me!";
		}
		str += "==>"+StringManager.shareURL;
		USocial.shareWithImagePath(str,imgPath);
	}

	//显示排行榜界面
	public static void ShowRank(){
		Debug.Log("ShowRank");
		// The leaderboard opens only if the score was submitted.
		if(SubmitScore()){
			USocial.showLeaderBoards();
		}
	}

	public static void Restore(){
		Debug.Log("Restore");
		if(checkGooglePlayServer()==false){
			return;
		}

	}

	//评价功能
	public static void Evaluate(){
		Debug.Log("Evaluate");
		if(checkGooglePlayServer()==false){
			return;
		}
		USocial.rateApp(StringManager.appIdStr);
	}

	//显示视频广告
	public static void showVideo(){
		if(!AdManager.isInitAds){
			return;
		}
		TalnonexAds.Ads.showRewardedVideoAds(StringManager.unityZoneId);
	}

	public static bool checkGooglePlayServer(){
		int status=IAP.checkGooglePlayServicesAvailable();
		if(status==1){
			return true;
		}else{
			return false;
		}
	}
}
