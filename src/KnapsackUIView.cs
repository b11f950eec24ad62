/*
 * Shows the backpack as one grid of slots, hero fragments first and equipment after. Show first
 * calls SortItem, which orders fragments by count and regroups equipment by quality and type.
 * UpdateAndShow then pools KnapsackItem slots under knapsack_content. Each slot is initialised
 * with a two-element array, 0 plus a fragment or 1 plus an equipment entry, the same codes
 * InformationView.Show reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背包面板视图
/// </summary>
public class KnapsackUIView : UIBase
{
    [Tooltip("背包格子")]
    public GameObject knapsack_content;//背包格子
    [Tooltip("背包物品预制体")]
    public GameObject knapsack_item;//背包物品预制体

    /// <summary>
    /// 英雄碎片列表
    /// </summary>
    List<HeroFragmentList> heroFragmentLists = new List<HeroFragmentList>();
    /// <summary>
    /// 装备列表
    /// </summary>
    List<EquipList> equipLists = new List<EquipList>();

    /// <summary>
    /// 英雄碎片列表
    /// </summary>
    public List<HeroFragmentList> HeroFragmentLists
    {
        get { return heroFragmentLists; }
        set { heroFragmentLists = value; }
    }
    /// <summary>
    /// 装备列表
    /// </summary>
    public List<EquipList> EquipLists
    {
        get { return equipLists; }
        set { equipLists = value; }
    }

    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        SortItem();
        UpdateAndShow();
    }

    /// <summary>
    /// 显示数据
    /// </summary>
    void UpdateAndShow()
    {
        // One index i spans both lists: below the fragment count it picks HeroFragmentLists[i],
        // otherwise EquipLists[i - itemfragCount]. With 3 fragments, i = 4 is EquipLists[1].
        int itemfragCount = HeroFragmentLists.Count;
        int itemCount = HeroFragmentLists.Count + EquipLists.Count;
        int itemContentCount = knapsack_content.transform.childCount;
        if (itemCount > 0)
        {
            knapsack_content.SetActive(true);
            // Loops to the larger of item and slot counts, creating slots past the existing
            // children and hiding children past the items.
            int maxCount = itemCount > itemContentCount ? itemCount : itemContentCount;
            for (int i = 0; i < maxCount; i++)
            {
                if (i >= itemContentCount)
                {
                    if (i < itemfragCount)
                    {
                        // An empty stack gets no slot (or its old slot is hidden) and the pass goes
                        // on.
                        if (HeroFragmentLists[i].Item_num <= 0)
                        {
                            continue;
                        }
                        GameObject go;
                        go = GameObject.Instantiate(knapsack_item, knapsack_content.transform);
                        go.SetActive(true);
                        go.GetComponent<KnapsackItem>().Init(new object[]{0,HeroFragmentLists[i]});
                    }
                    else
                    {
                        if (EquipLists[i - itemfragCount].Item_num <= 0)
                        {
                            continue;
                        }
                        GameObject go;
                        go = GameObject.Instantiate(knapsack_item, knapsack_content.transform);
                        go.SetActive(true);
                        go.GetComponent<KnapsackItem>().Init(new object[]{1,EquipLists[i - itemfragCount]});
                    }
                }
                else if (i >= itemCount)
                {
                    knapsack_content.transform.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    if (i < itemfragCount)
                    {
                        // An existing slot whose stack is empty is hidden rather than left showing
                        // its old item.
                        if (HeroFragmentLists[i].Item_num <= 0)
                        {
                            knapsack_content.transform.GetChild(i).gameObject.SetActive(false);
                            continue;
                        }
                        GameObject go = knapsack_content.transform.GetChild(i).gameObject;
                        go.SetActive(true);
                        go.GetComponent<KnapsackItem>().Init(new object[]{0,HeroFragmentLists[i]});
                    }
                    else
                    {
                        if (EquipLists[i - itemfragCount].Item_num <= 0)
                        {
                            knapsack_content.transform.GetChild(i).gameObject.SetActive(false);
                            continue;
                        }
                        GameObject go = knapsack_content.transform.GetChild(i).gameObject;
                        go.SetActive(true);
                        go.GetComponent<KnapsackItem>().Init(new object[]{1,EquipLists[i - itemfragCount]});
                    }
                }
            }
        }
        else
        {
            // With no items at all, the whole grid object is hidden instead of the individual
            // slots.
            knapsack_content.SetActive(false);
        }
    }
    /// <summary>
    /// 排序
    /// </summary>
    void SortItem()
    {
        List<HeroFragmentList> fragments = GameData.herofragment_data.Data;
        // Fragments are ordered by descending Item_num through SortFragmentByNum.
        fragments.Sort(new SortFragmentByNum());
        HeroFragmentLists = fragments;
        List<EquipList> equips = GameData.equip_data.Data;
        // After the quality sort, entries are split into four lists by Quality 1 to 4. Entries
        // with any other quality are left out of EquipLists.
        equips.Sort(new SortEquipByQuality());
        List<EquipList> equip_white = new List<EquipList>();
        List<EquipList> equip_green = new List<EquipList>();
        List<EquipList> equip_blue = new List<EquipList>();
        List<EquipList> equip_purple = new List<EquipList>();

        foreach (var item in equips)
        {
            switch (item.Quality)
            {
                case 1:
                    equip_white.Add(item);
                    break;
                case 2:
                    equip_green.Add(item);
                    break;
                case 3:
                    equip_blue.Add(item);
                    break;
                case 4:
                    equip_purple.Add(item);
                    break;
                default:
                    break;
            }
            // Each quality list is ordered by ascending Equip_type, so items within a quality
            // group appear in type order.
            equip_white.Sort(new SortEquipByType());
            equip_green.Sort(new SortEquipByType());
            equip_blue.Sort(new SortEquipByType());
            equip_purple.Sort(new SortEquipByType());
        }
        
        // Rebuilt from the groups: i = 1 to 4 append equip_purple, equip_blue, equip_green and
        // equip_white, so quality 4 comes first and quality 1 last. i = 0 adds nothing.
        EquipLists.Clear();
        for (int i = 0; i <= 4; i++)
        {
            switch (i)
            {
                case 1:
                    for (int j = 0; j < equip_purple.Count; j++)
                    {
                        EquipLists.Add(equip_purple[j]);
                    }
                    break;
                case 2:
                    for (int j = 0; j < equip_blue.Count; j++)
                    {
                        EquipLists.Add(equip_blue[j]);
                    }
                    break;
                case 3:
                    for (int j = 0; j < equip_green.Count; j++)
                    {
                        EquipLists.Add(equip_green[j]);
                    }
                    break;
                case 4:
                    for (int j = 0; j < equip_white.Count; j++)
                    {
                        EquipLists.Add(equip_white[j]);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
/// <summary>
/// 按照数量大小排序
/// </summary>
public class SortFragmentByNum : IComparer<HeroFragmentList>
{
    public int Compare(HeroFragmentList x, HeroFragmentList y)
    {
        // Compares y to x, giving descending counts; for example, 2, 9, 5 sorts to 9, 5, 2.
        return y.Item_num.CompareTo(x.Item_num);
    }
}
/// <summary>
/// 按照品质大小排序
/// </summary>
public class SortEquipByQuality : IComparer<EquipList>
{
    public int Compare(EquipList x, EquipList y)
    {
        // Descending by Quality; for example, 1, 4, 2 becomes 4, 2, 1.
        return y.Quality.CompareTo(x.Quality);
    }
}

/// <summary>
/// 按照装备类型大小排序
/// </summary>
public class SortEquipByType : IComparer<EquipList>
{
    public int Compare(EquipList x, EquipList y)
    {
        // Ascending by Equip_type, since x is compared to y.
        return x.Equip_type.CompareTo(y.Equip_type);
    }
}
