/*
 * Drives the pop-up panels end to end. Each test starts the host program through Device.Play,
 * types click, type, wait and show commands, and checks the screen each show prints. A Device
 * keeps its data directory between Play calls, so a second Play restarts the same player and shows
 * what the server stored. PanelRuleTests instead builds single item prefabs, or signs in inside
 * this process, and checks the item rules and the server's refusal of a repeat claim directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The pop-up panels: sign-in, daily tasks, rank list, tier rewards, nickname, stamina, settings.</summary>
public class PanelTests : IClassFixture<ServerFixture>
{
    /// <summary>
    /// B already carries the click command, so it is passed alone as a command. The other paths
    /// need "click " or "type " in front.
    /// </summary>
    const string B = "click Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/MainBattleUI/";
    const string Sign = "Canvas/SecondRoot/SignView/";
    const string Task = "Canvas/SecondRoot/TaskView/";
    const string Row = Task + "Content/TaskItem(Clone)";
    const string Nick = "Canvas/PanelNickName/";
    const string Diamonds = "Canvas/TopUI/PlayerData/Diamond/Num ";
    const string Tip = "Canvas/UITips/Bg/Text ";
    readonly ServerFixture server;
    public PanelTests(ServerFixture server) { this.server = server; }

    [Fact]
    public void SigningTodayPaysThenTheAdSignPaysAgainAndTheServerKeepsIt()
    {
        var device = new Device(server);
        // A new player starts at 300 diamonds. The day's sign-in brings the count to 320 and the
        // ad sign adds another 20 for 340, after which the button is gone.
        var s = device.Play(B + "SignBtn", "show", "click " + Sign + "SignBtn", "show", "click " + Sign + "SignBtn", "show");
        Assert.Contains(Sign + "Box/Day7/SignDes \"钻石X100\"", s[0]);
        Assert.Contains(Sign + "SignBtn/SignLabel \"签到\"", s[0]);
        Assert.DoesNotContain("Day1/SignMask", s[0]);
        Assert.Contains(Diamonds + "\"320\"", s[1]);
        Assert.Contains(Sign + "Box/Day1/SignMask/Text \"已签到\"", s[1]);
        Assert.Contains(Sign + "SignBtn/AdLabel \"看视频再领一次\"", s[1]);
        Assert.Contains(Diamonds + "\"340\"", s[2]);
        Assert.DoesNotContain(Sign + "SignBtn", s[2]);
        // This Play restarts the same device, so the day-one mark and the missing button reflect
        // what the server kept.
        s = device.Play(B + "SignBtn", "show");
        Assert.Contains(Sign + "Box/Day1/SignMask", s[0]);
        Assert.DoesNotContain(Sign + "SignBtn", s[0]);
    }

    [Fact]
    public void AnAdClosedEarlyLeavesTheAdSignOpen()
    {
        var device = new Device(server);
        device.Env["UNITY_AD_CLOSED"] = "1";
        // With the ad closed early, the second click pays nothing. The 1.5-second wait comes
        // before the screen is read, and the ad label is still there for another try.
        var s = device.Play(B + "SignBtn", "click " + Sign + "SignBtn", "click " + Sign + "SignBtn", "wait 1.5", "show");
        Assert.Contains(Diamonds + "\"320\"", s[0]);
        Assert.Contains(Sign + "SignBtn/AdLabel", s[0]);
    }

    [Fact]
    public void TasksClaimOneThenClaimAllDoublesWhatFinishedWhileOpen()
    {
        var device = new Device(server);
        // The first row is claimed at once (300 to 320). Three clicks on row 5's button bring it
        // to 3/3 while the panel is open, and claim-all then pays 80 for 400. A second claim-all
        // finds nothing to pay, and row 4's go button leaves the panel.
        var s = device.Play(B + "TaskBtn", "click " + Row + "/Btn", "click " + Row + "#5/Btn", "click " + Row + "#5/Btn",
            "click " + Row + "#5/Btn", "show", "click " + Task + "TotalGetBtn", "show",
            "click " + Task + "TotalGetBtn", "show", "click " + Row + "#4/Btn", "show");
        Assert.Contains(Row + "/IsGet \"已领取\"", s[0]);
        Assert.Contains(Diamonds + "\"320\"", s[0]);
        Assert.Contains(Row + "#5/SliderText \"3/3\"", s[0]);
        Assert.Contains(Row + "#5/Btn/Text \"领取\"", s[0]);
        Assert.Contains(Tip + "\"恭喜获得80钻石\"", s[1]);
        Assert.Contains(Diamonds + "\"400\"", s[1]);
        Assert.Contains(Row + "#5/IsGet \"已领取\"", s[1]);
        Assert.Contains(Tip + "\"暂无奖励领取\"", s[2]);
        Assert.Contains(Row + "#4/Btn/Text \"去完成\"", s[2]);
        Assert.DoesNotContain(Task, s[3]);
    }

    [Fact]
    public void RankListShowsCrownsGradesAndMyRowAndGoStrongerLeaves()
    {
        var device = new Device(server);
        var s = device.Play(B + "RankBtn", "show", "click Canvas/SecondRoot/WinRankView/StrongerBtn", "show");
        const string R = "Canvas/SecondRoot/WinRankView/";
        // Only the top three rows carry a crown icon. The player's own row sits apart, at rank 11.
        Assert.Contains(R + "Content/RankItem(Clone)#3/RankIcon <img Image/Rank/icon_crown3>", s[0]);
        Assert.DoesNotContain(R + "Content/RankItem(Clone)#4/RankIcon", s[0]);
        Assert.Contains(R + "Content/RankItem(Clone)/GradName \"王者\"", s[0]);
        Assert.Contains(R + "MyItem/Rank \"11\"", s[0]);
        Assert.Contains(R + "MyItem/GradIcon <img Image/GradUp/grad1>", s[0]);
        Assert.DoesNotContain(R, s[1]);
    }

    [Fact]
    public void TierRewardsListEachGradeOnceWithItsHeaderAndClaimableMark()
    {
        var device = new Device(server);
        const string R = "Canvas/SecondRoot/RewardView/";
        var s = device.Play(B + "Reward/RewardBtn", "click " + R + "CloseBtn", B + "Reward/RewardBtn", "show");
        // The optional #n group also counts the first row, which has no suffix. Nine matches
        // therefore mean nine grade rows, none of them added again by the close and reopen.
        Assert.Equal(9, Regex.Matches(s[0], @"RewardItem\(Clone\)(#\d+)?/Grade ").Count);
        Assert.Contains(R + "Content/StageDes(Clone)/Text \"青铜段位奖励\"", s[0]);
        Assert.Contains(R + "Content/RewardItem(Clone)#9/Bg/Box1/Item1(Clone)/Btn \"可领取\"", s[0]);
        Assert.DoesNotContain("#8/Bg/Box2/Item1(Clone)/Btn", s[0]);
    }

    [Fact]
    public void TierOneCoinsAreClaimedOnceByItsBoxAndAnUnreachedTierGivesNothing()
    {
        const string R = "Canvas/SecondRoot/RewardView/Content/RewardItem(Clone)";
        // Row #9's first box pays 1000 coins (5000 to 6000). Clicking it again, then clicking row
        // 8's unreached box, leaves coins at 6000 and diamonds at 300.
        var s = new Device(server).Play(B + "Reward/RewardBtn", "click " + R + "#9/Bg/Box1", "show",
            "click " + R + "#9/Bg/Box1", "click " + R + "#8/Bg/Box2", "show");
        Assert.Contains(Tip + "\"恭喜获得1000金币\"", s[0]);
        Assert.Contains("Canvas/TopUI/PlayerData/Coin/Num \"6000\"", s[0]);
        Assert.Contains(R + "#9/Bg/Box1/Item1(Clone)/Receive \"已领取\"", s[0]);
        Assert.Contains("MainBattleUI/Reward/Name \"钻石X40\"", s[0]);
        Assert.Contains("Canvas/TopUI/PlayerData/Coin/Num \"6000\"", s[1]);
        Assert.Contains(Diamonds + "\"300\"", s[1]);
    }

    [Fact]
    public void NicknameEmptyRandomRenameAndSecondRenameRefused()
    {
        var device = new Device(server);
        // Confirming an empty name shows the error, and the random button fills the input and
        // clears it. The first rename applies; the second, inside the interval, is refused and the
        // name stays.
        var s = device.Play(B + "Player/NickNameBtn", "click " + Nick + "ConfirmBtn", "show", "click " + Nick + "RandomBtn", "show",
            "type " + Nick + "NameInput 小明", "click " + Nick + "ConfirmBtn", "show",
            B + "Player/NickNameBtn", "type " + Nick + "NameInput 小红", "click " + Nick + "ConfirmBtn", "show");
        Assert.Contains(Nick + "ErrMsg \"请输入角色名称\"", s[0]);
        Assert.DoesNotContain(Nick + "ErrMsg", s[1]);
        Assert.DoesNotContain(Nick + "NameInput [input \"\"]", s[1]);
        Assert.Contains("MainBattleUI/Player/Name \"小明\"", s[2]);
        Assert.Contains("MainBattleUI/Player/Name \"小明\"", s[3]);
        Assert.Contains(Tip + "\"修改失败，两次修改需要间隔15分钟。\"", s[3]);
    }

    [Fact]
    public void StaminaBuysWithDiamondsUntilShortThenByVideo()
    {
        var device = new Device(server);
        const string W = "Canvas/WinAddTili/";
        // The diamond buy spends all 300 diamonds and gives 80/30. The second diamond buy is
        // refused and stamina stays the same, while the video adds 5 and closes the window.
        var s = device.Play("click Canvas/TopUI/Tili/AddTiliBtn", "show", "click " + W + "DiamonBtn", "show",
            "click Canvas/TopUI/Tili/AddTiliBtn", "click " + W + "DiamonBtn", "show", "click " + W + "AdBtn", "wait 1.5", "show");
        Assert.Contains(W + "AdBtn/TiliText \"体力+5\"", s[0]);
        Assert.Contains("Canvas/TopUI/Tili/Num \"80/30\"", s[1]);
        Assert.Contains(Diamonds + "\"0\"", s[1]);
        Assert.Contains(Tip + "\"钻石不足\"", s[2]);
        Assert.Contains("Canvas/TopUI/Tili/Num \"80/30\"", s[2]);
        Assert.Contains("Canvas/TopUI/Tili/Num \"85/30\"", s[3]);
        Assert.DoesNotContain(W, s[3]);
    }

    [Fact]
    public void SettingsSwitchesReachTheServerAndReopenAsSaved()
    {
        var device = new Device(server);
        var s = device.Play("click Canvas/TopUI/PlayerData/SettingBtn", "click Canvas/ThirdRoot/setpanel/AudioToggle",
            "click Canvas/ThirdRoot/setpanel/MusicToggle", "show");
        Assert.Contains("Canvas/ThirdRoot/setpanel/AudioToggle [toggle off]", s[0]);
        // The host writes its device id into the data directory, and the server's player record is
        // looked up by that id. With both switches turned off, the server holds 1 for each;
        // switching audio back on stores 0.
        var player = server.Server.State.GetPlayer(File.ReadAllText(Path.Combine(device.DataDir, "android_device_id.txt")).Trim());
        Assert.Equal(1, (int)player["audio_state"]);
        Assert.Equal(1, (int)player["music_state"]);
        s = device.Play("click Canvas/TopUI/PlayerData/SettingBtn", "show", "click Canvas/ThirdRoot/setpanel/AudioToggle", "show");
        Assert.Contains("Canvas/ThirdRoot/setpanel/AudioToggle [toggle off]", s[0]);
        Assert.Contains("Canvas/ThirdRoot/setpanel/MusicToggle [toggle off]", s[0]);
        Assert.Contains("Canvas/ThirdRoot/setpanel/AudioToggle [toggle on]", s[1]);
        player = server.Server.State.GetPlayer(File.ReadAllText(Path.Combine(device.DataDir, "android_device_id.txt")).Trim());
        Assert.Equal(0, (int)player["audio_state"]);
    }

    [Fact]
    public void ClickingTheBottomTabThatIsOnKeepsItOn()
    {
        var s = new Device(server).Play("click Canvas/FirstRoot/MainGameUI/BottomUI2/BattleTab", "show");
        Assert.Contains("MainGameUI/BottomUI2/BattleTab [toggle on]", s[0]);
    }
}

/// <summary>
/// Runs in the Engine collection because it resets and drives EngineHost's static state in this
/// process, which the other classes in that collection also use.
/// </summary>
[Collection("Engine")]
public class PanelRuleTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public PanelRuleTests(ServerFixture server) { this.server = server; }

    /// <summary>
    /// Clears the engine, instantiates the prefab and runs one 0.01-second tick before returning
    /// the component, so each test works on a single fresh item.
    /// </summary>
    static T Make<T>(string prefab) where T : Component
    {
        EngineHost.Reset();
        var go = Object.Instantiate(Resources.Load<GameObject>(prefab));
        EngineHost.Tick(0.01f);
        return go.GetComponent<T>();
    }

    [Fact]
    public void TaskStatusComesFromProgressWhenTheServerSaysZero()
    {
        var item = Make<TaskItem>("UI/Item/TaskItem");
        // Init reads the task at the given index. Status 0 with Pass_count at or above Count
        // counts as claimable and returns true, with progress capped at 3/3. A task below Count
        // offers 去完成, and status 2 shows the received mark and hides the button.
        GameData.task_data = new TaskData { Data = new List<TaskList> {
            new TaskList { Type = "play", Count = 3, Pass_count = 5, Status = 0, Reward_count = 30 },
            new TaskList { Type = "play", Count = 3, Pass_count = 2, Status = 0 },
            new TaskList { Type = "play", Count = 3, Pass_count = 3, Status = 2 } } };
        Assert.True(item.Init(0));
        Assert.Equal("领取", item.btn_txt.text);
        Assert.Equal("3/3", item.slider_text.GetComponent<Text>().text);
        Assert.False(item.Init(1));
        Assert.Equal("去完成", item.btn_txt.text);
        Assert.False(item.Init(2));
        Assert.True(item.isget.activeSelf);
        Assert.False(item.btn.activeSelf);
    }

    [Fact]
    public void RankTextIsTheRankOnlyFromOneToFifty()
    {
        var item = Make<RankItem>("UI/Item/RankItem");
        // Ranks 1 to 50 print as numbers, and anything else, including 0 and negatives, prints
        // 未上榜. Among these cases, only rank 1 shows the icon.
        var cases = new Dictionary<int, string> { [0] = "未上榜", [1] = "1", [50] = "50", [51] = "未上榜", [-1] = "未上榜" };
        foreach (var c in cases)
        {
            item.UpdateUI(new RankUserInfo { rank = c.Key, name = "x", star = 12 });
            Assert.Equal(c.Value, item.RankText.text);
            Assert.Equal(c.Key == 1, item.RankIcon.gameObject.activeSelf);
        }
        Assert.Equal("青铜一", item.GradName.text);
        Assert.Equal("Image/GradUp/grad3", item.GradIcon.sprite.name);
    }

    [Fact]
    public void ClaimAllTakesEveryReachedRowAndTheServerRefusesASecondClaim()
    {
        const string R = "Canvas/SecondRoot/RewardView/";
        InProcess.SignIn(server);
        // The stars go to the server and the local rank is set by hand, so both sides agree that
        // tiers 1 and 2 are reached.
        NetControl.Instance.setUserStart(5); // a won battle's stars: rank 2 on the server
        GameData.player_data.Data.Rank = 2; // as the next sign-in reads it
        InProcess.Open(UIModel.RewardView);
        // Claim-all pays tier 1's 1000 coins and tier 2's 40 diamonds (5000 to 6000, 300 to 340)
        // and marks only those two rows as received.
        EngineHost.Click(R + "AllReceiveBtn");
        EngineHost.RunUntilIdle();
        Assert.Equal(6000, GameData.player_data.Data.Coin);
        Assert.Equal(340, GameData.player_data.Data.Diamonds);
        Assert.Equal(new[] { 1, 1, 0 }, new[] { GameData.reward_data.Data[0].Receive, GameData.reward_data.Data[1].Receive, GameData.reward_data.Data[2].Receive });
        // Clearing the flag makes the box clickable again, so the refusal tip and the unchanged
        // 6000 come from the server.
        GameData.reward_data.Data[0].Receive = 0; // a stale list still offers tier 1
        InProcess.Open(UIModel.RewardView);
        EngineHost.Click(R + "Content/RewardItem(Clone)#9/Bg/Box1");
        EngineHost.RunUntilIdle();
        Assert.Contains("Canvas/UITips/Bg/Text \"奖励已领取\"", EngineHost.Show());
        Assert.Equal(6000, GameData.player_data.Data.Coin);
    }
}
