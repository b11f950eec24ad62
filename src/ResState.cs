/// <summary>
/// 资源状态. Res sets Wait when it is placed; the FSM states look for resources in None. Both mean
/// "lying on the map, free to take", so None is the same value as Wait; Picked is taken.
/// </summary>
public enum ResState
{
    Wait,
    None = Wait,
    Picked,
}
