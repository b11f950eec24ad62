/*
 * Drives the game's start through a simulated device and through the in-process engine. It checks
 * what the screen shows, what is logged and what the test server records. StartScreen reads the
 * text dumps that "show" commands return. Device tests run command lists with Play, where each
 * "show" fills the next entry of the returned array. They steer each run through Env variables and
 * the playerprefs.json in DataDir. StartLoadingTests call game classes directly on shared engine
 * singletons.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Reads what `show` printed.</summary>
static class StartScreen
{
    /// <summary>
    /// Prefix of a click command on the bottom tab bar; append a tab name such as ShopTab to get a
    /// full command.
    /// </summary>
    public const string Tabs = "click Canvas/FirstRoot/MainGameUI/BottomUI2/";

    /// <summary>The text shown on the object whose path ends with pathEnd, or null.</summary>
    public static string Text(string screen, string pathEnd)
    {
        // The escaped path end must be followed by a space and a double-quoted label without
        // quotes. The pattern is not anchored, so any longer path ending the same way also
        // matches, and the first match wins. Example: Coin/Num "5000" with pathEnd Coin/Num gives
        // 5000.
        Match m = Regex.Match(screen, Regex.Escape(pathEnd) + " \"([^\"]*)\"");
        return m.Success ? m.Groups[1].Value : null;
    }

    /// <summary>
    /// Counts non-overlapping literal occurrences, here used to count how often a request error was
    /// logged.
    /// </summary>
    public static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;
}

/// <summary>
/// The class fixture gives every test in this class one ServerFixture, so ServerApp.Events can hold
/// entries from other tests; the assertions on it only check that keys are present.
/// </summary>
public class StartTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public StartTests(ServerFixture server) { this.server = server; }

    [Fact]
    public void NewDeviceSignsInSeesTheMainScreenAndChangesPage()
    {
        var device = new Device(server);
        // Three show commands give s[0] to s[2]: the start screen, the screen after the shop tab,
        // and the screen after the coin "+" button.
        var s = device.Play("wait 1", "show", StartScreen.Tabs + "ShopTab", "show", "click Canvas/TopUI/PlayerData/Coin/AddCoinBtn", "show");
        Assert.Contains("Android device:", device.Errors);
        Assert.Equal("Player", StartScreen.Text(s[0], "MainBattleUI/Player/Name"));
        Assert.Equal("5000", StartScreen.Text(s[0], "TopUI/PlayerData/Coin/Num"));
        Assert.Equal("300", StartScreen.Text(s[0], "TopUI/PlayerData/Diamond/Num"));
        Assert.Equal("30/30", StartScreen.Text(s[0], "TopUI/Tili/Num"));
        Assert.Equal("青铜三", StartScreen.Text(s[0], "MainBattleUI/Grad/Name"));
        Assert.Equal("金币X1000", StartScreen.Text(s[0], "MainBattleUI/Reward/Name"));
        Assert.Contains("BattleTab [toggle on]", s[0]);
        Assert.Contains("ShopTab [toggle on]", s[1]);
        Assert.Contains("BattleTab [toggle off]", s[1]);
        // the shop is already shown: the top bar's "+" only tells so
        Assert.Equal("您已达到指定界面", StartScreen.Text(s[2], "UITips/Bg/Text"));
    }

    [Fact]
    public void AdsAndStatisticsReachThePhoneAndTheTrackingServer()
    {
        var device = new Device(server);
        // There is a single show at the end, so s[0] carries the output of all three clicks: the
        // more-games call, the rewarded video and the tip.
        var s = device.Play("click Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/MainBattleUI/MoreGameBtn",
            StartScreen.Tabs + "ShopTab", "click Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/Shopping/FreeDraw/DiamondsCard/Diamonds", "show");
        Assert.Contains("[more games]", s[0]);
        Assert.Contains("[ad] rewarded video watched", s[0]);
        Assert.StartsWith("恭喜获得", StartScreen.Text(s[0], "UITips/Bg/Text"));
        // main screen opened (20009), free diamonds asked (7001) and got (7002), each signed
        var keys = ServerApp.Events.Where(e => e["path"] == "OpenApi/event").Select(e => e["event_key"]).ToList();
        Assert.Contains("20009", keys);
        Assert.Contains("7001", keys);
        Assert.Contains("7002", keys);
    }

    [Fact]
    public void SecondStartReusesTheSavedLogin()
    {
        var device = new Device(server);
        device.Play("wait 1");
        Assert.Contains("Android device:", device.Errors);
        // The first run must have saved the login under this key for the second Play on the same
        // device to reuse it.
        Assert.Contains("loginDatabfldt", File.ReadAllText(Path.Combine(device.DataDir, "playerprefs.json")));
        var s = device.Play("wait 1", "show");
        // Errors holds only the latest Play's output: a run that reuses the saved login does not
        // print the device line again.
        Assert.DoesNotContain("Android device:", device.Errors);
        Assert.Equal("Player", StartScreen.Text(s[0], "MainBattleUI/Player/Name"));
    }

    [Fact]
    public void OnIPhoneThePhoneHandsTheDeviceAndTheTutorialStarts()
    {
        var device = new Device(server, newPlayer: true);
        device.Env["UNITY_PLATFORM"] = "IPhonePlayer";
        var s = device.Play("show");
        Assert.Contains("IPhonePlayer", device.Errors);
        Assert.Contains("Canvas/ThirdRoot/fightui/Finger <img", s[0]);
    }

    [Fact]
    public void RefusedUserInfoIsAskedSixTimesThenSignInStops()
    {
        var device = new Device(server);
        // Seeds a saved login with a token the test server refuses, so the start goes to
        // GetUserInfo with it.
        File.WriteAllText(Path.Combine(device.DataDir, "playerprefs.json"),
            "{\"Is_guild\":0,\"loginDatabfldt\":\"{\\\"userinfo\\\":{\\\"token\\\":\\\"unknown\\\",\\\"uid\\\":1},\\\"autho\\\":{\\\"gid\\\":104}}\"}");
        var s = device.Play("wait 2", "show");
        // Six logged errors means the request is tried six times before the user-info error is
        // logged and sign-in stops.
        Assert.Equal(6, StartScreen.Count(device.Errors, "请求出错--GetUserInfo"));
        Assert.Contains("获取用户数据信息错误", device.Errors);
        Assert.Equal("加载中...0%", StartScreen.Text(s[0], "GameLogin/LoadingText"));
        Assert.DoesNotContain("MainGameUI", s[0]);
    }

    [Fact]
    public void RefusedLoadsAreAskedSixTimesAndMainStaysClosed()
    {
        // the fragments, red balance and cash-out sign-in loads reach a path that refuses them (code 0, "金额错误")
        var device = new Device(server);
        // Appending refuse to a URL maps it onto the server's withdrawalSignNew path; its trailing
        // semicolon ends that pair.
        string api = "https://api.game-service.example/", refuse = "=" + server.Server.Url + "api/withdrawalSignNew;";
        // The value is a semicolon-separated list of from=to pairs: the three load paths first,
        // then each public base mapped to the test server. Example pair: the api base plus
        // Gameapi/getRedBalance, then "=", the server Url and api/withdrawalSignNew.
        device.Env["UNITY_URL_MAP"] = api + "Wddjw/getFragmentData" + refuse + api + "Gameapi/getRedBalance" + refuse + api + "api/getSignInfoNew" + refuse
            + string.Join(";", new[] { api, "https://cps.game-service.example/", "https://analytics.example/" }.Select(u => u + "=" + server.Server.Url));
        var s = device.Play("wait 2", "show");
        // each refused fragments load signs in again and restarts every load: the count starts over, so main stays closed
        Assert.Equal(6, StartScreen.Count(device.Errors, "请求出错--GetFragmentData"));
        Assert.Equal(6, StartScreen.Count(device.Errors, "请求出错--GetRedBalance"));
        Assert.Equal(6, StartScreen.Count(device.Errors, "请求出错--GetSignInfoNew"));
        Assert.DoesNotContain("MainGameUI", s[0]);
    }

    [Fact]
    public void WatchedVideoOpensTheCrystalChestASkippedOneDoesNot()
    {
        var device = new Device(server);
        // While this is set, the rewarded video closes early in the following Play.
        device.Env["UNITY_AD_CLOSED"] = "1";
        var skipped = device.Play(StartScreen.Tabs + "ShopTab", "click Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/Shopping/Chests/CrystalCard/Open_Crystal", "show");
        Assert.Contains("[ad] rewarded video closed early", skipped[0]);
        Assert.Equal("视频未看完，无法获得奖励", StartScreen.Text(skipped[0], "UITips/Bg/Text"));
        Assert.DoesNotContain("Canvas/WinOpenBox", skipped[0]);
        Assert.DoesNotContain("CrystalCard/Mask", skipped[0]);
        // Removing the variable lets the next Play on the same device watch the video to the end.
        device.Env.Remove("UNITY_AD_CLOSED");
        var watched = device.Play(StartScreen.Tabs + "ShopTab", "click Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/Shopping/Chests/CrystalCard/Open_Crystal", "wait 3", "show");
        Assert.Contains("Canvas/WinOpenBox/AwardBox/Award3", watched[0]);
    }
}

/// <summary>
/// Tests in the Engine collection do not run in parallel with each other, since they share the
/// in-process engine and its singletons.
/// </summary>
[Collection("Engine")]
public class StartLoadingTests : IClassFixture<ServerFixture>
{
    readonly ServerFixture server;
    public StartLoadingTests(ServerFixture server) { this.server = server; }

    [Fact]
    public void AnExceptionInTheGameReachesTheTrackingServerSigned()
    {
        InProcess.SignIn(server);
        // Sends the ad-state callback with the value closed, the way the Android side would; the
        // FormatException that follows must reach the tracking server as a log event.
        AndroidSdk.UnityPlayer.UnitySendMessage(AndroidSdk.MainActivity.Receiver, "getAdstate", "closed");
        EngineHost.RunUntilIdle();
        var log = ServerApp.Events.Where(e => e["path"] == "OpenApi/log").ToList();
        Assert.Contains(log, e => e["tag"] == "Exception" && e["message"].Contains("FormatException") && e["level"] == "3");
    }

    [Fact]
    public void MainOpensOnlyAfterAllElevenLoadsAndProgressFollowsTheCount()
    {
        var progress = new List<float>();
        // Records the value sent with each loading-progress event.
        EventDispatcher.Instace.addEventListener("updatedateloading", e => progress.Add((float)e.eventParams));
        // IsNet stays false until the eleventh call, which sets it.
        NetModel.Instance.IsNet = false;
        var net = new NetControl();
        for (int i = 0; i < 10; i++)
        {
            net.LoadingProgress();
        }
        Assert.False(NetModel.Instance.IsNet);
        net.LoadingProgress();
        Assert.True(NetModel.Instance.IsNet);
        Assert.Equal(11, progress.Count);
        // The fourth call's value, compared to three decimal places.
        Assert.Equal(0.327f, progress[3], 3);
        // Puts the shared flag back so later engine tests start with it false.
        NetModel.Instance.IsNet = false;
    }
}
