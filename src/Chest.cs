/*
 * A breakable chest that takes hits through IBeHit until its HP reaches zero. When that happens it
 * plays its animation, marks its Res as picked without destroying it, and rolls a weighted reward
 * from its ChestDefine. It gives that reward to the attacker's GameRole and destroys itself two
 * seconds later. Init runs from both Start and SetDefine, and it does nothing until both Define
 * and HpBar are set.
 */
using Battel;
using Battle;
using System;
using System.Collections.Generic;
using Tools;
using LanteBex.Tools.Random;
using UnityEngine;
using UnityEngine.UI;

public class Chest : MonoBehaviour, IBeHit
{
    private Animation anim;
    private int hp;
    public ChestDefine Define { get; private set; }

    void Start()
    {
        anim = GetComponent<Animation>();
        Init();
    }

    private void Init()
    {
        // Until both are present, hp stays 0, so IsOpen is true and the chest ignores hits and
        // refuses attacks.
        if (Define != null && HpBar != null)
        {
            HpBar.maxValue = Define.HP;
            HP = Define.HP;

            // Cleared first because Dictionary.Add throws on a duplicate key, and Init can run
            // more than once.
            OpenWeight.Clear();
            // A weight of 0 keeps red bags in the table but means they are never rolled while
            // IsOpenRedBag is off.
            OpenWeight.Add((int)RES_TYPE.RedBag, Config.IsOpenRedBag ? Define.RedBagOdds : 0);
            OpenWeight.Add((int)RES_TYPE.Skill, Define.SkillOdds);
            OpenWeight.Add((int)RES_TYPE.Buff, Define.BuffOdds);
        }
    }

    public void SetDefine(ChestDefine define)
    {
        Define = define;
        Init();
    }

    public void Open(GameObject attack_obj)
    {
        anim.Play();
        // Passing false moves the Res to Picked without destroying it, so the open animation and
        // the 2 s delayed remove can still run.
        GetComponent<Res>().BePicking(false);
        ChestData resData = GetChestData();

        GameRole role = attack_obj.GetComponent<GameRole>();
        // The attacker must carry a GameRole; if it has none, role is null and this call throws.
        role.OpenChest(resData);

        Invoke("remove", 2f);

        //红包特效
        if (WorldItemManager.Instance != null && role == CBattle.Instance.PlayerController)
        {
            if (resData.ResType1 == RES_TYPE.RedBag || resData.ResType2 == RES_TYPE.RedBag)
                WorldItemManager.Instance.CreateRedBag(transform.position, attack_obj);
        }
    }

    private void remove()
    {
        Destroy(gameObject);
    }

    private ChestData GetChestData()
    {
        ChestData resData = new ChestData();
        resData.ConfigID = Define.ConfigID;

        //根据权重获取要掉落的资源类型
        resData.ResType1 = (RES_TYPE)WeightedRandom.GetInt(OpenWeight);

        switch (resData.ResType1)
        {
            case RES_TYPE.RedBag:
                resData.ResID1 = 0;
                // The red bag amount is drawn by Tool.Random between RedBagLeft and RedBagRight.
                resData.ResValue1 = Tool.Random(Define.RedBagLeft, Define.RedBagRight);
                break;
            case RES_TYPE.Skill:
                resData.ResID1 = WeightedRandom.GetInt(Gameconfig.Instance.skillweight);
                resData.ResValue1 = 1;
                break;
            case RES_TYPE.Buff:
                // The buff weight table is chosen by the current level type before the buff id is
                // rolled.
                resData.ResID1 = WeightedRandom.GetInt(Gameconfig.Instance.buffweight[CBattle.Instance.LevelType]);
                resData.ResValue1 = 1;
                break;
        }

        return resData;
    }

    /// <summary>
    /// Once the chest is open, further hits are ignored; HP is clamped to 0 so the slider never
    /// shows a negative value.
    /// </summary>
    public void behit(int hit, GameObject attack_obj, HitType hitType)
    {
        if (IsOpen)
            return;

        HP -= hit;

        if (HP <= 0)
        {
            HP = 0;
            Open(attack_obj);
        }
    }

    public Dictionary<int, int> OpenWeight = new Dictionary<int, int>();
    public float Minidistance { get; set; } = 3f;

    /// <summary>
    /// The setter keeps HpBar.value in step with every HP change.
    /// </summary>
    public int HP
    {
        get { return hp; }
        set
        {
            hp = value;
            if (HpBar != null)
            {
                HpBar.value = HP;
            }
        }
    }
    public Slider HpBar;

    public bool IsOpen { get { return HP <= 0; } }

    public ObjectType ObjectType { get; set; } = ObjectType.Chest;

    public bool IsCanBeAttack()
    {
        return !IsOpen;
    }
}
