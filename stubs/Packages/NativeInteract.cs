// Stand-in for the native app shell (the Android/iOS side behind NativeBridge.Interact): device
// params JSON, user info, copy to clipboard, analytics events and rewarded video ads. Every call
// is recorded in Calls; PlayVideoAd answers on a later frame the way the native code does, with a
// Unity message to the "NativeBridge" object. The settings and records are restored on
// EngineHost.Reset (set them after the reset).
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class NativeInteract
{
    public const string DefaultParamsJson = "{\"project\":\"mrBow\",\"version\":\"1.0.0\",\"deviceId\":\"standin-device-0001\"," +
        "\"idfa\":\"\",\"imei\":\"\",\"macAdress\":\"02:00:00:00:00:00\",\"packageName\":\"com.standin.mrbow\"," +
        "\"isRoot\":\"0\",\"isNoSim\":\"0\",\"uuId\":\"standin-uuid-0001\",\"androidId\":\"standin-android-0001\"," +
        "\"oaId\":\"\",\"shumengId\":\"standin-shumeng-0001\",\"channelId\":\"1S73Y91ALV\",\"subChannelId\":\"1CVC9B6QKG\"," +
        "\"isDebug\":\"0\",\"openLog\":\"False\",\"inReview\":\"False\"}";

    // What NativeParams returns.
    public static string ParamsJson = DefaultParamsJson;
    // E.g. "SetGameUserId(1001)", "modelEvent(click, main, start)", "PlayVideoAd({...})".
    public static readonly List<string> Calls = new List<string>();
    public static string CopiedText;
    public static string UserInfo;
    public static int UserId;
    // The answers to each PlayVideoAd, in order ("getReward", "videoClosed", "playFail").
    public static List<string> VideoAdResults = DefaultVideoAdResults();

    static readonly List<KeyValuePair<int, string>> pendingAnswers = new List<KeyValuePair<int, string>>();

    static NativeInteract()
    {
        EngineHost.Resetting += () =>
        {
            ParamsJson = DefaultParamsJson;
            Calls.Clear();
            CopiedText = null;
            UserInfo = null;
            UserId = 0;
            VideoAdResults = DefaultVideoAdResults();
            pendingAnswers.Clear();
        };
        EngineHost.Updating += Answer;
    }

    static List<string> DefaultVideoAdResults()
    {
        return new List<string> { "getReward", "videoClosed" };
    }

    public string NativeParams()
    {
        Calls.Add("NativeParams()");
        return ParamsJson;
    }

    public void SetUserInfo(string userInfo)
    {
        Calls.Add("SetUserInfo(" + userInfo + ")");
        UserInfo = userInfo;
    }

    public void SetGameUserId(int userId)
    {
        Calls.Add("SetGameUserId(" + userId + ")");
        UserId = userId;
    }

    public void SetGameUserRegTime(string regTime)
    {
        Calls.Add("SetGameUserRegTime(" + regTime + ")");
    }

    public void SetAndroidGuestType(bool isGuest)
    {
        Calls.Add("SetAndroidGuestType(" + isGuest + ")");
    }

    public void SetNativeCopyStr(string text)
    {
        Calls.Add("SetNativeCopyStr(" + text + ")");
        CopiedText = text;
    }

    public void modelEvent(string eventType, string pageId, string eventId)
    {
        Calls.Add("modelEvent(" + eventType + ", " + pageId + ", " + eventId + ")");
    }

    public void PlayVideoAd(string paramsJson)
    {
        Calls.Add("PlayVideoAd(" + paramsJson + ")");
        foreach (string result in VideoAdResults)
        {
            string json = JsonConvert.SerializeObject(new Dictionary<string, string> { { "errorCode", "0" }, { "data", result } });
            pendingAnswers.Add(new KeyValuePair<int, string>(Time.frameCount, json));
        }
    }

    // Answers queued in an earlier frame go to the bridge object, in order.
    static void Answer()
    {
        List<KeyValuePair<int, string>> due = pendingAnswers.FindAll(a => a.Key < Time.frameCount);
        pendingAnswers.RemoveAll(a => a.Key < Time.frameCount);
        foreach (KeyValuePair<int, string> answer in due)
        {
            GameObject bridge = GameObject.Find("NativeBridge");
            if (bridge == null)
            {
                Debug.LogWarning("[NativeInteract] no NativeBridge for " + answer.Value);
                continue;
            }
            bridge.SendMessage("OnVideoAdCallback", answer.Value);
        }
    }
}
