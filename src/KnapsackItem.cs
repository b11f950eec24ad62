/*
 * A backpack slot that takes a type code and a payload, shows the payload's item count, and on
 * click opens the information view with the same type and payload.
 */
using UnityEngine;
using UnityEngine.UI;

public class KnapsackItem : MonoBehaviour
{
    [Tooltip("背包物品Icon")]
    public GameObject icon;
    [Tooltip("进度条")]
    public Slider slider;
    [Tooltip("数量显示")]
    public Text num;
    //自定义数据，可以是碎片，也可以是装备
    private object data;
    //类型自定义数据类型：0碎片，1装备
    private int type = -1;

    /// <summary>
    /// item_data[0] must be a boxed int: 0 treats item_data[1] as HeroFragmentList and 1 as
    /// EquipList. Any other code leaves type at -1 so ShowInfor does nothing, and a null array
    /// clears the slot.
    /// </summary>
    public void Init(object[] item_data)
    {
        data = null;
        type = -1;
        if (item_data != null)
        {
            data = item_data[1];
            if ((int)item_data[0] == 0)
            {
                ShowFragment((HeroFragmentList)item_data[1]);
                type = 0;
            }
            else if ((int)item_data[0] == 1)
            {
                ShowEquip((EquipList)item_data[1]);
                type = 1;
            }
        }
    }

    /// <summary>
    /// 碎片
    /// </summary>
    /// <param name="fragment">碎片数据</param>
    private void ShowFragment(HeroFragmentList fragment)
    {
        slider.value = 0f;
        num.text = fragment.Item_num.ToString();
    }

    private void ShowEquip(EquipList equip)
    {
        num.text = equip.Item_num.ToString();
    }

    /// <summary>
    /// 点击显示
    /// </summary>
    public void ShowInfor()
    {
        if (data == null || type == -1)
        {
            return;
        }
        UIManager._instance.Show(UIModel.InformationView, new object[] { type, data }, true);
    }


}
