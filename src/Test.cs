/*
 * A scratch MonoBehaviour of button handlers and unit AI helpers. The AI methods form one path:
 * Detection pulls the unit back to its follow target, keeps attacking its current target, or scans
 * for a new one with checkaroundTarget. Attack chases until within 8 units and strikes on a
 * cooldown, and Move trails the follow target at an offset. Update is empty, so these methods run
 * only when called.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    private NavMeshAgent agent;
    public GameObject enemy2;
    private Renderer[] renderers;
    public GameObject Fllow_target;
    public GameObject Attack_target;
    private float temp_cdtime;
    private NavMeshAgent Agent;
    private Animator animator;
    private RoleState Role_State;
    private float disorginal;
    private Vector3 deltadis;
    private bool m_isMoving;
    public NavMeshAgent pAgent;
    public NavMeshAgent sAgent;
    public Text testtext;
    public CanvasGroup tips;
    public float senseRadius = 15f;
    public float followRadius = 3f;
    private List<List<Material>> origialmats = new List<List<Material>>();
    /// <summary>
    /// Seconds between attacks; Attack compares the temp_cdtime accumulator against this value.
    /// </summary>
    private float time_normalattack = 2f;
    private float atkrange = 12f;

    public void Start()
    {
        showtips22();
    }

    public void onbuttonclick111()
    {
        // Zeroing velocity stalls the agent only for a moment; an agent with a path accelerates
        // again.
        pAgent.velocity = Vector3.zero;
    }

    public void onbuttonclick222()
    {
    }

    public void onbuttonclickfloat()
    {
        // Killing the running scale tween lets repeated clicks restart the pop from zero.
        testtext.transform.DOKill();
        testtext.transform.localScale = Vector3.zero;
        testtext.transform.DOScale(Vector3.one, 1f);
    }

    public void ChangeTimescale(float newScale, float duration = 0.15f)
    {
        if (newScale < 0f)
        {
            return;
        }
        // DOTween uses scaled time by default, so a tween that starts at time scale 0 would never
        // advance; 0.1 gives it a start. Example: onbuttonclick eases from 1 to 0.1 over 0.2
        // scaled seconds.
        if (Mathf.Abs(Time.timeScale) < 0.001f)
        {
            Time.timeScale = 0.1f;
        }
        DOTween.To((float value) => { Time.timeScale = value; }, Time.timeScale, newScale, duration).OnUpdate(() =>
        {
            // Values below 0.01 snap to a full pause.
            if (Time.timeScale < 0.01f)
            {
                Time.timeScale = 0f;
            }
        });
    }

    public void onbuttonclick()
    {
        ChangeTimescale(0.1f, 0.2f);
    }

    private void showtips22()
    {
    }

    private void MyPingPong(float from, float to)
    {
        // Each finished move starts the opposite move, so the tip bounces between from and to
        // every 0.6 seconds without end.
        tips.transform.DOLocalMoveY(to, 0.6f).OnComplete(() =>
        {
            MyPingPong(to, from);
        });
    }

    private void ShowTips(CanvasGroup tipCanvasGroup, string msg)
    {
        tipCanvasGroup.GetComponentInChildren<Text>().text = msg;
        tipCanvasGroup.alpha = 0.1f;
        // Kills fades still running on this group so they don't fight the new sequence; the
        // sequence fades in over 0.8 s, holds for 2 s and fades out over 1 s.
        DOTween.Kill(tipCanvasGroup);
        Sequence s = tipCanvasGroup.DOSequence();
        s.Append(tipCanvasGroup.DOFade(1f, 0.8f));
        s.AppendInterval(2f);
        s.Append(tipCanvasGroup.DOFade(0f, 1f));
    }

    private void saveorigialMaterial()
    {
        // Caches the renderers that onmaterialclick later rewrites, plus one material list for
        // each renderer, in the same order.
        renderers = enemy2.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            origialmats.Add(renderers[i].materials.ToList());
        }
    }

    public int SortList(GameObject first, GameObject second)
    {
        // Returns 1 only when first carries the soldier tag and second does not; every other pair
        // counts as equal, so a sort using it can only move soldiers behind non-soldiers.
        if (first.CompareTag(Gameconfig.Instance.solidertag) && !second.CompareTag(Gameconfig.Instance.solidertag))
        {
            return 1;
        }
        return 0;
    }

    public void SetState(RoleState state)
    {
        Role_State = state;
        switch (state)
        {
            case RoleState.Dead:
                break;
            case RoleState.Idle:
                break;
            case RoleState.Attack:
                break;
            case RoleState.AttackCd:
                break;
            case RoleState.Move:
                break;
            case RoleState.PrepareAttack:
                break;
            case RoleState.Pause:
                break;
            case RoleState.UsingSkill:
                break;
        }
    }

    public void FaceTargetImmediately()
    {
        Vector3 dir = (Attack_target.transform.position - transform.position).normalized;
        // Dropping y keeps the unit upright; a zero flat direction, as when the target is straight
        // above, is skipped because LookRotation needs a nonzero vector.
        Vector3 flatDir = new Vector3(dir.x, 0f, dir.z);
        if (flatDir != Vector3.zero)
        {
            Quaternion rotation = Quaternion.LookRotation(flatDir);
            transform.rotation = rotation;
        }
    }

    public void FaceTarget()
    {
        Vector3 dir = (Agent.destination - transform.position).normalized;
        Vector3 flatDir = new Vector3(dir.x, 0f, dir.z);
        if (flatDir != Vector3.zero)
        {
            Quaternion rotation = Quaternion.LookRotation(flatDir);
            // Each call turns deltaTime*5 of the remaining way, about 0.083 at 60 fps, so the turn
            // eases in instead of snapping.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 5f);
        }
    }

    public void Attack(GameObject target_obj)
    {
        Agent.stoppingDistance = 8f;
        // The cooldown counts up on every call, in range or not. Example: called once per frame at
        // 60 fps, the timer passes 2 seconds after about 121 frames; then an attack fires and the
        // timer resets.
        temp_cdtime += Time.deltaTime;
        if (Vector3.Distance(transform.position, target_obj.transform.position) < Agent.stoppingDistance)
        {
            Agent.isStopped = true;
            if (temp_cdtime > time_normalattack)
            {
                temp_cdtime = 0f;
                Debug.Log(gameObject.name + " 正在攻击 " + target_obj.name);
                animator.SetBool("Attacking", true);
                FaceTargetImmediately();
                SetState(RoleState.Idle);
                return;
            }
            SetState(RoleState.Idle);
            animator.SetBool("Attacking", false);
            return;
        }
        // Out of range, the agent resumes and is re-targeted on each call, so its path follows a
        // moving target.
        Agent.isStopped = false;
        Agent.destination = target_obj.transform.position;
        animator.SetBool("running", true);
        FaceTarget();
        Debug.Log(gameObject.name + " 追踪目标 " + target_obj.name);
    }

    private float GetAttackFight()
    {
        // Float Random.Range includes both ends, so damage runs from 30 to 100.
        return Random.Range(30f, 100f);
    }

    private void soliderattack()
    {
        if (Attack_target)
        {
            Debug.Log("soliderattack " + gameObject.name + "打出伤害" + GetAttackFight());
        }
    }

    public GameObject checkaroundTarget()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, atkrange, 1 << LayerMask.NameToLayer("attack"));
        if (colliders.Length <= 1)
        {
            return null;
        }
        List<GameObject> targets = new List<GameObject>();
        for (int i = 0; i < colliders.Length; i++)
        {
            GameObject obj = colliders[i].gameObject;
            if (obj.CompareTag(Gameconfig.Instance.herotag) || obj.CompareTag(Gameconfig.Instance.enemytag) || obj.CompareTag(Gameconfig.Instance.solidertag))
            {
                // Skips this unit and any other object that has the same name.
                if (obj.name != gameObject.name)
                {
                    targets.Add(obj);
                }
            }
        }
        targets = GameLogin.Instance.Bubbling(targets, transform.gameObject);
        int last = targets.Count - 1;
        // Moves entries whose name equals the soldier tag to the back, then Reverse puts them
        // first. Example: [A, S, B] swaps to [A, B, S] and reverses to [S, B, A].
        for (int i = targets.Count - 1; i >= 0; i--)
        {
            if (targets[i].name == Gameconfig.Instance.solidertag)
            {
                if (i < last)
                {
                    GameObject temp = targets[i];
                    targets[i] = targets[last];
                    targets[last] = temp;
                }
                last--;
            }
        }
        targets.Reverse();
        if (targets.Count <= 0)
        {
            return null;
        }
        Attack_target = targets[0];
        return Attack_target;
    }

    public void Move()
    {
        if (Role_State != RoleState.Wait && Fllow_target)
        {
            GameRole role = Fllow_target.GetComponent<GameRole>();
            Vector3 targetPos = Fllow_target.transform.position + deltadis;
            // m_isMoving comes from the previous call, so the unit starts moving one call after it
            // leaves the 2-unit stop radius. Example: speed 3.5 and deltaTime 0.02 move it 0.07
            // units per call.
            if (m_isMoving)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * Agent.speed);
                transform.rotation = Quaternion.Slerp(transform.rotation, Fllow_target.transform.rotation, Time.deltaTime * 5f);
            }
            if (role.Role_State == RoleState.Move)
            {
                animator.SetBool("running", true);
            }
            else if (role.Role_State == RoleState.Idle)
            {
                animator.SetBool("running", false);
            }
            if (Vector3.Distance(transform.position, targetPos) <= 2f)
            {
                m_isMoving = false;
                return;
            }
            m_isMoving = true;
        }
    }

    public void Detection()
    {
        // Role_State == 0 catches the enum's default value, which holds before any SetState call.
        if (Role_State == RoleState.Wait || Role_State == 0 || Role_State == RoleState.Pause || Role_State == RoleState.Attack)
        {
            return;
        }
        if (Fllow_target)
        {
            float distance = Vector3.Distance(transform.position, Fllow_target.transform.position);
            // Leash example: with disorginal 5, beyond 15 units the target is dropped and the unit
            // goes back to following.
            if (distance > disorginal + 10f)
            {
                Debug.Log(gameObject.name + " 距离超出" + Fllow_target.name + (distance - disorginal));
                Attack_target = null;
                SetState(RoleState.Idle);
                Move();
                return;
            }
        }
        if (Attack_target)
        {
            Attack(Attack_target);
            return;
        }
        // Scanning only picks a target; the attack begins on the next call.
        checkaroundTarget();
    }

    private void Update()
    {
    }

    public void onmaterialclick()
    {
        Material transparent = Resources.Load("Materials/tranparent") as Material;
        // Needs renderers from saveorigialMaterial first. The one loaded material replaces every
        // slot, and each renderer keeps its slot count.
        for (int i = 0; i < renderers.Length; i++)
        {
            Material[] mats = new Material[renderers[i].materials.Length];
            for (int j = 0; j < mats.Length; j++)
            {
                mats[j] = transparent;
            }
            renderers[i].materials = mats;
        }
    }

    private int[] GetRandomNumber(int[] array, int count)
    {
        int[] result = new int[count];
        for (int i = 0; i < count; i++)
        {
            // The int overload of Range excludes the maximum, so each index falls in 0 to
            // Length-1; values can repeat, and count 0 gives an empty array.
            int index = Random.Range(0, array.Length);
            result[i] = array[index];
        }
        return result;
    }

    public void onmaterialclick2()
    {
        List<int> list = new List<int> { 1, 2, 2, 3, 4, 2, 2, 6, 7 };
        Debug.Log(list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            Debug.Log("   " + list[i]);
        }
        // Logging the list itself prints its type name, not its items.
        Debug.Log(list);
    }

    private void OnDrawGizmos()
    {
    }

    public void LoadingScene()
    {
    }
}
