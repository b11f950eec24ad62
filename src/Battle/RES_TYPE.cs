namespace Battle
{
    /// <summary>
    /// 宝箱掉落类型, also the keys of Chest.OpenWeight. 0 is no drop, so an unset ChestData slot
    /// (ResType2) is not read as a red bag.
    /// </summary>
    public enum RES_TYPE
    {
        RedBag = 1, //红包
        Skill,      //技能
        Buff,       //buff
    }
}
