using System;
using System.IO;
using System.Linq;
using Battle;
using UnityEngine;
using Xunit;

/// <summary>The army battle in-process, the hero steered with the stick: gathering soldiers, skill icons, the black area.</summary>
[Collection("Engine")]
public class ZoneTests : IClassFixture<ServerFixture>, IDisposable
{
    const string SkillPanel = "Canvas/ThirdRoot/fightui/SkillPanel/";

    public ZoneTests(ServerFixture server)
    {
        InProcess.SignIn(server);
        EngineHost.Click("Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/MainBattleUI/ArmyStartBtn");
        EngineHost.RunUntilIdle();
        EngineHost.Wait(2);
        Player.Invincible = true;
        foreach (GameRole hero in CBattle.Instance.HeroManager.Hero_List)
            if (hero != Player) hero.gameObject.SetActive(false);     // no rival to fight or take the pickups first
    }

    public void Dispose()
    {
        EngineHost.Stick = Vector2.zero;
        Gameconfig.Instance.buff2count = 2;
    }

    static PlayerController Player => CBattle.Instance.PlayerController;

    static Res[] Waiting(ResType type) =>
        UnityEngine.Object.FindObjectsOfType<Res>().Where(r => r.State == ResState.Wait && r.ResType == type).ToArray();

    /// <summary>Pushes the stick toward the nearest waiting pickup that fits until done (the way a person steers).</summary>
    static void SteerTo(ResType type, Func<Res, bool> fits, Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Vector3 me = Player.transform.position;
            Res res = Waiting(type).Where(fits).OrderBy(r => Vector3.Distance(me, r.transform.position)).FirstOrDefault();
            Vector3 d = res ? res.transform.position - me : Vector3.zero;
            EngineHost.Stick = new Vector2(d.x, d.z).normalized;
            EngineHost.Wait(0.1f);
        }
        EngineHost.Stick = Vector2.zero;
        EngineHost.Wait(0.1f);
    }

    [Fact]
    public void WalkingIntoWaitingSoldiersGathersThemInFormationUpToTheTroopLimit()
    {
        Gameconfig.Instance.buff2count = 0;                       // no buff raising the limit on the way
        int full = Player.Maxsolidernumber = Player.cursolidercount + 2;   // soldiers beside the start may have joined already
        SteerTo(ResType.Soldier, r => true, () => Player.cursolidercount == full);
        Assert.Equal(full, Player.cursolidercount);
        Assert.Contains("fightui/SoliderLimit \"" + full + "/" + full + "\"", EngineHost.Show());
        EngineHost.Wait(2);
        foreach (Soldier s in Player.soliderlist)
        {
            Assert.Same(Player.gameObject, s.Fllow_target);
            Vector3 slot = s.getMatrixTargetPos(Player.gameObject, Player.maxcol, s.col, s.row);
            Assert.InRange(Vector3.Distance(slot, s.transform.position), 0, 1);
        }

        // Full: the next soldier the hero walks onto stays where it waits.
        Res next = Waiting(ResType.Soldier).OrderBy(r => Vector3.Distance(Player.transform.position, r.transform.position)).First();
        SteerTo(ResType.Soldier, r => r == next, () => !next || next.State != ResState.Wait || Vector3.Distance(Player.transform.position, next.transform.position) < 1);
        Assert.Equal(ResState.Wait, next.State);
        Assert.Equal(RoleState.Wait, next.GetComponent<Soldier>().Role_State);
        Assert.Equal(full, Player.cursolidercount);
    }

    [Fact]
    public void PickedSkillShowsAnIconWhoseClickUsesTheSkillAndRemovesIt()
    {
        int[] own = { 3, 5, 6 };                       // skills on the hero itself: rage, rebound, invisible
        SteerTo(ResType.skill, r => own.Contains(r.Id), () => Player.skilllist.Any(own.Contains));
        int id = Player.skilllist.First(own.Contains);
        Assert.Contains(SkillPanel + "skill" + id + " [button]", EngineHost.Show());

        EngineHost.Click(SkillPanel + "skill" + id);
        EngineHost.Wait(0.1f);
        Assert.True(id == 3 ? Player.atkfactor > 0 : id == 5 ? Player.rebound : Player.invisible);
        Assert.DoesNotContain(id, Player.skilllist);
        Assert.DoesNotContain(SkillPanel + "skill" + id + " ", EngineHost.Show());
    }

    [Fact]
    public void WaitingSoldierLeftOutsideTheShrunkZoneDies()
    {
        EngineHost.Wait(40);
        Soldier outside = Waiting(ResType.Soldier)[0].GetComponent<Soldier>();
        outside.transform.position = new Vector3(35, 0, -35);     // inside the map, outside the 30 box of the first shrink
        EngineHost.Wait(2);
        Assert.Equal(RoleState.Wait, outside.Role_State);          // the black area starts at the map's edge
        for (int i = 0; i < 80 && outside.Role_State != RoleState.Die; i++) EngineHost.Wait(0.1f);   // shrink at 45 s
        Assert.Equal(RoleState.Die, outside.Role_State);
        Assert.False(CBattle.Instance.IsInSecurityBox(outside.transform.position + new Vector3(0.6f, 0, -0.6f)));   // at its rim (radius 0.5)
        Assert.Contains(Waiting(ResType.Soldier), r => CBattle.Instance.IsInSecurityBox(r.gameObject));
    }
}
