/// <summary>
/// 角色状态. 0 (None) means not set yet; Test.Detection compares the state with 0.
/// </summary>
public enum RoleState
{
    None = 0,
    Wait,           //等待被拾取(未开战)
    Idle,
    Move,
    Attack,
    AttackCd,
    PrepareAttack,
    Pause,
    UsingSkill,
    Die,
    Dead,
}
