/*
 * Logs the player in and loads their game data from a remote server, then handles later reads and
 * writes of that data as single requests through MyUnityWebRequest. Startup runs Initlogin, which
 * reuses a login saved in PlayerPrefs or gets a new one with a device string, stores the token and
 * gid on NetModel, and then asks for the user record. A good user record starts ten loaders. Each
 * loader fills a GameData field and calls LoadingProgress, and the shared loadCount reaches eleven
 * once all of them have succeeded. Nearly every request sends the token, OsType and gid from
 * NetModel, so those must be set before any other method runs. Results reach callers through
 * callbacks and the three static events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class NetControl
{
    /// <summary>
    /// Raised by UpdateUserInfo after GameData.player_data has been replaced and after that call's
    /// own callback has run.
    /// </summary>
    public delegate void OnUserInfoChange();
    public static event OnUserInfoChange UserInfoChanged;

    /// <summary>
    /// Raised by OpenPackage once the local money value is updated, and by withdrawalForWx after
    /// its callback on success.
    /// </summary>
    public delegate void OnRedBagChange();
    public static event OnRedBagChange RedBagChanged;
    /// <summary>
    /// Raised by setUserStart with the count that was sent, not the star total the server returns.
    /// </summary>
    public delegate void OnStartChange(int count);
    public static event OnStartChange StartChanged;

    private static NetControl _instance;
    /// <summary>
    /// Created on first access and reused afterwards, so the attempt counters held in fields apply
    /// across the whole run.
    /// </summary>
    public static NetControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NetControl();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Entry point for startup login; the rest of the loading chain runs from inside the request
    /// callbacks.
    /// </summary>
    public void Initlogin()
    {
        AppLogin();
    }

    /// <summary>
    /// Reuses a login saved under "loginData" plus the game name only when its userinfo holds both
    /// token and uid. An empty or incomplete entry falls through to a fresh device login.
    /// </summary>
    void AppLogin()
    {
        string game = NetModel.Instance.Game;
        // PlayerPrefs.GetString returns an empty string for a missing key, so the null and empty
        // tests together cover both a missing and a blank entry.
        string loginData = PlayerPrefs.GetString("loginData" + game);
        if (loginData == null || loginData == "")
        {
            AppgetDevice();
        }
        else if (JObject.Parse(loginData)["userinfo"] == null)
        {
            AppgetDevice();
        }
        else if (JObject.Parse(loginData)["userinfo"]["token"] == null || JObject.Parse(loginData)["userinfo"]["uid"] == null)
        {
            AppgetDevice();
        }
        else
        {
            // Only token and autho.gid are read back from the saved data; uid is checked above but
            // not kept. The saved JSON is expected to hold autho.gid as an integer here.
            NetModel.Instance.Token = JObject.Parse(loginData)["userinfo"]["token"].ToString();
            NetModel.Instance.Gid = (int)JObject.Parse(loginData)["autho"]["gid"];
            GetUserInfo(true);
        }
    }

    /// <summary>
    /// Picks the device string sent to GetDevice. The editor and any platform not listed keep the
    /// fixed default, iOS takes NetModel.iosDevice, and Android takes the real device id or, when
    /// realAndroid is false, the default plus random digits.
    /// </summary>
    void AppgetDevice()
    {
        string device = "abcdefggg";
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                UnityEngine.Debug.Log("WindowsEditor----------本地测试");
                break;
            case RuntimePlatform.IPhonePlayer:
                UnityEngine.Debug.Log("IPhonePlayer");
                device = NetModel.Instance.iosDevice;
                break;
            case RuntimePlatform.Android:
                if (!AdControl.Instance.realAndroid)
                {
                    // Because device is a string, each + appends a digit instead of adding
                    // numbers. The int form of Random.Range excludes its upper bound, so each
                    // digit is 0 to 8, giving for example the default followed by "30718".
                    device = device + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9);

                }
                else
                {
                    device = AndroidRequest.Instance.Call<string>("getDeviceId");
                }
                UnityEngine.Debug.Log("Android device: " + device);
                break;
        }
        // Appends five more random digits on any platform, so a debug Android build without
        // realAndroid ends with ten digits. Each login without saved data sends a new device
        // string.
        if (Config.DEBUG_MODLE)
        {
            device = device + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9);
        }
        GetDevice(device);
    }

    /// <summary>
    /// Requests a login for a device string. Only a reply with code 1 stores the raw response as
    /// LoginData, sets Token and Gid and continues to GetUserInfo; a transport failure or any other
    /// code ends the chain here with no retry.
    /// </summary>
    public void GetDevice(string device)
    {
        string url = NetModel.Instance.Serverurl + "userapp/getwxToken";

        Dictionary<string, string> requestHeader = new();
        requestHeader["device"] = device;
        requestHeader["game"] = NetModel.Instance.Game;
        requestHeader["type"] = NetModel.Instance.OsType;

        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
             if (isOver)
            {
                JObject json = JObject.Parse(data);
                if ((int)json["code"] == 1)
                {
                    json["autho"]["openid"] = device;
                    NetModel.Instance.LoginData = data;
                    NetModel.Instance.Token = json["userinfo"]["token"].ToString();
                    NetModel.Instance.Gid = (int)json["autho"]["gid"];
                    GetUserInfo(true);
                }
            }
        });
    }

    /// <summary>
    /// Public so any successful loader can report one step. loadCount is shared with GetUserInfo,
    /// which resets it. IsNet is set once the count reaches eleven and is not cleared by that
    /// reset.
    /// </summary>
    public void LoadingProgress()
    {
        loadCount++;
        if (loadCount >= 11)
        {
            NetModel.Instance.IsNet = true;
        }
        // The float factor makes the division fractional, so 4 loads give 0.9 * 4 / 11, about 0.33,
        // and all eleven give 0.9. A successful GetUserInfo resets loadCount before it counts itself
        // and starts the loaders again.
        EventDispatcher.Instace.dispatchEvent(new qy.Event("updatedateloading", 0.9f * loadCount / 11));
    }

    /// <summary>
    /// Attempt counter for GetUserInfo. It is checked before it is incremented and never reset, so
    /// at most six requests go out in the whole run, counting retries from every failed loader.
    /// </summary>
    int user_count;
    /// <summary>
    /// With isStartup true this fetches the user record and, on code 1, restarts the progress count
    /// and starts the ten loaders at once; their replies can arrive in any order. A failed reply or
    /// transport failure calls this method again at once until user_count stops it. With isStartup
    /// false it sends the same fields with myPost and replaces player_data from any completed
    /// reply.
    /// </summary>
    void GetUserInfo(bool isStartup = false)
    {
        if (user_count > 5)
        {
            Debug.Log("获取用户数据信息错误");
            return;
        }

        user_count++;
        string url = NetModel.Instance.Serverurl + "api/getUserInfo";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";

        if (isStartup)
        {
            MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
            {
                if (isOver)
                {
                    JObject json = JObject.Parse(data);
                    if (int.Parse(json["code"].ToString()) == 1)
                    {
                        // The whole response is deserialized into PlayerData and replaces any
                        // earlier player_data. setUserPower and setUserStart later write into this
                        // object.
                        GameData.player_data = JsonConvert.DeserializeObject<PlayerData>(data);
                        // Reset before the first count, so a repeated startup after a loader
                        // failure counts from one again instead of adding to the earlier total.
                        loadCount = 0;
                        // Counted before the loaders start, so the user record is step one of
                        // eleven: 0.9 * 1 / 11, about 0.08.
                        LoadingProgress();
                        GetFragmentData();
                        GetEquipmentData();
                        GetHeroConfig();
                        GetSoliderConfig();
                        GetSginList();
                        GetDayTaskList();
                        GetRewardConfig();
                        GetRedBalance();
                        GetSignInfoNew();
                        getWxBindConfig();
                    }
                    else
                    {
                        // Retries at once with no delay. Because user_count is shared, five
                        // failures here plus the first try use up all six attempts, and the
                        // loading chain then stops.
                        GetUserInfo(true);
                        UnityEngine.Debug.Log("请求出错--GetUserInfo" + json["msg"].ToString());
                        AdControl.Instance.saveAppStaticCum("20007");
                    }
                }
                else
                {
                    GetUserInfo(true);
                    UnityEngine.Debug.Log("请求出错--GetUserInfo");
                    AdControl.Instance.saveAppStaticCum("20007");
                }
            });
        }
        else
        {
            MyUnityWebRequest.Instance.myPost(url, requestHeader, (bool isOver, string data) =>
            {
                if (isOver)
                {
                    GameData.player_data = JsonConvert.DeserializeObject<PlayerData>(data);
                }
            });
        }
    }

    /// <summary>
    /// Count of successful startup steps: one from GetUserInfo and one from each of the ten
    /// loaders. LoadingProgress adds to it and GetUserInfo sets it back to zero.
    /// </summary>
    int loadCount;

    /// <summary>
    /// The pattern shared by the startup loaders: send the token, OsType and gid, then on code 1
    /// store the response in one GameData field and count one progress step. A transport failure
    /// does nothing, so that step is not counted and this run does not set IsNet.
    /// </summary>
    void GetFragmentData()
    {
        string url = NetModel.Instance.Serverurl + "Wddjw/getFragmentData";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if (int.Parse(json["code"].ToString()) == 1)
                {
                    GameData.herofragment_data = JsonConvert.DeserializeObject<HeroFragmentData>(data);
                    LoadingProgress();
                }
                else
                {
                    UnityEngine.Debug.Log("请求出错--GetFragmentData" + json["msg"].ToString());
                    // A failure in any config loader re-runs GetUserInfo. On success that starts
                    // the count over and all ten loaders again, including ones that already
                    // succeeded, and each retry uses one of the user_count attempts.
                    GetUserInfo(true);
                }
            }
        });
    }

    void GetEquipmentData()
    {
        string url = NetModel.Instance.Serverurl + "Wddjw/getEquipmentData";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid+"";

        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if (int.Parse(json["code"].ToString()) == 1)
                {
                    GameData.equip_data = JsonConvert.DeserializeObject<EquipData>(data);
                    LoadingProgress();
                }
                else
                {
                    UnityEngine.Debug.Log("请求出错--GetEquipmentData" + json["msg"].ToString());
                    GetUserInfo(true);
                }
            }
        });
    }

    void GetHeroConfig()
    {
        string url = NetModel.Instance.Serverurl + "Wddjw/getHeroConfig";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if (int.Parse(json["code"].ToString()) == 1)
                {
                    GameData.role_data = JsonConvert.DeserializeObject<RoleData>(data);
                    LoadingProgress();
                }
                else
                {
                    UnityEngine.Debug.Log("请求出错--GetHeroConfig" + json["msg"].ToString());
                    GetUserInfo(true);
                }
            }
        });
    }

    void GetSoliderConfig()
    {
        string url = NetModel.Instance.Serverurl + "Wddjw/getSoliderConfig";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if (int.Parse(json["code"].ToString()) == 1)
                {
                    GameData.role_soldier_data = JsonConvert.DeserializeObject<RoleSoldierData>(data);
                    // Sorted ascending by Id before GetSoliderId is called, so that call and any
                    // later reader see the soldier list in Id order; for example, Ids 7, 2, 5
                    // become 2, 5, 7.
                    GameData.role_soldier_data.Data.Sort((x, y) => x.Id.CompareTo(y.Id));
                    Gameconfig.Instance.GetSoliderId();
                    LoadingProgress();
                }
                else
                {
                    UnityEngine.Debug.Log("请求出错--GetSoliderConfig" + json["msg"].ToString());
                    GetUserInfo(true);
                }
            }
        });
    }

    void GetSginList()
    {
        string url = NetModel.Instance.Serverurl + "api/getSginList";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if (int.Parse(json["code"].ToString()) == 1)
                {
                    GameData.sign_data = JsonConvert.DeserializeObject<SignData>(data);
                    LoadingProgress();
                }
                else
                {
                    UnityEngine.Debug.Log("请求出错--GetSginList" + json["msg"].ToString());
                    GetUserInfo(true);
                }
            }
        });
    }

    void GetDayTaskList()
    {
        string url = NetModel.Instance.Serverurl + "api/getDayTaskList";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["task_type"] = "day_list";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if (int.Parse(json["code"].ToString()) == 1)
                {
                    GameData.task_data = JsonConvert.DeserializeObject<TaskData>(data);
                    // Runs only after the fresh task data has been stored in GameData.task_data,
                    // and before the progress step is counted.
                    ManagerController.saveTask("login");
                    LoadingProgress();
                }
                else
                {
                    UnityEngine.Debug.Log("请求出错--GetDayTaskList" + json["msg"].ToString());
                    GetUserInfo(true);
                }
            }
        });
    }

    void GetRewardConfig()
    {
        string url = NetModel.Instance.Serverurl + "Wddjw/getRewardConfig";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if (int.Parse(json["code"].ToString()) == 1)
                {
                    GameData.reward_data = JsonConvert.DeserializeObject<RewardData>(data);
                    LoadingProgress();
                }
                else
                {
                    UnityEngine.Debug.Log("请求出错--GetRewardConfig" + json["msg"].ToString());
                    GetUserInfo(true);
                }
            }
        });
    }

    /// <summary>
    /// 获取体力
    /// </summary>
    public void setUserPower(int cnt, Action<bool> callback = null)
    {
        // Sends the count and, on code 1, copies the returned tilt and time values into
        // player_data, so GetUserInfo must have loaded player_data first. A transport failure only
        // logs, and the callback is not invoked.
        string url = NetModel.Instance.Serverurl + "api/setUserPower";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["count"] = cnt + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);

                if ((int)json["code"] == 1)
                {
                    GameData.player_data.Data.Tili = (int)json["data"]["tilt"];
                    GameData.player_data.Data.Tili_left_time = (int)json["data"]["time"];
                    if (callback != null)
                    {
                        callback(true);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log("UpdateUserInfo  数据上报失败");
            }
        });
    }

    /// <summary>
    /// 修改昵称
    /// </summary>
    /// <param name="name"></param>
    /// <param name="callback"></param>
    public void changeName(string name, Action<bool> callback = null)
    {
        // Only the reply code decides the callback result. Nothing local is updated here,
        // including the name held in player_data.
        string url = NetModel.Instance.Serverurl + "/wddjw/rename";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["name"] = name + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);

                if ((int)json["code"] == 1)
                {
                    if (callback != null)
                    {
                        callback(true);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log("UpdateUserInfo  数据上报失败");
            }
        });
    }
    /// <summary>
    /// Sends one change described by key, value and updateType, and on code 1 replaces player_data
    /// with the returned record. The callback runs before UserInfoChanged, and neither runs on a
    /// transport failure.
    /// </summary>
    public void UpdateUserInfo(object value, string key, int updateType, Action<bool> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "api/updateUserInfo";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        // Concatenating with an empty string turns a null value into "" and any other object into
        // its ToString text, so 5 is sent as "5" and true as "True".
        requestHeader["value"] = value+"";
        requestHeader["key"] = key+"";
        //类型：1改编号  2加编号  3改集合  4追加集合
        requestHeader["updateType"] = updateType+"";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);

                if ((int)json["code"] == 1)
                {

                    // The returned record replaces player_data entirely, so local values that were
                    // not sent are overwritten by the server's copy.
                    GameData.player_data = JsonConvert.DeserializeObject<PlayerData>(data);
                    if (callback != null)
                    {
                        callback(true);
                    }
                    if (UserInfoChanged != null)
                    {
                        UserInfoChanged();
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log("UpdateUserInfo  数据上报失败");
            }
        });
    }

    /// <summary>
    /// Sends the sign type and hands the parsed reply to the callback whether the code is 1 or not.
    /// Nothing in GameData changes, and a transport failure calls nothing.
    /// </summary>
    public void DoSgin(int sign_type, System.Action<bool ,JObject> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "api/doSgin";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["sign_type"] = sign_type + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if ((int)json["code"] == 1)
                {
                    UnityEngine.Debug.Log((true).ToString() + "-----完成签到"+ json)  ;
                    if (callback != null)
                    {
                        callback(true, json);
                    }
                }
                else
                {
                    UnityEngine.Debug.Log((false).ToString() + "---未完成签到---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Like DoSgin, the parsed reply goes to the callback on either code. task_type is fixed to
    /// "day_list", the same value GetDayTaskList sends.
    /// </summary>
    public void GetTaskReward(int taskId, System.Action<bool, JObject> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "api/getTaskReward";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["taskId"] = taskId + "";
        requestHeader["task_type"] = "day_list";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if ((int)json["code"] == 1)
                {
                    UnityEngine.Debug.Log((true).ToString() + "-----完成每日任务" + json);
                    if (callback != null)
                    {
                        callback(true, json);
                    }
                }
                else
                {
                    UnityEngine.Debug.Log((false).ToString() + "---完成每日任务---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }
    /// <summary>
    /// 任务完成上报
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="count"></param>
    public void saveDayTaskCount(string tag, int count)
    {
        // The reply is ignored. SaveDayTaskCount sends the same fields to the same endpoint, with
        // defaults of an empty tag and a count of one.
        string url = NetModel.Instance.Serverurl + "api/saveDayTaskCount";
        string token = NetModel.Instance.Token;

        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["tag"] = tag;
        requestHeader["count"] = count + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) => { });
    }

    /// <summary>
    /// Same reply handling as GetTaskReward, but on a Wddjw endpoint and without a task_type field;
    /// GameData is not touched.
    /// </summary>
    public void ReceiveReward(int taskId, System.Action<bool, JObject> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "Wddjw/receiveReward";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["taskId"] = taskId + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if ((int)json["code"] == 1)
                {
                    UnityEngine.Debug.Log((true).ToString() + "-----完成每日任务" + json);
                    if (callback != null)
                    {
                        callback(true, json);
                    }
                }
                else
                {
                    UnityEngine.Debug.Log((false).ToString() + "---完成每日任务---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }

    /// <summary>
    /// The empty callback discards the reply, so the caller never learns whether the change was
    /// stored.
    /// </summary>
    public void UpdateSoliderData(string heroId, int value, int modelType)
    {
        string url = NetModel.Instance.Serverurl + "Wddjw/updateSoliderData";

        Dictionary<string, string> dic = new();
        dic["token"] = NetModel.Instance.Token;
        dic["type"] = NetModel.Instance.OsType;
        dic["gid"] = NetModel.Instance.Gid + "";
        dic["heroId"] = heroId + "";
        dic["value"] = value + "";
        dic["modelType"] = modelType + "";
        MyUnityWebRequest.Instance.myGet(url, dic, (bool isOver, string data) => { });
    }
    /// <summary>
    /// Unlike UpdateSoliderData, the caller's callback is passed straight to myGet, so it receives
    /// the raw completion flag and response text with no code check here.
    /// </summary>
    public void updateHeroData(string heroId, int value, int modelType, Action<bool, string> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "Wddjw/updateHeroData";

        Dictionary<string, string> dic = new();
        dic["token"] = NetModel.Instance.Token;
        dic["type"] = NetModel.Instance.OsType;
        dic["gid"] = NetModel.Instance.Gid + "";
        dic["heroId"] = heroId + "";
        dic["value"] = value + "";
        dic["modelType"] = modelType + "";
        MyUnityWebRequest.Instance.myGet(url, dic, callback);
    }

    /// <summary>
    /// The defaults let a caller report a single occurrence with just a tag; for example,
    /// SaveDayTaskCount("login") sends tag "login" and count "1".
    /// </summary>
    public void SaveDayTaskCount(string tag = "", int count = 1)
    {
        string url = NetModel.Instance.Serverurl + "api/saveDayTaskCount";
        string value = count.ToString();

        Dictionary<string, string> dic = new();
        dic["token"] = NetModel.Instance.Token;
        dic["type"] = NetModel.Instance.OsType;
        dic["gid"] = NetModel.Instance.Gid + "";
        dic["tag"] = tag;
        dic["count"] = value;
        MyUnityWebRequest.Instance.myGet(url, dic, (bool isOver, string data) =>
        {
        });
    }

    /// <summary>
    /// Attempt counter for GetRedBalance, never reset, like user_count: at most six requests.
    /// </summary>
    int red_count;
    /// <summary>
    /// 获取提现余额
    /// </summary>
    public void GetRedBalance()
    {
        // Checked before the increment, so calls one to six send requests and every later call
        // returns at once. Nothing resets red_count, so after six attempts no further balance
        // request is made in this run.
        if (red_count > 5)
        {
            return;
        }

        red_count++;
        string url = NetModel.Instance.Serverurl + "Gameapi/getRedBalance";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";


        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                // Success also requires a non-empty money value. Any other reply issues the same
                // request again while red_count allows it.
                if (int.Parse(json["code"].ToString()) == 1 && json["data"]["money"].ToString().Length > 0)
                {
                    GameData.Redbalance_data = JsonConvert.DeserializeObject<RedBalanceData>(data);
                    // A progress step is counted on every success, including calls made after
                    // startup, so such calls also advance loadCount.
                    LoadingProgress();
                }
                else
                {
                    UnityEngine.Debug.Log("请求出错--GetRedBalance" + json["msg"].ToString());
                    GetRedBalance();
                }
            }
        });
    }

    /// <summary>
    /// 打开礼品包-----------------------------
    /// </summary>
    public void OpenPackage(string open_type, System.Action<bool, JObject> callback = null)
    {
        // On code 1 the returned balance replaces the local Money value, which needs
        // Redbalance_data to have been loaded by GetRedBalance. RedBagChanged fires before the
        // callback, so listeners have already run when the caller sees the result.
        string url = NetModel.Instance.Serverurl + "Gameapi/openRed";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["open_type"] = open_type;
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {

                JObject json = JObject.Parse(data);
                if ((int)json["code"] == 1)
                {
                    // The balance is parsed from its string form, so both a JSON number and a
                    // numeric string reach the same float.
                    GameData.Redbalance_data.Data.Money = float.Parse(json["data"]["balance"].ToString());
                    RedBagChanged?.Invoke();
                    callback?.Invoke(true, json);
                }
                else
                {
                    UnityEngine.Debug.Log((false).ToString() + "---打开红包---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }


    /// <summary>
    /// 更新用户星数
    /// </summary>
    public void setUserStart(int cnt, Action<bool> callback = null)
    {
        // Sends cnt to the level endpoint and on code 1 stores the returned star total.
        // StartChanged gets cnt, so with cnt 3 and a returned star of 12, Star becomes 12 while
        // listeners receive 3.
        string url = NetModel.Instance.Serverurl + "wddjw/updateLevel";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["count"] = cnt + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if ((int)json["code"] == 1)
                {
                    GameData.player_data.Data.Star = (int)json["data"]["star"];
                    StartChanged?.Invoke(cnt);

                    if (callback != null)
                    {
                        callback(true);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log("UpdateUserInfo  数据上报失败");
            }
        });
    }

    /// <summary>
    /// Attempt counter for GetSignInfoNew, never reset, like user_count: at most six requests.
    /// </summary>
    int sign_count;
    /// <summary>
    /// 获取红包状态
    /// </summary>
    private void GetSignInfoNew()
    {
        // Same limit as GetRedBalance: six requests in total for the whole run, shared by the
        // startup call and its own retries.
        if (sign_count > 5)
        {
            return;
        }

        sign_count++;
        string url = NetModel.Instance.Serverurl + "api/getSignInfoNew";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if (int.Parse(json["code"].ToString()) == 1)
                {
                    GameData.tixiansign_data = JsonConvert.DeserializeObject<TiXianSignData>(data);
                    LoadingProgress();
                }
                else
                {
                    UnityEngine.Debug.Log("请求出错--GetSignInfoNew" + json["msg"].ToString());
                    // Retries itself on every code other than 1 while sign_count allows it.
                    GetSignInfoNew();
                }
            }
        });
    }

    /// <summary>
    /// The raw response is logged even when isOver is false. On code 1 the callback runs before
    /// RedBagChanged, the reverse of OpenPackage. The local balance is not changed here, and the
    /// callback receives raw text rather than parsed JSON.
    /// </summary>
    public void withdrawalForWx(float money, Action<bool, string> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "Gameapi/withdrawalForWx";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["money"] = money + "";

        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            UnityEngine.Debug.Log("提现请求返回结果：" + data);
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if (int.Parse(json["code"].ToString()) == 1)
                {
                    callback?.Invoke(true, data);
                    RedBagChanged?.Invoke();
                }
                else
                {
                    callback?.Invoke(false, data);
                }
            }
        });
    }
    /// <summary>
    /// 提现接口
    /// </summary>
    public void WithdrawalSignNew(float money ,System.Action<bool, JObject> callback = null)
    {
        // Sends the same money field as withdrawalForWx, but to an api endpoint. The parsed reply
        // goes to the callback on either code, and nothing local changes.
        string url = NetModel.Instance.Serverurl + "api/withdrawalSignNew";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["money"] = money + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if ((int)json["code"] == 1)
                {
                    UnityEngine.Debug.Log((true).ToString() + "-----提现签到" + json);

                    if (callback != null)
                    {
                        callback(true, json);

                    }
                }
                else
                {
                    UnityEngine.Debug.Log((false).ToString() + "---提现签到---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }

    /// <summary>
    /// On code 1 the whole reply replaces GameData.rankData before the callback reports true. On
    /// other codes rankData keeps its earlier value.
    /// </summary>
    public void getRankList(Action<bool> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "wddjw/getRankList";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);

                if ((int)json["code"] == 1)
                {
                    GameData.rankData = JsonConvert.DeserializeObject<RankData>(data);
                    if (callback != null)
                    {
                        callback(true);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log("UpdateUserInfo  数据上报失败");
            }
        });
    }

    /// <summary>
    /// The json argument must hold openid, name, country and iconurl; a missing key makes ToString
    /// throw before any request is sent.
    /// </summary>
    public void bindOpenid(string json, Action<bool> callback = null)
    {
        UnityEngine.Debug.Log("微信绑定返回结果：" + json);
        JObject info = JObject.Parse(json);
        string url = NetModel.Instance.Serverurl + "Gameapi/bindOpenid";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        string openid = info["openid"].ToString();
        string name = info["name"].ToString();
        string country = info["country"].ToString();
        string iconurl = info["iconurl"].ToString();

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        requestHeader["openid"] = openid;
        requestHeader["name"] = name;
        requestHeader["country"] = country;
        requestHeader["iconurl"] = iconurl;
        // This log line only shows the fields as a query string and leaves out the token. The
        // request itself uses the dictionary above.
        UnityEngine.Debug.Log("微信绑定成功请求后台数据：" + url + "?" + "type=" + type + "&gid=" + gid + "&openid=" + openid + "&name=" + name + "&country=" + country + "&iconurl=" + iconurl);
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            UnityEngine.Debug.Log("微信请求后台返回结果：" + data);
            if (isOver)
            {
                JObject result = JObject.Parse(data);
                if (int.Parse(result["code"].ToString()) == 1)
                {
                    if (callback != null)
                    {
                        callback(true);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Public, and also the last of the startup loaders. Progress is counted before isBind and
    /// bind_type are set, so a listener reacting to the eleventh step may still see the old values.
    /// On any other code nothing is counted and there is no retry.
    /// </summary>
    public void getWxBindConfig()
    {
        string url = NetModel.Instance.Serverurl + "Api/getWxbinding";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if (int.Parse(json["code"].ToString()) == 1)
                {
                    LoadingProgress();
                    // Any isBind value other than 0 counts as bound; for example, 2 gives true.
                    GameData.isBind = int.Parse(json["data"]["isBind"].ToString()) == 0 ? false : true;
                    // An empty bindType leaves bind_type at its previous value instead of being
                    // parsed.
                    if (json["data"]["bindType"].ToString().Length > 0)
                    {
                        GameData.bind_type = int.Parse(json["data"]["bindType"].ToString());
                    }
                }
            }
        });
    }

    /// <summary>
    /// Returns the raw response text on code 1 and null on any other code; a transport failure
    /// invokes nothing.
    /// </summary>
    public void getWxWithdrawalLog(Action<bool, string> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "Gameapi/getWxWithdrawalLog";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> requestHeader = new();
        requestHeader["token"] = token;
        requestHeader["type"] = type;
        requestHeader["gid"] = gid + "";
        MyUnityWebRequest.Instance.myGet(url, requestHeader, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                if (int.Parse(json["code"].ToString()) == 1)
                {
                    if (callback != null)
                    {
                        callback(true, data);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(false, null);
                    }
                }
            }
        });
    }


}
