/// <summary>
/// 资源类型. Res.cs writes Skill and SkillResManager writes skill for the same pickup, so skill is
/// the same value as Skill; buff is written lower case only.
/// </summary>
public enum ResType
{
    Chest,
    Soldier,
    Skill,
    skill = Skill,
    buff,
}
