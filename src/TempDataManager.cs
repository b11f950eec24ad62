/// <summary>
/// 临时数据: flags that live only until the game closes.
/// </summary>
public class TempDataManager
{
    private static TempDataManager _instance;
    public static TempDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TempDataManager();
            }
            return _instance;
        }
    }

    //是否有待打开的红包, opened by MainGameUI on its next Show
    public bool IsHaveRedBag = false;
}
