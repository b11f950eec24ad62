/*
 * Builds the strip of role pages for the development panel and links its snapping to that panel.
 * Show pools one item per page under content, each showing the render texture for the same
 * zero-based index, and on first use schedules a jump to the player's current role. When the snap
 * target changes, OnScrollChanged shows that role in developmentUI, and from the second change on
 * it also passes the page to MainUIManager.SetModelType.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DanielLochner.Assets.SimpleScrollSnap;
/// <summary>
/// 滚动页面工具
/// </summary>
public class ScrollPageTool : MonoBehaviour
{
    /// <summary>
    /// 总数量
    /// </summary>
    int page_count = 12;

    [Tooltip("预制体")]
    public GameObject role_item;//预制体
    [Tooltip("角色盒子")]
    public Transform content;//角色盒子
    [Tooltip("角色培养界面")]
    public DevelopmentUIView developmentUI;//角色培养界面
    Vector3 start_pos;
    Vector3 end_pos;
    bool is_endclick = false;
    bool is_endmove = false;
    public SimpleScrollSnap simplescroll;
    bool isFirst = true;
    void Start()
    {

    }
   
    public void Show()
    {
        List<int> list = new List<int>();
        // Pages are numbered 1 to page_count, so page_count stays at 12 after the reassignment
        // below.
        for (int i = 1; i <= page_count; i++)
        {
            list.Add(i);
        }
        page_count = list.Count;
        int content_count = content.childCount;
        int role_count = list.Count;
        // Uses the larger of page and child counts, creating missing items and hiding children
        // beyond the pages.
        int max_count = role_count > content_count ? role_count : content_count;
        for (int i = 0; i < max_count; i++)
        {
            if (i >= content_count)
            {
                GameObject go;
                go = GameObject.Instantiate(role_item, content);
                go.SetActive(true);
                go.transform.Find("RoleItem/Role").GetComponent<RawImage>().texture = MainUIManager.Instance.getRenderTexbyid(i);

            }
            else if (i >= role_count)
            {
                content.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                GameObject go = content.GetChild(i).gameObject;
                go.SetActive(true);
                go.transform.Find("RoleItem/Role").GetComponent<RawImage>().texture = MainUIManager.Instance.getRenderTexbyid(i);
            }
        }

        if (isFirst)
            Invoke("goFirstPanel", 0.01f);
    }

    void goFirstPanel()
    {
        // Player_id is one-based while panels start at 0.
        simplescroll.GoToPanel(GameData.player_data.Data.Player_id - 1);
    }

    public void OnScrollChanged()
    {
        // TargetPanel indexes role_data directly, so page order must match role_data order.
        developmentUI.Show(new object[] { GameData.role_data.Data[simplescroll.TargetPanel] });
        // The first change skips SetModelType; later changes pass the target page to it.
        if(!isFirst)
            MainUIManager.Instance.SetModelType(0, simplescroll.TargetPanel);
        isFirst = false;
    }
}
