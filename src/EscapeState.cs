/*
 * Makes the AI flee from the shared EscapeTarget. On entry, and whenever the current point is
 * reached or no longer valid, it picks an escape point by probing directions away from the target.
 * If no probe succeeds it falls back to a nearby resource or a random safe position. Updates run
 * at most every 0.2 seconds and only on frames whose counter matches the owner's camp digit, which
 * spreads the work across units. It turns to Pursuit once the owner is strong enough, and to
 * RandomMove when the target is lost or farther than twice SeekRadius.
 */
using Battle;
using Tools;
using UnityEngine;

public class EscapeState : IState
{
    private FSM manager;
    private Enemy owner;
    AIDefine define;
    Parameter parameter;
    GameRole EscapeTarget { get { return parameter.EscapeTarget; } set { parameter.EscapeTarget = value; } }
    Vector3 escape_point { get { return parameter.escape_point; } set { parameter.escape_point = value; } }
    float timer;
    const float waitTime =0.2f;
    int times;
    /// <summary>
    /// Angles in degrees, tried in order: straight away first, then widening to ±30, ±60 and ±90.
    /// </summary>
    int[] EscapeAngle = new int[] { 0, 30, -30, 60, -60, 90, -90 };   //逃跑的方向的方向角度

    public EscapeState(FSM manager)
    {
        this.manager = manager;
        this.owner = manager.owner;
        this.define = manager.Define;
        this.parameter = manager.parameter;
    }

    public void OnEnter()
    {
        RefreshEscapePoint();
    }

    public void OnUpdate()
    {
        timer += Time.deltaTime;
        times++;
        if (timer < waitTime)
        {
            return;
        }
        // Runs only on frames where the counter's last digit equals the camp's last digit; for
        // example, camp 13 acts when times ends in 3. Until then timer keeps growing, so the 0.2
        // second wait is a minimum.
        if (times%10!=owner.Item_camp%10)
        {
            return;
        }
        // Keeps the counter bounded; the reset is only reached on a frame that passed the camp
        // check.
        if (times >= 100000)
        {
            times = 0;
        }
        timer = 0;
        if (EscapeTarget != null && EscapeTarget.gameObject != null && EscapeTarget.IsCanBeAttack())
        {
            if (manager.IsSpiteAttack(EscapeTarget))
            {
                parameter.PursuitTarget = EscapeTarget;
                manager.TransitionState(StateType.Pursuit);
                return;
            }
            else
            {
                // Squared compare against twice SeekRadius: with SeekRadius 10 the target must be
                // more than 20 units away (400 squared) before the AI stops fleeing.
                if (Vector3.SqrMagnitude(EscapeTarget.transform.position - owner.transform.position) > Mathf.Pow(parameter.SeekRadius * 2, 2))
                {
                    manager.TransitionState(StateType.RandomMove);
                    return;
                }
                else
                {
                    owner.jipao(true);
                    // Asks for skill 6 on every processed update while fleeing.
                    owner.useskill(Gameconfig.skill6.skillid, Gameconfig.skill6.duartion, Gameconfig.skill6.atkarea);
                    // A new point is picked when the current one is outside the safe box, within 1
                    // unit of the owner, or off the navigation mesh.
                    if (!CBattle.Instance.IsInSecurityBox(escape_point)||owner.Distance(escape_point) <= 1.0f||!ToolMono.IsPointInNev(escape_point))
                    {
                        RefreshEscapePoint();
                    }
                    owner.AIMove(escape_point);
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
        // Infinity marks "no point" in the shared Parameter, so the next visit does not reuse this
        // escape point.
        escape_point = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        EscapeTarget = null;
    }

    /// <summary>
    /// Fallback: heads for the nearby waiting resource from getRangRes if there is one, otherwise
    /// for a random safe position.
    /// </summary>
    private  void RefreshEscapePointRandom()
    {
      var res=  manager.getRangRes();
        if (res != null)
        {
            escape_point = res.transform.position;
        }
        else
        {
            Vector3 point;
            CBattle.Instance.GetSecurityRandomPos(out point);
            escape_point = point;
        }

    }
    /// <summary>
    /// For each angle it samples points from 15 down to 2 units along the rotated direction. The
    /// first point inside the safe box and on the navmesh is taken, so the most direct angle wins,
    /// and within it the farthest point. All 14 distances are tried before the direction turns by
    /// 30 degrees.
    /// </summary>
    private void RefreshEscapePoint()
    {
        var direction = GetEscapeDirection();                             //获取逃跑方向的方向向量

        for (int i = 0; i < EscapeAngle.Length; i++)
        {
            var newDirection = Quaternion.AngleAxis(EscapeAngle[i], Vector3.up) * direction;   //根据角度该改方向向量
            for (int j = 15; j >=2 ; j--)
            {
                var center = owner.transform.position + newDirection * j;
                if (CBattle.Instance.IsInSecurityBox(center)&&ToolMono.IsPointInNev(center))
                {
                    escape_point = center;
                    return;
                } 
         
            }
        }
        RefreshEscapePointRandom();
    }

    
        private Vector3 GetEscapeDirection()
    {
        // Needs EscapeTarget to be set; every path into Escape writes parameter.EscapeTarget
        // before transitioning, and OnEnter calls this.
        return ToolMono.GetDirection(EscapeTarget.transform.position, owner.transform.position);
    }
    /// <summary>
    /// Hits taken while fleeing are ignored and do not change the target.
    /// </summary>
    public void OnArrmyBeHit(GameRole attackRole)
    {
    }
}
