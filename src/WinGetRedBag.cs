/*
 * A popup showing data[0] as text; data[0] must be a boxed float, and null data leaves the label
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 打开大红包2
/// </summary>
public class WinGetRedBag : UIBase
{
    public Text text;
    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        if (data != null)
        {
            var count = (float)data[0];
            text.text = count.ToString();
        }
    }
}
