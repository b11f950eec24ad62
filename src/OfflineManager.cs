using UnityEngine;

/// <summary>
/// 离线奖励. No offline award is configured, so the check only records when the player was last
/// on the main screen and logs how long the player was away.
/// </summary>
public class OfflineManager
{
    private static OfflineManager _instance;
    public static OfflineManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OfflineManager();
            }
            return _instance;
        }
    }

    private const string OfflineTimeKey = "offline_time";

    //检查离线奖励
    public void checkofflineaward()
    {
        long now = Util.getTimeS();
        if (PlayerPrefs.HasKey(OfflineTimeKey))
        {
            long offline = now - long.Parse(PlayerPrefs.GetString(OfflineTimeKey));
            Debug.Log("离线时长(秒)：" + offline);
        }
        PlayerPrefs.SetString(OfflineTimeKey, now.ToString());
    }
}
