/*
 * Pure data definitions for chests with no methods. ChestDefine holds a chest's combat stats,
 * three odds values, a red-bag range and display strings. ChestResDefine holds three spawn-rule
 * lists for a level type.
 */
using System.Collections.Generic;
//宝箱定义
public class ChestDefine
{
    public int ConfigID { get; set; }
    public int HP { get; set; } 
    /// <summary>
    /// Starts at -1 unless overwritten by data.
    /// </summary>
    public float AttackCD { get; set; } = -1;
    public int Attack { get; set; }
    public int Defense { get; set; }

    public int RedBagOdds { get; set; }
    public int BuffOdds { get; set; }
    public int SkillOdds { get; set; }


    public int RedBagLeft { get; set; }
    public int RedBagRight { get; set; }


    public string Name { get; set; } = "";
    public string Res { get; set; } = "";
}

public class ChestResDefine
{
    public Managers.LEVEL_TYPE LeveType { get; set; } 
    //刷怪规则
    public List<int> SpawnCount1 { get; set; } = new();
    //刷怪规则
    public List<int> SpawnCount2 { get; set; } = new();
    //刷怪规则
    public List<int> SpawnCount3 { get; set; } = new();
}
