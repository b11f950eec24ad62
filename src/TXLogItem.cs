/*
 * Fills one withdrawal-record row from a dictionary with money, addtime and status keys, as built
 * by RMBView.initLogList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using EasyUI.Toast;
using DG.Tweening;

public class TXLogItem : MonoBehaviour
{
    [Tooltip("金钱数额")]public Text money_lab;
    [Tooltip("提现时间")]public Text tx_time;
    [Tooltip("提现状态")]public Image icon;
    [Tooltip("提现状态图标数组")]public Sprite[] iconArr;
    public void init(Dictionary<string, string> json)
    {
        Debug.Log("json::: " + json);
        money_lab.text = "金额  " + json["money"];
        tx_time.text = json["addtime"];
        // The parsed status is used directly as an index into iconArr, so it must lie between 0
        // and iconArr.Length - 1.
        int status = int.Parse(json["status"]);
        icon.sprite = iconArr[status];
    }

}
