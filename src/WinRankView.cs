/*
 * Shows the leaderboard from GameData.rankData: the player's own entry goes to MyItem, and rows
 * under RankContent are reused, created or hidden to match the list length. InitList runs as a
 * coroutine and waits one frame after every five rows, which spreads out the cost of creating
 * rows. GoToStronger hides the panel and switches MainGameUI to page 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class WinRankView : UIBase
{
    [SerializeField]
    [Tooltip("排行榜预制体")]
    public GameObject RankItem;

    [SerializeField]
    [Tooltip("排行榜面板")]
    public GameObject RankContent;

    public RankItem MyItem;

    private bool isShow = false;
    public List<GameObject> over_list;

    private void Start()
    {
        UIManager._instance.ScreenNotchAdaptation(gameObject.GetComponent<RectTransform>());
    }

    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        StartCoroutine(InitList());
    }

    IEnumerator InitList()
    {
        RankList rankdata = GameData.rankData.Data;
        MyItem.UpdateUI(rankdata.my_info);
        int rankcount = rankdata.list.Count;
        int childcount = RankContent.transform.childCount;
        int maxcount = rankcount > childcount ? rankcount : childcount;
        RankUserInfo info = null;
        GameObject item = null;
        var count = 0;
        for (int i = 0; i < maxcount; i++)
        {
            if (i >= childcount)
            {
                item = Instantiate(RankItem, RankContent.transform);
            }
            else
            {
                item = RankContent.transform.GetChild(i).gameObject;            
            }

            // Rows past the list length stay in place but are hidden, so a shorter leaderboard
            // reuses them on the next Show.
            if (i < rankcount)
            {
                info = rankdata.list[i];
                item.GetComponent<RankItem>().UpdateUI(info);
                item.SetActive(true);
            }
            else
            {
                item.SetActive(false);
            }
            // Counts every row handled, hidden ones included; with 12 rows it waits a frame after
            // rows 5 and 10.
            if (++count >= 5)
            {
                count = 0;
                yield return null;
            }
        }
    }

    public void  GoToStronger() {
        Hide();
        UIManager._instance.getpanel<MainGameUI>(UIModel.MainGameUI).changepage(0);
    }
    }
