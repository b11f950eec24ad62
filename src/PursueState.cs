/*
 * Makes the AI chase the shared PursuitTarget. Each frame it sets sprinting, moves toward the
 * soldier closest around the target, and points its own soldiers at the target. It switches to
 * Attack when that soldier is within AttackRadius. It gives up to RandomMove when the soldier is
 * beyond SeekRadius or the target can no longer be attacked.
 */
using UnityEngine;

public class PursueState : IState
{
    private FSM manager;
    private Enemy owner;
    AIDefine define;
    Parameter parameter;
    GameRole PursuitTarget { get { return parameter.PursuitTarget; } set { parameter.PursuitTarget = value; } }
    float timer;

    public PursueState(FSM manager)
    {
        this.manager = manager;
        this.owner = manager.owner;
        this.define = manager.Define;
        this.parameter = manager.parameter;
    }

    public void OnEnter()
    {
    }

    public void OnUpdate()
    {
        timer += Time.deltaTime;
        if (PursuitTarget != null && PursuitTarget.gameObject != null && PursuitTarget.IsCanBeAttack())
        {
            owner.jipao(true);
            owner.Attack_target = PursuitTarget.gameObject;
            var enemy_inRangobj = owner.findclosestSoliderAround(PursuitTarget);
            // The AI heads for the soldier closest around the target rather than for the target
            // itself.
            owner.AIMove(enemy_inRangobj.transform.position);

            owner.setSoliderAtkTarget(PursuitTarget.gameObject); // 设置小兵攻击其他单位

            float distance = Vector3.SqrMagnitude(enemy_inRangobj.transform.position - owner.transform.position);
            // With AttackRadius 5 and SeekRadius 10: under 25 squared units it attacks, over 100
            // it gives up, and between the two it keeps chasing.
            if (distance < Mathf.Pow(parameter.AttackRadius, 2))
            {
                // The target is passed on through AttackTarget, because OnExit clears
                // PursuitTarget and Attack reads only AttackTarget.
                parameter.AttackTarget = PursuitTarget;
                manager.TransitionState(StateType.Attack);
                return;
            }
            else
            {
                if (distance > Mathf.Pow(parameter.SeekRadius, 2))
                {
                    manager.TransitionState(StateType.RandomMove);
                    return;
                }
            }

        }
        else
        {
            manager.TransitionState(StateType.RandomMove);
            return;
        }
    }

    public void OnExit()
    {
        owner.Attack_target = null;
        PursuitTarget = null;
    }

    public void OnArrmyBeHit(GameRole attackRole)
    {
        // Hits from the current target are ignored so the chase continues; any other attacker is
        // re-evaluated.
        if (attackRole != null && attackRole != PursuitTarget)
            manager.CheckAttackToRole(attackRole);
    }
}
