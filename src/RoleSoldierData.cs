using System.Collections.Generic;

/// <summary>
/// Reply of Wddjw/getSoliderConfig.
/// </summary>
public class RoleSoldierData
{
    public List<RoleSoldierList> Data { get; set; }
}

/// <summary>
/// 小兵; the server sends most numbers as strings.
/// </summary>
public class RoleSoldierList
{
    public string Id { get; set; }
    public string Config_id { get; set; }
    public string Name { get; set; }
    public string Grade { get; set; }
    public string Quality { get; set; }
    //3为远程
    public string Type { get; set; }
    public string Des { get; set; }
    //觉醒需要的等级
    public int Quality_lock { get; set; }
    //是否解锁 0否 1是
    public int Is_unclock { get; set; }
    public List<int> Upgrade_num { get; set; }
    //每个品质的战力/血量/防御
    public List<int> Solider_fighting { get; set; }
    public List<int> Solider_hp { get; set; }
    public List<int> Solider_defense { get; set; }
}
