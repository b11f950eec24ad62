/*
 * Lists the equipment for one key, the first element of the Show data, in a pool of item rows
 * under content; each row receives its entry plus the currently worn piece. Show loads both the
 * list and the worn piece from GameLogin. The "equip_view" event later reloads only the worn piece
 * and redraws the rows from the same list. Rows are reused by child index, new ones are
 * instantiated when the list outgrows them, and extra rows are hidden rather than destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 装备面板
/// </summary>
public class EquipmentUIView : UIBase
{
    [Tooltip("content--装备盒子")]
    public GameObject content;//装备盒子
    [Tooltip("装备展示预制体")]
    public GameObject equip_item;//装备预制体
    [Tooltip("没有装备提示信息")]
    public GameObject no_equip_des;//没有装备时的描述

    List<EquipList> equipLists = new List<EquipList>();
    EquipList equip;
    object[] panel_data;
    private void Start()
    {
        // EquipUpdate reads panel_data[0], so this event only works once Show has stored the panel
        // data.
        EventDispatcher.Instace.addEventListener("equip_view", EquipUpdate);
    }
    /// <summary>
    /// 装备状态发生改变
    /// </summary>
    /// <param name="evt"></param>
    void EquipUpdate(Event evt)
    {
        equip = GameLogin.Instance.GetWornEquipment(panel_data[0].ToString());
        UpdateAndShow();
    }

    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        panel_data = data;
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        no_equip_des.SetActive(false);
        // The key is data[0].ToString(), so data must be non-null with at least one element.
        equipLists = GameLogin.Instance.GetEquipmentData(panel_data[0].ToString());
        equip = GameLogin.Instance.GetWornEquipment(panel_data[0].ToString());
        UpdateAndShow();
    }
    /// <summary>
    /// 更新数据
    /// </summary>
    public void UpdateAndShow()
    {
        int equipCount = equipLists.Count;
        if (equipCount > 0)
        {
            int itemCount = content.transform.childCount;
            // Walks the larger of the two counts. With 5 entries and 3 rows, rows 3 and 4 are
            // created; with 2 entries and 3 rows, row 2 is hidden.
            int maxCount = equipCount > itemCount ? equipCount : itemCount;
            for (int i = 0; i < maxCount; i++)
            {
                if (i >= itemCount)
                {
                    GameObject go = GameObject.Instantiate(equip_item, content.transform);
                    go.SetActive(true);
                    go.GetComponent<EquipmentItem>().Init(equipLists[i], equip);
                }
                else if (i >= equipCount)
                {
                    // Hidden rows stay under content and are reused by a later, longer list.
                    content.transform.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    GameObject go = content.transform.GetChild(i).gameObject;
                    go.SetActive(true);
                    go.GetComponent<EquipmentItem>().Init(equipLists[i], equip);
                }
            }
        }
        else
        {
            // With an empty list the old rows are hidden under the no-equipment text.
            for (int i = 0; i < content.transform.childCount; i++)
            {
                content.transform.GetChild(i).gameObject.SetActive(false);
            }
            no_equip_des.SetActive(true);
        }
    }

    public override void Hide()
    {
        base.Hide();
    }
}
