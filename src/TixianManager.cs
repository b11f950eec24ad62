/*
 * Lazily created singleton holding a fixed table that maps each cash-out amount in yuan to the
 * level clears and sign-in days it needs; nothing here checks a player against it. Keys are
 * floats, so a lookup must use the same float value, such as 0.3f.
 */
using System.Collections.Generic;

/// <summary>
/// 提现条件: for each cash-out amount, the levels to pass and the days to sign in.
/// </summary>
public class TixianManager
{
    private static TixianManager _instance;
    public static TixianManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TixianManager();
            }
            return _instance;
        }
    }

    //key: 提现金额(元)
    public Dictionary<float, tixianStruct> tixian_config = new Dictionary<float, tixianStruct>()
    {
        { 0.3f, new tixianStruct { count = 0, sign_day = 1 } },
        { 0.5f, new tixianStruct { count = 1, sign_day = 2 } },
        { 0.8f, new tixianStruct { count = 2, sign_day = 3 } },
        { 1f, new tixianStruct { count = 3, sign_day = 3 } },
        { 5f, new tixianStruct { count = 10, sign_day = 5 } },
        { 10f, new tixianStruct { count = 20, sign_day = 7 } },
        { 20f, new tixianStruct { count = 30, sign_day = 7 } },
        { 50f, new tixianStruct { count = 50, sign_day = 7 } },
        { 100f, new tixianStruct { count = 100, sign_day = 7 } },
    };
}

/// <summary>
/// A value type, so a struct read from tixian_config is a copy and changes to it do not reach the
/// table.
/// </summary>
public struct tixianStruct
{
    //需要通关次数
    public int count;
    //需要签到天数
    public int sign_day;
}
