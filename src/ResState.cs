/// <summary>
/// 资源状态: Res sets Wait when it is placed (free to take) and Picked once taken.
/// </summary>
public enum ResState
{
    None,
    Wait,
    Picked,
}
