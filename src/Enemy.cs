using System;
using Battle;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// 电脑大哥. It thinks with the FSM, given an AI define drawn by weight from the level's AI table,
/// unless a BaseAI (the guide's GuideAi) is already on it.
/// </summary>
public class Enemy : GameRole
{
    //头顶名字
    public Text playname;
    [HideInInspector]
    public bool is_pursuit;
    //自己或小兵被攻击, with the attacking hero
    public event Action<GameRole> OnArrmyBehit;

    public override void Awake()
    {
        base.Awake();
        if (playname == null)
        {
            Transform t = transform.Find("playname");
            if (t)
            {
                playname = t.GetComponent<Text>();
            }
        }
        if (playname == null)
        {
            GameObject obj = new GameObject("playname");
            obj.transform.SetParent(transform);
            playname = obj.AddComponent<Text>();
        }
    }

    public override void Init(string perfabname, int item_camp, string modelColor)
    {
        base.Init(perfabname, item_camp, modelColor);
        Role_type = Gameconfig.Instance.enemytag;
        Minidistance = Gameconfig.Instance.herodistance;
        atkrange = Gameconfig.Instance.playeratkrange;
        Maxsolidernumber = UnityEngine.Random.Range(Gameconfig.Instance.enemyminsolider, Gameconfig.Instance.enemymaxsolider + 1);
        RefreshSpeed();
        setTopHptext();
        SetAI();
    }

    void SetAI()
    {
        // A BaseAI placed on the hero by the guide (GuideAi) runs on its own; every other computer
        // hero thinks with the FSM and the level's AI define.
        BaseAI ai = GetComponent<BaseAI>();
        if (ai != null)
        {
            ai.InitData();
        }
        else if (GetComponent<FSM>() == null)
        {
            // Define is set before the FSM's Start, where its states read it.
            FSM fsm = gameObject.AddComponent<FSM>();
            fsm.Define = Ai.AIManager.Instance.getRandomAIDefin(CBattle.Instance.LevelType);
        }
    }

    void Update()
    {
        if (Game.instance == null || Game.instance.gameover || Role_State == RoleState.Die)
        {
            return;
        }
        UpdateHero(Time.deltaTime);
    }

    /// <summary>
    /// Walks to dest; returns the distance left, or -1 when dest is off the NavMesh.
    /// </summary>
    public float AIMove(Vector3 dest)
    {
        if (!Agent || !Agent.enabled || Role_State == RoleState.Die)
        {
            return -1;
        }
        NavMeshHit hit;
        if (!NavMesh.SamplePosition(dest, out hit, 1f, -1))
        {
            return -1;
        }
        Agent.isStopped = false;
        Agent.destination = hit.position;
        FaceTarget();
        return Vector3.Distance(transform.position, hit.position);
    }

    /// <summary>
    /// Attacks and reports: 1 still closing in, 2 within reach, 3 the target cannot be attacked.
    /// </summary>
    public void Attack(GameObject target, Action<int> onCode)
    {
        IBeHit behit = GetIBeHit(target);
        if (behit == null || !target.activeSelf || !behit.IsCanBeAttack())
        {
            onCode(3);
            return;
        }
        Attack(target);
        onCode(IsInAttackRange(target.transform.position, behit.Minidistance) ? 2 : 1);
    }

    //小兵开战, the hero stops sprinting so the formation keeps up
    public void Cancelfight()
    {
        jipao(false);
    }

    public override void RefreshSpeed()
    {
        if (Agent)
        {
            Agent.speed = Gameconfig.Instance.enemybasespeed * GetSpeedRate();
        }
    }

    public override void SoliderBeAttack(GameRole attacker)
    {
        base.SoliderBeAttack(attacker);
        if (attacker == null)
        {
            return;
        }
        GameRole attackhero = attacker.Hero;
        if (attackhero == this)
        {
            return;
        }
        if (OnArrmyBehit != null)
        {
            OnArrmyBehit(attackhero);
        }
        BaseAI ai = GetComponent<BaseAI>();
        if (ai != null && attackhero.gameObject.activeSelf)
        {
            ai.BeAttack(attackhero.gameObject);
        }
    }
}
