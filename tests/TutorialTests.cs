using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The tutorial as a new player meets it: the guide battle in GuideScene, then the main screen.</summary>
public class TutorialTests : IClassFixture<ServerFixture>
{
    const string Hud = "Canvas/ThirdRoot/fightui/";
    readonly ServerFixture server;
    public TutorialTests(ServerFixture server) { this.server = server; }

    // Sweeps the map row by row for soldiers (the guide's opponents come to the player), comes back
    // inside, uses the slow skill, takes the result's free double, and waits on the next screen.
    static string[] GuideBattle()
    {
        var c = new List<string> { "show", "stick -1 -1", "wait 8" };
        for (int r = 0; r < 17; r++) c.AddRange(new[] { r % 2 == 0 ? "stick 1 0" : "stick -1 0", "wait 12", "stick 0 1", "wait 0.7" });
        c.AddRange(new[] { "stick 0 -1", "wait 4", "stick 0 0", "show", "click " + Hud + "SkillPanel/skill2", "wait 60", "show",
            "click " + Hud + "GameOver/DoubleBtn", "wait 1", "show" });
        return c.ToArray();
    }

    [Fact]
    public void NewPlayerGoesThroughTheGuideBattleOnceThenStartsOnTheMainScreen()
    {
        var device = new Device(server, newPlayer: true);
        var s = device.Play(GuideBattle());
        Assert.Contains(Hud + "Finger <img", s[0]);                         // step 1: finger until 3 soldiers
        Assert.Contains(Hud + "SkillPanel/skill2/finger <img", s[1]);       // step 4: finger on the slow skill
        Assert.Contains("GameOver/Rank \"第1名\"", s[2]);                    // step 6 opponent down: a win
        Assert.DoesNotContain("GameOver/SuccessText", s[2]);                // no win text in the guide
        Assert.Contains(Hud + "TimeLeft \"缩圈", s[3]);                      // step 7: an Army battle starts by itself
        Assert.Contains("2005", ServerApp.Events.Where(e => e["path"] == "OpenApi/event").Select(e => e["event_key"]));

        var again = device.Play("show");
        Assert.Contains("Canvas/FirstRoot/MainGameUI", again[0]);
        Assert.DoesNotContain("fightui", again[0]);
    }

    [Fact]
    public void AnUnfinishedGuideStartsAgainFromItsFirstStep()
    {
        var device = new Device(server, newPlayer: true);
        Assert.Contains(Hud + "Finger <img", device.Play("stick 1 0", "wait 20", "show")[0]);
        string screen = device.Play("show")[0];
        Assert.Contains(Hud + "Finger <img", screen);
        Assert.DoesNotContain("MainGameUI", screen);
    }
}

/// <summary>The guide's step rules on the game's own classes (PlayerPrefs in a fresh folder, guide state put back after).</summary>
[Collection("Engine")]
public class TutorialStepTests : IDisposable
{
    readonly GuideModel model = GuideModel.Instance;
    readonly bool wasGuild = GuideModel.Instance.Is_guild;
    readonly int wasStep = GuideModel.Instance.Guide_id;
    readonly string dataPath = EngineHost.DataPath;

    public TutorialStepTests()
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "guidetest-" + Guid.NewGuid().ToString("N"));
        EngineHost.Reset();
    }

    public void Dispose()
    {
        model.Is_guild = wasGuild;
        model.Guide_id = wasStep;
        EngineHost.DataPath = dataPath;
        EngineHost.Reset();
    }

    [Fact]
    public void StepsCountUpToTheLastThenTheGuideEndsForGood()
    {
        Assert.True(new GuideModel().Is_guild);                             // a new device is in the guide
        model.Is_guild = true;
        model.Guide_id = 1;
        for (int step = 2; step <= GuideModel.LastStep; step++)
        {
            GuideController.Instance.NextStep();
            Assert.Equal(step, model.Guide_id);
            Assert.False(GuideController.Instance.IsShowBanner);
        }
        GuideController.Instance.NextStep();
        Assert.False(model.Is_guild);
        Assert.True(GuideController.Instance.IsShowBanner);
        GuideController.Instance.NextStep();
        Assert.Equal(GuideModel.LastStep + 1, model.Guide_id);              // no more steps once done

        EngineHost.Reset();                                                 // the next start reads it back
        Assert.False(new GuideModel().Is_guild);
    }

    [Fact]
    public void SoldiersFightOnlyInSteps2And6AndHitWeakerIn6()
    {
        var holder = new GameObject("battle");
        holder.SetActive(false);
        Battle.CBattle.Instance = holder.AddComponent<Battle.CBattle>();
        new GameObject("game").AddComponent<Game>();
        Soldier a = GuideSoldier(1), b = GuideSoldier(2);
        model.Is_guild = true;
        float rate = Gameconfig.Instance.atkfloatrate;

        model.Guide_id = 1;
        a.Attack(b.gameObject);
        Assert.NotEqual(RoleState.Attack, a.Role_State);
        Assert.InRange(a.GetAttackFight(), 100 * (1 - rate), 100 * (1 + rate));
        model.Guide_id = 6;
        Assert.InRange(a.GetAttackFight(), 20 * (1 - rate), 20 * (1 + rate));
        a.Attack(b.gameObject);
        Assert.Equal(RoleState.Attack, a.Role_State);
    }

    static Soldier GuideSoldier(int camp)
    {
        var soldier = new GameObject("soldier" + camp).AddComponent<Soldier>();
        soldier.SelfData(new RoleSoldierList { Id = "1", Quality = "0", Type = "1", Solider_fighting = new List<int> { 100 },
            Solider_hp = new List<int> { 500 }, Solider_defense = new List<int> { 0 } });
        soldier.Init(1, camp, "red");
        return soldier;
    }
}
