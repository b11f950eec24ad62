/*
 * Shows one equipment row. Init stores the row's item and the currently worn item, then fills in
 * the name with quality, the power text and the button label, and records a button state. BtnClick
 * reads that state to mark the item worn in GameData.equip_data, clearing the worn flag on the old
 * item when replacing. It then dispatches an "equip_view" event so the equipment view can redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentItem : MonoBehaviour
{
    [Tooltip("物品背景图片")]
    public GameObject icon_bg;
    [Tooltip("物品图片")]
    public GameObject icon;
    [Tooltip("物品名称-品质")]
    public GameObject item_name;
    [Tooltip("物品提供战力")]
    public GameObject item_fighting;
    [Tooltip("物品控制按钮")]
    public GameObject item_btn;

    //装备数据
    private EquipList data_equip;
    //已经装备的装备数据
    private EquipList equip;
    //按钮状态1为装备装备，2为已穿戴
    private int btn_status = 0;

    public void Init(EquipList data,EquipList wornEquip)
    {
        data_equip = data;    
        equip = wornEquip;
        UpdateAndShow();
    }

    /// <summary>
    /// 显示相关信息
    /// </summary>
    private void UpdateAndShow()
    {
        string name = data_equip.Equipname;
        int quality = data_equip.Quality;
        int is_wear = data_equip.Is_wear;

        // The power label prefers Fighting and falls back to Hp; if both are empty strings the
        // label keeps the text it already had.
        if (data_equip.Fighting != "")
        {
            item_fighting.GetComponent<Text>().text = data_equip.Fighting;
        }else if(data_equip.Hp != "")
        {
            item_fighting.GetComponent<Text>().text = data_equip.Hp;
        }
        item_name.GetComponent<Text>().text = name + "(" + Gameconfig.Instance.GetEquipQuality(quality) + ")";

        
        if (is_wear == 0) //未穿戴
        {
            btn_status = 1;
            // With nothing worn the label becomes the equip text. If another item is worn and the
            // ids differ, it becomes the replace text. If the ids match, the label is left as it
            // was and btn_status is still 1.
            if (equip == null)
            {
                item_btn.transform.GetChild(0).GetComponent<Text>().text = "装备";  
            }else
            {
                if(data_equip.Id != equip.Id)
                {
                    item_btn.transform.GetChild(0).GetComponent<Text>().text = "替换";
                }
            }

        }else //已穿戴
        {
            // This branch reads equip.Id, so a row flagged as worn expects a non-null wornEquip;
            // the id comparison only writes a log line.
            if (data_equip.Id == equip.Id)
            {
                Debug.Log("数据正常");
            }else
            {
                Debug.Log("数据异常---当前数据：" + data_equip.Id + "穿戴数据：" + equip.Id);
            }
            btn_status = 2;
            item_btn.transform.GetChild(0).GetComponent<Text>().text = "已穿戴";
        }

    }

    /// <summary>
    /// 点击事件
    /// </summary>
    public void BtnClick()
    {
        //当前状态为已穿戴的时候，点击按钮没有反应
        if (btn_status == 2)
        {
            Debug.Log("该装备已穿戴");
            return;
        }

        //改变状态为已穿戴
        if (btn_status == 1 ) 
        {
            if(equip == null)
            {
                // GetIndex turns the equipment id into its position in GameData.equip_data.Data,
                // and that entry is edited in place.
                int index = Gameconfig.Instance.GetIndex(data_equip.Id);
                GameData.equip_data.Data[index].Is_wear = 1;
                EventDispatcher.Instace.dispatchEvent(new Event("equip_view", null));
            }else
            {
                int newIndex = Gameconfig.Instance.GetIndex(data_equip.Id);
                int wornIndex = Gameconfig.Instance.GetIndex(equip.Id);
                GameData.equip_data.Data[newIndex].Is_wear = 1;
                GameData.equip_data.Data[wornIndex].Is_wear = 0;
                EventDispatcher.Instace.dispatchEvent(new Event("equip_view", null));
            }
        } 
    }
}
