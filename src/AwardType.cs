/// <summary>
/// 段位奖励类型 (GradingDefine.AwardType1..3)
/// </summary>
public enum AwardType
{
    None,
    Coin,       //金币
    Diamond,    //钻石
    Tili,       //体力
}
