/*
 * Drives a soldier unit that follows a hero in a formation slot, takes on the hero's attack
 * target, and deals and takes damage. OnUpdate calls Detection, which either keeps attacking the
 * current Attack_target while it shares a camp with the hero's target, or calls Move to walk
 * toward the slot that getMatrixTargetPos computes from row and col. Attack uses the NavMesh agent
 * either to stop within the combined Minidistance of both units and enter the Attack state, or to
 * chase the target. behit subtracts defense, reflects rebound damage and, on death, rewards the
 * attacker and calls die, which takes the soldier out of the hero's formation. A camp of -1 marks
 * a soldier that is dead or cannot fight, and it makes both per-frame hooks return early.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Battel;
using UnityEngine.Events;

public class Soldier : GameRole
{
    private RoleSoldierList soldier_data = new RoleSoldierList();
    private Vector3 target_pos;
    /// <summary>
    /// Compared against squared distances, so a value of 1 means a soldier within 1 unit of its
    /// slot counts as arrived.
    /// </summary>
    private float movemindistance = 1;

    public RoleSoldierList Soldier_data
    {
        get
        {
            return soldier_data;
        }

        set
        {
            soldier_data = value;
        }
    }

    public Vector3 Target_pos
    {
        get
        {
            return target_pos;
        }

        set
        {
            target_pos = value;
        }
    }

    [HideInInspector]
    public RoleSoldierList soldierrole;
    /// <summary>
    /// row and col give a formation slot that starts at 1; Move computes no slot while either one
    /// is 0.
    /// </summary>
    [HideInInspector]
    public int row;
    [HideInInspector]
    public int col;

    private float timer;
    private const float waitTime = 0.1f;
    private const string running = "running";
    private float timer2;
    /// <summary>
    /// Set on the first call to die so that later calls return at once and the death is handled
    /// only once.
    /// </summary>
    public bool is_die;

    public override void Awake()
    {
        base.Awake();
        SetState(RoleState.Wait);
        healthbar.SetActive(false);
        // SelfData replaces this with 6 for units of type 3.
        Minidistance = Gameconfig.Instance.playerdistance * 0.6f;
        atkrange = Gameconfig.Instance.playeratkrange;

        //边走边攻击
        this.Agent.angularSpeed = 0;

        showshandianEffect(false);
        is_die = false;
    }

    //绕某点飞行 Vector3 pos绕的点，Vector3 axis飞行轴 float angle 角度
    private Vector3 RotateRound(Vector3 position, Vector3 center, Vector3 axis, float angle)
    {
        // Rotates the offset from center about axis and then adds center back. For example,
        // position (1,0,0), center at the origin, axis up and angle 90 give (0,0,-1).
        return Quaternion.AngleAxis(angle, axis) * (position - center) + center;//飞行后对于A的位置 + A点位置得到绝对位置
    }

    //获取敌阵 中队长位置 第i,j个位置
    public Vector3 getMatrixTargetPos(GameObject target, float maxcol, int col, int row)
    {
        // The centre column for columns that start at 1. With maxcol 3, average is 2, so col 1
        // sits one node_x to the left and col 3 one to the right; each row moves the slot node_y
        // further along -z, and the result is turned by the target's y angle so the formation
        // turns with its leader.
        float average = maxcol / 2 + 0.5f;

        Vector3 targetpos = target.transform.position;
        Vector3 soliderpos = new Vector3(targetpos.x + (col - average) * GameLogin.Instance.node_x, targetpos.y, targetpos.z - GameLogin.Instance.node_y * row);

        return RotateRound(soliderpos, targetpos, Vector3.up, target.transform.localEulerAngles.y);
    }

    /// <summary>
    /// 从列队中去除
    /// </summary>
    public void removefromMatrix()
    {
        // The hero's list, soldier count and HP text are updated only while the soldier follows
        // someone and that hero is not dead.
        if (Fllow_target)
        {
            GameRole herorole = Hero;
            if (herorole && herorole.Role_State != RoleState.Die)
            {
                herorole.removesolider(this);
                herorole.setsolidercount();//兵的数量修改
                herorole.setTopHptext();
                if (Item_camp == 0)
                    herorole.setfuhuoText();
            }
        }
    }

    public void Init(int soldierid, int item_camp, string modelColor)
    {
        // Quality is a numeric string, so this joins it to the id: 101 and "2" give "1012".
        base.Init(soldierid + Soldier_data.Quality, item_camp, modelColor);

        Role_type = Gameconfig.Instance.solidertag;

        // Quality is parsed as an index into Solider_hp, so SelfData must have set Soldier_data
        // before Init runs.
        Cur_hp = Soldier_data.Solider_hp[int.Parse(Soldier_data.Quality)];
        Max_hp = Cur_hp;
        setTopHptext();

        // Only camps above 0 show the health bar from the start.
        healthbar.SetActive(item_camp > 0);

        animator.SetBool("Attacking", false);
        animator.SetBool(running, false);
        is_die = false;
        sethpbarbg(item_camp > 0);

        //不能开战状态阵营为 -1
        if (item_camp == -1)
            showsleepEffect(true, soldierid);


    }

    public override void Move()
    {
        if (Role_State == RoleState.Wait)
            return;
        if (Fllow_target && this.gameObject.activeSelf)
        {
            GameRole targetrole = Hero;//player pos

            // Without a slot the soldier keeps its current destination.
            if (row != 0 && col != 0)
                Target_pos = getMatrixTargetPos(Fllow_target, targetrole.maxcol, col, row);
            else
            {
                return;
            }

            // A slot off the NavMesh falls back to the leader's own position.
            if (!checkpointwalkable(Target_pos))
                Target_pos = Fllow_target.transform.position;

            Agent.destination = Target_pos;

            // Clears the stopping distance that Attack sets, so the soldier walks all the way to
            // its slot.
            Agent.stoppingDistance =  0;

            Agent.acceleration = 30.0f;
            //Soldier速度只跟随hero
            if (Fllow_target.CompareTag(Gameconfig.Instance.herotag))
            {
                // Only a hero leader sets the speed; other leaders leave the agent's current speed
                // in place.
                Agent.speed = Fllow_target.GetComponent<zFrame.Example.ThirdPersonSolution>().speed;
            }
            FaceTarget();

            //移动时条件判断
            if ((transform.position - Target_pos).sqrMagnitude > Mathf.Pow(movemindistance, 2))
            {
                SetState(RoleState.Move, Animators, running, true);
            }
            else
            {
                SetState(RoleState.Idle, Animators, running, false);
            }
        }
    }

    public override void SelfData(object data = null)
    {
        base.SelfData(data);
        // data must be a RoleSoldierList, or the cast throws.
        Soldier_data = (RoleSoldierList)data;
        if (checkYuancheng())
            this.Minidistance = 6;
    }

    bool checkYuancheng()
    {
        // Type is parsed from a string; 3 marks a ranged unit that shoots projectiles instead of
        // hitting directly.
        return int.Parse(Soldier_data.Type) == 3;
    }

    /// <summary>
    /// 在Update调用
    /// </summary>
    /// <param name="timer"></param>
    public void OnLateUpdate(float timer)
    {
        // Camp -1 covers soldiers that are dead or cannot fight.
        if (Item_camp == -1)
            return;
        //方向始终面向摄像机
        healthbar.transform.LookAt(2 * transform.position - facecamera.transform.position, facecamera.transform.rotation * Vector3.up);
    }

    /// <summary>
    /// 在Update调用
    /// </summary>
    /// <param name="timer"></param>
    public void OnUpdate(float timer)
    {
        if (Item_camp == -1)
            return;
        if (this.gameObject == null)
            return;

        Detection();
    }

    public override void die(GameRole gr, bool recycle, bool remove = true)
    {
        if (is_die)
            return;
        // Setting camp -1 first makes OnUpdate and OnLateUpdate skip this soldier from now on.
        Item_camp = -1;
        is_die = true;
        AudioManager._instance.PlayAudioByName("",1, Game.instance.soliderdieclip);
        removefromMatrix();
        // recycle and remove are always passed as true, whatever the caller gave.
        base.die(gr, true, true);
    }

    public override void Attack(GameObject target_obj)
    {

        //已经处于攻击状态 || 目标未激活
        if (Role_State == RoleState.Attack || !target_obj.activeSelf)
            return;
        //新手不攻击
        if (GuideModel.Instance.Is_guild && GuideModel.Instance.Guide_id != 2 && GuideModel.Instance.Guide_id != 6)
            return;

        // Leaving an enemy leader to fight makes that enemy cancel its fight first.
        if (Fllow_target && Fllow_target.CompareTag(Gameconfig.Instance.enemytag))
            Fllow_target.GetComponent<Enemy>().Cancelfight();

        // Attack range is the sum of both units' Minidistance: a ranged soldier with 6 against a
        // target with 1.2 attacks from closer than 7.2.
        Agent.stoppingDistance = Minidistance + target_obj.GetComponent<GameRole>().Minidistance;

        if (Vector3.Distance(transform.position, target_obj.transform.position) < Agent.stoppingDistance)
        {
            stopMove();
            FaceTargetImmediately();
            setAnimatorState(Animators, running, false);
            SetState(RoleState.Attack, Animators, "Attacking", true);
        }
        else
        {
            // Out of range, the soldier chases the target's current position and attacks once a
            // later call finds it close enough.
            resumeMove();
            Agent.destination = target_obj.transform.position;
            SetState(RoleState.Move, Animators, running, true);
            FaceTarget();
        }

    }

    IEnumerator yuanchengAtk(string perfabname)
    {
        if (Attack_target && Attack_target.activeSelf)
        {
            Transform spear = Game.instance.spawnshoot1(shootpoint);

            if (spear)
            {
                ParabolaShoot shoot = spear.GetComponent<ParabolaShoot>();
                shoot.target_trans = Attack_target.transform;
                shoot.atkobj = this.gameObject;
                // Damage is rolled at launch, not when the projectile lands.
                shoot.atkhp = (int)GetAttackFight();
                shoot.shoot();//射击
                yield return null;
            }
        }
    }

    /// <summary>
    /// 攻击主体
    /// </summary>
    private void attackhit()
    {
        if (Attack_target)
        {
            if (checkYuancheng())
                StartCoroutine(yuanchengAtk("Prefabs/shoot1"));
            else
                HitTarget(Attack_target);
        }
        // Going back to Idle lets Detection run again, since it returns early during Attack.
        SetState(RoleState.Idle, Animators, "Attacking", false);
    }

    /// <summary>
    /// 检测攻击目标与跟随移动
    /// </summary>
    public override void Detection()
    {
        // The Die, Pause and Attack states, or a finished game, end the check here.
        if (this.gameObject == null && Role_State == RoleState.Wait || Role_State == RoleState.Die || Role_State == RoleState.Pause || Role_State == RoleState.Attack || Game.instance.gameover)//死亡或清算中
            return;
        if (Fllow_target)
        {
            GameRole targetrole = Hero;
            // Soldiers only fight what their hero is attacking; otherwise they fall through to
            // following.
            if (targetrole.Attack_target)
            {
                GameRole herotargetrole = targetrole.Attack_target.GetComponent<GameRole>();
                if (Attack_target && Attack_target.activeSelf && Attack_target.GetComponent<GameRole>().Role_State != RoleState.Die)
                {
                    GameRole mytargetrole = Attack_target.GetComponent<GameRole>();
                    // Drops the current target when it is no longer on the same camp as the hero's
                    // target (a chest has none), or when it is invisible.
                    if (herotargetrole == null || mytargetrole.Item_camp != herotargetrole.Item_camp || mytargetrole.invisible)//阵营不同或者隐身
                        Attack_target = null;
                    else
                    {
                        // Attacking skips the movement code below.
                        Attack(Attack_target);
                        return;
                    }
                }
            }

            if (Role_State != RoleState.Attack)
            {
                // The soldier moves while the hero moves or while it is more than movemindistance
                // from its slot.
                if (targetrole.Role_State == RoleState.Move ||
                    (transform.position - Target_pos).sqrMagnitude > Mathf.Pow(movemindistance, 2))
                {
                    Move();
                    return;
                }
                // Target_pos stays at its default until Move sets a slot; once it has one and is
                // close enough, the soldier holds its place and stops running.
                if (Target_pos != default(Vector3) && (transform.position - Target_pos).sqrMagnitude <= Mathf.Pow(movemindistance, 2))
                {
                    Agent.destination = transform.position;
                    SetState(RoleState.Idle, Animators, running, false);
                }
            }
        }
    }

    /// <summary>
    /// 获取平均攻击
    /// </summary>
    /// <returns></returns>
    public override float GetAttackFight()
    {
        // Base fighting for this quality, scaled by the temporary and permanent factors; camp 0
        // swaps the permanent factor for fightprepareatk.
        float atk = Soldier_data.Solider_fighting[int.Parse(Soldier_data.Quality)] * (1 + this.atkfactor + this.atkfactorForever);
        if (Item_camp == 0)
        {
            atk = Soldier_data.Solider_fighting[int.Parse(Soldier_data.Quality)] * (1 + atkfactor + Gameconfig.Instance.fightprepareatk);
        }
        if (GuideModel.Instance.Guide_id == 6)
            atk /= 5;
        // Rolls within ±atkfloatrate: atk 100 at rate 0.1 gives 90 to 110.
        return UnityEngine.Random.Range(atk * (1 - Gameconfig.Instance.atkfloatrate), atk * (1 + Gameconfig.Instance.atkfloatrate));
    }

    /// <summary>
    /// 击败奖励
    /// </summary>
    /// <param name="fight"></param>
    public override void DefeatReward(float fight)
    {
        // The passed value is dropped, so the base receives 0 and the fighting stat below grows by
        // 0.
        fight = 0;
        base.DefeatReward(fight);
        Soldier_data.Solider_fighting[int.Parse(Soldier_data.Quality)] += (int)fight;
    }

    /// <summary>
    /// 受伤之后
    /// </summary>
    /// <param name="hit"></param>
    public override void behit(int hit, GameObject attack_obj, HitType hitType)
    {

        // A soldier already at 0 HP ignores further hits.
        if (Cur_hp <= 0)
            return;
        if (Fllow_target && Fllow_target.CompareTag(Gameconfig.Instance.enemytag))
            Fllow_target.GetComponent<Enemy>().Cancelfight();

        GameRole attacrole = null;
        if (attack_obj)
        {
            attacrole = attack_obj.GetComponent<GameRole>();
            if (Hero != null)
                Hero.SoliderBeAttack(attacrole);
        }

        // An invincible hit is 0, so no damage text is shown below.
        if (Invincible)
            hit = 0;
        else
        {
            if (attack_obj)
                hit -= Soldier_data.Solider_defense[int.Parse(Soldier_data.Quality)];
            if (hit <= 0)
                hit = Gameconfig.Instance.minhit;
        }

        // The reflected hit carries HitType.Rebound, and this method does not reflect a Rebound
        // hit again, so damage does not bounce back and forth.
        if (rebound && hitType != HitType.Rebound)
        {
            if (attack_obj)
                attacrole.behit(hit, this.gameObject, HitType.Rebound);
        }

        Cur_hp -= hit;
        // The attacker becomes the target, so the soldier turns on whoever hit it; with no
        // attacker the target is cleared.
        Attack_target = attack_obj;

        if (hit != 0)
        {
            // Rebound damage gets a rich-text prefix in the simhei font.
            string prefix = hitType == HitType.Rebound ? "<font=\"simhei\">反伤</font>" : "";
            Game.instance.showflowdamgetext(prefix + (-hit).ToString(), this.gameObject);
        }

        if (Cur_hp <= 0)
        {

            Cur_hp = 0;
            if (attack_obj)
            {
                attacrole.DefeatReward(0);
                GameRole atkhero = attacrole.Hero;
                // The kill is counted only if the soldier has not already reached the Die state.
                if (Role_State != RoleState.Die)
                {
                    atkhero.addkillcount(1, Soldier_data.Id + Soldier_data.Quality);
                    // Kills by camp 0 also fly an icon toward the fuhuo display and shake the
                    // camera.
                    if (attacrole.Item_camp == 0)
                    {
                        Game.instance.flytofuhuo(Camera.main.WorldToScreenPoint(this.gameObject.transform.position));
                        CameraController.Instance.zhendong();
                    }
                }
            }

            // Dead is set before die runs, so the check above does not see it.
            Role_State = RoleState.Dead;
            die(attacrole, true, true);
        }

        healthbar.SetActive(true);
        setTopHptext();

        // Hits that land while the hide is already scheduled do not delay it, so the bar hides 0.5
        // s after the first hit of a burst.
        if (!IsInvoking("hidehelathbar"))
            Invoke("hidehelathbar", 0.5f);
    }

    void hidehelathbar()
    {
        // Unity's bool test on the GameObject skips the hide once the object has been destroyed.
        if (this.gameObject)
            healthbar.SetActive(false);
    }

    void OnDrawGizmos()
    {
    }
}
