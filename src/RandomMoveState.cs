/*
 * Runs the default wandering state, walking toward random safe points. An enemy in range switches
 * to pursuit or escape, and a nearby waiting resource switches to MoveToRes.
 */
using Battle;
using Tools;
using UnityEngine;

public class RandomMoveState : IState
{
    private FSM manager;
    private Enemy owner;
    AIDefine define;
    Parameter parameter;
    Vector3 random_point { get { return parameter.random_point; } set { parameter.random_point = value; } }

    public RandomMoveState(FSM manager)
    {
        this.manager = manager;
        this.owner = manager.owner;
        this.define = manager.Define;
        this.parameter = manager.parameter;
    }

    public void OnEnter()
    {
        // Clears any point left over from an earlier visit.
        random_point = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
    }

    public void OnUpdate()
    {
        if (manager.IsChangedStateByRange())
            return;

        // MoveToResState.OnEnter looks the resource up again, so this result serves only to decide
        // the switch.
        var res=    manager.getRangRes();

        if (res != null)
        {
            manager.TransitionState(StateType.MoveToRes);
        }
        else
        {
            // A new point is drawn when the current one is outside the safe box, within 1.5 units
            // of the owner, or off the navigation mesh.
            if (!CBattle.Instance.IsInSecurityBox(random_point)||owner.Distance(random_point)<=1.5f||!ToolMono.IsPointInNev(random_point))
            {
                Vector3 point;
                CBattle.Instance.GetSecurityRandomPos(out point);
                random_point = point;
            }

            owner.AIMove(random_point);
        }

    }

    public void OnExit()
    {
        random_point = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
    }

    public void OnArrmyBeHit(GameRole attackRole)
    {
        manager.CheckAttackToRole(attackRole);
    }
}
