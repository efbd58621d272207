/*
 * Carries ad network settings that start from the StringManager defaults, with no network chosen.
 * saveData writes all six fields to PlayerPrefs under keys spelled like the field names.
 */
using UnityEngine;

/// <summary>
/// Ad settings from the settings request; saveData keeps them in PlayerPrefs.
/// </summary>
public class HttpAdData
{
    public string vunglePublishID = StringManager.vunglePublishID;
    public string unityGameId = StringManager.unityGameId;
    public string bannerIDStr = StringManager.bannerIDStr;
    public string interstitialIDStr = StringManager.interstitialIDStr;
    public int priority;
    public InitAdEnum initAdEnum = InitAdEnum._eNone;

    public void saveData()
    {
        PlayerPrefs.SetString("vunglePublishID", vunglePublishID);
        PlayerPrefs.SetString("unityGameId", unityGameId);
        PlayerPrefs.SetString("bannerIDStr", bannerIDStr);
        PlayerPrefs.SetString("interstitialIDStr", interstitialIDStr);
        PlayerPrefs.SetInt("priority", priority);
        // The enum is stored as its underlying int, so it has to be cast back to InitAdEnum when
        // read.
        PlayerPrefs.SetInt("initAdEnum", (int)initAdEnum);
    }
}
