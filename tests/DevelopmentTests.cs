/*
 * Covers the role and soldier development pages. DevelopmentTests plays each scenario on a Device
 * through click, wait and show steps, and sometimes calls Play again on the same device to check
 * that upgrades, unlocks and the chosen role are kept. DevelopmentRuleTests signs in in-process
 * and edits GameData fields such as Grade, Strength_lv, Coin and Rank directly. It then redraws a
 * page through its view's Show and checks the screen text, which reaches limits and video-gated
 * steps that no button gets to quickly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The role and soldier pages, as a person uses them through the host.</summary>
public class DevelopmentTests : IClassFixture<ServerFixture>
{
    /// <summary>
    /// Path of the role page; tests append child names such as UseBox/UpBtn to it.
    /// </summary>
    internal const string Role = "Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/Role_Development/";
    /// <summary>
    /// Path of the first soldier card; a suffix such as #2 addresses a later card, which matches
    /// role_soldier_data index 1 in the rule tests.
    /// </summary>
    internal const string Soldier = "Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/Soldier_Development/SoldierList/SoldierItem(Clone)";
    const string Coins = "Canvas/TopUI/PlayerData/Coin/Num";
    const string ToRole = StartScreen.Tabs + "RoleTab", ToSoldier = StartScreen.Tabs + "SoldierTab";
    readonly ServerFixture server;
    public DevelopmentTests(ServerFixture server) { this.server = server; }

    [Fact]
    public void BrowsingShowsEachRolesStats()
    {
        // One Next reaches the second role, and four more reach the role shown last.
        var s = new Device(server).Play(ToRole, "show", "click " + Role + "NextRoleBtn", "show",
            "click " + Role + "NextRoleBtn", "click " + Role + "NextRoleBtn", "click " + Role + "NextRoleBtn", "click " + Role + "NextRoleBtn", "show");
        Assert.Contains("RoleName \"骑士\"", s[0]);
        Assert.Contains("Fighting \"100\"", s[0]);
        // Troop size grows by 5 per strength level from 15 at level 1, so level 2 shows 20, level
        // 5 shows 35 and level 6 shows 40 in the tests below.
        Assert.Contains("StrengthLevel \"等级：1 带兵数15\"", s[0]);
        Assert.Contains("Quality <img role_quality_0>", s[0]);
        Assert.Contains("RoleName \"射手\"", s[1]);
        // An unlock that needs 3 videos starts with none watched.
        Assert.Contains("ClockTimes \"当前观看次数0/3\"", s[1]);
        Assert.Contains("RoleName \"牧师\"", s[2]);
        Assert.Contains("TotalClockTimes \"观看10次视频解锁\"", s[2]);
    }

    [Fact]
    public void WatchedVideosUnlockTheRoleWhichIsUsedAndKept()
    {
        var device = new Device(server);
        // Three unlock clicks, each waiting out its video: the first counts 1 of 3, and the third
        // unlocks the role and brings up its upgrade button.
        var s = device.Play(ToRole, "click " + Role + "NextRoleBtn", "click " + Role + "UnlockBox/UnlockBtn", "wait 2", "show",
            "click " + Role + "UnlockBox/UnlockBtn", "wait 2", "click " + Role + "UnlockBox/UnlockBtn", "wait 2", "show");
        Assert.Contains("ClockTimes \"当前观看次数1/3\"", s[0]);
        Assert.Contains(Role + "UseBox/UpBtn", s[1]);
        // A new Play on the same device opens the page again, so finding the unlocked role still
        // current shows that it was kept.
        var again = device.Play(ToRole, "show");
        Assert.Contains("RoleName \"射手\"", again[0]);
        Assert.Contains(Role + "UseBox/UpBtn", again[0]);
    }

    [Fact]
    public void AVideoClosedEarlyCountsNothing()
    {
        var device = new Device(server);
        // A closed video counts nothing, so the counter stays at 0 of 3.
        device.Env["UNITY_AD_CLOSED"] = "1";
        var s = device.Play(ToRole, "click " + Role + "NextRoleBtn", "click " + Role + "UnlockBox/UnlockBtn", "wait 2", "show");
        Assert.Contains("ClockTimes \"当前观看次数0/3\"", s[0]);
    }

    [Fact]
    public void DevelopHeroGoesToTheRolePageAndItsTab()
    {
        // DevelopBtn on the soldier page switches to the role page and turns on its tab; the
        // soldier tab then brings the hero card back.
        var s = new Device(server).Play(ToSoldier,
            "click Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/Soldier_Development/Hero/DevelopBtn", "show", ToSoldier, "show");
        Assert.Contains(Role + "RoleName \"骑士\"", s[0]);
        Assert.DoesNotContain("Soldier_Development/Hero", s[0]);
        Assert.Contains("BottomUI2/RoleTab [toggle on]", s[0]);
        Assert.Contains("Soldier_Development/Hero", s[1]);
    }

    [Fact]
    public void UseSwitchesBackToAnUnlockedRole()
    {
        var device = new Device(server);
        device.Play(ToRole, "click " + Role + "NextRoleBtn", "click " + Role + "UnlockBox/UnlockBtn", "wait 2",
            "click " + Role + "UnlockBox/UnlockBtn", "wait 2", "click " + Role + "UnlockBox/UnlockBtn", "wait 2");
        // Back on the first role, which offers Use because the unlocked role is now current; Use
        // makes the first role current again.
        var s = device.Play(ToRole, "click " + Role + "PrevRoleBtn", "show", "click " + Role + "LockBox/UseBtn", "show");
        Assert.Contains("RoleName \"骑士\"", s[0]);
        Assert.Contains(Role + "LockBox/UseBtn", s[0]);
        Assert.Contains(Role + "UseBox/UpBtn", s[1]);
        Assert.Contains("RoleName \"骑士\"", device.Play(ToRole, "show")[0]);
    }

    [Fact]
    public void UpgradePaysCoinsAndIsKept()
    {
        var device = new Device(server);
        // A level-1 upgrade costs 500 of the 5000 coins and raises fighting from 100 to 110; the
        // next upgrade is priced at 800.
        var s = device.Play(ToRole, "click " + Role + "UseBox/UpBtn", "show");
        Assert.Contains("Level \"lv:2\"", s[0]);
        Assert.Contains("Fighting \"110\"", s[0]);
        Assert.Contains(Coins + " \"4500\"", s[0]);
        var again = device.Play(ToRole, "show")[0];
        Assert.Contains("Level \"lv:2\"", again);
        Assert.Contains("UpBtn/coinBox/Coin \"800\"", again);
    }

    [Fact]
    public void StrengthenPaysCoinsAndIsKept()
    {
        var device = new Device(server);
        // Strengthening also costs 500 and lights the second star; the next level is priced at
        // 1100.
        var s = device.Play(ToRole, "click " + Role + "UseBox/StrengthBtn", "show");
        Assert.Contains("StrengthLevel \"等级：2 带兵数20\"", s[0]);
        Assert.Contains("Star2 <img star_on>", s[0]);
        Assert.Contains(Coins + " \"4500\"", s[0]);
        Assert.Contains("StrengthBtn/coinBox/Coin \"1100\"", device.Play(ToRole, "show")[0]);
    }

    [Fact]
    public void SoldierUpgradeIsKeptAndATroopAboveTheRankStaysLocked()
    {
        var device = new Device(server);
        // The locked troop's unlock click changes nothing; the first troop's upgrade costs 200
        // (5000 to 4800) and raises its fighting to 22.
        var s = device.Play(ToSoldier, "click " + Soldier + "#2/UnLockBtn", "click " + Soldier + "/UpLvBtn", "show");
        Assert.Contains(Soldier + "#2/UnLockBtn [button disabled]", s[0]); // 战士 needs rank 2, a new player is rank 1
        Assert.DoesNotContain(Soldier + "#2/UpLvBtn", s[0]);
        Assert.Contains(Soldier + "/Fight \"战力:22\"", s[0]);
        Assert.Contains(Coins + " \"4800\"", s[0]);
        var again = device.Play(ToSoldier, "show")[0];
        Assert.Contains(Soldier + "#2/UnLockBtn [button disabled]", again);
        Assert.Contains(Soldier + "/Grade \"<color=#FFFB60>等级</color><color=#FFFFFF> 2</color>\"", again);
    }
}

/// <summary>The rules under the pages' buttons, with the player's data set where no button gets quickly.</summary>
[Collection("Engine")]
public class DevelopmentRuleTests : IClassFixture<ServerFixture>
{
    const string Role = DevelopmentTests.Role, Soldier = DevelopmentTests.Soldier, Tabs = "Canvas/FirstRoot/MainGameUI/BottomUI2/";
    readonly ServerFixture server;
    public DevelopmentRuleTests(ServerFixture server) { this.server = server; }

    /// <summary>
    /// Switches the bottom tab and lets the page draw before it is read.
    /// </summary>
    static void GoTo(string tab)
    {
        EngineHost.Click(Tabs + tab);
        EngineHost.RunUntilIdle();
    }

    /// <summary>
    /// Redraws the role page for the given role, for use after its data has been edited directly.
    /// </summary>
    static void ShowRole(RoleList role) =>
        UnityEngine.Object.FindObjectOfType<DevelopmentUIView>().Show(new object[] { role });

    [Fact]
    public void UpgradeAtZeroCostTakesAVideoAndEndsAtMax()
    {
        InProcess.SignIn(server);
        GoTo("RoleTab");
        RoleList role = GameData.role_data.Data[0];
        // At grade 10, upgrading asks for a video instead of coins, and that step also raises the
        // quality.
        role.Grade = 10;
        ShowRole(role);
        Assert.Contains(Role + "UseBox/UpBtn/adBox", EngineHost.Show());
        EngineHost.Click(Role + "UseBox/UpBtn");
        EngineHost.Wait(2);
        string s = EngineHost.Show();
        Assert.Contains("Level \"lv:11\"", s);
        Assert.Contains("Quality <img role_quality_1>", s);
        // One past the end of the cost list, so no upgrade is left and the button shows MAX.
        role.Grade = role.Upgrade_num.Count + 1;
        ShowRole(role);
        s = EngineHost.Show();
        Assert.Contains(Role + "UseBox/UpBtn [button disabled]", s);
        Assert.Contains("UpBtn/coinBox/Coin \"MAX\"", s);
    }

    [Fact]
    public void AVideoUpgradeOrStrengthenClosedEarlyChangesNothing()
    {
        InProcess.SignIn(server);
        GameData.role_data.Data[0].Grade = 10;
        // At strength level 5 the next strengthen also takes a video, as the following test shows.
        GameData.role_data.Data[0].Strength_lv = 5;
        ShowRole(GameData.role_data.Data[0]);
        Environment.SetEnvironmentVariable("UNITY_AD_CLOSED", "1");
        EngineHost.Click(Role + "UseBox/UpBtn");
        EngineHost.RunUntilIdle();
        Assert.Contains("视频未看完，无法获得奖励", EngineHost.Show());
        EngineHost.Click(Role + "UseBox/StrengthBtn");
        EngineHost.RunUntilIdle();
        // Cleared before the asserts, so a failing assert cannot leave videos closing early for
        // later tests.
        Environment.SetEnvironmentVariable("UNITY_AD_CLOSED", null);
        Assert.Equal(10, GameData.role_data.Data[0].Grade);
        Assert.Equal(5, GameData.role_data.Data[0].Strength_lv);
    }

    [Fact]
    public void EveryFifthStrengthenTakesAVideoAndTheCostListEndsIt()
    {
        InProcess.SignIn(server);
        GoTo("RoleTab");
        RoleList role = GameData.role_data.Data[0];
        role.Strength_lv = 5;
        role.Upgrade_num = role.Upgrade_num.GetRange(0, 10); // 10 costs: level 6 has none, so it is the last
        ShowRole(role);
        Assert.Contains("StrengthLevel \"等级：5 带兵数35<color=lime> +1</color>\"", EngineHost.Show());
        EngineHost.Click(Role + "UseBox/StrengthBtn");
        EngineHost.Wait(2);
        string s = EngineHost.Show();
        Assert.Contains("StrengthLevel \"等级：6 带兵数40\"", s);
        Assert.Contains("Star2 <img star_off>", s);
        Assert.Contains("StrengthBtn/coinBox/Coin \"MAX\"", s);
        // The coins are untouched because the video paid for this strengthen.
        Assert.Equal(5000, GameData.player_data.Data.Coin);
    }

    [Fact]
    public void TooFewCoinsChangeNothing()
    {
        InProcess.SignIn(server);
        // 100 coins is below both the 500 role upgrade and the 200 soldier upgrade, so each click
        // only shows the shortage tip.
        GameData.player_data.Data.Coin = 100;
        GoTo("RoleTab");
        string s = InProcess.Click(Role + "UseBox/UpBtn");
        Assert.Contains("金币不足", s);
        Assert.Contains("Level \"lv:1\"", s);
        GoTo("SoldierTab");
        Assert.Contains("金币不足", InProcess.Click(Soldier + "/UpLvBtn"));
        // The soldier grade is stored as a string.
        Assert.Equal("1", GameData.role_soldier_data.Data[0].Grade);
    }

    [Fact]
    public void SoldierUpgradeFollowsAffordability()
    {
        InProcess.SignIn(server);
        GoTo("SoldierTab");
        // changeCoin takes a change, so this sets the coins to 150, below the 200 soldier upgrade;
        // adding 100 makes 250, and the red dot appears.
        ManagerController.changeCoin(150 - GameData.player_data.Data.Coin);
        EngineHost.RunUntilIdle();
        string s = EngineHost.Show();
        Assert.DoesNotContain(Soldier + "/UpLvBtn/Red", s);
        Assert.Contains(Soldier + "/UpLvBtn [button disabled]", s);
        ManagerController.changeCoin(100);
        EngineHost.RunUntilIdle();
        Assert.Contains(Soldier + "/UpLvBtn/Red", EngineHost.Show());
    }

    [Fact]
    public void ATroopUnlocksOnceThePlayersRankReachesItsLevel()
    {
        InProcess.SignIn(server);
        GoTo("SoldierTab");
        // Rank 2 reaches the second troop's level but not the third troop's.
        GameData.player_data.Data.Rank = 2;
        UnityEngine.Object.FindObjectOfType<SoldierUIView>().Show();
        Assert.Contains(Soldier + "#3/UnLockBtn [button disabled]", EngineHost.Show()); // 骑兵 needs rank 3
        // Clicking the second card's button unlocks it, after which the button reads as an
        // ordinary upgrade.
        string s = InProcess.Click(Soldier + "#2/UpLvBtn");
        Assert.Contains(Soldier + "#2/UpLvBtn/Text \"升级\"", s);
        Assert.Equal(1, GameData.role_soldier_data.Data[1].Is_unclock);
    }

    [Fact]
    public void SoldierBreaksThroughByVideoAndEndsAtMax()
    {
        InProcess.SignIn(server);
        GoTo("SoldierTab");
        var view = UnityEngine.Object.FindObjectOfType<SoldierUIView>();
        // Grade 10 turns the upgrade into a break-through by video, which raises the quality to 1
        // and starts the grade again at 1.
        GameData.role_soldier_data.Data[0].Grade = "10";
        view.Show();
        Assert.Contains(Soldier + "/UpLvBtn/Promote", EngineHost.Show());
        EngineHost.Click(Soldier + "/UpLvBtn");
        EngineHost.Wait(2);
        string s = EngineHost.Show();
        Assert.Contains(Soldier + "/Quality <img soldier_quality_1>", s);
        Assert.Contains(Soldier + "/Grade \"<color=#FFFB60>等级</color><color=#FFFFFF> 1</color>\"", s);
        // Grade 40 at quality 3 leaves nothing further, so the button reads MAX.
        GameData.role_soldier_data.Data[0].Grade = "40";
        GameData.role_soldier_data.Data[0].Quality = "3";
        view.Show();
        Assert.Contains(Soldier + "/UpLvBtn/Text \"MAX\"", EngineHost.Show());
    }
}
