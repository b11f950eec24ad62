/// <summary>
/// 设备与功能开关
/// </summary>
public class Config
{
    private static Config _instance;
    public static Config Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Config();
            }
            return _instance;
        }
    }

    //是否刘海屏
    public bool IsNotchScreen = false;
    //刘海高度
    public float NotchHeight = 80;
    //是否显示广告图标
    public bool IsShowAdIcon = false;
    //是否显示"更多游戏"按钮
    public bool IsShowMoreGameBtn = true;

    //banner高度
    public static float BannerHight = 150;
    //调试模式: each start logs in as a new device
    public static bool DEBUG_MODLE = false;
    //是否开启红包
    public static bool IsOpenRedBag = true;
}
