/*
 * Drives the battle screens in two ways. BattleTests sends click, wait and show steps to a Device
 * backed by the shared ServerFixture, and reads the screen text returned for each show step in
 * order. BattleRuleTests runs the game in-process after InProcess.SignIn, reaches into CBattle and
 * GameData to set state or kill heroes, and moves time on with EngineHost.Wait. Screens are
 * checked by substring and regex, so the asserted paths and quoted labels must match the UI text
 * exactly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Battel;
using Battle;
using UnityEngine;
using Xunit;

/// <summary>Battle jobs through the host: entering, the boosts, losing with and without revive, the result.</summary>
public class BattleTests : IClassFixture<ServerFixture>
{
    const string B = "click Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/MainBattleUI/";
    const string Prepare = "click Canvas/ThirdRoot/fightprepare/";
    readonly ServerFixture server;
    public BattleTests(ServerFixture server) => this.server = server;

    [Fact]
    public void ArmyStartEntersARunningBattle()
    {
        var s = new Device(server).Play(B + "ArmyStartBtn", "wait 2", "show");
        // Two seconds in, the HUD still counts all ten heroes and the shrink countdown is still in
        // its forties.
        Assert.Contains("fightui/Remain \"剩余：10\"", s[0]);
        Assert.Contains("fightui/TimeLeft \"缩圈 00:4", s[0]);
        Assert.Contains("fightui/JipaoBtn [button]", s[0]);
        // The position is two signed decimals in parentheses, and the hero has taken no damage
        // yet.
        Assert.Matches(@"ItemSpawn/playerborn/mainplayer \(-?[\d.]+, -?[\d.]+\) hp 1000/1000", s[0]);
    }

    [Fact]
    public void SingleStartWatchesTheThreeBoostsThenFights()
    {
        // The gold and attack boosts are each followed by a two-second wait for their video; the
        // first show comes before FightBtn and the second one after it, where the soldier count is
        // read.
        var s = new Device(server).Play(B + "SingleStartBtn", Prepare + "GoldBtn", "wait 2", Prepare + "AtkBtn", "wait 2",
            Prepare + "SoliderBtn", "wait 2", "show", Prepare + "FightBtn", "show");
        // A boost whose video was watched cannot be taken again, so its button shows disabled.
        Assert.Contains("fightprepare/GoldBtn [button disabled]", s[0]);
        Assert.Contains("fightprepare/AtkBtn [button disabled]", s[0]);
        Assert.Contains("增加25%", s[0]);
        Assert.InRange(Soldiers(s[1]), Gameconfig.Instance.FIGHT_START_SOLIDER_COUNT, 15);   // and any picked up since
    }

    [Fact]
    public void BoostsNeedAWatchedVideo()
    {
        var d = new Device(server);
        // UNITY_AD_CLOSED makes this device's videos close early, so no boost is granted.
        d.Env["UNITY_AD_CLOSED"] = "1";
        var s = d.Play(B + "SingleStartBtn", Prepare + "SoliderBtn", "wait 2", "show", Prepare + "FightBtn", "show");
        Assert.Contains("fightprepare/SoliderBtn [button]", s[0]);
        // The soldier button stays enabled, and the count stays below the start count that the
        // boosted fight reached in the test above.
        Assert.InRange(Soldiers(s[1]), 0, Gameconfig.Instance.FIGHT_START_SOLIDER_COUNT - 1);
    }

    /// <summary>
    /// Reads the number before the slash of the SoliderLimit label, so "12/15" gives 12; a screen
    /// without that label gives an empty group, and int.Parse then throws.
    /// </summary>
    internal static int Soldiers(string screen) => int.Parse(Regex.Match(screen, "fightui/SoliderLimit \"(\\d+)/").Groups[1].Value);

    [Fact]
    public void BattleEndsWithPlacingAndCoinsThenTheMainScreen()
    {
        // 220 seconds is long enough for the battle to finish; the second show comes after the
        // result panel is closed.
        var s = new Device(server).Play(B + "ArmyStartBtn", "wait 220", "show", "click Canvas/ThirdRoot/fightui/GameOver/CloseBtn", "show");
        // The placing is parsed from the result text and passed to GetFightCoin, so the expected
        // coins follow the game's rule instead of a fixed number.
        int rank = int.Parse(Regex.Match(s[0], "GameOver/Rank \"第(\\d+)名\"").Groups[1].Value);
        int coin = Gameconfig.Instance.GetFightCoin(rank);
        Assert.Contains("GameOver/Coin \"" + coin + "\"", s[0]);
        Assert.DoesNotContain("fightui", s[1]);
        // The coins are the new player's 5000 plus the reward, so a reward of 300 would show 5300.
        Assert.Contains("PlayerData/Coin/Num \"" + (5000 + coin) + "\"", s[1]);
        // Stamina reads 25 of 30 once the battle's cost is paid.
        Assert.Contains("Tili/Num \"25/30\"", s[1]);
    }
}

/// <summary>Battle rules in-process against the server stand-in: stamina, spawning, death and the end.</summary>
[Collection("Engine")]
public class BattleRuleTests : IClassFixture<ServerFixture>, IDisposable
{
    const string B = "Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/MainBattleUI/";
    const string Over = "Canvas/ThirdRoot/fightui/GameOver/";

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from its own sign-in; the
    /// Engine collection keeps these tests from running at the same time as other in-process tests.
    /// </summary>
    public BattleRuleTests(ServerFixture server)
    {
        InProcess.SignIn(server);
    }

    /// <summary>
    /// Clears UNITY_AD_CLOSED, which one test sets partway through, so later tests in the process
    /// see videos watched in full.
    /// </summary>
    public void Dispose()
    {
        Environment.SetEnvironmentVariable("UNITY_AD_CLOSED", null);
    }

    /// <summary>
    /// Clicks, lets queued work finish, then waits the given seconds before it captures the screen;
    /// with the default of 0 the screen is taken right after the idle run.
    /// </summary>
    static string Click(string path, float wait = 0)
    {
        EngineHost.Click(path);
        EngineHost.RunUntilIdle();
        EngineHost.Wait(wait);
        return EngineHost.Show();
    }

    [Fact]
    public void TooLittleStaminaOpensWinAddTili()
    {
        // One below the army start's cost: the start is refused, the stamina window opens and no
        // battle HUD appears.
        GameData.player_data.Data.Tili = Gameconfig.Instance.yiju_cost_tili - 1;
        string screen = Click(B + "ArmyStartBtn");
        Assert.Contains("WinAddTili", screen);
        Assert.Contains("\"体力不足\"", screen);
        Assert.DoesNotContain("fightui", screen);
    }

    [Fact]
    public void PickupsSpawnInsideTheSafeZoneUpToTheCapsAndTheZoneShrinksOnTime()
    {
        Click(B + "ArmyStartBtn", 1);
        // Keeps the hero alive through the half-minute of waiting below.
        CBattle.Instance.PlayerController.Invincible = true;
        EngineHost.Wait(2);
        // Counts only pickups still waiting on the ground; soldiers are left for the later check.
        var waiting = UnityEngine.Object.FindObjectsOfType<Res>().Where(r => r.State == ResState.Wait && r.ResType != ResType.Soldier).ToList();
        Assert.InRange(waiting.Count(r => r.ResType == ResType.skill), 1, 12);      // SkillReses Army
        Assert.InRange(waiting.Count(r => r.ResType == ResType.buff), 1, 10);
        Assert.All(waiting, r => Assert.True(CBattle.Instance.IsInSecurityBox(r.gameObject)));
        EngineHost.Wait(28);
        Assert.InRange(UnityEngine.Object.FindObjectsOfType<Res>().Count(r => r.State == ResState.Wait && r.ResType == ResType.Soldier), 1, 60);
        // x = 35 lies inside the first safe zone but outside the shrunk zone checked below.
        Assert.True(CBattle.Instance.IsInSecurityBox(new Vector3(35, 0, 0)));
        EngineHost.Wait(20);                                                         // past shrinktime[0] = 45 s
        Assert.Contains("TimeLeft \"缩圈 00:3", EngineHost.Show());                    // the 40 s stage
        Assert.False(CBattle.Instance.IsInSecurityBox(new Vector3(35, 0, 0)));        // 40 * 0.75 = 30
        Assert.False(CBattle.Instance.IsFinal());
    }

    /// <summary>
    /// Deals a hit far above any hp, then polls in 0.1 s steps, at most 50 of them (5 s), until the
    /// revive panel or the result panel appears.
    /// </summary>
    static void KillPlayer()
    {
        CBattle.Instance.PlayerController.behit(1000000, null, HitType.None);
        for (int i = 0; i < 50 && !EngineHost.Show().Contains("FuHuoUI") && !EngineHost.Show().Contains("GameOver"); i++) EngineHost.Wait(0.1f);
    }

    [Fact]
    public void RevivedHeroComesBackOnceThenTheBattleIsLost()
    {
        Click(B + "ArmyStartBtn", 1);
        KillPlayer();
        // The revive's video is watched in full, so the panel closes and the hero is alive again
        // with soldiers.
        string screen = Click("Canvas/ThirdRoot/FuHuoUI/FuHuoBtn");
        Assert.DoesNotContain("FuHuoUI", screen);
        Assert.False(CBattle.Instance.HeroManager.IsPalyerDead());
        Assert.InRange(BattleTests.Soldiers(screen), 3, 15);                           // fuhuosolidercount, and any picked up since
        // Starting point for measuring how far one second of stick input carries the hero.
        Vector3 at = CBattle.Instance.PlayerController.transform.position;
        EngineHost.Stick = new Vector2(at.x > 0 ? -1 : 1, 0);                           // toward the middle
        EngineHost.Wait(1);
        EngineHost.Stick = Vector2.zero;
        Assert.InRange(Mathf.Abs(CBattle.Instance.PlayerController.transform.position.x - at.x), 2, 10);
        EngineHost.Wait(3.5f);                                                       // fuhuoinvincible
        // A second death after the invincibility window: the one revive is used up, so the battle
        // ends.
        KillPlayer();
        EngineHost.Wait(1);
        screen = EngineHost.Show();
        Assert.DoesNotContain("FuHuoUI", screen);                                    // playerfuhuocount 1
        Assert.Contains("GameOver/FailText \"失败\"", screen);
    }

    [Fact]
    public void DeadHeroRevivesOnlyAfterAWatchedVideoAndLosesAfterTenSeconds()
    {
        Click(B + "ArmyStartBtn", 1);
        KillPlayer();
        // 4.5 s after the death, the continue button is not offered yet.
        EngineHost.Wait(4.5f);
        Assert.DoesNotContain("FuHuoUI/ContinueBtn", EngineHost.Show());
        // From here the revive video closes early, so the click below leaves the hero dead.
        Environment.SetEnvironmentVariable("UNITY_AD_CLOSED", "1");
        string screen = Click("Canvas/ThirdRoot/FuHuoUI/FuHuoBtn");                 // about 5.6 s
        Assert.Contains("FuHuoUI/ContinueBtn [button]", screen);
        Assert.True(CBattle.Instance.HeroManager.IsPalyerDead());
        EngineHost.Wait(3);
        Assert.Contains("FuHuoUI", EngineHost.Show());
        EngineHost.Wait(3);                                                          // past 10 s and the result's 1 s
        screen = EngineHost.Show();
        Assert.DoesNotContain("FuHuoUI", screen);
        Assert.Contains("GameOver/FailText \"失败\"", screen);
    }

    [Fact]
    public void LastHeroStandingWinsDoubledCoinsStarsAndGradeUp()
    {
        // Three wins in a row, each worth 2 stars, so round r ends with 2 * r stars.
        for (int round = 1; round <= 3; round++)
        {
            Click(B + "SingleStartBtn");
            // Only the first round takes the gold boost, so its reward is 600 against 300 in the
            // later rounds.
            if (round == 1) Click("Canvas/ThirdRoot/fightprepare/GoldBtn", 2);
            Click("Canvas/ThirdRoot/fightprepare/FightBtn", 1);
            // Iterates over a copy of Hero_List, so the loop stays valid if behit changes the
            // list.
            foreach (GameRole hero in CBattle.Instance.HeroManager.Hero_List.ToArray())
                if (hero != CBattle.Instance.PlayerController) hero.behit(1000000, null, HitType.None);
            // Gives the deaths and the result panel time to settle before the screen is read.
            EngineHost.Wait(1.5f);
            EngineHost.RunUntilIdle();
            string screen = EngineHost.Show();
            Assert.Contains("GameOver/SuccessText \"胜利\"", screen);
            Assert.Contains("GameOver/Rank \"第1名\"", screen);
            Assert.Contains("GameOver/Coin \"" + (round == 1 ? 600 : 300) + "\"", screen);
            Assert.Equal(round == 3, screen.Contains("WinGradUpPanel/GradName \"青铜二\""));   // 6 stars
            // DoubleBtn in round 1 doubles the 600, so the coins reach 5000 + 1200 = 6200.
            screen = Click(Over + (round == 1 ? "DoubleBtn" : "CloseBtn"), 2);
            Assert.Contains("Grad/Stars \"" + 2 * round + "\"", screen);
            if (round == 1) Assert.Contains("PlayerData/Coin/Num \"6200\"", screen);
        }
    }
}
