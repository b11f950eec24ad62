/*
 * Holds a table of numeric event keys and a singleton that reports events and errors over HTTP.
 * OnErrorMonitor hooks Unity's log stream so that Error and Exception messages reach errorRequest,
 * while EventRequest is called directly. Both requests build a string dictionary and sign it:
 * dataSort joins the values, the app key is appended, and MyMD5 hashes the result. They then add
 * the sign and post the dictionary as JSON through MyUnityWebRequest. Both read
 * NetModel.Instance.Gid and the device ID at send time.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Each field's value equals the number in its name. They are static fields rather than constants,
/// so they can be reassigned at run time and cannot be used as switch case labels.
/// </summary>
public class CpsKey
{

    public static int cps_20002 = 20002;
    public static int cps_20003 = 20003;
    public static int cps_20004 = 20004;
    public static int cps_20005 = 20005;
    public static int cps_20006 = 20006;
    public static int cps_20007 = 20007;
    public static int cps_20008 = 20008;
    public static int cps_20009 = 20009;

    public static int cps_1001 = 1001;
    public static int cps_1002 = 1002;
    public static int cps_1003 = 1003;
    public static int cps_1004 = 1004;
    public static int cps_1005 = 1005;
    public static int cps_1006 = 1006;
    public static int cps_1007 = 1007;
    public static int cps_1008 = 1008;
    public static int cps_1009 = 1009;
    public static int cps_1010 = 1010;
    public static int cps_1011 = 1011;
    public static int cps_1012 = 1012;
    public static int cps_1013 = 1013;
    public static int cps_1014 = 1014;
    public static int cps_1015 = 1015;
    public static int cps_1016 = 1016;
    public static int cps_1017 = 1017;
    public static int cps_1018 = 1018;
    public static int cps_1019 = 1019;
    public static int cps_1020 = 1020;
    public static int cps_1021 = 1021;
    public static int cps_1022 = 1022;
    public static int cps_1023 = 1023;
    public static int cps_1024 = 1024;
    public static int cps_1025 = 1025;
    public static int cps_1026 = 1026;
    public static int cps_1027 = 1027;
    public static int cps_1028 = 1028;
    public static int cps_1029 = 1029;
    public static int cps_1030 = 1030;
    public static int cps_1031 = 1031;
    public static int cps_1032 = 1032;
    public static int cps_1033 = 1033;
    public static int cps_1034 = 1034;
    public static int cps_1035 = 1035;
    public static int cps_1036 = 1036;
    public static int cps_1037 = 1037;

    public static int cps_2001 = 2001;
    public static int cps_2002 = 2002;
    public static int cps_2003 = 2003;
    public static int cps_2004 = 2004;
    public static int cps_2005 = 2005;
    public static int cps_2006 = 2006;
    public static int cps_2007 = 2007;
    public static int cps_2008 = 2008;
    public static int cps_2009 = 2009;
    public static int cps_2010 = 2010;
    public static int cps_2011 = 2011;
    public static int cps_2012 = 2012;
    public static int cps_2013 = 2013;
    public static int cps_2014 = 2014;
    public static int cps_3001 = 3001;
    public static int cps_3002 = 3002;
    public static int cps_3003 = 3003;
    public static int cps_3004 = 3004;
    public static int cps_3005 = 3005;
    public static int cps_3006 = 3006;
    public static int cps_3007 = 3007;
    public static int cps_3008 = 3008;
    public static int cps_3009 = 3009;
    public static int cps_3010 = 3010;
    public static int cps_3011 = 3011;
    public static int cps_3012 = 3012;
    public static int cps_3013 = 3013;
    public static int cps_3014 = 3014;
    public static int cps_3015 = 3015;
    public static int cps_3016 = 3016;
    public static int cps_3017 = 3017;
    public static int cps_3018 = 3018;
    public static int cps_3019 = 3019;
    public static int cps_3020 = 3020;
    public static int cps_3021 = 3021;
    public static int cps_3022 = 3022;
    public static int cps_3023 = 3023;
    public static int cps_4001 = 4001;
    public static int cps_4002 = 4002;
    public static int cps_4003 = 4003;
    public static int cps_4004 = 4004;
    public static int cps_4005 = 4005;
    public static int cps_4006 = 4006;
    public static int cps_5001 = 5001;
    public static int cps_5002 = 5002;
    public static int cps_5003 = 5003;
    public static int cps_5004 = 5004;
    public static int cps_5005 = 5005;
    public static int cps_5006 = 5006;
    public static int cps_5007 = 5007;
    public static int cps_5008 = 5008;
    public static int cps_5009 = 5009;
    public static int cps_5010 = 5010;
    public static int cps_5011 = 5011;
    public static int cps_5012 = 5012;
    public static int cps_5013 = 5013;
    public static int cps_5014 = 5014;
    public static int cps_5015 = 5015;
    public static int cps_5016 = 5016;
    public static int cps_5017 = 5017;
    public static int cps_5018 = 5018;
    public static int cps_5019 = 5019;
    public static int cps_5020 = 5020;
    public static int cps_5021 = 5021;
    public static int cps_6001 = 6001;
    public static int cps_6002 = 6002;
    public static int cps_6003 = 6003;
    public static int cps_6004 = 6004;
    public static int cps_6005 = 6005;
    public static int cps_6006 = 6006;
    public static int cps_7001 = 7001;
    public static int cps_7002 = 7002;

    public static int cps_100005 = 100005;
    public static int cps_100006 = 100006;
    public static int cps_100007 = 100007;
    public static int cps_100008 = 100008;
    public static int cps_100009 = 100009;
    public static int cps_100010 = 100010;
    public static int cps_100011 = 100011;
    public static int cps_100012 = 100012;
    public static int cps_100013 = 100013;
    public static int cps_100014 = 100014;
    public static int cps_100015 = 100015;
    public static int cps_100016 = 100016;
    public static int cps_100017 = 100017;
    public static int cps_100018 = 100018;
    public static int cps_100019 = 100019;
    public static int cps_100020 = 100020;
    public static int cps_100021 = 100021;
    public static int cps_100022 = 100022;
    public static int cps_100023 = 100023;
    public static int cps_100024 = 100024;
    public static int cps_100025 = 100025;
    public static int cps_100026 = 100026;
    public static int cps_100027 = 100027;
    public static int cps_100028 = 100028;
    public static int cps_100029 = 100029;
    public static int cps_100030 = 100030;
    public static int cps_100031 = 100031;
    public static int cps_100032 = 100032;
    public static int cps_100033 = 100033;
    public static int cps_100034 = 100034;
    public static int cps_100035 = 100035;
    public static int cps_100036 = 100036;
    public static int cps_100037 = 100037;
    public static int cps_100038 = 100038;
    public static int cps_100039 = 100039;
    public static int cps_100040 = 100040;
    public static int cps_100041 = 100041;
    public static int cps_100042 = 100042;
    public static int cps_100043 = 100043;
    public static int cps_100044 = 100044;
    public static int cps_100045 = 100045;
    public static int cps_100046 = 100046;
    public static int cps_100047 = 100047;
    public static int cps_100048 = 100048;
    public static int cps_100049 = 100049;
    public static int cps_100050 = 100050;
    public static int cps_100051 = 100051;
    public static int cps_100052 = 100052;
    public static int cps_100053 = 100053;
    public static int cps_100054 = 100054;
    public static int cps_100055 = 100055;
    public static int cps_100056 = 100056;
    public static int cps_100057 = 100057;
    public static int cps_100058 = 100058;
    public static int cps_100059 = 100059;
    public static int cps_100060 = 100060;
    public static int cps_100061 = 100061;
    public static int cps_100062 = 100062;
    public static int cps_100063 = 100063;
    public static int cps_100064 = 100064;
    public static int cps_100065 = 100065;
    public static int cps_100066 = 100066;
    public static int cps_100067 = 100067;
    public static int cps_100068 = 100068;
    public static int cps_100069 = 100069;
    public static int cps_100070 = 100070;
    public static int cps_100071 = 100071;
    public static int cps_100072 = 100072;
    public static int cps_100073 = 100073;
    public static int cps_100074 = 100074;
    public static int cps_100075 = 100075;
    public static int cps_100076 = 100076;
    public static int cps_100077 = 100077;
    public static int cps_100078 = 100078;
    public static int cps_100079 = 100079;
    public static int cps_100080 = 100080;
    public static int cps_100081 = 100081;
    public static int cps_100082 = 100082;
    public static int cps_100083 = 100083;
    public static int cps_100084 = 100084;
    public static int cps_100085 = 100085;
    public static int cps_100086 = 100086;
    public static int cps_100087 = 100087;
    public static int cps_100088 = 100088;
    public static int cps_100089 = 100089;
    public static int cps_100090 = 100090;
    public static int cps_100091 = 100091;
    public static int cps_100092 = 100092;
    public static int cps_100093 = 100093;
    public static int cps_100094 = 100094;
    public static int cps_100095 = 100095;
    public static int cps_100096 = 100096;
    public static int cps_100097 = 100097;
    public static int cps_100098 = 100098;
    public static int cps_100099 = 100099;
    public static int cps_100100 = 100100;

    public static int cps_8001 = 8001;
    public static int cps_8002 = 8002;
    public static int cps_8003 = 8003;
    public static int cps_8004 = 8004;
    public static int cps_9001 = 9001;
    public static int cps_9002 = 9002;
    public static int cps_9003 = 9003;
    public static int cps_9004 = 9004;
    public static int cps_10001 = 10001;
    public static int cps_10002 = 10002;
    public static int cps_11001 = 11001;
    public static int cps_11002 = 11002;
    public static int cps_12001 = 12001;
    public static int cps_12002 = 12002;
    public static int cps_12003 = 12003;
    public static int cps_12004 = 12004;
    public static int cps_12005 = 12005;
    public static int cps_12006 = 12006;
    public static int cps_12007 = 12007;
    public static int cps_12008 = 12008;
    public static int cps_12009 = 12009;
    public static int cps_12010 = 12010;
    public static int cps_12011 = 12011;
    public static int cps_12012 = 12012;
    public static int cps_13002 = 13002;
    public static int cps_13003 = 13003;
    public static int cps_13004 = 13004;


}

public class CpsSdkModel
{
    /// <summary>
    /// Created eagerly by the static initializer, so every caller shares one instance and there is
    /// no lazy or null path.
    /// </summary>
    private static CpsSdkModel _instance = new CpsSdkModel();
    public static CpsSdkModel Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Never sent itself; it is only mixed into the hashed string, so changing it changes every
    /// sign.
    /// </summary>
    private string appKey= "YOUR_APP_KEY";
    /// <summary>
    /// Request paths are appended directly to this base, so it must end with a slash.
    /// </summary>
    private string url= "https://analytics.example/";

    /// <summary>
    /// Each call adds another anonymous handler that cannot be removed, so calling it twice posts
    /// every error twice.
    /// </summary>
    public void OnErrorMonitor()
    {
        UnityEngine.Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            // 上报本身失败（请求失败）不再上报，否则上报服务器不可达时会一直循环
            if ((type == UnityEngine.LogType.Error || type == UnityEngine.LogType.Exception) && !condition.StartsWith("请求失败"))
            {
                // The report joins the log text and stack trace with a newline. The Debug.Log
                // calls in this class use LogType.Log, so they pass the type filter and do not
                // feed back into it.
                errorRequest(type.ToString(), condition + "\n" + stackTrace);
            }
        };
    }

    private void errorRequest(string type, string message)
    {
        var requestUrl = this.url + "OpenApi/log";
        // Always 3 here, since only errors and exceptions reach this method.
        string level = "3";//0Verbose日志2Information信息3报错4Warning告警6fatal致命
        var deviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        var ts = GetTime().ToString();
        Dictionary<string, string> paramars = new Dictionary<string, string>();
        paramars["gid"] = NetModel.Instance.Gid.ToString();
        paramars["level"] = level;
        paramars["device_id"] = deviceId;
        paramars["tag"] = type;//错误tag
        paramars["message"] = message;
        paramars["ts"] = ts;
        // Added before signing, so on iOS the channel value is part of the signed string; other
        // platforms send no channel key at all.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            paramars["channel"] = "ios";
        }
        // The sign covers every value except its own, which is added only after hashing. Adding a
        // field after this line would leave it unsigned.
        var md5Str = dataSort(paramars) + this.appKey;
        var sign = MyMD5.GenerateMD5(md5Str);
        paramars["sign"] = sign;
        // The result flag is ignored and nothing is retried; the response text is only logged.
        MyUnityWebRequest.Instance.PostData(requestUrl, JsonConvert.SerializeObject(paramars), (bool result, string res) =>
        {
            UnityEngine.Debug.Log("###运行日志上报结果：" + res);
        });
    }

    /// <summary>
    /// 上传埋点
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void EventRequest(string key, string value)
    {
        // Uses the same signing scheme as errorRequest. It sends event_key and params instead of
        // level, tag and message, and has no channel field.
        var requestUrl = this.url + "OpenApi/event";
        var ts = GetTime().ToString();
        var deviceId = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        Dictionary<string, string> paramars = new Dictionary<string, string>();
        paramars["gid"] = NetModel.Instance.Gid.ToString();
        paramars["event_key"] = key;
        paramars["params"] = value;
        paramars["device_id"] = deviceId;
        paramars["ts"] = ts;
        var md5Str = dataSort(paramars) + this.appKey;
        var sign = MyMD5.GenerateMD5(md5Str);
        // Sign, URL and full payload are logged on every call at LogType.Log, so the error monitor
        // ignores them.
        UnityEngine.Debug.Log("###埋点Sign：" + sign);
        paramars["sign"] = sign;
        UnityEngine.Debug.Log("###埋点请求url：" + requestUrl);
        UnityEngine.Debug.Log("###埋点参数：" + JsonConvert.SerializeObject(paramars));
        MyUnityWebRequest.Instance.PostData(requestUrl, JsonConvert.SerializeObject(paramars), (bool result, string res) =>
        {
            UnityEngine.Debug.Log("###埋点上报结果：" + res);
        });
    }

    /// <summary>
    /// Returns milliseconds since the Unix epoch in UTC. Adding 0.5 before the cast rounds to the
    /// nearest millisecond, e.g. 1234.6 becomes 1235.1 and truncates to 1235.
    /// </summary>
    private long GetTime()
    {
        // Its Kind is unspecified, but DateTime subtraction ignores Kind, so it is compared
        // directly with the UTC-converted current time.
        System.DateTime startTime = new System.DateTime(1970, 1, 1);
        return (long)((System.DateTime.Now.ToUniversalTime() - startTime).TotalMilliseconds + 0.5);
    }

    /// <summary>
    /// Concatenates values only, with no keys and no separator. They are ordered by key using
    /// List.Sort's default culture-aware string comparison. For {ts:"9", gid:"4", level:"3"} the
    /// order is gid, level, ts and the result is "439". An empty dictionary gives an empty string.
    /// </summary>
    private string dataSort(Dictionary<string, string> data)
    {
        var str = "";
        var keys = new List<string>(data.Keys);
        keys.Sort();
        for (var i = 0; i < keys.Count; i++)
        {
            // Writes each key and value to the log, including full error messages.
            UnityEngine.Debug.Log("埋点排序拼接：" + i + "  " + keys[i] + "  " + data[keys[i]]);
            str = str + data[keys[i]];
        }
        return str;
    }
}
