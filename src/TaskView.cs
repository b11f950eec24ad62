/*
 * Lists tasks from GameData.task_data and lets the player collect every finished reward at once
 * after a rewarded ad. InitList reuses, creates or hides TaskItem children to match the task
 * count, and puts in over_list every item whose Init returns true. TotalGet sums the pending
 * reward to decide whether to offer the ad; when the ad finishes, oneAward presses each listed
 * item's button one by one and then shows the total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskView : UIBase
{
    [SerializeField]
    [Tooltip("任务预制体")]
    public GameObject taskItem;

    [SerializeField]
    [Tooltip("任务面板")]
    public GameObject taskContent;

    private bool isShow = false;
    /// <summary>
    /// Rebuilt on every InitList; holds the row objects whose TaskItem.Init returned true.
    /// </summary>
    public List<GameObject> over_list;

    private void Awake()
    {
        // Updates are ignored until the panel has been shown.
        EventDispatcher.Instace.addEventListener("task_update", TaskUpdate);
        UIManager._instance.ScreenNotchAdaptation(gameObject.GetComponent<RectTransform>());
    }

    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        isShow = true;
        InitList();
    }
    public void InitList()
    {
        List<TaskList> Taskdatas = GameData.task_data.Data;
        int taskcount = Taskdatas.Count;
        int childcount = taskContent.transform.childCount;
        int maxcount = taskcount > childcount ? taskcount : childcount;
        // Cleared first so rebuilds from repeated task_update events do not add rows twice.
        over_list.Clear();
        for (int i = 0; i < maxcount; i++)
        {
            bool isover = false;
            // Stays null for hidden rows, but isover is also false there, so null is never added.
            GameObject taskobj = null;
            if (i >= childcount)
            {
                GameObject go = Instantiate(taskItem, taskContent.transform);
                go.SetActive(true);
                isover = go.GetComponent<TaskItem>().Init(i);
                taskobj = go;
            }
            else if (i >= taskcount)
            {
                taskContent.transform.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                var obj = taskContent.transform.GetChild(i).gameObject;
                obj.SetActive(true);
                isover = obj.GetComponent<TaskItem>().Init(i);
                taskobj = obj;
            }
            if (isover)
            {
                over_list.Add(taskobj);
            }
        }
    }

    public void TaskUpdate(Event evt)
    {
        if (!isShow) return;
        InitList();
    }

    /// <summary>
    /// Recomputes the total from item state at run time: for example, two type-1 items with
    /// Reward_count 10 and 15 give (10 + 15) × 2 = 50 diamonds. Each item's BtnClick(false, 2) is
    /// called 0.2 seconds apart, and the tip appears after the last one.
    /// </summary>
    IEnumerator oneAward() {
        int diamodcount = 0;
        for (int i = 0; i < over_list.Count; i++)
        {
            GameObject obj = over_list[i];
            if (obj != null)
            {
                var taskobj = obj.GetComponent<TaskItem>();
                if (taskobj.click_type == 1)
                {
                    diamodcount = diamodcount + taskobj.taskList_Data.Reward_count *2;
                }
                taskobj.BtnClick(false, 2);
                yield return new WaitForSeconds(0.2f);
            }
        }
        yield return null;
        UIManager._instance.ShowTips("恭喜获得" + diamodcount + "钻石");
    }


    public void TotalGet() {
        AdControl.Instance.saveAppStaticCum("9004");
        // Uses the same doubled sum as oneAward; here it only decides whether the ad is offered.
        int reward_total = 0;
        for (int i = 0; i < over_list.Count; i++)
        {
            GameObject obj = over_list[i];
            if (obj != null)
            {
                var taskobj = obj.GetComponent<TaskItem>();
                if (taskobj.click_type == 1)
                {
                    reward_total = reward_total + taskobj.taskList_Data.Reward_count *2;
                }              
            }
        }

        // With nothing to collect, no ad is played and only a tip is shown.
        if (reward_total > 0)
        {
            AdControl.Instance.playRewardedVideoAd(1,(bool isover,int adtype) =>
            {
                if (isover)
                {
                    AdControl.Instance.saveAppStaticCum("9005");
                    StartCoroutine(oneAward());
                }
            });           
        } else
        {
            UIManager._instance.ShowTips("暂无奖励领取");
        }
    }

    public void Close()
    {
        Hide();
    }

}
