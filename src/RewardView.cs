/*
 * Lists ranked rewards and lets the player claim those with Receive 0 whose Grade is at most the
 * player's Rank. Show sets the claim-all button from that filter and rebuilds the item list; each
 * successful claim marks the reward, credits coins or diamonds, and calls Show again to refresh
 * both.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardView : UIBase
{
    public GameObject rewardContent;
    //全部领取奖励按钮
    public GameObject rewardBtn;
    /// <summary>
    /// Loaded from Resources on every access, with no caching.
    /// </summary>
    public GameObject RewardItem{
        get{
            return Resources.Load<GameObject>("UI/Item/RewardItem");
        }
    }
    public GameObject StageDesItem{
        get{
            return Resources.Load<GameObject>("UI/Item/StageDes");
        }
    }
    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        //全部领取奖励按钮状态
        rewardBtn.transform.GetComponent<Button>().interactable = GetReward().Count > 0 ? true : false;
        InitRewardBox();
        
    }
    //初始化奖励宝箱
    private void InitRewardBox(){
        // Destroy takes effect at the end of the frame, so old items are still present while the
        // new ones are appended.
        foreach (Transform child in rewardContent.transform) Destroy(child.gameObject);
        List<RewardList> list = GameData.reward_data.Data;
        // Built from the last reward down, with a stage header after every item whose index is a
        // multiple of 10. With 25 rewards: items 24–20, the gold header, items 19–10, the silver
        // header, items 9–0, the bronze header. Stages from 3 up keep the prefab's text.
        for(int i =  list.Count - 1;i >=0;i--){
            GameObject rewardItem = GameObject.Instantiate(RewardItem,this.rewardContent.transform);
            rewardItem.SetActive(true);
            rewardItem.GetComponent<RewardItem>().Init(i,list[i]);
            // 每十个达到一个阶段，添加阶段按钮
            if(i%10 == 0){
                int stage = i/10;
                GameObject stageDes = GameObject.Instantiate(StageDesItem,this.rewardContent.transform);
                stageDes.SetActive(true);
                switch (stage)
                {
                    case 0:
                        stageDes.transform.Find("Text").GetComponent<Text>().text = "青铜段位奖励";
                        break;
                    case 1:
                        stageDes.transform.Find("Text").GetComponent<Text>().text = "白银段位奖励";
                        break;
                    case 2:
                        stageDes.transform.Find("Text").GetComponent<Text>().text = "黄金段位奖励";
                        break;
                    default:
                        break;
                }
            }
        }
    }
    //全部领取
    public void AllReceiveClick(){
        //没有可领取的奖励
        if(GetReward().Count <= 0)return;
        //全部获得可领取的奖励
        List<RewardList> list = GetReward();
        // Works on a snapshot; each reward sends its own request, and each success re-runs Show.
        int count = list.Count;
        for(int i = 0;i < count;i++){
            Receive(list[i]);
        }
    }
    //领取一个奖励
    public void Receive(RewardList reward){
        NetControl.Instance.ReceiveReward(reward.Id, (result, data) => {
            if(!result){
                UIManager._instance.ShowTips(data["msg"].ToString());
                return;
            }
            reward.Receive = 1;
            // Type "0" credits coins and "1" credits diamonds; any other type is only marked and
            // announced.
            if(reward.Reward_type == "0"){
                ManagerController.changeCoin(reward.Reward_num);
            }else if(reward.Reward_type == "1"){
                ManagerController.changeDiamon(reward.Reward_num);
            }
            UIManager._instance.ShowTips("恭喜获得" + reward.Reward_num + reward.Reward_name);
            Show();
            MainBattleUIView._instance.ShowRewardInfo();
        });
    }
    //获取可领取的奖励
    private List<RewardList> GetReward(){
        List<RewardList> list = new List<RewardList>();
        foreach(RewardList s in GameData.reward_data.Data){
            if(s.Receive == 0 && s.Grade <= GameData.player_data.Data.Rank){
                list.Add(s);
            }
        }
        return list;
    }
    public void Close(){
        this.Hide();
    }
}
