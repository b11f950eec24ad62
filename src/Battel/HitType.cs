namespace Battel
{
    /// <summary>
    /// 伤害类型. A Rebound hit is never reflected again.
    /// </summary>
    public enum HitType
    {
        None,
        Rebound,    //反伤
    }
}
