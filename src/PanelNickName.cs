/*
 * Lets the player set a display name, either typed or picked at random from a fixed list, and
 * sends it to the server through NetControl. ConfirmClick rejects an empty field with an inline
 * error. On success it stores the name in GameData and refreshes the battle view's player info; on
 * failure it shows a tip.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelNickName : UIBase
{
    public InputField input_filed;
    public Text err_msg;
    /// <summary>
    /// RandomClick draws from this pool by index, so adding or removing entries needs no other
    /// change.
    /// </summary>
    string[] random_names = new string[] {
        "請叫莪男神經",
        "打死不洗內褲",
        "狱霸不能",
        "你长的好提神",
        "带着老鼠过街",
        "人不贱枉少年",
        "我叫抄级学霸",
        "養豬仙女",
        "被鱼欺负的猫",
        "爱洗澡的魚",
        "愤怒的老鸟",
        "从饿梦中惊醒",
        "呐谁╮借个吻"
    };
    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        // Cleared on every open so a name from an earlier visit is not submitted again by
        // accident.
        input_filed.text = "";
    }
    public void ConfirmClick()
    {
       string  name = input_filed.text;
        if(name.Length <= 0)
        {
            showMsg("请输入角色名称");
            return;
        }
        // The callback captures the local name, so the stored value is exactly the text that was
        // submitted, even if the field changes later.
        NetControl.Instance.changeName(name, (bool succ) =>
        {
            if (succ)
            {
                GameData.player_data.Data.Name = name;
                MainBattleUIView._instance.ShowPlayInfo();
            }
            else
            {
                UIManager._instance.ShowTips("修改失败，两次修改需要间隔15分钟。");
            }

        });
        // Runs as soon as the request is issued; the result reaches the player only through the
        // callback.
        Close();
    }

    public void RandomClick()
    {
        // The int overload of Random.Range excludes the maximum, so with 13 names the index is 0
        // to 12.
        int index = Random.Range(0, random_names.Length);
        string name = random_names[index];
        input_filed.text = name;
        // The field now holds a name, so any earlier empty-name error is hidden.
        err_msg.gameObject.SetActive(false);
    }
    void showMsg(string str)
    {
        err_msg.text = str;
        err_msg.gameObject.SetActive(true);
    }
    public void Close()
    {
        Hide();
    }
    public override void Hide()
    {
        base.Hide();

    }

}
