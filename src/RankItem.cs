/*
 * Fills one leaderboard row from a RankUserInfo; the star count selects the grading icon, grade
 * name and name color through GradingManager.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 排行榜单个元素UI常亮
/// </summary>
public class RankItem : MonoBehaviour
{
    public Image RankIcon;
    public Text RankText;
    public Text NameText;
    public Image GradIcon;
    public Text GradName;
    public Text StartText;
  
    public void UpdateUI(RankUserInfo rankUserInfo)
    {
        RankIcon.gameObject.SetActive(false);
        // Ranks 1 to 3 load a crown sprite whose path ends in the rank number, e.g. rank 2 loads
        // icon_crown2; every other rank keeps the icon hidden.
        if (rankUserInfo.rank > 0 && rankUserInfo.rank <= 3)
        {
            RankIcon.sprite = Resources.Load<Sprite>("Image/Rank/icon_crown" + rankUserInfo.rank);
            RankIcon.gameObject.SetActive(true);
        }

        // Ranks outside 1 to 50 show the unranked text instead of a number.
        if (rankUserInfo.rank <= 0 || rankUserInfo.rank > 50)
        {
            RankText.text = "未上榜";
        }
        else
        {
            RankText.text = rankUserInfo.rank + "";
        }

        NameText.text = rankUserInfo.name;
        GradIcon.sprite = Managers.GradingManager.Instance.GetGradingIcon(rankUserInfo.star);
        GradName.text = Managers.GradingManager.Instance.GetGradingDefine(rankUserInfo.star).Name;
        GradName.color = Managers.GradingManager.Instance.GetTextColor(rankUserInfo.star);
        StartText.text = rankUserInfo.star + "";

    }
}
