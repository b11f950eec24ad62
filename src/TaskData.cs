using System.Collections.Generic;

/// <summary>
/// Reply of api/getDayTaskList.
/// </summary>
public class TaskData
{
    public List<TaskList> Data { get; set; }
}

/// <summary>
/// 每日任务
/// </summary>
public class TaskList
{
    public int Id { get; set; }
    //guanggao, baoxiang, winer, play, login
    public string Type { get; set; }
    public string Detail { get; set; }
    public int Count { get; set; }
    public int Pass_count { get; set; }
    //0进行中 1完成 2已领取
    public int Status { get; set; }
    public string Reward_type { get; set; }
    public int Reward_count { get; set; }
}
