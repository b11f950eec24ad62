using System.Collections.Generic;
using Managers;
using UnityEngine;

/// <summary>
/// 游戏配置: battle tuning, tags and names, spawn weights, economy values and a few lookups over
/// GameData. Values that change during a match (fightprepareatk, fightStartSoliderCount,
/// resultgoldcoindouble) are reset by ResultUIView.Close.
/// </summary>
public class Gameconfig
{
    private static Gameconfig _instance;
    public static Gameconfig Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Gameconfig();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 技能: id, cooldown shown on the button, effect radius and effect time.
    /// </summary>
    public class Skill
    {
        public int skillid;
        public float cd;
        public float atkarea;
        public float duartion;

        public Skill(int skillid, float cd, float atkarea, float duartion)
        {
            this.skillid = skillid;
            this.cd = cd;
            this.atkarea = atkarea;
            this.duartion = duartion;
        }
    }

    //闪电: hurts every enemy soldier within atkarea
    public static Skill skill1 = new Skill(1, 6, 8, 0.5f);
    //减速: slows the enemy heroes within atkarea
    public static Skill skill2 = new Skill(2, 6, 10, 5);
    //狂暴: own army attack +skill3rate
    public static Skill skill3 = new Skill(3, 6, 0, 8);
    //无敌
    public static Skill skill4 = new Skill(4, 6, 0, 5);
    //反伤
    public static Skill skill5 = new Skill(5, 6, 0, 8);
    //隐身
    public static Skill skill6 = new Skill(6, 6, 0, 5);
    //疾跑
    public static Skill skill_JiPao = new Skill(100, 10, 0, 3);

    public static Skill GetSkill(int skillid)
    {
        switch (skillid)
        {
            case 1: return skill1;
            case 2: return skill2;
            case 3: return skill3;
            case 4: return skill4;
            case 5: return skill5;
            case 6: return skill6;
            default: return skill_JiPao;
        }
    }

    #region 战斗
    //小兵受击半径 = playerdistance * 0.6
    public float playerdistance = 1.5f;
    //小兵/大哥攻击范围
    public float playeratkrange = 8f;
    //攻击浮动
    public float atkfloatrate = 0.1f;
    //最小伤害
    public int minhit = 1;
    //战前加攻(看视频)
    public float FIGHT_PREPARE_ATK = 0.25f;
    public float fightprepareatk = 0;
    //战前加兵(看视频)
    public int FIGHT_START_SOLIDER_COUNT = 5;
    public int fightStartSoliderCount = 0;
    public float playerbasespeed = 6f;
    public float enemybasespeed = 5.5f;
    public float soliderspeed = 8f;
    //疾跑速度倍率
    public float jipaorate = 1.6f;
    //减速倍率
    public float slowrate = 0.5f;
    public int robotcount = 9;
    //震动开关
    public int shakeswitch = 1;

    //大哥血量/攻击/攻击间隔
    public float herohp = 1000;
    public float heroatk = 30;
    public float heroatkrate = 0.3f;
    public float heroattackcd = 1f;
    //大哥受击半径
    public float herodistance = 1.5f;
    //小兵出手间隔 (stands in for the attack clip's hit event)
    public float soliderattackcd = 0.8f;
    //拾取距离
    public float pickdistance = 2.5f;
    //带兵数 = basesolider + strengthLv * strengthsolider
    public int basesolider = 10;
    public int strengthsolider = 5;
    //电脑带兵数
    public int enemyminsolider = 12;
    public int enemymaxsolider = 18;
    //阵列列数
    public int maxcol = 5;
    //技能最多持有数
    public int maxskillcount = 3;
    //闪电伤害
    public int skill1hit = 80;
    //狂暴加攻
    public float skill3rate = 0.5f;
    //buff1 永久加攻, buff2 加兵上限
    public float buff1rate = 0.1f;
    public int buff2count = 2;
    //毒圈每秒伤害
    public int blackareahurt = 50;
    //缩圈: seconds before each shrink, and the safe half size (share of the map) after each
    public float[] shrinktime = new float[] { 45, 40, 35, 30 };
    public float[] securityscale = new float[] { 1f, 0.75f, 0.55f, 0.38f, 0.22f };
    //决战时长, then the match ends by soldier count
    public float finaltime = 60;
    //复活次数/复活送兵/复活无敌
    public int playerfuhuocount = 1;
    public int fuhuosolidercount = 3;
    public float fuhuoinvincible = 3;
    //新手引导电脑的兵
    public int guideenemysolider = 3;
    public float guideenemyhp = 300;
    #endregion

    #region 标签和名称
    public string solidertag = "Solider";
    public string herotag = "Hero";
    public string enemytag = "Enemy";
    public string mainplayername = "mainplayer";
    //same order as Game.RolePefabs.playerModel, "player" + role id
    public string[] playerperfabname = new string[] { "player1", "player2", "player3", "player4" };
    public List<string> areaname = new List<string>() { "北京", "上海", "广州", "深圳", "杭州", "成都", "武汉", "西安", "南京", "重庆" };
    public List<string> robotname = new List<string>() { "小旋风", "战神", "独行侠", "铁血", "追风", "一骑当千", "无名", "路人甲", "萌新", "老司机" };
    //0 is the player, index + 1 an enemy
    public List<string> modelcolor = new List<string>() { "blue", "red", "green", "yellow", "purple", "orange", "cyan", "pink", "white", "black", "brown" };
    #endregion

    #region 刷新权重
    public Dictionary<int, int> skillweight = new Dictionary<int, int>() { { 1, 20 }, { 2, 20 }, { 3, 20 }, { 4, 15 }, { 5, 15 }, { 6, 10 } };
    public Dictionary<LEVEL_TYPE, Dictionary<int, int>> buffweight = new Dictionary<LEVEL_TYPE, Dictionary<int, int>>()
    {
        { LEVEL_TYPE.Guide, new Dictionary<int, int>() { { 1, 40 }, { 2, 30 }, { 3, 30 } } },
        { LEVEL_TYPE.Single, new Dictionary<int, int>() { { 1, 40 }, { 2, 30 }, { 3, 30 } } },
        { LEVEL_TYPE.Army, new Dictionary<int, int>() { { 1, 35 }, { 2, 35 }, { 3, 30 } } },
    };
    //可刷新的小兵id (1-based position in GameData.role_soldier_data.Data)
    public List<int> soliderids = new List<int>();
    #endregion

    #region 经济
    public int max_tili = 30;
    public int ad_add_tili = 5;
    //一局消耗体力
    public int yiju_cost_tili = 5;
    //结算金币翻倍(战前看视频)
    public bool resultgoldcoindouble = false;
    public int playersucctimes = 0;
    public int playerfailtimes = 0;
    #endregion

    #region 统计标记
    public bool Statictag3001 = false;
    public bool Statictag2008 = false;
    public bool Statictag11008 = false;
    #endregion

    /// <summary>
    /// 结算金币 by final rank, e.g. 1st 300, 10th 50.
    /// </summary>
    public int GetFightCoin(int rank)
    {
        if (rank <= 1) return 300;
        if (rank == 2) return 200;
        if (rank == 3) return 150;
        if (rank <= 5) return 100;
        return 50;
    }

    /// <summary>
    /// 结算星数 by final rank, sent to wddjw/updateLevel as a change.
    /// </summary>
    public int GetFightStar(int rank)
    {
        if (rank <= 1) return 2;
        if (rank <= 3) return 1;
        if (rank <= 6) return 0;
        return -1;
    }

    //装备品质 1白 2绿 3蓝 4紫
    public string GetEquipQuality(int quality)
    {
        switch (quality)
        {
            case 1: return "普通";
            case 2: return "优秀";
            case 3: return "精良";
            case 4: return "史诗";
            default: return "普通";
        }
    }

    public string getQualityName(int quality)
    {
        switch (quality)
        {
            case 1: return "白色";
            case 2: return "绿色";
            case 3: return "蓝色";
            case 4: return "紫色";
            default: return "白色";
        }
    }

    /// <summary>
    /// Index of the equipment with this id in GameData.equip_data.Data, -1 if none.
    /// </summary>
    public int GetIndex(int id)
    {
        for (int i = 0; i < GameData.equip_data.Data.Count; i++)
        {
            if (GameData.equip_data.Data[i].Id == id)
            {
                return i;
            }
        }
        return -1;
    }

    //角色数据, null if the id is unknown
    public RoleList GetRole(int playerId)
    {
        if (GameData.role_data == null || GameData.role_data.Data == null)
        {
            return null;
        }
        foreach (RoleList item in GameData.role_data.Data)
        {
            if (item.Id == playerId)
            {
                return item;
            }
        }
        return null;
    }

    //带兵数
    public int getdaibingshu(int strengthLv)
    {
        return basesolider + strengthLv * strengthsolider;
    }

    /// <summary>
    /// Fills soliderids with the unlocked soldiers (1-based positions in the sorted list). With
    /// none unlocked the first soldier spawns.
    /// </summary>
    public void GetSoliderId()
    {
        soliderids.Clear();
        List<RoleSoldierList> list = GameData.role_soldier_data.Data;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Is_unclock > 0)
            {
                soliderids.Add(i + 1);
            }
        }
        if (soliderids.Count == 0 && list.Count > 0)
        {
            soliderids.Add(1);
        }
    }
}
