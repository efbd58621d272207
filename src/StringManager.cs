/// <summary>
/// Holds the game's settings as mutable public static strings: channel codes, PlayerPrefs key
/// names, store and product identifiers, ad and service keys, save paths and the leaderboard ID.
/// StaticClass and other code read them.
/// </summary>
public class StringManager{

    /// <summary>
    /// Channel codes are numeric strings, and channelStr holds one of them.
    /// </summary>
    public static string UNKNOWN = "0";
	public static string IOS_APP_STORE = "1";
    public static string WINDOWS_PHONE = "10";

	/// <summary>
	/// Android store codes use values from 20 upward.
	/// </summary>
	public static string ANDROID_OTHER="20";//other
	public static string ANDROID_GOOGLE = "21";
	public static string ANDROID_AMAZON="22";
	public static string ANDROID_CHINA="30";
	public static string ANDROID_TENCENT = "31";
	public static string ANDROID_360 = "32";
	public static string ANDROID_BAIDU = "33";
	public static string ANDROID_91 = "35";
	public static string ANDROID_WDJ = "36";
	public static string ANDROID_HIAPK = "37";
	public static string ANDROID_ANZHI = "38";
	public static string ANDROID_MI = "39";
	public static string ANDROID_HUAWEI = "40";
	public static string ANDROID_LENOVO = "41";
	public static string ANDROID_OPPO = "42";
	public static string ANDROID_VIVO = "43";
	public static string ANDROID_MEIZU = "44";

	/// <summary>
	/// PlayerPrefs key for the best score, read by SubmitScore.
	/// </summary>
	public static string record = "BestScore";
	public static string gold = "Gold";

    public static string postSelfRecommend = "https://pub.publisher.example/?r=api/ads" ;
	public static string postAdRateURLStr = "https://pub.publisher.example/?r=api/setting2";
	public static string secret="YOUR_API_SECRET";


	//gameName
	
	public static string gameNameStr="rushway";
	public static string versionStr = "1";
	public static string directionStr = "1";

	//share
	public static string shareURL="https://share.publisher.example";

	//rate
	public static string appIdStr="market://details?id=com.example.inkmonsters";

	//IAP
	public static string productIdStr = "com.example.inkmonsters.removead";
	/// <summary>
	/// The numbered product IDs follow one pattern and differ only by suffix.
	/// </summary>
	public static string productIdStr1 = "com.example.inkmonsters.removead1";
	public static string productIdStr2 = "com.example.inkmonsters.removead2";
	public static string productIdStr3 = "com.example.inkmonsters.removead3";
	public static string productIdStr4 = "com.example.inkmonsters.removead4";
	public static string productIdStr5 = "com.example.inkmonsters.removead5";

	public static bool checkEn() {
		return true;
	}

	//Vungle AD
	public static string vunglePublishID="YOUR_VUNGLE_APP_ID";

	//Unity AD
	public static string unityGameId="YOUR_UNITY_GAME_ID";
	/// <summary>
	/// Zone passed by StaticClass.showVideo when showing a rewarded video.
	/// </summary>
	public static string unityZoneId="rewardedVideo";

	//admob
	public static string bannerIDStr="YOUR_ADMOB_BANNER_ID";
	public static string interstitialIDStr="YOUR_ADMOB_INTERSTITIAL_ID";
		
	public static string bannerIDStr_cn="YOUR_ADMOB_BANNER_ID";
	public static string interstitialIDStr_cn="YOUR_ADMOB_INTERSTITIAL_ID";

	//APP UmengId
	public static string umengAppIDStr="YOUR_UMENG_APP_KEY";
	public static string umengChannelIdStr="GooglePlay";

	//save
    public static string imgSavePath = "/sdcard/" + gameNameStr + "/Img/";
	/// <summary>
	/// Static initializers run in declaration order, so gameNameStr is already set when both paths
	/// are built. Changing gameNameStr later does not update them.
	/// </summary>
	public static string fileSavePath = "/sdcard/" + gameNameStr + "/txt/";

	/// <summary>
	/// Copied from ANDROID_GOOGLE at type initialization, so a later change to that field is not
	/// picked up.
	/// </summary>
	public static string channelStr = ANDROID_GOOGLE;

	//Social
	public static string leaderboardIdStr = "YOUR_LEADERBOARD_ID";

	public static string initIAPKeyStr = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
}
