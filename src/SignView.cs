/*
 * Shows a seven-day sign-in calendar from GameData.sign_data and sends sign-ins through
 * NetControl. InitSignBox pairs child i of sign_Box with sign_data.Data[i] and masks days before
 * the server day. For the entry whose Day matches the server day, it records the index and State,
 * and that decides what SignClick does: state 0 signs directly with type 1, and state 1 plays a
 * rewarded ad and signs with type 2. DoSign blocks repeat clicks while its request is pending, and
 * on success it raises the local State, credits diamonds and redraws.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SignView : UIBase
{
    [SerializeField]
    [Tooltip("签到盒子")]
    public GameObject sign_Box;

    /// <summary>
    /// Copied from today's entry State. SignClick acts only on 0 and 1; any other value does
    /// nothing.
    /// </summary>
    private int sign_status = 0;//去签到状态
    /// <summary>
    /// Index into sign_data.Data for today's entry, used by DoSign to update that entry's State.
    /// </summary>
    int this_index;
    /// <summary>
    /// True from the moment DoSign sends its request until its callback runs.
    /// </summary>
    bool ispost = false;

    [SerializeField]
    [Tooltip("签到按钮")]
    public GameObject sign_Btn;

    [SerializeField]
    [Tooltip("签到遮罩")]
    public Sprite[] sign_mask_arr;
    [SerializeField]
    public GameObject btn_ad_box;
    [SerializeField]
    public GameObject btn_sign_box;

    int award = 0;  
    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        InitSignBox();
        PopWin();
    }

    /// <summary>
    /// 初始化签到盒子
    /// </summary>
    void InitSignBox()
    {
        int serverDay = GameData.sign_data.Day;//服务器记录第几天
        // Resets to the normal sign buttons before the loop; the loop switches to the ad box only
        // when today's state is 1.
        btn_ad_box.SetActive(false);
        btn_sign_box.SetActive(true);
      
        // Data[i] is read by child position, so sign_data.Data needs at least as many entries as
        // sign_Box has children.
        for (int i = 0; i < sign_Box.transform.childCount; i++)
        {
            GameObject signItem = sign_Box.transform.GetChild(i).gameObject;
            GameObject SignBg = signItem.transform.Find("SignBg").gameObject;
            GameObject SignText = signItem.transform.Find("SignText").gameObject;
            GameObject SignDes = signItem.transform.Find("SignDes").gameObject;
            GameObject SignIcon = signItem.transform.Find("SignIcon").gameObject;
            GameObject SignMask = signItem.transform.Find("SignMask").gameObject;
            SignList signlist = GameData.sign_data.Data[i];
            string award_txt = signlist.Award+"";
            // int.Parse throws if the server sends a non-numeric Award or State.
            award = int.Parse(signlist.Award);
            int state = int.Parse(signlist.State);
            int signday = signlist.Day;

            SignDes.GetComponent<Text>().text = "钻石X" + award_txt;
            // Labels cover the first seven children; any further child only logs.
            if (i == 0)
                SignText.GetComponent<Text>().text = "第一天";
            else if (i == 1)
                SignText.GetComponent<Text>().text = "第二天";
            else if (i == 2)
                SignText.GetComponent<Text>().text = "第三天";
            else if (i == 3)
                SignText.GetComponent<Text>().text = "第四天";
            else if (i == 4)
                SignText.GetComponent<Text>().text = "第五天";
            else if (i == 5)
                SignText.GetComponent<Text>().text = "第六天";
            else if (i == 6)
                SignText.GetComponent<Text>().text = "第七天";
            else
                Debug.Log("数据错误，超出数据之外");
            if(SignMask.activeSelf)
                SignMask.SetActive(false);
            // Days before the server day are always masked, whatever their State.
            if (serverDay > signday)
            {
                SignMask.SetActive(true);
            }
            else if(serverDay == signday)//今天
            {
                this_index = i;
                sign_status = state;//去签到
                // Not yet signed today: the day stays unmasked and the normal sign button is used.
                if (state == 0)
                {
                    SignMask.SetActive(false);
                }
                else if (state == 1)//签到按钮
                {
                    sign_Btn.SetActive(true);
                    SignMask.SetActive(true);
                    btn_sign_box.SetActive(false);
                    btn_ad_box.SetActive(true);
                }
                else
                {
                    sign_Btn.SetActive(false);
                    SignMask.SetActive(true);
                }
            }
            else//未到那天
            {
                if (SignMask.activeSelf)
                    SignMask.SetActive(false);
            }
        }

    }

    public void SignClick()
    {
        if (ispost) return;
        switch (sign_status)
        {
            case 0:
                DoSign(1);
                AdControl.Instance.saveAppStaticCum("9007");
                break;
            case 1:
                AdControl.Instance.saveAppStaticCum("9008");
                AdControl.Instance.playRewardedVideoAd(0, (bool isOver,int Adid) => {
                    if (isOver)
                    {
                        DoSign(2);
                        AdControl.Instance.saveAppStaticCum("9009");
                    }
                });
                break;

        }
    }

    void DoSign(int sign_type)
    {
        ispost = true;
        // ispost is cleared whether or not the request succeeded, so a failure leaves the button
        // usable again.
        NetControl.Instance.DoSgin(sign_type, (bool result, JObject data) => {
            ispost = false;
            if (result)
            {
                string reward_type = data["data"]["reward_type"].ToString();
                int reward = int.Parse(data["data"]["reward"].ToString());
                
                    // Local State goes up by one without a refetch: 0 becomes 1, which brings up
                    // the ad option, and 1 becomes 2, which hides the button.
                    int state = int.Parse(GameData.sign_data.Data[this_index].State);
                    state++;
                    GameData.sign_data.Data[this_index].State = state + "";
                ManagerController.changeDiamon(reward);
                InitSignBox();
                UIManager._instance.ShowTips("恭喜获得" + reward + "钻石");
            }
        });
    }

    public void Close()
    {
        Hide();
    }

}
