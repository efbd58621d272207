/*
 * Sets up ads, sign-in, analytics and in-app purchases when the object wakes, and exposes a no-ads
 * flag kept in PlayerPrefs as 1 or 0. Awake picks the ad unit IDs by channel, using the _cn
 * variants for any channel other than ANDROID_GOOGLE. It then calls initAD, which does its work
 * only on the first call, because the static isInitAds flag stays set afterwards.
 */
using UnityEngine;
using System;

public class AdManager : MonoBehaviour
{
	private static AdManager _instance=null;

	public static AdManager Instance {
		get {
			return _instance;
		}
	}

	public static int gameOverCount = 0;
	
	public static bool isInitAds = false;

	private bool isBuyNoAd;

	/// <summary>
	/// The getter rereads PlayerPrefs on every access, so a value written under the same key
	/// elsewhere is still seen; the field only mirrors the stored value.
	/// </summary>
	public bool IsBuyNoAd {
		get {
			isBuyNoAd = PlayerPrefs.GetInt("IsBuyNoAd",0) == 1;
			return isBuyNoAd;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt("IsBuyNoAd",1);
			}else{
				PlayerPrefs.SetInt("IsBuyNoAd",0);
			}
			isBuyNoAd = value;
		}
	}
	
	void Awake(){
		_instance = this;

		IsBuyNoAd = PlayerPrefs.GetInt("IsBuyNoAd",0) == 1;

		string bannerIDStr = StringManager.bannerIDStr;
		string interstitialIDStr = StringManager.interstitialIDStr;
		if (!StringManager.channelStr.Equals(StringManager.ANDROID_GOOGLE)) {
			bannerIDStr = StringManager.bannerIDStr_cn;
			interstitialIDStr = StringManager.interstitialIDStr_cn;
		}

		// Game sign-in is attempted only when the availability check returns exactly 1.
		if (TalnonexIAP.IAP.checkGooglePlayServicesAvailable() == 1)
		{
			TalnonexSocial.USocial.gameCenterLogin ();
		}
		initAD (StringManager.vunglePublishID, StringManager.unityGameId, bannerIDStr, interstitialIDStr, 0);

		Umeng.Analytics.StartWithAppKeyAndChannelId (StringManager.umengAppIDStr,StringManager.umengChannelIdStr);
		Debug.Log ("Device Token:" + UMPushAndroid.getRegistrationId ());


		TalnonexIAP.IAP.initIAP (StringManager.initIAPKeyStr);
	}

	public void initAD(string vunglePublishID,string unityGameId,string bannerIDStr,string interstitialIDStr,int priority = 0,InitAdEnum initType = InitAdEnum._eNone)
	{
		// The flag is static, so an AdManager created in a later scene skips all the SDK setup
		// calls.
		if (isInitAds) {
			return;
		}
		Debug.Log ("init ad  init type-----" + initType.ToString());
		Debug.Log ("vunglePublishID:  "+vunglePublishID);
		Debug.Log ("unityGameId:  "+unityGameId);
		Debug.Log ("bannerIDStr:  "+bannerIDStr);
		Debug.Log ("interstitialIDStr:  "+interstitialIDStr);
		Debug.Log ("priority:  "+priority);

		TalnonexAds.Ads.configAdsInfo (bannerIDStr, interstitialIDStr);
		TalnonexAds.Ads.prepareVideo (vunglePublishID, unityGameId);
		TalnonexAds.Ads.setVideoPriority (priority);
		isInitAds = true;
	}

}
