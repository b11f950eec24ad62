/*
 * Drives the AI while it fights the shared AttackTarget. Each frame it hands the target to Escape
 * when the owner is judged too weak. Otherwise it measures the soldier closest around the target
 * and switches to Pursuit if that soldier is beyond AttackRadius. When in range it attacks that
 * soldier and counts down a random 1–3 second timer that releases one or two skills. A target that
 * is missing or can no longer be attacked sends the FSM back to RandomMove.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackState : IState
{
    private FSM manager;
    private Enemy owner;
    AIDefine define;
    Parameter parameter;
    GameRole AttackTarget { get { return parameter.AttackTarget; } set { parameter.AttackTarget = value; } }
    float timer;
    float release_time;
    float next_release_time;
    /// <summary>
    /// Skill ids tried in this order when the enemy is stronger; the first ids the owner actually
    /// has are the ones used.
    /// </summary>
    private List<int> skill_id_arr1 = new List<int>() { 5, 6, 1, 3, 4, 2 };

    /// <summary>
    /// Order used when the enemy is not stronger; id 6 is not in this list.
    /// </summary>
    private List<int> skill_id_arr2 = new List<int>() { 2, 3, 4, 1, 5 };

    /// <summary>
    /// Maps a skill id to its config entry for duration and area. It is filled once with ids 1–6,
    /// which covers every id in both lists.
    /// </summary>
    private Dictionary<int, Gameconfig.Skill> skill_direct = new Dictionary<int, Gameconfig.Skill>();

    public AttackState(FSM manager)
    {
        this.manager = manager;
        this.owner = manager.owner;
        this.define = manager.Define;
        this.parameter = manager.parameter;
        skill_direct.Clear();
        skill_direct.Add(1, Gameconfig.skill1);
        skill_direct.Add(2, Gameconfig.skill2);
        skill_direct.Add(3, Gameconfig.skill3);
        skill_direct.Add(4, Gameconfig.skill4);
        skill_direct.Add(5, Gameconfig.skill5);
        skill_direct.Add(6, Gameconfig.skill6);
        // The first release comes 1 to 3 seconds into fighting. The FSM reuses this state object,
        // so the countdown carries over between visits.
        next_release_time = Random.Range(1f, 3f);
        release_time = next_release_time;

    }

    public void OnEnter()
    {

    }

    public void OnUpdate()
    {
        timer += Time.deltaTime;
        if (AttackTarget != null && AttackTarget.gameObject != null && AttackTarget.IsCanBeAttack())
        {
            // isPursue is true when soldiers or health are low and the enemy is stronger; in that
            // case the same target becomes the escape target.
            if (manager.isPursue(AttackTarget))
            {
                parameter.EscapeTarget = AttackTarget;
                manager.TransitionState(StateType.Escape);
            }
            else
            {
                // Distance is measured to the closest soldier around the target, not to the target
                // itself, and that soldier is what gets attacked.
                var enemy_inRangobj = owner.findclosestSoliderAround(AttackTarget);
                var enemy_rangrole = enemy_inRangobj.GetComponent<GameRole>();
                float distance = Vector3.SqrMagnitude(enemy_inRangobj.transform.position - owner.transform.position);

                owner.setSoliderAtkTarget(AttackTarget.gameObject); // 设置小兵攻击其他单位

                // Squared values avoid a square root: with AttackRadius 5 the limit is 25, so a
                // soldier 6 units away (36) sends the FSM to Pursuit.
                if (distance > Mathf.Pow(parameter.AttackRadius, 2))
                {
                    parameter.PursuitTarget = AttackTarget;
                    manager.TransitionState(StateType.Pursuit);
                }
                else
                {
                    owner.Attack_target = enemy_inRangobj;
                    owner.jipao(false);
                    // The skill countdown only advances on frames spent attacking in range,
                    // because this branch is its only caller.
                    CheckReleaseSkill(AttackTarget);
                    owner.Attack(enemy_inRangobj);
                }

            }

        }
        else
        {
            manager.TransitionState(StateType.RandomMove);
        }
    }

    /// <summary>
    /// The shared target is cleared, so anything that enters Attack must set parameter.AttackTarget
    /// first, as PursueState does.
    /// </summary>
    public void OnExit() => AttackTarget = null;
    /// <summary>
    /// Counts release_time down by frame time. At zero it draws a fresh 1–3 second delay, picks a
    /// list, and walks it in order. Ids the owner lacks are skipped until release_num skills have
    /// been used. If the owner has none of the ids, nothing is released, but the delay is still
    /// reset.
    /// </summary>
    protected void CheckReleaseSkill(GameRole enemy)
    {
        release_time -= Time.deltaTime;
        if (release_time <= 0)
        {
            next_release_time = Random.Range(1f, 3f);
            release_time = next_release_time;
            List<int> skill_id_arr = new List<int>();
            if (owner.isEnemyStronger(enemy))
            {
                skill_id_arr = skill_id_arr1;
            }
            else
            {
                skill_id_arr = skill_id_arr2;
            }
            // A roll above 0.2 (about four times in five) releases one skill, otherwise two. For
            // example, roll 0.1 against a stronger enemy, with the owner holding skills 6 and 3: 6
            // is used, then 3.
            var roll = Random.Range(0.0f, 1.0f);
            int release_num = 0;
            if (roll > 0.2)
            {
                release_num = 1;
            }
            else
            {
                release_num = 2;
            }

            for (int i = 0; i < skill_id_arr.Count; i++)
            {
                var skill_id = skill_id_arr[i];
                if (owner.skillexist(skill_id))
                {
                    var skill_data = skill_direct[skill_id];
                    owner.useskill(skill_id, skill_data.duartion, skill_data.atkarea);
                    release_num--;
                    if (release_num <= 0)
                    {
                        return;
                    }
                }
            }

        }

    }

    /// <summary>
    /// Hits taken while fighting are ignored, so a new attacker does not pull the AI away from its
    /// current target.
    /// </summary>
    public void OnArrmyBeHit(GameRole attackRole)
    {
    }
}
