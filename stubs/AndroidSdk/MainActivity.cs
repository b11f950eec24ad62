// Stands in for com.ixvanor.unitylibrary.MainActivity, the phone's native side that the game reaches
// through AndroidJavaClass(...).GetStatic<AndroidJavaObject>("instance"): device id, toast, vibration,
// statistics events, ads (rewarded video, banner, interstitial, more games) and WeChat login. Answers go
// back the way a phone sends them: UnitySendMessage to the "AndroidCallUnityMethod" object.
//   rewarded video -> getAdstate("1") when watched to the end, getAdstate("0") when closed early
//                     (CloseEarly = true or setting UNITY_AD_CLOSED=1)
//   WeChat login   -> bindWXSuccess({"openid","name","country","iconurl"}) then loginCallback("1");
//                     refused (RefuseWechat = true or setting UNITY_WX_REFUSE=1) -> the same with an
//                     empty openid, then loginCallback("0")
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace AndroidSdk
{
    public class MainActivity
    {
        // The object the native side answers; the login scene carries AndroidCallUnityMethod on it.
        public const string Receiver = "AndroidCallUnityMethod";

        public const string AdWatched = "1";
        public const string AdClosedEarly = "0";

        static MainActivity _instance;

        public static MainActivity instance
        {
            get
            {
                if (_instance == null)
                    _instance = new MainActivity();
                return _instance;
            }
        }

        // Settings tests may change.
        public static bool CloseEarly;
        public static bool RefuseWechat;
        public static float AdSeconds = 1f;
        public static float WechatSeconds = 0.5f;
        public static string WechatName = "WeChatUser";
        public static string WechatCountry = "CN";
        public static string WechatIconUrl = "https://wx.qlogo.example/avatar/0.png";

        // What the native side was asked to do, for tests.
        public static string LastToast;
        public static bool BannerShown;
        public static int RewardedVideos;
        public static int Interstitials;
        public static int MoreGames;
        public static int LastVibrateMs;
        public static readonly List<string> Events = new List<string>();

        // A random id made once and kept in the data folder, so it survives restarts.
        public string getDeviceId()
        {
            string dir = EngineHost.DataPath;
            string file = Path.Combine(dir, "android_device_id.txt");
            if (File.Exists(file))
            {
                string saved = File.ReadAllText(file).Trim();
                if (saved.Length > 0)
                    return saved;
            }
            string id = Guid.NewGuid().ToString("N").Substring(0, 16);
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, id);
            return id;
        }

        public void showToast(string msg)
        {
            LastToast = msg;
            Console.WriteLine("[toast] " + msg);
        }

        public void vibrate(int ms)
        {
            LastVibrateMs = ms;
        }

        // A statistics event (id, or id with a value); the SDK keeps it, nothing comes back.
        public void onEvent(string eventId)
        {
            Events.Add(eventId);
        }

        public void onEvent(string eventId, string value)
        {
            Events.Add(eventId + "=" + value);
        }

        public void showRewardedVideo()
        {
            RewardedVideos++;
            bool closed = CloseEarly || Environment.GetEnvironmentVariable("UNITY_AD_CLOSED") == "1";
            Console.WriteLine("[ad] rewarded video " + (closed ? "closed early" : "watched"));
            UnityPlayer.UnitySendMessage(Receiver, "getAdstate", closed ? AdClosedEarly : AdWatched, AdSeconds);
        }

        public void showRewardedVideo(int adKind)
        {
            showRewardedVideo();
        }

        public void showBanner()
        {
            BannerShown = true;
        }

        public void hideBanner()
        {
            BannerShown = false;
        }

        public void showInterstitial()
        {
            Interstitials++;
            Console.WriteLine("[ad] interstitial");
        }

        public void openMoreGames()
        {
            MoreGames++;
            Console.WriteLine("[more games]");
        }

        // The user is asked in WeChat; once they agree, the SDK hands back their profile.
        public void wechatLogin()
        {
            bool refused = RefuseWechat || Environment.GetEnvironmentVariable("UNITY_WX_REFUSE") == "1";
            // A refusal hands back a profile without an openid, which the game server turns down.
            JObject profile = new JObject();
            profile["openid"] = refused ? "" : "wx" + getDeviceId();
            profile["name"] = WechatName;
            profile["country"] = WechatCountry;
            profile["iconurl"] = WechatIconUrl;
            UnityPlayer.UnitySendMessage(Receiver, "bindWXSuccess", profile.ToString(Newtonsoft.Json.Formatting.None), WechatSeconds);
            UnityPlayer.UnitySendMessage(Receiver, "loginCallback", refused ? "0" : "1", WechatSeconds);
        }
    }
}
