using System.Collections.Generic;

/// <summary>
/// Reply of Gameapi/getRedBalance.
/// </summary>
public class RedBalanceData
{
    public RedBalanceInfo Data { get; set; }

    public class RedBalanceInfo
    {
        //红包余额(元)
        public float Money { get; set; }
        //普通提现金额
        public List<float> Withdrawal_amount { get; set; }
        //特殊(一次性)提现金额
        public List<float> Special_arr { get; set; }
        //特殊金额状态 0未提 1已提
        public List<int> Special_status { get; set; }
    }
}
