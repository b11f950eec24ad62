using Battle;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗场景: the references the battle code and the HUD share (fightUI.Show fills the HUD ones),
/// the HUD buttons' actions and the spawns from the "fightpool" pool. CBattle runs the match.
/// </summary>
public class Game : MonoBehaviour
{
    public static Game instance;

    /// <summary>
    /// 角色模型, in the order of Gameconfig.playerperfabname.
    /// </summary>
    [System.Serializable]
    public class RolePefab
    {
        public GameObject[] playerModel;
    }

    public RolePefab RolePefabs = new RolePefab();
    [HideInInspector]
    public bool gameover = false;
    [HideInInspector]
    public GameObject mainpalyer;
    [HideInInspector]
    public PlayerController playcontrol;

    //HUD, set by fightUI.Show
    [HideInInspector]
    public Text timeleft;
    [HideInInspector]
    public GameObject skillpanel;
    [HideInInspector]
    public GameObject game_over_panel;
    [HideInInspector]
    public GameObject jipaoBtn;
    [HideInInspector]
    public Text fuhuonum;
    [HideInInspector]
    public Text fuhuostate;
    [HideInInspector]
    public Text soliderLimit;
    [HideInInspector]
    public GameObject joystick;
    [HideInInspector]
    public fightUI fightpanel;

    //本局排名
    [HideInInspector]
    public int Rank;
    //本局时长(秒)
    [HideInInspector]
    public int gametime;
    public AudioClip soliderdieclip;
    //伤害飘字
    public Transform damagePopup;

    //击杀大哥数
    public int Mainplayerkillcount
    {
        get { return playcontrol ? playcontrol.KillPlayerCount : 0; }
    }

    private void Awake()
    {
        instance = this;
        if (RolePefabs.playerModel == null || RolePefabs.playerModel.Length == 0)
        {
            string[] names = Gameconfig.Instance.playerperfabname;
            RolePefabs.playerModel = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                RolePefabs.playerModel[i] = Resources.Load<GameObject>("Prefabs/" + names[i]);
            }
        }
        if (soliderdieclip == null)
        {
            soliderdieclip = Resources.Load<AudioClip>("Sounds/soliderdie");
        }
        if (damagePopup == null)
        {
            GameObject pf = Resources.Load<GameObject>("Prefabs/DamagePopup");
            if (pf)
            {
                damagePopup = pf.transform;
            }
        }
    }

    //小兵: each hero's soldiers think (Soldier.OnUpdate) and turn their bars (OnLateUpdate)
    private void Update()
    {
        foreach (GameRole hero in CBattle.Instance.HeroManager.Hero_List.ToArray())
        {
            foreach (Soldier soldier in hero.soliderlist.ToArray())
            {
                soldier.OnUpdate(Time.deltaTime);
            }
        }
    }

    private void LateUpdate()
    {
        foreach (GameRole hero in CBattle.Instance.HeroManager.Hero_List.ToArray())
        {
            foreach (Soldier soldier in hero.soliderlist.ToArray())
            {
                soldier.OnLateUpdate(Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// A pooled copy of Prefabs/prefabName (a soldier "id+quality" or a skill pickup "skill"+n).
    /// </summary>
    public GameObject spawnsolider(string prefabName, Vector3 pos, Transform parent)
    {
        Transform item = PoolManager.Pools["fightpool"].Spawn(prefabName, pos, Quaternion.identity, parent);
        return item ? item.gameObject : null;
    }

    //远程攻击的投射物 (Prefabs/shoot1)
    public Transform spawnshoot1(Transform shootpoint)
    {
        return PoolManager.Pools["fightpool"].Spawn("shoot1", shootpoint.position, shootpoint.rotation);
    }

    public void showflowdamgetext(string text, GameObject at)
    {
        if (damagePopup == null || !at)
        {
            return;
        }
        // From the pool, as DamagePopup.Create, and coloured by the side that was hit.
        Transform item = PoolManager.Pools["fightpool"].Spawn(damagePopup, at.transform.position + Vector3.up * 2, Quaternion.identity);
        if (item == null)
        {
            return;
        }
        GameRole role = at.GetComponent<GameRole>();
        item.GetComponent<DamagePopup>().Setup(text, false, role && role.Item_camp == 0);
    }

    public void flytofuhuo(Vector3 screenPos)
    {
        if (fightpanel)
        {
            fightpanel.flytofuhuo(screenPos);
        }
    }

    //疾跑按钮
    public bool onJipaoClick()
    {
        if (gameover || playcontrol == null || playcontrol.Role_State == RoleState.Die)
        {
            return false;
        }
        return playcontrol.jipao(true);
    }

    /// <summary>
    /// 复活按钮: the enemy soldiers the player killed come back as the player's own, as long as
    /// there is room.
    /// </summary>
    public void onFuhuoClick()
    {
        if (gameover || playcontrol == null || playcontrol.Role_State == RoleState.Die)
        {
            return;
        }
        int count = 0;
        while (playcontrol.killsoliderlist.Count > 0 && !playcontrol.issoliderlistMax())
        {
            string key = playcontrol.killsoliderlist[0];
            playcontrol.killsoliderlist.RemoveAt(0);
            if (CBattle.Instance.GiveSolider(playcontrol, key))
            {
                count++;
            }
        }
        playcontrol.setfuhuoText();
        if (count == 0 && UIManager._instance)
        {
            UIManager._instance.ShowTips(playcontrol.issoliderlistMax() ? "兵力已满" : "没有可复活的小兵");
        }
    }

    //玩家复活 (FuHuoUI, after the video)
    public void PlayerFuHuo()
    {
        CBattle.Instance.PlayerFuHuo();
    }

    //技能图标 (Prefabs/SkillItem) under skillpanel
    public void addskillitem(int skillid)
    {
        GameObject pf = Resources.Load<GameObject>("Prefabs/SkillItem");
        if (pf == null || skillpanel == null)
        {
            return;
        }
        GameObject item = Instantiate(pf, skillpanel.transform);
        item.name = "skill" + skillid;
        SkillItem skillitem = item.GetComponent<SkillItem>();
        if (skillitem.skillicon)
        {
            skillitem.skillicon.sprite = Resources.Load<Sprite>("Image/Skill/skill" + skillid);
        }
        skillitem.setskillId(Gameconfig.GetSkill(skillid), mainpalyer);
    }

    /// <summary>
    /// 移除技能图标: the first icon of that skill (using it already took the skill).
    /// </summary>
    public void removeskill(int skillid)
    {
        if (skillpanel == null)
        {
            return;
        }
        for (int i = 0; i < skillpanel.transform.childCount; i++)
        {
            SkillItem item = skillpanel.transform.GetChild(i).GetComponent<SkillItem>();
            if (item && item.getskillId() == skillid)
            {
                Destroy(item.gameObject);
                return;
            }
        }
    }

    //清空技能图标
    public void clearskillitems()
    {
        if (skillpanel == null)
        {
            return;
        }
        for (int i = 0; i < skillpanel.transform.childCount; i++)
        {
            Destroy(skillpanel.transform.GetChild(i).gameObject);
        }
    }
}
