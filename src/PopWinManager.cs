/// <summary>
/// 弹窗管理
/// </summary>
public class PopWinManager
{
    private static PopWinManager _instance;
    public static PopWinManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PopWinManager();
            }
            return _instance;
        }
    }

    //弹出获得红包窗口; the panel unboxes data[0] as a float
    public void AddPop(string panelName, float money)
    {
        UIManager._instance.Show(panelName, new object[] { money });
    }
}
