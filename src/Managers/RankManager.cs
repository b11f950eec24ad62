/*
 * Fetches the rank list through NetControl and, in its callback, opens WinRankView only on
 * success; a failed fetch shows a tip and opens nothing.
 */
namespace Managers
{
    /// <summary>
    /// 排行榜
    /// </summary>
    public class RankManager : Singleton<RankManager>
    {
        //拉取排行榜后打开排行榜界面
        public void ShowRankPanel()
        {
            NetControl.Instance.getRankList((bool result) =>
            {
                if (result)
                {
                    UIManager._instance.Show(UIModel.WinRankView);
                }
                else
                {
                    UIManager._instance.ShowTips("获取排行榜失败");
                }
            });
        }
    }
}
