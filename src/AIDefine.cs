/*
 * Holds plain configuration rows with no logic. AIDefine describes one AI behaviour for a level
 * type and config ID. BuffResDefine gives buff spawn limits for a level type. Any value not filled
 * from data keeps the default set here.
 */
using System.Collections.Generic;
//AI玩法定义
public class AIDefine
{
    //玩法类型
    public Managers.LEVEL_TYPE LevelType { get; set; } = Managers.LEVEL_TYPE.Guide;

    //配置ID，同一个级别情况下，不同的AI玩法
    //如果同一个配置ID下，有多种AI玩法，随机选取一个

    public int ConfigId { get; set; }
    //主基地攻击次数
    public float AttackRate { get; set; } = 1f;

    //是否追击
    public bool IsPursue { get; set; } = true;

    //最小士兵数
    public int MinAttackSoldirCount { get; set; }

    //最小士兵比例
    public float MinAttackSoldirRate { get; set; }

    //追击士兵数
    public float PursueSoldirCount { get; set; } = 3;

    //追击士兵比例
    public float PursueSoldirRate { get; set; }

    //追击HP比例
    public float PursueHpRate { get; set; }

    //是否比玩家更强
    public bool IsStronger { get; set; } = true;

    //权值
    public int Rate { get; set; } = 1;

    /// <summary>
    /// Defaults to an empty string rather than null.
    /// </summary>
    public string name { get; set; } = "";

}

public class BuffResDefine
{
    public Managers.LEVEL_TYPE LeveType { get; set; }
    //最大出现数量
    public int MaxCount { get; set; }
    //开始刷buff数量
    public int StartSpawnCount { get; set; }
    //刷怪规则
    public List<int> SpawnCount { get; set; } = new List<int>();
 
}
