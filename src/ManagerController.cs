using UnityEngine;

/// <summary>
/// 货币、体力、角色与任务的修改: changes GameData at once, tells the listeners, then reports to
/// the server, whose updateUserInfo reply replaces player_data.
/// </summary>
public static class ManagerController
{
    public delegate void OnCoinChange(int value);
    //金币变化
    public static event OnCoinChange CoinChange;
    //钻石变化
    public static event OnCoinChange DiamonChange;
    //体力变化
    public static event OnCoinChange TiliChange;
    //使用角色变化
    public static event OnCoinChange RoleChange;

    /// <summary>
    /// Called every frame by UIManager. The stamina countdown runs in TiliControll and the server
    /// refills stamina, so there is no timed work here.
    /// </summary>
    public static void Update()
    {
    }

    //修改金币, value is the amount to add (negative to spend)
    public static void changeCoin(int value)
    {
        GameData.player_data.Data.Coin += value;
        CoinChange?.Invoke(GameData.player_data.Data.Coin);
        //2 加编号
        NetControl.Instance.UpdateUserInfo(value, "coin", 2, (bool result) =>
        {
            if (result)
            {
                CoinChange?.Invoke(GameData.player_data.Data.Coin);
            }
        });
    }

    //修改钻石
    public static void changeDiamon(int value)
    {
        GameData.player_data.Data.Diamonds += value;
        DiamonChange?.Invoke(GameData.player_data.Data.Diamonds);
        NetControl.Instance.UpdateUserInfo(value, "diamonds", 2, (bool result) =>
        {
            if (result)
            {
                DiamonChange?.Invoke(GameData.player_data.Data.Diamonds);
            }
        });
    }

    /// <summary>
    /// Adds value stamina through the server, which answers the new stamina and the seconds to
    /// the next refill. 0 only refreshes; its reply reaches listeners that subscribe after the call
    /// (TiliControll refreshes in OnEnable, before its Start subscribes).
    /// </summary>
    public static void changeTili(int value)
    {
        PlayerData.PlayerInfo data = GameData.player_data.Data;
        if (value != 0)
        {
            data.Tili += value;
        }
        TiliChange?.Invoke(data.Tili);
        NetControl.Instance.setUserPower(value, (bool result) =>
        {
            if (!result)
            {
                //服务器拒绝, the local change is taken back
                GameData.player_data.Data.Tili -= value;
            }
            TiliChange?.Invoke(GameData.player_data.Data.Tili);
        });
    }

    //更换使用的角色
    public static void changeRole(int roleId)
    {
        GameData.player_data.Data.Player_id = roleId;
        //1 改编号
        NetControl.Instance.UpdateUserInfo(roleId, "player_id", 1);
        RoleChange?.Invoke(roleId);
    }

    /// <summary>
    /// 角色养成上报. modelType: 1 看视频解锁, 2 金币升级, 3 视频升级(突破), 4 强化.
    /// </summary>
    public static void AddRoleUpAction(string configId, int value, int modelType)
    {
        NetControl.Instance.updateHeroData(configId, value, modelType, (bool isOver, string data) =>
        {
            if (!isOver)
            {
                Debug.Log("角色数据上报失败：" + configId + " " + modelType);
            }
        });
    }

    /// <summary>
    /// 任务计数: reports one more of tag ("login", "winer", "baoxiang", "play", "guanggao"),
    /// counts it in the local task list and tells the task panel.
    /// </summary>
    public static void saveTask(string tag)
    {
        NetControl.Instance.saveDayTaskCount(tag, 1);
        if (GameData.task_data != null && GameData.task_data.Data != null)
        {
            foreach (TaskList task in GameData.task_data.Data)
            {
                if (task.Type == tag && task.Status == 0 && task.Pass_count < task.Count)
                {
                    task.Pass_count++;
                }
            }
        }
        EventDispatcher.Instace.dispatchEvent(new Event(EventType.TASK_UPDATE));
    }
}
