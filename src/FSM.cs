/*
 * Drives one Enemy's AI. Start builds one reusable object per StateType, enters RandomMove and
 * subscribes to the owner's hit event; Update then forwards each frame to the current state. All
 * states share a single Parameter instance and hand targets to each other by writing a field
 * before calling TransitionState. The other methods are shared decisions the states call: finding
 * nearby resources and enemies, choosing pursuit or escape, and checking resource targets. Define
 * must be assigned before Start, because each state copies it in its constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.Collections;
using Battle;

public class FSM : MonoBehaviour
{
    /// <summary>
    /// One instance per state type, reused on every transition, so fields inside a state keep their
    /// values between visits.
    /// </summary>
    private Dictionary<StateType, IState> states = new Dictionary<StateType, IState>();
    private IState  currentState;
    [ReadOnly]
    public string AIName="";
    public Parameter parameter = new Parameter();
    [ReadOnly]
    public bool isFinal;
    public bool IsFinal
    {
        get
        {
            // Refreshes the inspector-visible field on each read so it shows the current battle
            // phase.
            isFinal=CBattle.Instance.IsFinal();
            return isFinal;
        }
    }

    public Enemy owner;
    private AIDefine define;
    public AIDefine Define { get { return define; } set
        {
            define = value;
            AIName = define.name;
        } }

    private void Start()
    {
        // Must come before the states are built, because their constructors copy manager.owner.
        owner = GetComponent<Enemy>();
        states.Add(StateType.RandomMove, new RandomMoveState(this));
        states.Add(StateType.MoveToRes, new MoveToResState(this));
        states.Add(StateType.AttackChest, new AttackChestState(this));
        states.Add(StateType.Pursuit, new PursueState(this));
        states.Add(StateType.Escape, new EscapeState(this));
        states.Add(StateType.Attack, new AttackState(this));
        TransitionState(StateType.RandomMove);
        // Subscribed after the first transition, so currentState is already set when a hit
        // arrives.
        owner.OnArrmyBehit += OnArrmyBeHit;
    }

    private void OnArrmyBeHit(GameRole attackRole)
    {
        currentState.OnArrmyBeHit(attackRole);
    }

    private void OnDestroy()
    {
        owner.OnArrmyBehit -= OnArrmyBeHit;
    }
    private void Update()
    {
       currentState.OnUpdate();
    }

    /// <summary>
    /// The old state's OnExit runs before the new state's OnEnter, so fields an exiting state
    /// clears are empty before the next state starts. A type missing from the dictionary throws
    /// here.
    /// </summary>
    public void TransitionState(StateType type)
    {
        if (currentState != null)
            currentState.OnExit();
        parameter.stateType = type;
        currentState = states[type];
        currentState.OnEnter();
    }

    public Res getRangRes()
    {
        // Searches three times SeekRadius. The last argument is true only while the soldier list
        // is not full. Only resources in state Wait count.
        var res = FindContrller.Instance.getMinRes(transform.position, parameter.SeekRadius*3,!owner.issoliderlistMax());
        // A null result or a resource not in state Wait both count as nothing found.
        if (res == null || res.State != ResState.Wait)
        {
            return null;
        }
        return res;
    }

    internal bool IsChangedStateByRange()
    {
        // In the final phase the search radius is infinite, so any enemy found triggers a
        // reaction; otherwise only enemies within SeekRadius do.
        var attackRole = IsFinal?FindContrller.Instance.getMinEnemy(gameObject, transform.position, int.MaxValue, float.PositiveInfinity): FindContrller.Instance.getMinEnemy(gameObject, transform.position, int.MaxValue, parameter.SeekRadius);

        return CheckAttackToRole(attackRole);
    }

    /// <summary>
    /// Null returns false. Any other role always causes a transition, to Pursuit when attacking is
    /// allowed or to Escape otherwise, and returns true.
    /// </summary>
    public bool CheckAttackToRole(GameRole role)
    {
        if (role != null)
        {
            if (IsSpiteAttack(role))
            {
                parameter.PursuitTarget = role;
                TransitionState(StateType.Pursuit);
                return true;
            }
            else
            {
                parameter.EscapeTarget = role;
                TransitionState(StateType.Escape);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// In the final phase this always allows the attack. For example, with MinAttackSoldirCount 3,
    /// MinAttackSoldirRate 0.5 and 10 max soldiers, at least 5 soldiers are needed; when IsStronger
    /// is set, the enemy must also not be stronger.
    /// </summary>
    public bool IsSpiteAttack(GameRole enemy)
    {
        if (IsFinal)
            return true;
        return owner.cursolidercount >= define.MinAttackSoldirCount && owner.cursolidercount >= owner.Maxsolidernumber * define.MinAttackSoldirRate && (!define.IsStronger || !owner.isEnemyStronger(enemy));
    }


    /// <summary>
    /// Never true in the final phase. For example, with PursueSoldirCount 2, PursueSoldirRate 0.3,
    /// 10 max soldiers and PursueHpRate 0.3: 3 or fewer soldiers, or health at most 30% of max,
    /// combined with a stronger enemy, gives true.
    /// </summary>
    public bool isPursue(GameRole enemy)
    {
        if (IsFinal)
            return false;
        return (owner.cursolidercount <= define.PursueSoldirCount || owner.cursolidercount <= owner.Maxsolidernumber * define.PursueSoldirRate || owner.Cur_hp <= owner.Max_hp * define.PursueHpRate) && owner.isEnemyStronger(enemy);
    }

    /// <summary>
    /// A resource counts only while it exists, is in state Wait and lies inside the safe area.
    /// </summary>
    public bool isResTargetExist(Res res)
    {
        if (res == null || !res.gameObject)
        {
            return false;
        }
        else
        {
            if (res.State != ResState.Wait || !res.IsInSecurity)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Editor gizmos: the seek radius in white, the random and resource points in blue, and the
    /// escape point in red.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(owner.transform.position, parameter.SeekRadius);
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(parameter.random_point, 1);
        if (parameter.ResTarget != null)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(parameter.ResTarget.transform.position + Vector3.up, 1);
        }
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(parameter.escape_point, 1);
    }
}
