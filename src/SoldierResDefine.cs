//士兵刷新定义
public class SoldierResDefine
{
    /// <summary>
    /// The level type these soldier spawn settings apply to. The other fields carry no defaults, so
    /// any left unset stay zero.
    /// </summary>
    public Managers.LEVEL_TYPE LeveType { get; set; }

    //最大出现数量
    public int MaxCount { get; set; }
    //最大数量
    public int MaxTotalCount { get; set; }
    //刷怪时间
    public float SpawnTime { get; set; }
    //刷怪数量
    public int SpawnCount { get; set; }
    //开始刷士兵数量
    public int StartSpawnCount { get; set; }
}
