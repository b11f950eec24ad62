/// <summary>
/// 新手引导流程
/// </summary>
public class GuideController
{
    private static GuideController _instance;
    public static GuideController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GuideController();
            }
            return _instance;
        }
    }

    //引导中不显示banner
    public bool IsShowBanner
    {
        get { return !GuideModel.Instance.Is_guild; }
    }

    //下一步; after the last step the guide ends and is saved as done
    public void NextStep()
    {
        GuideModel model = GuideModel.Instance;
        if (!model.Is_guild)
        {
            return;
        }
        model.Guide_id++;
        if (model.Guide_id > GuideModel.LastStep)
        {
            model.Is_guild = false;
        }
    }
}
