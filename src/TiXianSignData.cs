using System.Collections.Generic;

/// <summary>
/// Reply of api/getSignInfoNew: sign-in progress per cash-out amount.
/// </summary>
public class TiXianSignData
{
    public List<TiXianSignList> Data { get; set; }
}

public class TiXianSignList
{
    //金额, as text ("0.3")
    public string Money { get; set; }
    //已签到天数
    public int Day { get; set; }
    //今天是否已签到
    public int Status { get; set; }
}
