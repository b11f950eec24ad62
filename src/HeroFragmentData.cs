using System.Collections.Generic;

/// <summary>
/// Reply of Wddjw/getFragmentData.
/// </summary>
public class HeroFragmentData
{
    public List<HeroFragmentList> Data { get; set; }
}

/// <summary>
/// 英雄碎片
/// </summary>
public class HeroFragmentList
{
    public int Item_num { get; set; }
}
