using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// 信息框视图
/// </summary>
public class InformationView : UIBase
{
    [Tooltip("Icon")]
    public GameObject icon;//icon
    [Tooltip("Icon")]
    public Slider slider;
    [Tooltip("数量显示")]
    public Text num;//数量
    [Tooltip("物品名称和品质")]
    public Text name_des;
    [Tooltip("物品提升数值")]
    public Text value;
    [Tooltip("物品描述")]
    public Text des;
    [Tooltip("按钮消耗数值")]
    public Text consume;//数字消耗
    HeroFragmentList data_1 = null;
    EquipList data_2 = null;
    int type = -1;
    /// <summary>
    /// 0碎片，1装备
    /// </summary>
    /// <param name="data"></param>
    /// <param name="needblack"></param>
    public override void Show(object[] data = null, bool needblack = false)
    {
        // Reset so nothing from the previous item carries over when data is null or of an unknown
        // type.
        type = -1;
        data_1 = null;
        data_2 = null;
        base.Show(data, needblack);
        if (data != null)
        {
            if ((int)data[0] == 0)
            {
                HeroFragmentList data1 = (HeroFragmentList)data[1];
                data_1 = data1;
                type = 0;
            }
            else if ((int)data[0] == 1)
            {
                EquipList data1 = (EquipList)data[1];
                data_2 = data1;
                type = 1;
            }
        }
        ShowInfo();
    }
    /// <summary>
    /// 显示信息
    /// </summary>
    void ShowInfo()
    {
        if (type == -1)
        {
            return;
        }
        else if (data_1 != null && data_2 == null)
        {
            slider.value = 0f;
            num.text = data_1.Item_num.ToString();
            name_des.text = "";
            value.text = "";
            des.text = "";
        }
        else if (data_1 == null && data_2 != null)
        {
            name_des.text = data_2.Equipname + "(" + Gameconfig.Instance.getQualityName(data_2.Quality)+")";
            num.text = data_2.Item_num.ToString();
            des.text = data_2.Des;
            // Shows the first non-empty stat in the order fighting, hp, defense; if all are empty
            // the old text remains.
            if (data_2.Fighting != "")
            {
                value.text = data_2.Fighting;
            }
            else if (data_2.Hp != "")
            {
                value.text = data_2.Hp;
            }
            else if (data_2.Equip_defense != "")
            {
                value.text = data_2.Equip_defense;
            }
        }
    }

    public void StrengthQuality()
    {

    }
}
