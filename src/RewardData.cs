using System.Collections.Generic;

/// <summary>
/// Reply of Wddjw/getRewardConfig: the tier rewards.
/// </summary>
public class RewardData
{
    public List<RewardList> Data { get; set; }
}

public class RewardList
{
    public int Id { get; set; }
    //需要的段位
    public int Grade { get; set; }
    public string Reward_name { get; set; }
    public int Reward_num { get; set; }
    //"0"金币 "1"钻石
    public string Reward_type { get; set; }
    //0未领取 1已领取
    public int Receive { get; set; }
}
