using Battle;
using UnityEngine;
using zFrame.Example;

/// <summary>
/// 玩家大哥. The joystick moves it (ThirdPersonSolution); it fights on its own: the nearest enemy
/// unit within atkrange becomes the target of the hero and its soldiers, and a chest within reach
/// is hit by the hero.
/// </summary>
public class PlayerController : GameRole
{
    //疾跑中且在战斗
    [HideInInspector]
    public bool jipaostateatk;
    private GameObject chest_target;

    public override void Init(string perfabname, int item_camp, string modelColor)
    {
        base.Init(perfabname, item_camp, modelColor);
        Role_type = Gameconfig.Instance.herotag;
        gameObject.tag = Gameconfig.Instance.herotag;
        Minidistance = Gameconfig.Instance.herodistance;
        atkrange = Gameconfig.Instance.playeratkrange;
        RoleList role = Gameconfig.Instance.GetRole(GameData.player_data.Data.Player_id);
        Maxsolidernumber = Gameconfig.Instance.getdaibingshu(role != null ? role.Strength_lv : 0);
        setsolidercount();
        setfuhuoText();
        setTopHptext();
    }

    void Update()
    {
        if (Game.instance == null || Game.instance.gameover || Role_State == RoleState.Die)
        {
            return;
        }
        UpdateHero(Time.deltaTime);
        AutoFight();
        jipaostateatk = jipaostate && (Attack_target || chest_target);
    }

    /// <summary>
    /// Targets the nearest attackable member of another army within atkrange; without one, the
    /// nearest chest within reach.
    /// </summary>
    void AutoFight()
    {
        GameObject target = null;
        float min = atkrange * atkrange;
        Vector3 pos = transform.position;
        foreach (GameRole hero in CBattle.Instance.HeroManager.Hero_List)
        {
            if (hero == this || !hero.IsCanBeAttack())
            {
                continue;
            }
            GameObject closest = findclosestSoliderAround(hero);
            float dis = Vector3.SqrMagnitude(closest.transform.position - pos);
            if (dis < min)
            {
                min = dis;
                target = closest;
            }
        }
        if (target)
        {
            chest_target = null;
            Attack_target = target;
            // Soldiers whose own target is gone get a new one from the same army.
            setSoliderAtkTarget(target);
            Attack(target);
            return;
        }
        Attack_target = null;

        Res chest = CBattle.Instance.BattleResManager.ChestResManager.GetRecentRes(pos, false);
        chest_target = null;
        if (chest)
        {
            IBeHit behit = GetIBeHit(chest.gameObject);
            if (behit != null && behit.IsCanBeAttack() && IsInAttackRange(chest.transform.position, behit.Minidistance))
            {
                chest_target = chest.gameObject;
                if (attacktimer >= Gameconfig.Instance.heroattackcd)
                {
                    attacktimer = 0;
                    HitTarget(chest_target);
                }
            }
        }
    }

    /// <summary>
    /// The player's hero hits what is within reach but never walks: the joystick moves it.
    /// </summary>
    public override void Attack(GameObject target_obj)
    {
        IBeHit target = GetIBeHit(target_obj);
        if (target == null || !target.IsCanBeAttack())
        {
            return;
        }
        if (IsInAttackRange(target_obj.transform.position, target.Minidistance) && attacktimer >= Gameconfig.Instance.heroattackcd)
        {
            attacktimer = 0;
            HitTarget(target_obj);
        }
    }

    public override float GetAttackFight()
    {
        RoleList role = Gameconfig.Instance.GetRole(GameData.player_data.Data.Player_id);
        if (role == null || role.Role_fighting == null || role.Role_fighting.Count == 0)
        {
            return base.GetAttackFight();
        }
        float atk = role.Role_fighting[Mathf.Min(role.Quality, role.Role_fighting.Count - 1)] * Gameconfig.Instance.heroatkrate * (1 + atkfactor + atkfactorForever + Gameconfig.Instance.fightprepareatk);
        return Random.Range(atk * (1 - Gameconfig.Instance.atkfloatrate), atk * (1 + Gameconfig.Instance.atkfloatrate));
    }

    public override void RefreshSpeed()
    {
        ThirdPersonSolution solution = GetComponent<ThirdPersonSolution>();
        if (solution)
        {
            solution.speed = Gameconfig.Instance.playerbasespeed * GetSpeedRate();
        }
    }

    protected override void OnKillHero(GameRole role)
    {
        if (Game.instance && Game.instance.fightpanel)
        {
            Game.instance.fightpanel.showPrompt(0, KillPlayerCount - 1);
        }
        if (CameraController.Instance)
        {
            CameraController.Instance.shakingcamera();
            CameraController.Instance.zhendong();
        }
    }

    /// <summary>
    /// 复活: back at a safe point with full hp and a short invincibility.
    /// </summary>
    public void FuHuo(Vector3 pos)
    {
        Agent.enabled = false;
        transform.position = pos;
        gameObject.SetActive(true);
        Agent.enabled = true;
        Agent.isStopped = false;
        Cur_hp = Max_hp;
        Attack_target = null;
        SetState(RoleState.Idle);
        StartCoroutine(FuHuoInvincible());
        setsolidercount();
        setfuhuoText();
        setTopHptext();
    }

    System.Collections.IEnumerator FuHuoInvincible()
    {
        Invincible = true;
        SyncSoliders();
        yield return new WaitForSeconds(Gameconfig.Instance.fuhuoinvincible);
        Invincible = false;
        SyncSoliders();
    }
}
