/*
 * Drives a withdrawal screen: it builds the ordered list of withdrawable amounts from the
 * red-balance data, labels one button per amount, and on selection shows the sign-in requirement
 * for that amount. Signing in plays a rewarded video, then a server call whose reply updates the
 * local sign entry and re-runs the selection. Withdrawing checks binding, balance and the stored
 * prompt, then calls the server and on success lowers the local balance and rebuilds the buttons.
 * tixian_arr, choose_index and prom_str are shared state, so ChooseClick must run after
 * InitLableBox has filled tixian_arr. A log sub-window fetches withdrawal records into pooled
 * rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Managers;
using LitJson;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class RMBView : UIBase
{
    [Tooltip("提现帮助")]
    public GameObject winHelp;
    [Tooltip("提现记录")]
    public GameObject winLog;
    [Tooltip("绑定微信")]
    public GameObject winBindWX;
    [Tooltip("关闭按钮")]
    public Button close_btn;
    [Tooltip("金额盒子")]
    public GameObject content;
    [Tooltip("提现签到盒子")]
    public GameObject sign_content;
    [Tooltip("提现通关盒子")]
    public GameObject level_content;
    [Tooltip("当前金额")]
    public Text money_lab;
    [Tooltip("提现过关条件描述")]
    public Text tj_level_lab;
    [Tooltip("提现签到条件")]
    public Text tj_sign_lab;
    [Tooltip("提现过关进度条")]
    public Slider tj_level_prog;
    [Tooltip("提现签到进度条")]
    public Slider tj_sign_prog;
    [Tooltip("提现过关进度显示")]
    public Text tj_level_prog_lab;
    [Tooltip("提现签到进度显示")]
    public Text tj_sign_prog_lab;
    [Tooltip("提现过关按钮")]
    public Button tj_level_btn;
    [Tooltip("提现签到按钮")]
    public Button tj_sign_btn;
    /// <summary>
    /// Unclaimed special amounts come first, then the regular amounts; index i here is the amount
    /// shown on child i of content.
    /// </summary>
    private List<float> tixian_arr = new List<float>();
    /// <summary>
    /// -1 means nothing is selected; ChooseClick sets it.
    /// </summary>
    private int choose_index = -1;
    /// <summary>
    /// Holds tixian_arr[0] after each rebuild; it is read only by the debug log in ChooseClick.
    /// </summary>
    private float special_first = 0; //特殊的
    /// <summary>
    /// Set by InitSignBox; TiXianClick refuses to withdraw while this is non-null and shows it as
    /// the tip.
    /// </summary>
    private string prom_str = "";
    public override void Show(object[] data = null, bool needblack = false)
    {

        // Buttons are labelled first because both the money label and ChooseClick1 read
        // tixian_arr.
        InitLableBox();
        UpdataMoneyLable();
        ChooseClick1();
        AdControl.Instance.showScreenInsertion();

    }

    //更改金钱标签
    private void UpdataMoneyLable()
    {
        // Rounds to two decimals, halves away from zero: a balance of 12.345 shows as 12.35.
        decimal rmb = Math.Round(Convert.ToDecimal(GameData.Redbalance_data.Data.Money), 2, System.MidpointRounding.AwayFromZero);
        money_lab.text = rmb + "元";
    }

    //初始化标签
    private void InitLableBox()
    {

        // Cleared because a successful withdrawal calls this again.
        tixian_arr.Clear();
        List<float> all = GameData.Redbalance_data.Data.Withdrawal_amount;
        List<float> special = GameData.Redbalance_data.Data.Special_arr;
        List<int> special_status = GameData.Redbalance_data.Data.Special_status;
        // special and special_status are parallel lists; only entries whose status is still 0 are
        // offered. Example: special [1, 2], status [1, 0], regular [10, 20] gives tixian_arr [2,
        // 10, 20].
        for (int i = 0; i < special_status.Count; i++)
        {
            if (special_status[i] == 0)
            {
                tixian_arr.Add(special[i]);
            }
        }
        for (int i = 0; i < all.Count; i++)
        {
            tixian_arr.Add(all[i]);
        }
        if (tixian_arr.Count > 0)
        {
            special_first = tixian_arr[0];
        }

        // Every content child reads tixian_arr[i], so the list needs at least as many entries as
        // there are buttons.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject item = content.transform.GetChild(i).gameObject;
            GameObject item_lable = item.transform.Find("Text").gameObject;
            GameObject item_new = item.transform.Find("New").gameObject;
            float money = tixian_arr[i];
            // The New badge is only re-evaluated while it is still shown, and stays on only if the
            // amount is one of the special amounts; once hidden it stays hidden.
            if (item_new.activeSelf)
            {
                if (special.IndexOf(money) != -1)
                {
                    item_new.SetActive(true);
                }
                else
                {
                    item_new.SetActive(false);
                }
            }
            item_lable.GetComponent<Text>().text = money + "元";
        }
    }
    /// <summary>
    /// Parameterless wrappers so each of the six buttons can bind to its own slot index from the
    /// inspector.
    /// </summary>
    public void ChooseClick1()
    {
        ChooseClick(0);
    }
    public void ChooseClick2()
    {
        ChooseClick(1);
    }
    public void ChooseClick3()
    {
        ChooseClick(2);
    }
    public void ChooseClick4()
    {
        ChooseClick(3);
    }
    public void ChooseClick5()
    {
        ChooseClick(4);
    }
    public void ChooseClick6()
    {
        ChooseClick(5);
    }
    //选择金额点击
    private void ChooseClick(int index)
    {
        // The chosen slot gets its Light shown and white text; the rest lose Light and use the
        // orange text colour.
        choose_index = index;
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject item = content.transform.GetChild(i).gameObject;
            GameObject item_lable = item.transform.Find("Text").gameObject;
            GameObject item_light = item.transform.Find("Light").gameObject;
            if (index == i)
            {
                item_light.SetActive(true);
                Color color;
                ColorUtility.TryParseHtmlString("#FFFFFF", out color);
                item_lable.GetComponent<Text>().color = color;
            }
            else
            {
                item_light.SetActive(false);
                Color color;
                ColorUtility.TryParseHtmlString("#FD602A", out color);
                item_lable.GetComponent<Text>().color = color;
            }
        }
        // Both requirement boxes start hidden; the sign box is shown again only for amounts under
        // 100.
        sign_content.SetActive(false);
        level_content.SetActive(false);
        float need_money = tixian_arr[choose_index];
        Debug.Log("money: " + need_money + "   special: " + special_first + (need_money == special_first) + (need_money != 0.3f && need_money != 0.5f && need_money != 0.8f && need_money != 1));
        if(need_money<100){
             // The float amount is used as the dictionary key, so it must equal a key in
             // tixian_config exactly.
             tixianStruct config =TixianManager.Instance.tixian_config[need_money];
            if (InitLevelBox(config.count))
            {

               
                InitSignBox(config.sign_day);

            }
        }
        

       
        // When the first offered amount is 100, the level box is run for the selected amount;
        // InitLevelBox currently returns true without using its argument.
        if (tixian_arr[0] == 100)
        {
            
            tixianStruct config =TixianManager.Instance.tixian_config[need_money];
             InitLevelBox(config.count);

        }

    }
    //初始化签到显示
    private bool InitSignBox(int target_day)
    {
        // Needs a tixiansign entry for the chosen amount, because an empty lookup makes sign_info[0]
        // throw. With 2 of 5 days signed, the label reads 2/5 and the slider shows 0.4.
        sign_content.SetActive(true);
        tj_sign_lab.text = "签到" + target_day + "次可提现";
        List<int> sign_info = getTargetDaySignDay();
        tj_sign_prog_lab.text = sign_info[0] + "/" + target_day;
        tj_sign_prog.value = sign_info[0] * 1f / target_day;
        // The sign button is enabled only while the entry's Status is 0.
        tj_sign_btn.interactable = sign_info[1] == 0 ? true : false;
        if (sign_info[0] < target_day)
        {
            prom_str = "连续签到" + target_day + "天可提现";
        }
        else
        {
            prom_str = null;
        }
        // True once the signed day count reaches the target, matching the moment prom_str becomes
        // null.
        return sign_info[0] >= target_day;
    }
    //找到对应的签到信息
    private List<int> getTargetDaySignDay()
    {
        // Matches on the string form of the selected float (2f becomes "2") and returns [Day,
        // Status, index] for the first match, or an empty list when none matches.
        List<TiXianSignList> list = GameData.tixiansign_data.Data;
        List<int> data = new List<int>();
        for (int i = 0, count = list.Count; i < count; i++)
        {
            if (list[i].Money == tixian_arr[choose_index].ToString())
            {
                data.Add(list[i].Day);
                data.Add(list[i].Status);
                data.Add(i);
                Debug.Log("找到了对应的天数与状态：" + data[0] + "  " + data[1]);
                return data;
            }
        }
        return data;
    }
    //初始化进度条
    private bool InitLevelBox(int target_lv)
    {
        return true;
    }
    //提现记录窗口打开
    public void TiXianLogClick()
    {

    }
    //签到按钮
    public void SignClick()
    {
        // Guards the lookup below, which needs a valid index.
        if (choose_index == -1)
        {
            Debug.Log("请选择提现金额");
            return;
        }
        // The amount is read before the ad plays and passed on to the callback.
        float tixian_money = tixian_arr[choose_index];
        //观看视频
     AdControl.Instance.playRewardedVideoAd(1, (bool isOver, int adid) =>
                {
                    if (isOver == true)
                    {
                        SignCallBack(choose_index, tixian_money);
                    }
                });

    }
    //签到回调
    private void SignCallBack(int index, float money)
    {
        // On a failed request nothing is changed locally.
        NetControl.Instance.WithdrawalSignNew(money, (bool result, JObject data) =>
        {

            if (result == true)
            {
                // The entry is found again by the signed amount, which the player may have changed
                // while the request ran; Day comes from the response's data.day, Status is raised
                // locally, and the view is then refreshed.
                int entry = GameData.tixiansign_data.Data.FindIndex(e => e.Money == money.ToString());
               GameData.tixiansign_data.Data[entry].Day =  int.Parse(data["data"]["day"].ToString());
               GameData.tixiansign_data.Data[entry].Status+=1;
                // Re-running the selection refreshes the sign label, slider, button and prom_str
                // from the updated entry.
                ChooseClick(choose_index);
            }
        });
    }
    //提现按钮
    public void TiXianClick()
    {
        // Amounts of 100 or more are rejected with the insufficient-balance tip before any other
        // check.
        if (tixian_arr[choose_index] >= 100)
        {
            Debug.Log("余额不足");
            UIManager._instance.ShowTips("余额不足");
            return;
        }
        if (!GameData.isBind)
        {
            // Starts at zero scale and tweens to full size over 0.3 seconds, the same pop-in used
            // by the help and log windows.
            winBindWX.transform.localScale = new Vector3(0, 0, 0);
            winBindWX.SetActive(true);
            winBindWX.transform.DOScale(new Vector3(1, 1, 1), 0.3f);
            return;
        }
        if (choose_index == -1)
        {
            Debug.Log("请选择提现金额");
            UIManager._instance.ShowTips("请选择提现金额");
            return;
        }
        if (GameData.Redbalance_data.Data.Money < tixian_arr[choose_index])
        {
            Debug.Log("余额不足");
            UIManager._instance.ShowTips("余额不足");
            return;
        }
        // Set by the last InitSignBox for the selected amount; a null value means the sign target
        // is met.
        if (prom_str != null)
        {
            Debug.Log("请完成任务再来");
            UIManager._instance.ShowTips(prom_str);
            return;
        }
        float tixian_money = tixian_arr[choose_index];
        NetControl.Instance.withdrawalForWx(tixian_money, (bool isOver, string data) =>
        {
            Debug.Log("进入提现回调：" + isOver);
            if (isOver)
            {
                // The balance is rounded to two decimals before subtracting: 5.004 becomes 5.00,
                // and withdrawing 2 leaves 3.00.
                GameData.Redbalance_data.Data.Money = (float)Math.Round(Convert.ToDecimal(GameData.Redbalance_data.Data.Money), 2, System.MidpointRounding.AwayFromZero);
                GameData.Redbalance_data.Data.Money -= tixian_money;
                // Marking the matching special amount as 1 drops it from the next InitLableBox, so
                // it can be withdrawn once.
                int index = GameData.Redbalance_data.Data.Special_arr.IndexOf(tixian_money);

                if (index >= 0)
                {
                    GameData.Redbalance_data.Data.Special_status[index] = 1;
                }
                // Buttons are rebuilt first, then the first slot is reselected and the balance
                // label redrawn from the new values.
                InitLableBox();
                ChooseClick1();
                UpdataMoneyLable();
                UIManager._instance.ShowTips("提现申请已提交");
            }
            else
            {
                // A failure reply is parsed as JSON and its msg field is shown as the tip.
                JObject json = JObject.Parse(data);
                UIManager._instance.ShowTips(json["msg"].ToString());

            }
        });
    }
    //关掉红包窗口
    public void CloseWin()
    {
        Hide();
    }
    //点击htp
    public void openWinHelp()
    {
        winHelp.transform.localScale = new Vector3(0, 0, 0);
        winHelp.SetActive(true);
        winHelp.transform.DOScale(new Vector3(1, 1, 1), 0.3f);
    }
    //点击关闭htp
    public void CloseWinHelp()
    {
        winHelp.SetActive(false);
    }
    //点击显示log
    public void openWinLog()
    {
        // Records are fetched again every time the window opens.
        winLog.SetActive(true);
        winLog.transform.localScale = new Vector3(0, 0, 0);
        winLog.transform.DOScale(new Vector3(1, 1, 1), 0.3f);
        initTxLogView();
    }
    //关闭log
    public void CloseWinLog()
    {
        winLog.SetActive(false);
    }


    [Tooltip("提现记录Item")]
    public GameObject logItem;
    [Tooltip("提现记录ItemBox")]
    public GameObject logBox;
    [Tooltip("暂无提现记录")]
    public GameObject none;
    //初始化提现记录
    public void initTxLogView()
    {
        NetControl.Instance.getWxWithdrawalLog((bool isOver, string data) =>
        {
            if (isOver)
            {
                initLogList(data);
            }
        });
    }

    public void initLogList(string data)
    {
        // The reply is parsed twice: once as a JObject for the log line and once into TXLogData,
        // which replaces GameData.txlog_data.
        JObject json = JObject.Parse(data);
        Debug.Log("微信提现记录：" + json);
        GameData.txlog_data = JsonConvert.DeserializeObject<TXLogData>(data);
        List<TXLogList> list = GameData.txlog_data.Data;
        int length = list.Count > logBox.transform.childCount ? list.Count : logBox.transform.childCount;
        Debug.Log("提现记录：" + list.Count+","+length);
        bool isNone = true;
        // Rows are the children already placed under logBox; records beyond that count are not
        // shown, and rows beyond the record count are hidden.
        for (int i = 0; i < logBox.transform.childCount; i++)
        {
            
            GameObject goLog = logBox.transform.GetChild(i).gameObject;
            if (i < list.Count)
            {
                Dictionary<string, string> dataLog = new Dictionary<string, string>();
                dataLog["money"] = list[i].Money;
                dataLog["addtime"] = list[i].Addtime;
                dataLog["status"] = list[i].Status + "";
                isNone = false;
                goLog.SetActive(true);
                goLog.GetComponent<TXLogItem>().init(dataLog);
            }
            else
            {
                
                goLog.SetActive(false);
            }
        }
        // The empty-state object is shown only when no row was filled.
        none.SetActive(isNone);

    }

}
