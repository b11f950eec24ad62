namespace Managers
{
    /// <summary>
    /// 玩法类型. Guide..Army are consecutive and index the DataManager tables; None is only the
    /// cleared value. MainBattleUIView.StartBtnClick(1) is Single, which opens fightprepare first.
    /// </summary>
    public enum LEVEL_TYPE
    {
        None = -1,
        Guide = 0,  //新手引导
        Single,     //单人
        Army,       //军团
    }
}
