using System.Collections.Generic;

/// <summary>
/// Reply of Gameapi/getWxWithdrawalLog.
/// </summary>
public class TXLogData
{
    public List<TXLogList> Data { get; set; }
}

/// <summary>
/// 提现记录
/// </summary>
public class TXLogList
{
    public string Money { get; set; }
    public string Addtime { get; set; }
    //状态, the icon index in TXLogItem
    public int Status { get; set; }
}
