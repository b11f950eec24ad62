/*
 * Skill spawn settings per level type: a cap, a starting count and a spawn-count list.
 */
using System.Collections.Generic;
//技能刷新定义
public class SkillResDefine
{
    public Managers.LEVEL_TYPE LeveType { get; set; }

    //最大出现数量
    public int MaxCount { get; set; }
    //开始刷Skill数量
    public int StartSpawnCount { get; set; }
    //刷怪规则
    public List<int> SpawnCount { get; set; } = new List<int>();
}
