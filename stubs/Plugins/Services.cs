// Stand-ins for the ad, in-app-purchase, social, analytics and push SDKs of the phone builds.
// They record and log each call and answer as the code expects; no network is used.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace TalnonexAds
{
    public static class Ads
    {
        public static readonly List<string> calls = new List<string>();
        static bool videoPrepared;

        static void Record(string call) { calls.Add(call); Debug.Log("[Ads] " + call); }

        public static void configAdsInfo(string bannerId, string interstitialId) => Record("configAdsInfo " + bannerId + " " + interstitialId);
        public static void prepareVideo(string vunglePublishId, string unityGameId) { videoPrepared = true; Record("prepareVideo " + vunglePublishId + " " + unityGameId); }
        public static void setVideoPriority(int priority) => Record("setVideoPriority " + priority);
        public static void showBannerWithPosition(int position) => Record("showBannerWithPosition " + position);
        public static void showInterstitial() => Record("showInterstitial");
        public static void prepareInterstitial() => Record("prepareInterstitial");
        public static void hideBanner() => Record("hideBanner");
        public static void hideInterstitial() => Record("hideInterstitial");
        public static void destroy() => Record("destroy");
        /// <summary>1 once a video was prepared, else 0.</summary>
        public static int canShowVideo(int type, string zoneId) => videoPrepared ? 1 : 0;

        /// <summary>Plays the video and, one frame later, reports "1" to the object named AdsResult.</summary>
        public static void showRewardedVideoAds(string zoneId)
        {
            Record("showRewardedVideoAds " + zoneId);
            new GameObject("[AdsCallback]").AddComponent<Callback>();
        }

        class Callback : MonoBehaviour
        {
            void Update()
            {
                var target = GameObject.Find("AdsResult");
                if (target != null) target.SendMessage("onVideoAdsResult", "1");
                Destroy(gameObject);
            }
        }
    }
}

namespace TalnonexIAP
{
    public static class IAP
    {
        public static string licenseKey { get; private set; }
        public static int checkGooglePlayServicesAvailable() => 1;
        public static void initIAP(string key) { licenseKey = key; Debug.Log("[IAP] initIAP"); }
    }
}

namespace TalnonexSocial
{
    /// <summary>Locale from the machine's culture, or from LOCALE_LANGUAGE and LOCALE_COUNTRY when set.</summary>
    public static class USocial
    {
        public static readonly List<string> calls = new List<string>();
        public static readonly Dictionary<string, int> scores = new Dictionary<string, int>();
        static bool loggedIn;

        static void Record(string call) { calls.Add(call); Debug.Log("[Social] " + call); }

        public static string getLocaleLanguageCode() =>
            Environment.GetEnvironmentVariable("LOCALE_LANGUAGE") ?? CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        public static string getLocaleCountryCode()
        {
            var country = Environment.GetEnvironmentVariable("LOCALE_COUNTRY");
            if (country != null) return country;
            try { return new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName; }
            catch (ArgumentException) { return "US"; }
        }
        public static int isGameCenterLogined() => loggedIn ? 1 : 0;
        public static void gameCenterLogin() { loggedIn = true; Record("gameCenterLogin"); }
        public static void submitScore(string leaderboardId, int score)
        {
            Record("submitScore " + leaderboardId + " " + score);
            if (!scores.TryGetValue(leaderboardId, out var best) || score > best) scores[leaderboardId] = score;
        }
        public static void showLeaderBoards() => Record("showLeaderBoards");
        public static void rateApp(string appId) => Record("rateApp " + appId);
        public static void shareWithImagePath(string text, string imagePath) => Record("share " + text);
        public static int checkAppInstalled(string appId) => 0;
    }
}

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => Debug.Log("[Umeng] start " + channelId);
    }
}

public static class UMPushAndroid
{
    public static string getRegistrationId() { Debug.Log("[Push] getRegistrationId"); return string.Empty; }
}
