/*
 * Runs one AI state that, on entry, picks the chest resource nearest the owner. Each frame it
 * first lets the FSM's range check hand control to pursuit or escape. If that does not happen, it
 * attacks the chest once the owner is within the chest's hit distance. It returns to random
 * movement when the chest no longer counts as a valid target.
 */
using Battle;
using UnityEngine;

public class AttackChestState : IState
{
    private FSM manager;
    private Enemy owner;
    AIDefine define;
    Parameter parameter;
    /// <summary>
    /// Reads and writes the FSM's shared Parameter, so the chosen chest is also seen by the other
    /// states and by the gizmo drawing until OnExit clears it.
    /// </summary>
    Res ResTarget { get { return parameter.ResTarget; } set { parameter.ResTarget = value; } }

    public AttackChestState(FSM manager)
    {
        this.manager = manager;
        this.owner = manager.owner;
        this.define = manager.Define;
        this.parameter = manager.parameter;
    }

    public void OnEnter()
    {
        ResTarget = CBattle.Instance.BattleResManager.ChestResManager.GetRecentRes(owner.transform.position);

    }

    public void OnUpdate()
    {
        // A nearby enemy takes priority; when a transition happened this state has already been
        // exited and must not go on.
        if (manager.IsChangedStateByRange())
            return;

        if (manager.isResTargetExist(ResTarget))
        {
            // The attack starts only inside the hit distance that the chest itself reports;
            // outside it this state issues no move order.
            if (ResTarget.ResType == ResType.Chest && owner.IsInAttackRange(ResTarget.transform.position, owner.GetIBeHit(ResTarget.gameObject).Minidistance))
            {
                owner.Attack_target = ResTarget.gameObject;
                owner.Attack(ResTarget.gameObject);
            }


        }
        else
        {
            manager.TransitionState(StateType.RandomMove);
        }

    }

    public void OnExit()
    {
        owner.Attack_target = null;
        ResTarget = null;
    }

    public void OnArrmyBeHit(GameRole attackRole)
    {
        manager.CheckAttackToRole(attackRole);
    }
}
