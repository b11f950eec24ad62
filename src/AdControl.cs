using System;
using UnityEngine;

/// <summary>
/// 广告与统计: reaches the phone's native SDK through AndroidRequest; the native side answers a
/// rewarded video through AndroidCallUnityMethod.getAdstate, which ends in getAdState.
/// </summary>
public class AdControl
{
    private static AdControl _instance;
    public static AdControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdControl();
            }
            return _instance;
        }
    }

    //广告状态: 1 看完 0 中途关闭
    public const int AD_WATCHED = 1;
    public const int AD_CLOSED = 0;

    //banner是否在显示
    public bool IsShowBanner = false;
    //是否安卓真机, with the native SDK behind AndroidRequest
    public bool realAndroid = Application.platform == RuntimePlatform.Android;

    //等待视频结果的回调
    private Action<bool, int> ad_callback;
    private int ad_kind;

    /// <summary>
    /// 播放激励视频. The callback gets whether it was watched to the end and the adKind asked for.
    /// Without a native SDK (editor, desktop) the video counts as watched at once.
    /// </summary>
    public void playRewardedVideoAd(int adKind, Action<bool, int> callback)
    {
        ad_kind = adKind;
        ad_callback = callback;
        if (realAndroid)
        {
            AndroidRequest.Instance.Call("showRewardedVideo", adKind);
        }
        else
        {
            getAdState(AD_WATCHED, 0);
        }
    }

    /// <summary>
    /// 视频结果 from the native side; hands it to the waiting callback once.
    /// </summary>
    public void getAdState(int state, int zero)
    {
        Action<bool, int> callback = ad_callback;
        ad_callback = null;
        if (callback == null)
        {
            return;
        }
        bool isOver = state == AD_WATCHED;
        if (isOver)
        {
            //每日任务: 观看视频
            ManagerController.saveTask("guanggao");
        }
        else if (UIManager._instance != null)
        {
            UIManager._instance.ShowTips("视频未看完，无法获得奖励");
        }
        callback(isOver, ad_kind);
    }

    //统计打点
    public void saveAppStaticCum(string eventId)
    {
        CpsSdkModel.Instance.EventRequest(eventId, "1");
        if (realAndroid)
        {
            AndroidRequest.Instance.Call("onEvent", eventId);
        }
    }

    //统计属性, e.g. ("4005", match time)
    public void saveAppattributes(string key, string value)
    {
        CpsSdkModel.Instance.EventRequest(key, value);
        if (realAndroid)
        {
            AndroidRequest.Instance.Call("onEvent", key, value);
        }
    }

    public void showBanner()
    {
        IsShowBanner = true;
        if (realAndroid)
        {
            AndroidRequest.Instance.Call("showBanner");
        }
    }

    public void hideBanner()
    {
        IsShowBanner = false;
        if (realAndroid)
        {
            AndroidRequest.Instance.Call("hideBanner");
        }
    }

    //插屏广告
    public void showScreenInsertion()
    {
        if (realAndroid)
        {
            AndroidRequest.Instance.Call("showInterstitial");
        }
    }

    //更多游戏
    public void openLeisureArea()
    {
        if (realAndroid)
        {
            AndroidRequest.Instance.Call("openMoreGames");
        }
    }

    //震动(毫秒)
    public void zhendong(int ms)
    {
        if (realAndroid)
        {
            AndroidRequest.Instance.Call("vibrate", ms);
        }
    }
}
