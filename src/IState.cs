/// <summary>
/// FSM 状态
/// </summary>
public interface IState
{
    void OnEnter();
    void OnUpdate();
    void OnExit();
    void OnArrmyBeHit(GameRole attackRole);
}
