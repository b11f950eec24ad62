/*
 * Fills an info box for either a hero fragment or an equipment item. An int code in data[0] picks
 * which (0 fragment, 1 equipment), and the item itself is in data[1]. Show clears the previous
 * selection, sets type and one of the two data fields, and ShowInfo then writes the texts for
 * whichever field is set.
 */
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
    HeroFragmentList fragmentData = null;
    EquipList equipData = null;
    int type = -1;
    /// <summary>
    /// 0碎片，1装备
    /// </summary>
    /// <param name="data"></param>
    /// <param name="needblack"></param>
    public override void Show(object[] data = null, bool needblack = false)
    {
        // Reset before parsing, so a null array or an unknown code leaves type at -1 and ShowInfo
        // draws nothing instead of the previous item.
        type = -1;
        fragmentData = null;
        equipData = null;
        base.Show(data, needblack);
        if (data != null)
        {
            // data[0] is unboxed directly, so it must be a boxed int; any other type throws
            // InvalidCastException.
            if ((int)data[0] == 0)
            {
                fragmentData = (HeroFragmentList)data[1];
                type = 0;
            }
            else if ((int)data[0] == 1)
            {
                equipData = (EquipList)data[1];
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
        else if (fragmentData != null && equipData == null)
        {
            // A fragment shows only its count; the slider is zeroed and the name, value and
            // description are blanked.
            slider.value = 0f;
            num.text = fragmentData.Item_num.ToString();
            name_des.text = "";
            value.text = "";
            des.text = "";
        }
        else if (fragmentData == null && equipData != null)
        {
            // The name line appends the quality name from Gameconfig in brackets.
            name_des.text = equipData.Equipname + "(" + Gameconfig.Instance.getQualityName(equipData.Quality)+")";
            num.text = equipData.Item_num.ToString();
            des.text = equipData.Des;
            // The value line shows the first non-empty field among Fighting, Hp and Equip_defense,
            // in that order.
            if (equipData.Fighting != "")
            {
                value.text = equipData.Fighting;
            }
            else if (equipData.Hp != "")
            {
                value.text = equipData.Hp;
            }
            else if (equipData.Equip_defense != "")
            {
                value.text = equipData.Equip_defense;
            }
        }
    }

    public void StrengthQuality()
    {

    }
}
