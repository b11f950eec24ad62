/// <summary>
/// 可被攻击的物体类型
/// </summary>
public enum ObjectType
{
    Chest,
}
