/*
 * Holds one lazily created set of network settings for the game: server addresses, game id, token,
 * device and OS strings and a network flag, exposed through properties. Login data is kept in
 * PlayerPrefs rather than in a field.
 */
using LitJson;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class NetModel
{
    private static NetModel _instance;
    private string serverurl = "https://api.game-service.example/";
    private string cpsurl = "https://cps.game-service.example/";
    private int gid = 104;
    private string token = "YOUR_TOKEN";
    private string sbh = null;
    private string osType = "android";
    private string game = "bfldt";
    private string loginData = null;
    public string iosDevice = "";
    private bool isNet;
    #region 属性
    /// <summary>
    /// The instance is created on first access; every later call returns the same object.
    /// </summary>
    public static NetModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NetModel();
            }
            return _instance;
        }
    }
    public string Serverurl
    {
        get
        {
            return serverurl;
        }
    }
    public string Cpsurl
    {
        get
        {
            return cpsurl;
        }
    }
    public int Gid
    {
        get
        {
            return gid;
        }

        set
        {
            gid = value;
        }
    }
    public string Token
    {
        get
        {
            return token;
        }

        set
        {
            token = value;
        }
    }
    public string Sbh
    {
        get
        {
            return sbh;
        }

        set
        {
            sbh = value;
        }
    }
    public string OsType
    {
        get
        {
            return osType;
        }
    }
    public string Game
    {
        get
        {
            return game;
        }
    }
    public string LoginData
    {
        get
        {
            // The key is "loginData" plus the Game value, so each game name keeps its own saved
            // login.
            string value = PlayerPrefs.GetString("loginData" + Game);
            if (string.IsNullOrEmpty(value)) return null;

            // Reparsing with JObject turns the stored text into formatted JSON, and it throws if
            // the saved value is not a JSON object.
            return JObject.Parse(value).ToString();
        }
        set
        {
            // PlayerPrefs writes this to disk on PlayerPrefs.Save or when the application quits.
            PlayerPrefs.SetString("loginData" + Game, value);
        }
    }
    public bool IsNet
    {
        get
        {
            return isNet;
        }

        set
        {
            isNet = value;
        }
    }
    #endregion
}
