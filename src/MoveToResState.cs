/*
 * Walks the AI toward a waiting resource chosen on entry. Each frame a nearby enemy takes
 * priority. Reaching a chest's hit distance switches to AttackChest. A soldier resource is dropped
 * when the soldier list is full, and an invalid target sends the FSM back to RandomMove.
 */
using UnityEngine;

public class MoveToResState : IState
{
    private FSM manager;
    private Enemy owner;
    AIDefine define;
    Parameter parameter;
    Res ResTarget { get { return parameter.ResTarget; } set { parameter.ResTarget = value; } }

    public MoveToResState(FSM manager)
    {
        this.manager = manager;
        this.owner = manager.owner;
        this.define = manager.Define;
        this.parameter = manager.parameter;
    }

    public void OnEnter()
    {
        // May be null; the first update then finds no valid target and returns to RandomMove.
        ResTarget = manager.getRangRes();
    }

    public void OnUpdate()
    {
        if (manager.IsChangedStateByRange())
            return;

        if (manager.isResTargetExist(ResTarget))
        {
            // The move order is issued before the checks, so it still applies on the frame the
            // state switches.
            owner.AIMove(ResTarget.transform.position);
            // Only chests lead to AttackChest; for any other resource type the AI just keeps
            // walking to it.
            if (ResTarget.ResType == ResType.Chest && owner.IsInAttackRange(ResTarget.transform.position, owner.GetIBeHit(ResTarget.gameObject).Minidistance))
            {
                manager.TransitionState(StateType.AttackChest);
                return;
            }
            else if(ResTarget.ResType == ResType.Soldier && owner.issoliderlistMax())
            {
                manager.TransitionState(StateType.RandomMove);
                return;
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
        ResTarget = null;
    }

    public void OnArrmyBeHit(GameRole attackRole)
    {
        manager.CheckAttackToRole(attackRole);
    }
}
