/*
 * Fetches ad settings and a self-promotion list from the server at startup, and shows a promotion
 * popup. Start sets the storage paths, resets the daily counters in PlayerPrefs and launches two
 * coroutines. postAdID decodes and signature-checks the ad reply, fills httpAdData and then raises
 * onRequestEnd. The self-recommend path posts once per day and caches the reply to a text file;
 * later starts that day read the file instead. Both readers pick the first app that is not
 * installed and store its fields in instance fields, which LoadImg and LoadPicFromLocal read when
 * they cache the picture and call showSelfRecommend.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using MiniJSON;
using TalnonexSocial;

public class HttpManager : MonoBehaviour {

	/// <summary>
	/// The data is passed by ref, so a handler that assigns to the parameter replaces the manager's
	/// httpAdData field.
	/// </summary>
	public delegate void HttpManagerEvent (ref HttpAdData httpAdData);
	public delegate void SelfRecommendEvent(Texture2D _texture2D,string _url);

	private static HttpManager _instance = null;
	public event HttpManagerEvent onRequestEnd;
	public event SelfRecommendEvent onSelfRecommend;

	public float timeOut = 15f;	
	Dictionary<string,object> jsonObjects;
	Dictionary<string,object> selfRecommendJson;
	Dictionary<string,object> savedSelfRecommendJson; 
	string imgSavePath;
	string fileSavePath;
	string app_number;
	string app_id;
	string image;
	string openURL;
	public HttpAdData httpAdData;

	/// <summary>
	/// Set in Awake, so it is null until an instance has woken, and a later instance overwrites it.
	/// </summary>
	public static HttpManager Instance {
		get {
			return _instance;
		}
	}

	void Awake () {
		_instance = this;
		httpAdData = new HttpAdData ();
	}

	// Use this for initialization
	void Start () {
		// Only Android with /sdcard/ present uses the StringManager paths as they are; everywhere
		// else they are appended to persistentDataPath.
		if (Application.platform == RuntimePlatform.Android && sdCardExist) {
			imgSavePath = StringManager.imgSavePath;
			fileSavePath = StringManager.fileSavePath;
		} else {
			imgSavePath = Application.persistentDataPath + StringManager.imgSavePath;
			fileSavePath =  Application.persistentDataPath + StringManager.fileSavePath;
		}

		// Stores the day of year; on a new day the popup count and the once-per-day request flag
		// go back to 0.
		if (System.DateTime.Today.DayOfYear != PlayerPrefs.GetInt ("Today")) {
			PlayerPrefs.SetInt ("Today",System.DateTime.Today.DayOfYear);
			PlayerPrefs.SetInt ("PopTimes",0);
			PlayerPrefs.SetInt ("HadRequest",0);
		}

		requestAd ();
		requestSelfRecommend ();
	}

	void requestAd() {
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("channel",StringManager.channelStr);
		post.Add("game", StringManager.gameNameStr);

		// Off mobile, language and area are sent as the fixed value 1.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			post.Add("language",USocial.getLocaleLanguageCode ());
			post.Add("area", USocial.getLocaleCountryCode ());
		} else {
			post.Add ("language", "1");
			post.Add ("area", "1");
		}

        post.Add("version", StringManager.versionStr);

        StartCoroutine(postAdID(StringManager.postAdRateURLStr, post));
    }

	void requestSelfRecommend() {
		// HadRequest is 1 after a successful post today, so later starts reuse the cached
		// selfRecommend.txt instead of posting again.
		if (PlayerPrefs.GetInt ("HadRequest") == 0) {
			Debug.Log ("post SelfRecommend");
			Dictionary<string, string> post = new Dictionary<string, string> ();
			post.Add ("channel", StringManager.channelStr);
			post.Add ("game", StringManager.gameNameStr);
			post.Add ("version", StringManager.versionStr);
			post.Add ("language", USocial.getLocaleLanguageCode ());
			post.Add ("area", USocial.getLocaleCountryCode ());
			post.Add ("direction", StringManager.directionStr);
			StartCoroutine (postSelfRecommend (StringManager.postSelfRecommend, post));
		} else {
			string url = fileSavePath + "selfRecommend.txt";
			StartCoroutine (ReadTxtSelfRecommend (url));
		}
	}
		

	IEnumerator postAdID(string url, Dictionary<string, string> post) {
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> post_arg in post) {
			form.AddField(post_arg.Key, post_arg.Value);
		}

		WWW www = new WWW(url, form);
		MyWWW myWWW = new MyWWW (www, timeOut);
		// Waits for MyWWW, which is given timeOut (15 seconds by default); its isTimeOut flag
		// picks the first branch.
		yield return StartCoroutine (myWWW);

		if (myWWW.isTimeOut) {
			Debug.LogError ("请求Ads数据超时");
		} else if (www.isDone && www.error == null) {

            string key = MathfUtil.MD5(StringManager.gameNameStr);
            string output = string.Empty;

            Debug.Log("www.text:" + www.text);

            // The whole body, from index 0 to its last character, is XOR-decoded with the MD5 hex
            // of the game name as key; -1 comes back when the body is empty.
            if(MathfUtil.XORM(out output,www.text, key,www.text.Length-1,0,0) != -1)
            {
                jsonObjects = Json.Deserialize(output) as Dictionary<string, object>;

                Debug.Log("jsonObjects:" + jsonObjects);
                if (jsonObjects != null)
                {
                    // The sign must equal the MD5 of secret followed by the raw data string; only
                    // then is data parsed a second time as the JSON that holds the ad fields.
                    string data = StringManager.secret + Convert.ToString(jsonObjects["data"]);
                    string serverSign = Convert.ToString(jsonObjects["sign"]);

                    data = MathfUtil.MD5(data);

                    Debug.Log("localSign:" + data +"   serverSign:"+ serverSign);

                    if (data == serverSign)
                    {
                        httpAdData.initAdEnum = InitAdEnum._eHttp;

                        Debug.Log("http post success!!!");

                        jsonObjects = Json.Deserialize(Convert.ToString(jsonObjects["data"])) as Dictionary<string, object>;

                        GameManager.ad_rate = Convert.ToInt32(jsonObjects["ad_rate"]);

                        Debug.Log("http post ad_rate:  " + GameManager.ad_rate);


                        httpAdData.vunglePublishID = Convert.ToString(jsonObjects["vungle_id"]);
                        httpAdData.unityGameId = Convert.ToString(jsonObjects["unity_id"]);
                        httpAdData.bannerIDStr = Convert.ToString(jsonObjects["banner_id"]);
                        httpAdData.interstitialIDStr = Convert.ToString(jsonObjects["interstitial_id"]);
                        httpAdData.priority = Convert.ToInt32(jsonObjects["priority"]);


                        httpAdData.saveData();
                    }
                }
            }
        } else if (www.error != null) {
			Debug.LogError (www.error);
		}
		// Runs after every branch, including timeout, network error and failed check, so listeners
		// learn the request ended even when httpAdData was not filled from the server.
		if (onRequestEnd != null) {
			onRequestEnd (ref httpAdData);
		}
	}

	IEnumerator postSelfRecommend(string url, Dictionary<string, string> post) {
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> post_arg in post) {
			form.AddField(post_arg.Key, post_arg.Value);
		}

		WWW www = new WWW(url, form);
		MyWWW myWWW = new MyWWW (www, timeOut);
		yield return StartCoroutine (myWWW);

		if (myWWW.isTimeOut) {
			Debug.LogError ("请求自推超时");
		} else if (www.isDone && www.error == null) {
			// The raw reply is cached and the flag is set before parsing, so the next start today
			// reads the file.
			SaveTxtFile(www.text);
			PlayerPrefs.SetInt ("HadRequest", 1);
			selfRecommendJson = Json.Deserialize (www.text) as Dictionary<string, object>;
			GameManager.pop_times = Convert.ToInt32 (selfRecommendJson ["pop_times"]);
			// pop_times caps popups per day: with pop_times 3 and PopTimes 2 this shows one and
			// stores 3, and no further popup appears until the day changes.
			if (GameManager.pop_times > PlayerPrefs.GetInt ("PopTimes")) {
				//弹出次数++
				int times = PlayerPrefs.GetInt ("PopTimes");
				times += 1;
				PlayerPrefs.SetInt ("PopTimes", times);
				//是否安装
				//没安装 则初始化图片
				List<object> dataList = selfRecommendJson ["data"] as List<object>;
				// Installed apps are skipped with continue, and the loop breaks after starting one
				// load. The count has already risen, even if every app turns out to be installed.
				for (int i = 0; i < dataList.Count; i++) {
					Dictionary<string,object> datajsonObjects = dataList [i] as Dictionary<string, object>; 
					// These fields are shared state: the image coroutines read app_number, image
					// and openURL when they finish.
					app_number = Convert.ToString (datajsonObjects ["app_number"]);
					app_id = Convert.ToString (datajsonObjects ["app_id"]);
					image = Convert.ToString (datajsonObjects ["image"]);
					openURL = Convert.ToString (datajsonObjects ["url"]);
					if (USocial.checkAppInstalled (app_id) == 1) {
						
						Debug.Log ("App Installed");
						continue;
					} else {
						string path = LocalImgPath(app_number);
						if(path != null && File.Exists(path))
						{
							Debug.Log("pic文件已存在");
							StartCoroutine(LoadPicFromLocal(path));
						}
						else
						{
							StartCoroutine(LoadImg(image)); 
						}
						break;
					}
				}
			}
		} else if (www.error != null) {
			Debug.LogError (www.error);
		}
	}

	//下图片
	IEnumerator LoadImg(string wwwpath)
	{
		WWW www = new WWW (wwwpath);
		yield return www;
		if (www.error == null) {
			Texture2D texture = www.texture;
			byte[] bytes = texture.EncodeToPNG();
			// Uses app_number as it is when the download finishes, not when it started.
			string savePath = LocalImgPath(app_number);
			if (savePath != null) {
				if (!Directory.Exists (imgSavePath))
					Directory.CreateDirectory (imgSavePath);
				File.WriteAllBytes(savePath, bytes);
			}
			// The popup is shown even when the name was unusable and nothing was cached.
			showSelfRecommend (texture, openURL);
		}
	}

	private string LocalImgPath(string number)
	{
		string name = number + ".png";
		// Rejects names with invalid file name characters or path parts. For example, '../a' gives
		// '../a.png', whose GetFileName is 'a.png', so null is returned.
		if (name.IndexOfAny (Path.GetInvalidFileNameChars ()) >= 0 || Path.GetFileName (name) != name)
			return null;
		return imgSavePath + name;
	}

	IEnumerator LoadPicFromLocal(string path)
	{
		string fileUrl = "file:///" + path;
		WWW w = new WWW (fileUrl);
		yield return w;
		if (w.error == null) {
			showSelfRecommend (w.texture, openURL);
		}else{
			Debug.Log ("down pic");
			StartCoroutine(LoadImg(image));
		}
	}

	/// <summary>
	/// Makes the same selection as postSelfRecommend, but from the cached file. It leaves
	/// HadRequest unchanged, and if the file cannot be read nothing is shown.
	/// </summary>
	IEnumerator ReadTxtSelfRecommend(string path)
	{
		Debug.LogWarning (path);
		string fileUrl = "file:///" + path;
		WWW w = new WWW (fileUrl);
		yield return w;
		if (w.error == null) {
			savedSelfRecommendJson = Json.Deserialize (w.text) as Dictionary<string, object>;
			GameManager.pop_times = Convert.ToInt32 (savedSelfRecommendJson ["pop_times"]);
			if (GameManager.pop_times > PlayerPrefs.GetInt ("PopTimes")) {
				//弹出次数++
				int times = PlayerPrefs.GetInt ("PopTimes");
				times += 1;
				PlayerPrefs.SetInt ("PopTimes", times);
				//是否安装
				//没安装 则初始化图片
				List<object> dataList = savedSelfRecommendJson ["data"] as List<object>;
				for (int i = 0; i < dataList.Count; i++) {
					Dictionary<string,object> datajsonObjects = dataList [i] as Dictionary<string, object>; 
					app_number = Convert.ToString (datajsonObjects ["app_number"]);
					app_id = Convert.ToString (datajsonObjects ["app_id"]);
					image = Convert.ToString (datajsonObjects ["image"]);
					openURL = Convert.ToString (datajsonObjects ["url"]);
					if (USocial.checkAppInstalled (app_id) == 1) {

						Debug.Log ("App Installed");
						continue;
					} else {
						string picPath = LocalImgPath (app_number);
						if (picPath != null && File.Exists (picPath)) {
							Debug.Log ("pic文件已存在");
							StartCoroutine (LoadPicFromLocal (picPath));
						} else {
							StartCoroutine (LoadImg (image)); 
						}
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only Android checks for /sdcard/; every other platform reports false.
	/// </summary>
	private bool sdCardExist
	{
		get
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:
					{
						return Directory.Exists("/sdcard/");
					}
				case RuntimePlatform.IPhonePlayer:
					{
						return false;
					}
				default:
				{
					return false;
				}
			}
		}
	}

	void SaveTxtFile(string str) {
		if (!Directory.Exists (fileSavePath))
			Directory.CreateDirectory (fileSavePath);
		string path = fileSavePath + "selfRecommend.txt";
		// Any old file is deleted first. The text is then written in Encoding.Default as raw bytes
		// with no length prefix, since BinaryWriter.Write(byte[]) writes the bytes only.
		if (File.Exists (path))
			File.Delete (path);
		FileStream aFile = new FileStream (path, FileMode.Create);
		BinaryWriter bw = new BinaryWriter (aFile);
		byte[] bt = Encoding.Default.GetBytes (str);
		bw.Write (bt);
		bw.Close ();
		aFile.Close ();
	}

	void showSelfRecommend(Texture2D _texture2D,string _url) {

        // Skips the popup when no SelectCarManager exists or start has already been clicked.
        if (!SelectCarManager.Instance)
			return;
		if (SelectCarManager.Instance.IsClickStart)
        {
			return;
        }
        Debug.Log ("IsClickStart:" + SelectCarManager.Instance.IsClickStart);
        
        SelfRecommendView selfRecommendView = UI_Manager.Instance.showSelfRecommendView ();
        selfRecommendView.SetImage (_texture2D);
        selfRecommendView.SetOpenURL (_url);
    }

}
