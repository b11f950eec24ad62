/*
 * Hero config reply: a list of heroes, each with per-quality fighting values and an unlock state
 * counted in watched videos.
 */
using System.Collections.Generic;

/// <summary>
/// Reply of Wddjw/getHeroConfig.
/// </summary>
public class RoleData
{
    public List<RoleList> Data { get; set; }
}

/// <summary>
/// 角色(大哥)
/// </summary>
public class RoleList
{
    public int Id { get; set; }
    public string Config_id { get; set; }
    public string Name { get; set; }
    public int Grade { get; set; }
    public int Quality { get; set; }
    //每个品质的战力
    public List<int> Role_fighting { get; set; }
    //强化等级
    public int Strength_lv { get; set; }
    //已观看解锁视频次数
    public int Is_unclock { get; set; }
    //解锁需要观看的次数
    public int NeedClockCount { get; set; }
    public List<int> Upgrade_num { get; set; }

    //是否已解锁
    public bool IsUnClock
    {
        // Unlocked once the watched count reaches the needed count, so a NeedClockCount of 0
        // counts as unlocked from the start.
        get { return Is_unclock >= NeedClockCount; }
    }
}
