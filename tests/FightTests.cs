/*
 * Tests battle rules without a running battle. The constructor resets the engine and installs an
 * inactive CBattle as CBattle.Instance, and helpers build heroes, soldiers and chests directly,
 * adding heroes to HeroManager.Hero_List so that battle code can find them. Hits go through behit
 * and time moves through EngineHost.Tick. FightTests instead plays the army level on a Device and
 * reads the HUD.
 */
using System.Collections.Generic;
using Battel;
using Battle;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Battle rules on minimal objects: a battle holder that never starts, heroes, soldiers, chests.</summary>
[Collection("Engine")]
public class FightRuleTests
{
    /// <summary>
    /// Runs before every test, so each test starts from a reset engine and a new battle holder.
    /// </summary>
    public FightRuleTests()
    {
        EngineHost.Reset();
        var holder = new GameObject("battle");
        // Deactivated before AddComponent, so CBattle's own start-up never runs and the test sets
        // Instance by hand.
        holder.SetActive(false);
        CBattle.Instance = holder.AddComponent<CBattle>();
        new GameObject("game").AddComponent<Game>().damagePopup = null;
    }

    /// <summary>
    /// Creates a hero of the given camp at pos and adds it to Hero_List, where battle code looks
    /// for heroes.
    /// </summary>
    static GameRole Hero(int camp, Vector3 pos)
    {
        var hero = new GameObject("hero" + camp).AddComponent<GameRole>();
        hero.transform.position = pos;
        hero.Init("player1", camp, "red");
        CBattle.Instance.HeroManager.Hero_List.Add(hero);
        return hero;
    }

    /// <summary>
    /// A soldier with one-entry stat lists (100 fighting, 500 hp, the given defence); the Res marks
    /// it as a soldier pickup.
    /// </summary>
    static Soldier Soldier(int camp, int defence = 0)
    {
        var soldier = new GameObject("soldier").AddComponent<Soldier>();
        soldier.SelfData(new RoleSoldierList { Id = "1", Quality = "0", Type = "1", Solider_fighting = new List<int> { 100 },
            Solider_hp = new List<int> { 500 }, Solider_defense = new List<int> { defence } });
        soldier.Init(1, camp, "red");
        soldier.gameObject.AddComponent<Res>().ResType = ResType.Soldier;
        return soldier;
    }

    [Fact]
    public void DamageTakesDefenceMinhitInvincibilityAndRebound()
    {
        Soldier attacker = Soldier(2), target = Soldier(1, 20);
        target.behit(50, attacker.gameObject, HitType.None);
        Assert.Equal(470, target.Cur_hp);                       // 50 - defence 20
        target.behit(10, attacker.gameObject, HitType.None);
        Assert.Equal(469, target.Cur_hp);                       // below defence: minhit
        target.behit(50, null, HitType.None);
        Assert.Equal(419, target.Cur_hp);                       // no attacker (black area): no defence
        target.Invincible = true;
        target.behit(50, attacker.gameObject, HitType.None);
        Assert.Equal(419, target.Cur_hp);
        target.Invincible = false;
        // With rebound on, the target goes from 419 to 389 and the attacker loses the same 30 from
        // its 500 hp.
        target.rebound = true;
        target.behit(50, attacker.gameObject, HitType.None);
        Assert.Equal(389, target.Cur_hp);
        Assert.Equal(470, attacker.Cur_hp);                     // the same 30 comes back

        GameRole hero = Hero(3, Vector3.zero);
        hero.behit(40, attacker.gameObject, HitType.None);
        Assert.Equal(hero.Max_hp - 40, hero.Cur_hp);
        hero.Invincible = true;
        hero.behit(40, attacker.gameObject, HitType.None);
        Assert.Equal(hero.Max_hp - 40, hero.Cur_hp);
    }

    [Fact]
    public void TroopLimitStopsGatheringUntilTheSoldierBuffRaisesIt()
    {
        GameRole hero = Hero(1, Vector3.zero);
        // Room for two, so the third pickup is refused and stays a waiting pickup.
        hero.Maxsolidernumber = 2;
        var waiting = new[] { Soldier(-1), Soldier(-1), Soldier(-1) };
        foreach (Soldier s in waiting) hero.PickSolider(s.gameObject);
        Assert.Equal(2, hero.cursolidercount);
        Assert.Equal(RoleState.Wait, waiting[2].Role_State);
        Assert.Equal(ResState.Wait, waiting[2].GetComponent<Res>().State);
        Assert.Same(hero.gameObject, waiting[0].Fllow_target);

        // Buff 2 raises the troop limit, so the refused soldier can join and takes on the hero's
        // camp.
        hero.addbuff(2);
        hero.PickSolider(waiting[2].gameObject);
        Assert.Equal(3, hero.cursolidercount);
        Assert.Equal(1, waiting[2].Item_camp);
    }

    [Fact]
    public void FormationSlotsFillRowsOfMaxcolBehindTheHeroAndCloseUp()
    {
        new GameObject("login").AddComponent<GameLogin>();
        GameRole hero = Hero(1, new Vector3(10, 0, 10));
        hero.Maxsolidernumber = 20;
        var soldiers = new List<Soldier>();
        for (int i = 0; i < 7; i++) { soldiers.Add(Soldier(-1)); hero.AddSolider(soldiers[i]); }
        // Slots fill from (1,1): index 2 sits in column 3 and index 5 starts row 2, so a row holds
        // 5.
        Assert.Equal((1, 3), (soldiers[2].row, soldiers[2].col));
        Assert.Equal((2, 1), (soldiers[5].row, soldiers[5].col));
        Vector3 slot = soldiers[5].getMatrixTargetPos(hero.gameObject, hero.maxcol, 1, 2);
        Assert.Equal(new Vector3(7, 0, 7), slot);               // two columns left, two rows back (1.5 each)

        // Removing the first soldier moves each later one a slot forward, so index 5 goes from
        // (2,1) back to the end of row 1.
        soldiers[0].removefromMatrix();
        Assert.Equal(6, hero.cursolidercount);
        Assert.Equal((1, 5), (soldiers[5].row, soldiers[5].col));
    }

    [Fact]
    public void FsmPursuesAttacksFleesAndGoesBackToRoaming()
    {
        var enemy = new GameObject("enemy").AddComponent<Enemy>();
        enemy.Init("player1", 1, "red");
        CBattle.Instance.HeroManager.Hero_List.Add(enemy);
        FSM fsm = enemy.GetComponent<FSM>();
        fsm.Define = new AIDefine { PursueSoldirCount = 3 };
        // The rival is camp 2, 8 units from the enemy at the origin.
        GameRole rival = Hero(2, new Vector3(8, 0, 0));

        // One tick at 30 frames per second lets the FSM pick a state.
        EngineHost.Tick(1 / 30f);
        Assert.Equal(StateType.Pursuit, fsm.parameter.stateType);   // a rival no stronger, in seek range
        rival.transform.position = enemy.transform.position + new Vector3(3, 0, 0);
        EngineHost.Tick(1 / 30f);
        Assert.Equal(StateType.Attack, fsm.parameter.stateType);    // within AttackRadius
        rival.cursolidercount = 10;
        EngineHost.Tick(1 / 30f);
        Assert.Equal(StateType.Escape, fsm.parameter.stateType);    // outmatched with few soldiers
        // With the rival invisible there is nothing left to flee from, and within 20 ticks the FSM
        // roams again.
        rival.invisible = true;
        for (int i = 0; i < 20; i++) EngineHost.Tick(1 / 30f);
        Assert.Equal(StateType.RandomMove, fsm.parameter.stateType);
    }

    /// <summary>
    /// A chest with 10 hp whose odds weigh the skill and buff rewards; a weight of 0 leaves only
    /// the other kind.
    /// </summary>
    static Chest Chest(int skillOdds, int buffOdds)
    {
        var go = new GameObject("chest");
        go.AddComponent<Animation>();
        go.AddComponent<Res>().ResType = ResType.Chest;
        var chest = go.AddComponent<Chest>();
        chest.HpBar = go.AddComponent<Slider>();
        chest.SetDefine(new ChestDefine { HP = 10, SkillOdds = skillOdds, BuffOdds = buffOdds });
        return chest;
    }

    [Fact]
    public void ChestOpensAfterItsHpAndGivesOnlyWeightedRewards()
    {
        GameRole hero = Hero(1, Vector3.zero);
        hero.Maxsolidernumber = 5;
        hero.Cur_hp = 10;
        Chest skillChest = Chest(1, 0), buffChest = Chest(0, 1);
        EngineHost.Tick(1 / 30f);
        // 4 of the 10 hp leaves the chest standing and gives nothing; the next 6 open it.
        skillChest.behit(4, hero.gameObject, HitType.None);
        Assert.True(skillChest.IsCanBeAttack());
        Assert.Empty(hero.skilllist);
        skillChest.behit(6, hero.gameObject, HitType.None);
        Assert.False(skillChest.IsCanBeAttack());
        // Exactly one skill, with an id between 1 and 6.
        Assert.InRange(Assert.Single(hero.skilllist), 1, 6);

        buffChest.behit(10, hero.gameObject, HitType.None);
        Assert.Single(hero.skilllist);
        // The buff either raised attack, raised the troop limit or healed the hero from 10 hp; the
        // skill list stays at one.
        Assert.True(hero.atkfactorForever > 0 || hero.Maxsolidernumber > 5 || hero.Cur_hp == hero.Max_hp);
    }
}

/// <summary>The battle as a person plays it: the army level from the battle page.</summary>
public class FightTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public FightTests(ServerFixture server) { this.server = server; }
    const string Start = "click Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/MainBattleUI/ArmyStartBtn";
    const string Hud = "Canvas/ThirdRoot/fightui/";

    [Fact]
    public void SprintLocksItsButtonWithACountdownWhileTheStickMovesTheHero()
    {
        // The stick keeps the hero moving while sprint is pressed, and the show right after finds
        // the button locked with a countdown.
        var screens = new Device(server).Play("wait 2", Start, "wait 2", "stick 1 0", "click " + Hud + "JipaoBtn", "show");
        Assert.Contains(Hud + "JipaoBtn [button disabled]", screens[0]);
        Assert.Contains(Hud + "JipaoBtn/Countdown", screens[0]);
    }

    [Fact]
    public void ComputerHeroesFightOnTheirOwnAndTheHudCountsThoseLeft()
    {
        var device = new Device(server);
        var screens = device.Play("wait 2", Start, "wait 2", "show", "wait 100", "show");
        Assert.Contains(Hud + "Remain \"剩余：10\"", screens[0]);
        // After 100 s of computer heroes fighting, fewer than 10 remain.
        Assert.DoesNotContain(Hud + "Remain \"剩余：10\"", screens[1]);
        // The device's error output is checked for any exception during the whole run.
        Assert.DoesNotContain("Exception", device.Errors);
    }
}
