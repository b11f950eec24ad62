/*
 * Draws one daily task row from GameData.task_data and handles its button. Init stores the row
 * index, and InitDayTask reads the task, fills the description, progress bar and reward text,
 * picks the button state and returns whether the reward can be claimed. BtnClick acts on
 * click_type. For an unfinished task it plays an ad or switches to a MainGameUI page, depending on
 * Type; for a finished one it requests the reward from NetControl and grants diamonds.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class TaskItem : MonoBehaviour
{
    [Tooltip("任务描述")]
    public GameObject des;//任务描述
    [Tooltip("任务奖励描述")]
    public GameObject award_num;//任务奖励描述
    [Tooltip("任务icon")]
    public GameObject icon;//任务icon
    [Tooltip("任务按钮")]
    public GameObject button;//任务按钮
    [Tooltip("任务进度条")]
    public Slider slider;//任务进度条
    [Tooltip("任务进度条描述")]
    public GameObject slider_text;//任务进度条描述
    public GameObject btn;
    public Text btn_txt;
    public GameObject isget;
    public Sprite[] btn_spr;

    private bool ispost = false;
    public int click_type = 0;
    int index;
    public TaskList taskList_Data;
    public bool Init(int index_value)
    {
        index = index_value;
        return InitDayTask();
    }

    public bool InitDayTask()
    {
        // The task is reread on every call, so Init after a status change shows current data.
        taskList_Data = GameData.task_data.Data[index];
         int task_status = taskList_Data.Status;
        int total = taskList_Data.Count;
        int current = taskList_Data.Pass_count;
        string reward_type = taskList_Data.Reward_type;
        int reward_num = taskList_Data.Reward_count;
        des.GetComponent<Text>().text = taskList_Data.Detail;

        // Progress is capped at the goal, so 7 of 5 shows 5/5 and a full bar. The division is
        // floating point, so a total of 0 does not throw.
        current = current > total ? total : current;
        slider.value = (float)current / (float)total;
        slider_text.GetComponent<Text>().text = current + "/" + total;//任务进度描述

        bool can_claim = false;

        award_num.SetActive(true);
        award_num.GetComponent<Text>().text = "X" + reward_num;//任务奖励描述
              
        // A running task that has reached its goal is treated as finished only for this display;
        // taskList_Data.Status itself is left unchanged.
        if (task_status == 0 && current >= total)
        {
            task_status = 1;
        }
        string task_type = taskList_Data.Type;
        btn.SetActive(false);
        isget.SetActive(false);
        switch (task_status)
        {
            case 0://进行中
                btn.SetActive(true);
                btn.GetComponent<Image>().sprite = btn_spr[0];
                btn_txt.text = "去完成";
                break;
            case 1://完成
                btn.SetActive(true);
                btn_txt.text = "领取";
                can_claim = true;
                btn.GetComponent<Image>().sprite = btn_spr[1];
                break;
            case 2://已领取
                isget.SetActive(true);
                break;
        }
        // 未完成0 点击去完成, 完成1 点击领取, 已领取2
        click_type = task_status;
        return can_claim;
    }

    public void onTaskItemClick()
    {
        BtnClick();
    }
    /// <summary>
    /// times multiplies the reward and isshowtip controls the toast, so a caller can claim silently
    /// or for a multiple of the reward.
    /// </summary>
    public void BtnClick(bool isshowtip = true, int times = 1)
    {
        string type = taskList_Data.Type;
        int id = taskList_Data.Id;
        switch (click_type)
        {
            case 0:
                switch (type)
                {
                    case "guanggao":
                        // On a completed ad the row redraws through Init; nothing here changes the
                        // task's progress.
                        AdControl.Instance.playRewardedVideoAd(1, (isover, adtype) =>
                        {
                            if (isover)
                            {
                                Init(index);
                            }
                        });
                        break;
                    case "baoxiang":
                        UIManager._instance.hidepanel(UIModel.TaskView);
                        UIManager._instance.getpanel<MainGameUI>(UIModel.MainGameUI).changepage(3);
                        break;
                    case "winer":
                    case "play":
                        UIManager._instance.hidepanel(UIModel.TaskView);
                        UIManager._instance.getpanel<MainGameUI>(UIModel.MainGameUI).changepage(1);
                        break;
                    case "login":
                        break;
                }
                break;
            case 1:
                // ispost blocks repeat requests while one is pending. It is cleared in the
                // callback whether or not the claim succeeded, so a failed claim can be retried.
                if (ispost) { return; }
                ispost = true;
                NetControl.Instance.GetTaskReward(id, (result, data) =>
               {
                   ispost = false;
                   if (result)
                   {
                       // For example, times 2 with Reward_count 50 grants 100 diamonds.
                       int total_num = times * taskList_Data.Reward_count;
                       ManagerController.changeDiamon(total_num);
                       if (isshowtip) {
                            UIManager._instance.ShowTips("恭喜获得" + total_num + "钻石");
                       }
                       // The task is marked claimed locally before redrawing, so Init shows the
                       // claimed mark and sets click_type to 2, where clicks do nothing.
                       taskList_Data.Status = 2;
                       Init(index);
                   }
               });
                break;
            case 2:

                break;
        }
    }
}
