using UnityEngine;

/// <summary>
/// 新手引导状态. Whether the guide is still to do is kept in PlayerPrefs ("Is_guild"), so a
/// finished guide is not shown again; the step starts at 1 each run.
/// </summary>
public class GuideModel
{
    private static GuideModel _instance;
    public static GuideModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GuideModel();
            }
            return _instance;
        }
    }

    private const string GuideKey = "Is_guild";
    //最后一步
    public const int LastStep = 7;

    private bool is_guild;

    public GuideModel()
    {
        is_guild = PlayerPrefs.GetInt(GuideKey, 1) == 1;
    }

    //是否在新手引导中
    public bool Is_guild
    {
        get { return is_guild; }
        set
        {
            is_guild = value;
            PlayerPrefs.SetInt(GuideKey, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    //当前引导步骤
    public int Guide_id { get; set; } = 1;

    //引导中的玩家
    public GameObject Player { get; set; }
}
