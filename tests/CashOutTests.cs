using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>Cash-out (RMBView), linking WeChat (WinBindWx), through the host as a person does.</summary>
public class CashOutTests : IClassFixture<ServerFixture>
{
    const string Open = "click Canvas/TopUI/RedBag/WithdrawBtn", Sign = "click Canvas/RMBView/SignContent/SignBtn",
        TiXian = "click Canvas/RMBView/TiXianBtn", Bind = "click Canvas/RMBView/WinBindWx/BindBtn",
        BindPopup = "Canvas/RMBView/WinBindWx\n";
    readonly ServerFixture server;
    public CashOutTests(ServerFixture server) { this.server = server; }

    static string Tip(string screen) => screen.Split('\n').LastOrDefault(l => l.Contains("UITips/Bg/Text")) ?? "";

    [Fact]
    public void NewPlayerSignsByVideoLinksWeChatWithdrawsAndSeesTheLog()
    {
        var s = new Device(server).Play("wait 2", Open, "show", Sign, "show", TiXian, "show",
            Bind, "show", TiXian, "show", "click Canvas/RMBView/LogBtn", "show", "click Canvas/RMBView/HelpBtn", "show");
        Assert.Contains("RMBView/Money \"0.3元\"", s[0]);
        Assert.Contains("Amount1/Text \"0.3元\"", s[0]);
        Assert.Contains("SignContent/Des \"签到1次可提现\"", s[0]);
        Assert.Contains("ProgressText \"0/1\"", s[0]);
        Assert.Contains("ProgressText \"1/1\"", s[1]);
        Assert.Contains("SignBtn [button disabled]", s[1]);
        Assert.Contains(BindPopup, s[2]);
        Assert.Contains("\"绑定微信成功\"", Tip(s[3]));
        Assert.DoesNotContain(BindPopup, s[3]);
        Assert.Contains("\"提现申请已提交\"", Tip(s[4]));
        Assert.Contains("RMBView/Money \"0元\"", s[4]);
        Assert.Contains("RedBag/Num \"0\"", s[4]);
        Assert.Contains("Amount1/Text \"0.5元\"", s[4]); // the used special amount is gone
        Assert.Contains("Log1/Money \"金额  0.3\"", s[5]);
        Assert.DoesNotContain("WinLog/None", s[5]);
        Assert.Contains("WinHelp/Text", s[6]);
    }

    [Fact]
    public void TiXianRefusesInOrder_LinkThenBalanceThenSignIn_AndTheEmptyLogSaysNone()
    {
        var s = new Device(server).Play("wait 2", Open, "click Canvas/RMBView/LogBtn", "show", "click Canvas/RMBView/WinLog/CloseBtn",
            "click Canvas/RMBView/Content/Amount2", TiXian, "show", Bind, TiXian, "show",
            "click Canvas/RMBView/Content/Amount1", TiXian, "show");
        Assert.Contains("WinLog/None \"暂无提现记录\"", s[0]);
        Assert.Contains(BindPopup, s[1]);                                // 0.5 > balance 0.3, unsigned: link asked first
        Assert.Contains("\"余额不足\"", Tip(s[2]));                       // linked: balance before sign-in
        Assert.Contains("\"连续签到1天可提现\"", Tip(s[3]));               // 0.3 affordable, not signed
    }

    [Fact]
    public void RefusedLinkShowsFailureAndKeepsAskingToLink()
    {
        var device = new Device(server);
        device.Env["UNITY_WX_REFUSE"] = "1";
        var s = device.Play("wait 2", Open, TiXian, Bind, "show", TiXian, "show");
        Assert.Contains("\"绑定微信失败\"", Tip(s[0]));
        Assert.Contains(BindPopup, s[1]);
    }

    [Fact]
    public void VideoClosedEarlyDoesNotSign()
    {
        var device = new Device(server);
        device.Env["UNITY_AD_CLOSED"] = "1";
        var s = device.Play("wait 2", Open, Sign, "show");
        Assert.Contains("ProgressText \"0/1\"", s[0]);
        Assert.Contains("SignBtn [button]", s[0]);
    }
}

/// <summary>Red bag from a battle, and TiXianClick rules that need a player state a new device lacks: the game run in-process.</summary>
[Collection("Engine")]
public class CashOutInProcessTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public CashOutInProcessTests(ServerFixture server) { this.server = server; }

    static string Click(string path, float wait = 0)
    {
        EngineHost.Click(path);
        EngineHost.RunUntilIdle();
        if (wait > 0) EngineHost.Wait(wait);
        EngineHost.RunUntilIdle();
        return EngineHost.Show();
    }

    // One login per process: the game's loaders count once (NetControl.loadCount), so the red bag
    // and the rules share this session.
    [Fact]
    public async System.Threading.Tasks.Task BattleRedBagOpensOnTheNextMainScreen_ThenHundredAndServerRefusals()
    {
        InProcess.SignIn(server);
        Assert.DoesNotContain("WinGetRedBag", EngineHost.Show());
        new GameObject("WorldItemManager").AddComponent<WorldItemManager>();
        WorldItemManager.Instance.CreateRedBag(Vector3.zero, null); // the player's red bag flies in and is taken
        EngineHost.Wait(1);
        Assert.True(TempDataManager.Instance.IsHaveRedBag);
        EngineHost.LoadScene(Managers.LevelManager.MainScene);      // back from the battle
        EngineHost.RunUntilIdle();
        string screen = EngineHost.Show();
        Assert.Contains("Canvas/WinGetRedBag", screen);
        float money = float.Parse(screen.Split('\n').First(l => l.Contains("WinGetRedBag/Money")).Split('"')[1]);
        Assert.InRange(money, 0.05f, 0.3f);
        Assert.Contains("RedBag/Num \"" + GameData.Redbalance_data.Data.Money + "\"", screen);
        Assert.False(TempDataManager.Instance.IsHaveRedBag);
        Click("Canvas/WinGetRedBag/OkBtn");

        // 100 is refused before the link check (a player who has used every special amount)
        var status = GameData.Redbalance_data.Data.Special_status;
        for (int i = 0; i < status.Count; i++) status[i] = 1;
        Click("Canvas/TopUI/RedBag/WithdrawBtn");
        Assert.Contains("Amount6/Text \"100元\"", Click("Canvas/RMBView/Content/Amount6"));
        string s = Click("Canvas/RMBView/TiXianBtn");
        Assert.Contains("\"余额不足\"", s);
        Assert.DoesNotContain("Canvas/RMBView/WinBindWx\n", s);
        for (int i = 0; i < status.Count; i++) status[i] = 0;
        Click("Canvas/RMBView/CloseBtn");

        // a refusal by the server shows its msg: 0.3 taken out on another phone while this view is open
        Click("Canvas/TopUI/RedBag/WithdrawBtn");
        Click("Canvas/RMBView/SignContent/SignBtn", 2);
        Click("Canvas/RMBView/TiXianBtn");
        Click("Canvas/RMBView/WinBindWx/BindBtn", 1);
        await new HttpClient().GetStringAsync(server.Server.Url + "Gameapi/withdrawalForWx?money=0.3&token=" + NetModel.Instance.Token);
        Assert.Contains("\"该金额只能提现一次\"", Click("Canvas/RMBView/TiXianBtn"));
    }
}
