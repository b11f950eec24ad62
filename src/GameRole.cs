/*
 * Holds the battle state and behaviour that heroes and soldiers share: hp, attack modifiers,
 * sprint and slow timers, the soldier formation, owned skills and the kill list. A hero subclass
 * calls UpdateHero each frame; it ticks the timers, sets Idle or Move from how far the role
 * actually moved, and calls PickAround, which takes soldiers, skills and buffs from CBattle's
 * BattleResManager. Damage goes through behit: the defender's hero may fight back through
 * SoliderBeAttack, Invincible and rebound change the hit, and at zero hp die runs, which for a
 * hero also kills its soldiers, credits the killer's hero and leaves HeroManager. Skill and buff
 * flags live on the hero and are copied to each soldier by SyncSolider, so a change reaches the
 * army only when a sync follows. Init resets the per-match state that a role reused from the
 * "fightpool" pool would otherwise keep.
 */
using System.Collections;
using System.Collections.Generic;
using Battel;
using Battle;
using PathologicalGames;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// 角色基类: a hero (PlayerController, Enemy) or a soldier (Soldier). A hero leads a list of
/// soldiers in a formation; a soldier follows its hero (Fllow_target). Item_camp is the side: 0 the
/// player, 1.. the computer heroes, -1 a soldier still waiting on the map.
/// </summary>
public class GameRole : MonoBehaviour, IBeHit
{
    /// <summary>
    /// Awake fills this from the object's own NavMeshAgent or adds one, so later movement calls
    /// have an agent to use.
    /// </summary>
    public NavMeshAgent Agent;
    public Animator animator;
    /// <summary>
    /// Awake sets this to the single animator; SetState and die pass it so each animator in it gets
    /// the same bool.
    /// </summary>
    [HideInInspector]
    public Animator[] Animators;
    //头顶血条
    public GameObject healthbar;
    /// <summary>
    /// setTopHptext sets its maxValue to Max_hp and its value to Cur_hp.
    /// </summary>
    public Slider hpslider;
    //头顶文字: soldier count of a hero, hp of a soldier
    public Text hptext;
    //血条底图(敌方)
    public GameObject hpbarbg;
    //闪电特效
    public GameObject shandianEffect;
    //睡眠特效(未开战小兵)
    public GameObject sleepEffect;
    //远程发射点
    public Transform shootpoint;
    private Camera _facecamera;
    public Camera facecamera
    {
        get
        {
            // Camera.main is looked up only while nothing is stored, so a camera given through the
            // setter stays in use.
            if (_facecamera == null)
            {
                _facecamera = Camera.main;
            }
            return _facecamera;
        }
        set { _facecamera = value; }
    }

    [HideInInspector]
    public float atkrange;
    //临时加攻(技能) / 永久加攻(buff)
    [HideInInspector]
    public float atkfactor;
    /// <summary>
    /// Raised by buff 1 and reset only by Init. GetAttackFight multiplies heroatk by 1 + atkfactor
    /// + atkfactorForever: 0.2 from skill 3 and 0.3 from buffs give 1.5 times heroatk.
    /// </summary>
    [HideInInspector]
    public float atkfactorForever;
    /// <summary>
    /// While set, behit turns any hit into 0, so no damage text appears and a rebound sends 0 back.
    /// </summary>
    [HideInInspector]
    public bool Invincible;
    /// <summary>
    /// behit sends the same damage back with HitType.Rebound, and a rebound hit is never reflected
    /// again, so two rebounding roles cannot bounce a hit back and forth.
    /// </summary>
    [HideInInspector]
    public bool rebound;
    /// <summary>
    /// Makes IsCanBeAttack false, so target searches skip this role.
    /// </summary>
    [HideInInspector]
    public bool invisible;
    /// <summary>
    /// Copied from soliderlist.Count by setsolidercount and zeroed by Init; compared with
    /// Maxsolidernumber by issoliderlistMax.
    /// </summary>
    [HideInInspector]
    public int cursolidercount;
    /// <summary>
    /// Raised by buff 2 and not touched by Init.
    /// </summary>
    [HideInInspector]
    public int Maxsolidernumber;
    /// <summary>
    /// Replaced in Awake by Gameconfig.maxcol; setsolidercount divides by it to lay out rows.
    /// </summary>
    [HideInInspector]
    public int maxcol = 5;
    [HideInInspector]
    public int KillPlayerCount;
    [HideInInspector]
    public int KillSoliderCount;
    [HideInInspector]
    public string Role_type;
    [HideInInspector]
    public string ModelColor;
    [HideInInspector]
    public string PrefabName;
    /// <summary>
    /// AddSolider points this at the hero's object; Hero reads it, and a soldier's die clears it
    /// when remove is true.
    /// </summary>
    [HideInInspector]
    public GameObject Fllow_target;
    /// <summary>
    /// Loops that can kill soldiers walk a ToArray copy, since a death can change this list during
    /// the loop.
    /// </summary>
    public List<Soldier> soliderlist = new List<Soldier>();
    /// <summary>
    /// May hold the same id more than once; addskill stops at maxskillcount and useskill removes
    /// one entry per use.
    /// </summary>
    public List<int> skilllist = new List<int>();
    //击杀的小兵 (Id+Quality), revived as own soldiers by the revive button
    public List<string> killsoliderlist = new List<string>();
    //疾跑
    [HideInInspector]
    public bool jipaostate;
    /// <summary>
    /// Seconds of sprint left; UpdateHero ends the sprint when it reaches 0.
    /// </summary>
    protected float jipaotimer;
    /// <summary>
    /// Starts together with jipaotimer, so the cooldown counts from the start of the sprint, not
    /// its end.
    /// </summary>
    protected float jipaocdtimer;
    //减速
    protected float speedfactor = 1;
    protected float slowtimer;
    /// <summary>
    /// Counts up every hero frame and is set to 0 on each hit; Init zeroes it, so the first hit
    /// waits a full heroattackcd.
    /// </summary>
    protected float attacktimer;
    protected object selfdata;
    /// <summary>
    /// Position seen by the previous UpdateHero, used to tell whether the role moved since then.
    /// </summary>
    private Vector3 lastpos;

    private GameObject attack_target;
    public GameObject Attack_target { get { return attack_target; } set { attack_target = value; } }
    private RoleState role_state;
    public RoleState Role_State { get { return role_state; } set { role_state = value; } }
    /// <summary>
    /// Extra reach: IsInAttackRange adds the target's Minidistance to the distance allowed.
    /// </summary>
    private float minidistance = 1f;
    public float Minidistance { get { return minidistance; } set { minidistance = value; } }
    /// <summary>
    /// 0 is the player, a positive value a computer hero, -1 a soldier still waiting on the map.
    /// </summary>
    private int item_camp;
    public int Item_camp { get { return item_camp; } set { item_camp = value; } }
    [HideInInspector]
    public float Cur_hp;
    [HideInInspector]
    public float Max_hp;

    /// <summary>
    /// 队长: the hero a soldier follows; a hero (or a waiting soldier) is its own.
    /// </summary>
    public GameRole Hero
    {
        get
        {
            if (Fllow_target)
            {
                // A follow target without a GameRole falls through to returning this role.
                GameRole role = Fllow_target.GetComponent<GameRole>();
                if (role)
                {
                    return role;
                }
            }
            return this;
        }
    }

    public bool IsSoldier
    {
        // Role_type is compared with the configured soldier tag; any other value counts as a hero.
        get { return Role_type == Gameconfig.Instance.solidertag; }
    }

    /// <summary>
    /// A role stands for its GameObject, so FindContrller.getMinEnemy can be stored as either.
    /// </summary>
    public static implicit operator GameObject(GameRole role)
    {
        // A MonoBehaviour compares through Unity's equality, so a destroyed role also gives null
        // here.
        if (role == null)
        {
            return null;
        }
        return role.gameObject;
    }

    public virtual void Awake()
    {
        if (Agent == null)
        {
            // Falls back to adding components, so Agent and animator are never left null after
            // Awake.
            Agent = GetComponent<NavMeshAgent>();
        }
        if (Agent == null)
        {
            Agent = gameObject.AddComponent<NavMeshAgent>();
        }
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        if (animator == null)
        {
            animator = gameObject.AddComponent<Animator>();
        }
        Animators = new Animator[] { animator };
        if (healthbar == null)
        {
            // An empty child named healthbar is made when none is assigned, so die always has one
            // to hide.
            healthbar = new GameObject("healthbar");
            healthbar.transform.SetParent(transform);
        }
        if (shootpoint == null)
        {
            // With no shootpoint, projectiles from spawnshoot1 start at the role's own position
            // and rotation.
            shootpoint = transform;
        }
        maxcol = Gameconfig.Instance.maxcol;
        // Set here so the first UpdateHero does not see a jump from the origin as movement.
        lastpos = transform.position;
    }

    /// <summary>
    /// Resets the role for a (re)use: a pooled soldier comes back here with old values.
    /// </summary>
    public virtual void Init(string perfabname, int item_camp, string modelColor)
    {
        PrefabName = perfabname;
        Item_camp = item_camp;
        ModelColor = modelColor;
        Attack_target = null;
        Fllow_target = null;
        atkfactor = 0;
        atkfactorForever = 0;
        Invincible = false;
        rebound = false;
        invisible = false;
        jipaostate = false;
        jipaotimer = 0;
        jipaocdtimer = 0;
        speedfactor = 1;
        slowtimer = 0;
        attacktimer = 0;
        KillPlayerCount = 0;
        KillSoliderCount = 0;
        // The lists are cleared rather than replaced, keeping the same list objects.
        soliderlist.Clear();
        skilllist.Clear();
        killsoliderlist.Clear();
        cursolidercount = 0;
        // Every role starts at full herohp here.
        Max_hp = Gameconfig.Instance.herohp;
        Cur_hp = Max_hp;
        if (Agent)
        {
            Agent.enabled = true;
            Agent.isStopped = false;
            Agent.speed = Gameconfig.Instance.soliderspeed;
        }
        // Camp -1 puts the role in Wait, the only state PickSolider accepts; any other camp starts
        // Idle.
        SetState(item_camp == -1 ? RoleState.Wait : RoleState.Idle);
    }

    public virtual void SelfData(object data = null)
    {
        // Stored as is; nothing here reads it.
        selfdata = data;
    }

    public void SetState(RoleState state)
    {
        // Changes only the state: no animator bool and no scheduled hit.
        Role_State = state;
    }

    /// <summary>
    /// Sets the state and an animator bool. Entering Attack schedules the hit ("attackhit"), as the
    /// hit event of the attack clip does.
    /// </summary>
    public void SetState(RoleState state, Animator[] animators, string param, bool value)
    {
        Role_State = state;
        setAnimatorState(animators, param, value);
        // The IsInvoking check keeps at most one pending attackhit per soldier, so entering Attack
        // again does not stack hits; die cancels it.
        if (state == RoleState.Attack && IsSoldier && !IsInvoking("attackhit"))
        {
            Invoke("attackhit", Gameconfig.Instance.soliderattackcd);
        }
    }

    public void setAnimatorState(Animator[] animators, string param, bool value)
    {
        if (animators == null)
        {
            // A null array does nothing, and destroyed entries are skipped below.
            return;
        }
        for (int i = 0; i < animators.Length; i++)
        {
            if (animators[i])
            {
                animators[i].SetBool(param, value);
            }
        }
    }

    #region 移动
    public virtual void Move()
    {
    }

    public bool checkpointwalkable(Vector3 pos)
    {
        NavMeshHit hit;
        // Looks for a NavMesh point within 1 unit over all areas (mask -1); false means the spot
        // is off the mesh.
        return NavMesh.SamplePosition(pos, out hit, 1f, -1);
    }

    public bool checkWalkable()
    {
        return checkpointwalkable(transform.position);
    }

    public void FaceTarget()
    {
        Vector3 dir = (Agent.destination - transform.position).normalized;
        // The height is dropped so the role only turns around the vertical axis.
        Vector3 flatDir = new Vector3(dir.x, 0f, dir.z);
        // Skipped at the destination itself, so LookRotation never gets a zero vector.
        if (flatDir != Vector3.zero)
        {
            Quaternion rotation = Quaternion.LookRotation(flatDir);
            // Turns part of the way each frame: at 60 fps, 5 times deltaTime is about 8% of the
            // remaining angle per frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 5f);
        }
    }

    public void FaceTargetImmediately()
    {
        if (!Attack_target)
        {
            return;
        }
        Vector3 dir = (Attack_target.transform.position - transform.position).normalized;
        Vector3 flatDir = new Vector3(dir.x, 0f, dir.z);
        if (flatDir != Vector3.zero)
        {
            // Snaps at once, unlike FaceTarget, so an attack always faces its target.
            transform.rotation = Quaternion.LookRotation(flatDir);
        }
    }

    public void stopMove()
    {
        // A missing or disabled agent is left alone.
        if (Agent && Agent.enabled)
        {
            Agent.isStopped = true;
        }
    }

    public void resumeMove()
    {
        if (Agent && Agent.enabled)
        {
            Agent.isStopped = false;
        }
    }

    public float Distance(Vector3 pos)
    {
        return Vector3.Distance(transform.position, pos);
    }

    public bool IsInAttackRange(Vector3 pos, float dist)
    {
        // With Minidistance 1 and dist 0.5, a target up to 1.5 units away is in range.
        return Distance(pos) <= Minidistance + dist;
    }

    /// <summary>
    /// 疾跑: lasts skill_JiPao.duartion, then cools down for skill_JiPao.cd. Returns false while
    /// sprinting or cooling down.
    /// </summary>
    public bool jipao(bool on)
    {
        if (on)
        {
            // Refused while sprinting, during the cooldown or when dead; the caller gets false and
            // nothing changes.
            if (jipaostate || jipaocdtimer > 0 || Role_State == RoleState.Die)
            {
                return false;
            }
            jipaostate = true;
            jipaotimer = Gameconfig.skill_JiPao.duartion;
            // With duartion 3 and cd 10, the next sprint is allowed 10 s after this one began,
            // which is 7 s after it ends.
            jipaocdtimer = Gameconfig.skill_JiPao.cd;
        }
        else
        {
            if (!jipaostate)
            {
                // Stopping when not sprinting returns false and leaves the speed alone.
                return false;
            }
            jipaostate = false;
        }
        // Subclasses apply GetSpeedRate here; the base does nothing.
        RefreshSpeed();
        return true;
    }

    //减速
    public void slowdown(float time)
    {
        speedfactor = Gameconfig.Instance.slowrate;
        // A new slow replaces the remaining time rather than adding to it.
        slowtimer = time;
        RefreshSpeed();
    }

    protected float GetSpeedRate()
    {
        // Sprint and slow multiply: jipaorate 1.5 with slowrate 0.5 gives 0.75.
        return (jipaostate ? Gameconfig.Instance.jipaorate : 1) * speedfactor;
    }

    public virtual void RefreshSpeed()
    {
    }

    /// <summary>
    /// Per-frame work of a hero: sprint and slow timers, the attack cooldown, running state from
    /// the actual movement, and picking up what lies within reach.
    /// </summary>
    protected void UpdateHero(float dt)
    {
        attacktimer += dt;
        if (jipaocdtimer > 0)
        {
            // It may end a little below 0; jipao only checks for more than 0.
            jipaocdtimer -= dt;
        }
        if (jipaostate)
        {
            jipaotimer -= dt;
            if (jipaotimer <= 0)
            {
                // jipao(false) clears the sprint and refreshes the speed.
                jipao(false);
            }
        }
        if (slowtimer > 0)
        {
            slowtimer -= dt;
            if (slowtimer <= 0)
            {
                // The slow ends by going back to factor 1, then the speed is refreshed.
                speedfactor = 1;
                RefreshSpeed();
            }
        }

        Vector3 pos = transform.position;
        // More than 0.01 units since the last frame (squared 0.0001) counts as moving, going by
        // the real position.
        bool moving = (pos - lastpos).sqrMagnitude > 0.0001f;
        lastpos = pos;
        // Only Idle and Move switch here, so Attack, Wait or Die are never overwritten by
        // movement.
        if (Role_State == RoleState.Idle || Role_State == RoleState.Move)
        {
            SetState(moving ? RoleState.Move : RoleState.Idle, Animators, "running", moving);
        }

        PickAround();
    }
    #endregion

    #region 拾取
    /// <summary>
    /// Takes the nearest soldier, skill and buff lying within pickdistance.
    /// </summary>
    protected void PickAround()
    {
        // Nothing can be picked before a battle exists.
        if (CBattle.Instance == null)
        {
            return;
        }
        BattleResManager manager = CBattle.Instance.BattleResManager;
        float reach = Gameconfig.Instance.pickdistance;
        Vector3 pos = transform.position;

        // A full army skips soldiers but still takes skills and buffs.
        if (!issoliderlistMax())
        {
            Res soldier = manager.SoldierResManager.GetRecentRes(pos, false);
            if (soldier && Vector3.Distance(pos, soldier.transform.position) <= reach)
            {
                PickSolider(soldier.gameObject);
            }
        }
        Res skill = manager.SkillResManager.GetRecentRes(pos, false);
        if (skill && Vector3.Distance(pos, skill.transform.position) <= reach)
        {
            // The id is read before BePicking, which releases the pickup.
            int id = skill.Id;
            // The skill manager despawns the pickup itself.
            if (skill.BePicking(false))
            {
                addskill(id);
            }
        }
        Res buff = manager.BuffResManager.GetRecentRes(pos, false);
        if (buff && Vector3.Distance(pos, buff.transform.position) <= reach)
        {
            int id = buff.Id;
            // The buff is applied only when BePicking accepts the pick.
            if (buff.BePicking(true))
            {
                addbuff(id);
            }
        }
    }

    /// <summary>
    /// 收编小兵: a waiting soldier joins this hero's formation, if there is room.
    /// </summary>
    public void PickSolider(GameObject obj)
    {
        // A dead hero or a full army takes nothing.
        if (!obj || issoliderlistMax() || Role_State == RoleState.Die)
        {
            return;
        }
        Soldier soldier = obj.GetComponent<Soldier>();
        Res res = obj.GetComponent<Res>();
        // Only a soldier in Wait can be taken, so a soldier already in an army is never pulled
        // away.
        if (soldier == null || soldier.Role_State != RoleState.Wait)
        {
            return;
        }
        // A Res that refuses the pick stops the take.
        if (res != null && !res.BePicking(false))
        {
            return;
        }
        AddSolider(soldier);
    }

    public void AddSolider(Soldier soldier)
    {
        soldier.showsleepEffect(false, 0);
        // The soldier takes this hero's camp and colour.
        soldier.Init(int.Parse(soldier.Soldier_data.Id), Item_camp, ModelColor);
        soldier.Fllow_target = gameObject;
        soldier.Agent.speed = Gameconfig.Instance.soliderspeed;
        // A new soldier gets the hero's active skill and buff flags at once.
        SyncSolider(soldier);
        soliderlist.Add(soldier);
        // Recounting gives the new soldier the next formation slot and updates the HUD.
        setsolidercount();
        setTopHptext();
        if (Item_camp == 0)
        {
            // Only the player's revive button text is refreshed.
            setfuhuoText();
        }
    }

    //技能
    public void addskill(int skillid)
    {
        // Beyond maxskillcount the id is not added.
        if (skilllist.Count >= Gameconfig.Instance.maxskillcount)
        {
            return;
        }
        skilllist.Add(skillid);
        if (Item_camp == 0 && Game.instance)
        {
            // Only the player's skills get an icon in the HUD.
            Game.instance.addskillitem(skillid);
        }
    }

    public bool skillexist(int skillid)
    {
        return skilllist.Contains(skillid);
    }

    /// <summary>
    /// buff: 1 army attack up for good, 2 more soldiers allowed, 3 the whole army healed.
    /// </summary>
    public void addbuff(int buffid)
    {
        switch (buffid)
        {
            case 1:
                // Adds up with each pickup and lasts until Init.
                atkfactorForever += Gameconfig.Instance.buff1rate;
                break;
            case 2:
                Maxsolidernumber += Gameconfig.Instance.buff2count;
                break;
            case 3:
                // Buff 3 sets the hero and every soldier back to full hp.
                Cur_hp = Max_hp;
                for (int i = 0; i < soliderlist.Count; i++)
                {
                    soliderlist[i].Cur_hp = soliderlist[i].Max_hp;
                    soliderlist[i].setTopHptext();
                }
                break;
        }
        // Every id, known or not, ends in a resync of the soldiers and a refresh of the count and
        // top text.
        SyncSoliders();
        setsolidercount();
        setTopHptext();
    }

    /// <summary>
    /// 开宝箱奖励: a skill or a buff; a red bag is shown by WorldItemManager.
    /// </summary>
    public void OpenChest(ChestData data)
    {
        // Both reward slots are applied; types other than Skill and Buff do nothing here.
        OpenChestRes(data.ResType1, data.ResID1);
        OpenChestRes(data.ResType2, data.ResID2);
    }

    private void OpenChestRes(RES_TYPE type, int id)
    {
        switch (type)
        {
            case RES_TYPE.Skill:
                addskill(id);
                break;
            case RES_TYPE.Buff:
                addbuff(id);
                break;
        }
    }
    #endregion

    #region 小兵
    public bool issoliderlistMax()
    {
        // With 10 soldiers and a limit of 10 this is true, which blocks pickups and revives.
        return cursolidercount >= Maxsolidernumber;
    }

    public void removesolider(Soldier soldier)
    {
        // Count and slots stay as they were until setsolidercount runs.
        soliderlist.Remove(soldier);
    }

    /// <summary>
    /// Recounts the soldiers and gives each a formation slot: row 1.., column 1..maxcol.
    /// </summary>
    public void setsolidercount()
    {
        cursolidercount = soliderlist.Count;
        for (int i = 0; i < soliderlist.Count; i++)
        {
            // With maxcol 5, index 0 gets row 1 col 1 and index 7 gets row 2 col 3.
            soliderlist[i].row = i / maxcol + 1;
            soliderlist[i].col = i % maxcol + 1;
        }
        if (Item_camp == 0 && Game.instance && Game.instance.soliderLimit)
        {
            // Only the player's HUD shows count over limit.
            Game.instance.soliderLimit.text = cursolidercount + "/" + Maxsolidernumber;
        }
    }

    //复活按钮: killed soldiers waiting to be revived
    public void setfuhuoText()
    {
        if (Item_camp != 0 || !Game.instance)
        {
            return;
        }
        if (Game.instance.fuhuonum)
        {
            Game.instance.fuhuonum.text = killsoliderlist.Count.ToString();
        }
        if (Game.instance.fuhuostate)
        {
            // Shows 可复活 only when there are killed soldiers and room to take them.
            Game.instance.fuhuostate.text = killsoliderlist.Count > 0 && !issoliderlistMax() ? "可复活" : "";
        }
    }

    public void setTopHptext()
    {
        if (hpslider)
        {
            hpslider.maxValue = Max_hp;
            hpslider.value = Cur_hp;
        }
        if (hptext)
        {
            // A soldier shows its hp cut to a whole number, a hero its soldier count.
            hptext.text = IsSoldier ? ((int)Cur_hp).ToString() : cursolidercount.ToString();
        }
    }

    public void sethpbarbg(bool value)
    {
        if (hpbarbg)
        {
            hpbarbg.SetActive(value);
        }
    }

    public void showshandianEffect(bool value)
    {
        if (shandianEffect)
        {
            shandianEffect.SetActive(value);
        }
    }

    public void showsleepEffect(bool on, int soldierid)
    {
        if (sleepEffect)
        {
            sleepEffect.SetActive(on);
        }
    }

    //技能和buff作用到小兵上
    protected void SyncSolider(Soldier soldier)
    {
        // The values are copied, so later changes on the hero reach soldiers only through
        // SyncSoliders.
        soldier.atkfactor = atkfactor;
        soldier.atkfactorForever = atkfactorForever;
        soldier.Invincible = Invincible;
        soldier.rebound = rebound;
        soldier.invisible = invisible;
    }

    protected void SyncSoliders()
    {
        for (int i = 0; i < soliderlist.Count; i++)
        {
            SyncSolider(soliderlist[i]);
        }
    }

    /// <summary>
    /// Points each soldier at the member of the target's army nearest to it.
    /// </summary>
    public void setSoliderAtkTarget(GameObject target)
    {
        if (!target)
        {
            return;
        }
        GameRole targetrole = target.GetComponent<GameRole>();
        if (targetrole == null)
        {
            return;
        }
        // A hit soldier leads to its hero, so the whole enemy army becomes the target.
        GameRole targethero = targetrole.Hero;
        for (int i = 0; i < soliderlist.Count; i++)
        {
            Soldier soldier = soliderlist[i];
            GameRole current = soldier.Attack_target ? soldier.Attack_target.GetComponent<GameRole>() : null;
            // A soldier keeps a living target from the same enemy side, so soldiers do not all
            // switch on every call.
            if (current != null && current.IsCanBeAttack() && current.Item_camp == targethero.Item_camp)
            {
                continue;
            }
            // Each soldier picks from its own position, so the army spreads over the nearest
            // enemies.
            soldier.Attack_target = findclosestSoliderAround(targethero, soldier.transform.position);
        }
    }

    /// <summary>
    /// The member of target's army (its soldiers or itself) nearest to this role.
    /// </summary>
    public GameObject findclosestSoliderAround(GameRole target)
    {
        return findclosestSoliderAround(target, transform.position);
    }

    public GameObject findclosestSoliderAround(GameRole target, Vector3 pos)
    {
        GameRole hero = target.Hero;
        // The target itself starts as the pick whatever its state; only the army's soldiers are
        // checked with IsCanBeAttack.
        GameObject closest = target.gameObject;
        // Squared distances keep the same order without a square root.
        float min = Vector3.SqrMagnitude(target.transform.position - pos);
        for (int i = 0; i < hero.soliderlist.Count; i++)
        {
            Soldier soldier = hero.soliderlist[i];
            if (!soldier.IsCanBeAttack())
            {
                continue;
            }
            float dis = Vector3.SqrMagnitude(soldier.transform.position - pos);
            if (dis < min)
            {
                min = dis;
                closest = soldier.gameObject;
            }
        }
        return closest;
    }

    //兵力比较
    public bool isEnemyStronger(GameRole enemy)
    {
        if (enemy == null)
        {
            return false;
        }
        // Equal counts are not stronger.
        return enemy.cursolidercount > cursolidercount;
    }
    #endregion

    #region 攻击
    public IBeHit GetIBeHit(GameObject obj)
    {
        if (!obj)
        {
            return null;
        }
        // A GameRole is preferred; otherwise a Chest is looked up.
        GameRole role = obj.GetComponent<GameRole>();
        if (role)
        {
            return role;
        }
        return obj.GetComponent<Chest>();
    }

    /// <summary>
    /// A hero's own attack: walk up to the target, then hit it every heroattackcd seconds.
    /// </summary>
    public virtual void Attack(GameObject target_obj)
    {
        if (!target_obj || !target_obj.activeSelf || Role_State == RoleState.Die)
        {
            return;
        }
        IBeHit target = GetIBeHit(target_obj);
        if (target == null || !target.IsCanBeAttack())
        {
            return;
        }
        // The target is kept while walking up, not only when in range.
        Attack_target = target_obj;
        if (IsInAttackRange(target_obj.transform.position, target.Minidistance))
        {
            stopMove();
            FaceTargetImmediately();
            // Called every frame, it hits once per heroattackcd: with 1 s, one hit per second in
            // range.
            if (attacktimer >= Gameconfig.Instance.heroattackcd)
            {
                attacktimer = 0;
                HitTarget(target_obj);
            }
        }
        else
        {
            // Out of range, the hero walks on toward the target's current position.
            MoveToTarget(target_obj.transform.position);
        }
    }

    protected virtual void MoveToTarget(Vector3 pos)
    {
        if (Agent && Agent.enabled)
        {
            // Clears a stop left by stopMove before setting the destination.
            Agent.isStopped = false;
            Agent.destination = pos;
            FaceTarget();
        }
    }

    public void HitTarget(GameObject target_obj)
    {
        IBeHit target = GetIBeHit(target_obj);
        if (target != null && target.IsCanBeAttack())
        {
            // The damage is cut to a whole number.
            target.behit((int)GetAttackFight(), gameObject, HitType.None);
        }
    }

    public virtual float GetAttackFight()
    {
        float atk = Gameconfig.Instance.heroatk * (1 + atkfactor + atkfactorForever);
        // heroatk 100 with factors 0.2 and 0.3 gives 150; with atkfloatrate 0.1 a hit falls
        // between 135 and 165.
        return Random.Range(atk * (1 - Gameconfig.Instance.atkfloatrate), atk * (1 + Gameconfig.Instance.atkfloatrate));
    }

    public virtual void Detection()
    {
    }

    public virtual void DefeatReward(float fight)
    {
        // Heals by fight, capped at Max_hp; behit passes 0, so a kill there heals nothing.
        Cur_hp = Mathf.Min(Max_hp, Cur_hp + fight);
    }

    public bool IsCanBeAttack()
    {
        // Hidden, dead, dying or invisible roles cannot be hit.
        return gameObject.activeSelf && Cur_hp > 0 && Role_State != RoleState.Die && Role_State != RoleState.Dead && !invisible;
    }

    /// <summary>
    /// A hero's wound (soldiers override). An attacker's hero is told, reflected damage goes back,
    /// and at zero hp the hero dies.
    /// </summary>
    public virtual void behit(int hit, GameObject attack_obj, HitType hitType)
    {
        // A dead role ignores further hits, so die runs once.
        if (Cur_hp <= 0 || Role_State == RoleState.Die)
        {
            return;
        }
        GameRole attacrole = attack_obj ? attack_obj.GetComponent<GameRole>() : null;
        if (attacrole != null)
        {
            // The hero is told before damage, even when Invincible makes the hit 0.
            SoliderBeAttack(attacrole);
        }
        if (Invincible)
        {
            hit = 0;
        }
        else if (hit <= 0)
        {
            // A hit of 0 or less is raised to minhit, so every hit that is not blocked does some
            // damage.
            hit = Gameconfig.Instance.minhit;
        }
        if (rebound && hitType != HitType.Rebound && attacrole != null)
        {
            // The reflected hit happens before this role loses hp.
            attacrole.behit(hit, gameObject, HitType.Rebound);
        }
        Cur_hp -= hit;
        if (hit != 0 && Game.instance)
        {
            // Shown as a negative number, such as -35.
            Game.instance.showflowdamgetext((-hit).ToString(), gameObject);
        }
        if (Cur_hp <= 0)
        {
            // Clamped so hp never stays below 0.
            Cur_hp = 0;
            if (attacrole != null)
            {
                attacrole.DefeatReward(0);
            }
            // Not recycled and removed from HeroManager.
            die(attacrole, false, true);
        }
        setTopHptext();
    }

    /// <summary>
    /// This hero's army was hit by attacker. A hero with no target fights back.
    /// </summary>
    public virtual void SoliderBeAttack(GameRole attacker)
    {
        // Only a hero fights back; a soldier's wound is handled by its own behit.
        if (attacker == null || IsSoldier)
        {
            return;
        }
        GameRole attackhero = attacker.Hero;
        // A hero already attacking keeps its target, and its own army's hits are ignored.
        if (attackhero != this && !Attack_target && attackhero.IsCanBeAttack())
        {
            setSoliderAtkTarget(attackhero.gameObject);
        }
    }

    public void addkillcount(int n, string soldierKey)
    {
        KillSoliderCount += n;
        // The key is kept so the revive button can bring that soldier back for this side.
        killsoliderlist.Add(soldierKey);
        setfuhuoText();
    }
    #endregion

    #region 技能
    /// <summary>
    /// Uses an owned skill (it is used up): 1 lightning on enemy soldiers within atkarea, 2 slows
    /// enemy heroes within atkarea, 3 attack up, 4 invincible, 5 rebound, 6 invisible; 3..6 last
    /// duartion seconds.
    /// </summary>
    public void useskill(int skillid, float duartion, float atkarea)
    {
        if (!skillexist(skillid) || Role_State == RoleState.Die || CBattle.Instance == null)
        {
            return;
        }
        // The skill is used up before any effect, even if nothing is in range.
        skilllist.Remove(skillid);
        switch (skillid)
        {
            case 1:
                // Copies are walked because a hit can kill soldiers and change the lists.
                foreach (GameRole hero in CBattle.Instance.HeroManager.Hero_List.ToArray())
                {
                    if (hero == this)
                    {
                        continue;
                    }
                    foreach (Soldier soldier in hero.soliderlist.ToArray())
                    {
                        if (soldier.IsCanBeAttack() && Distance(soldier.transform.position) <= atkarea)
                        {
                            soldier.showshandianEffect(true);
                            soldier.behit(Gameconfig.Instance.skill1hit, gameObject, HitType.None);
                            // A rebound from a hit soldier can kill the caster, which stops the
                            // loop.
                            if (Role_State == RoleState.Die)
                            {
                                return; // killed by a rebound
                            }
                            // The lightning effect is hidden again after duartion seconds.
                            StartCoroutine(HideShandian(soldier, duartion));
                        }
                    }
                }
                break;
            case 2:
                foreach (GameRole hero in CBattle.Instance.HeroManager.Hero_List.ToArray())
                {
                    // Only heroes are slowed, not their soldiers.
                    if (hero != this && Distance(hero.transform.position) <= atkarea)
                    {
                        hero.slowdown(duartion);
                    }
                }
                break;
            case 3:
            case 4:
            case 5:
            case 6:
                StartCoroutine(SkillBuff(skillid, duartion));
                break;
        }
    }

    IEnumerator HideShandian(Soldier soldier, float time)
    {
        yield return new WaitForSeconds(time);
        // The soldier may be gone by then, so a destroyed one is skipped.
        if (soldier)
        {
            soldier.showshandianEffect(false);
        }
    }

    IEnumerator SkillBuff(int skillid, float duartion)
    {
        SetSkillState(skillid, true);
        yield return new WaitForSeconds(duartion);
        // The effect ends after duartion seconds of scaled time.
        SetSkillState(skillid, false);
    }

    protected virtual void SetSkillState(int skillid, bool on)
    {
        switch (skillid)
        {
            case 3:
                // Set, not added, so two uses of skill 3 give the same bonus.
                atkfactor = on ? Gameconfig.Instance.skill3rate : 0;
                break;
            case 4:
                Invincible = on;
                break;
            case 5:
                rebound = on;
                break;
            case 6:
                invisible = on;
                break;
        }
        SyncSoliders();
    }
    #endregion

    #region 死亡
    //被毒圈或黑区杀死
    public void die(GameRole gr)
    {
        // Deaths from the ring or the black zone recycle soldiers into the pool.
        die(gr, true, true);
    }

    /// <summary>
    /// A soldier goes back to the pool (recycle) or is destroyed. A hero takes its soldiers with it,
    /// counts as a kill for gr's hero and leaves HeroManager; its object is hidden.
    /// </summary>
    public virtual void die(GameRole gr, bool recycle, bool remove = true)
    {
        SetState(RoleState.Die, Animators, "running", false);
        setAnimatorState(Animators, "Attacking", false);
        Attack_target = null;
        // Drops a scheduled attack hit, so a dead soldier deals no more damage.
        CancelInvoke("attackhit");
        stopMove();
        if (IsSoldier)
        {
            if (remove)
            {
                // With the follow target cleared, Hero falls back to the soldier itself.
                Fllow_target = null;
            }
            if (healthbar)
            {
                healthbar.SetActive(false);
            }
            if (recycle)
            {
                // The soldier goes back to the pool 0.3 s later.
                Invoke("recyclerole", 0.3f);
            }
            else
            {
                Destroy(gameObject, 0.3f);
            }
            return;
        }

        // Credit goes to the killer's hero, even when a soldier made the kill.
        GameRole killer = gr != null ? gr.Hero : null;
        if (killer != null && killer != this)
        {
            killer.KillPlayerCount++;
            killer.OnKillHero(this);
        }
        foreach (Soldier soldier in soliderlist.ToArray())
        {
            // Each soldier dies with the same killer and goes back to the pool.
            soldier.die(gr, true, true);
        }
        soliderlist.Clear();
        // Recounting after the clear sets the count to 0 and updates the HUD.
        setsolidercount();
        skilllist.Clear();
        jipaostate = false;
        //死亡特效
        Transform skull = PoolManager.Pools["fightpool"].Spawn("siwangkuloutou", transform.position, Quaternion.identity);
        if (skull)
        {
            // The pooled skull is named so it can be found by that name.
            skull.name = "siwangkuloutou";
        }
        if (remove && CBattle.Instance)
        {
            CBattle.Instance.HeroManager.HeroDie(this);
        }
        // The hero is hidden, not destroyed.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called for the killer's hero after its KillPlayerCount grows; the base does nothing.
    /// </summary>
    protected virtual void OnKillHero(GameRole role)
    {
    }

    //回收到对象池
    public void recyclerole()
    {
        // Hands the role back to the "fightpool" pool for reuse through Init.
        PoolManager.Pools["fightpool"].Despawn(transform);
    }
    #endregion
}
