/*
 * Rank-list reply shapes: Data holds the player's own entry and the ranked list, each entry giving
 * rank, name and star count.
 */
using System.Collections.Generic;

/// <summary>
/// Reply of wddjw/getRankList.
/// </summary>
public class RankData
{
    public RankList Data { get; set; }
}

public class RankList
{
    //自己的排名
    public RankUserInfo my_info { get; set; }
    public List<RankUserInfo> list { get; set; }
}

public class RankUserInfo
{
    public int rank { get; set; }
    public string name { get; set; }
    public int star { get; set; }
}
