/*
 * Checks the shop tab end to end through Device.Play: free draws by video, coin packs, chests and
 * their cooldowns. Each test compares the top bar's coin and diamond counts with the amounts that
 * the tips and the open-box window report, taking a new player to start at 5000 coins and 300
 * diamonds. Some tests also read or set the player on the server, found by the device id file or
 * by the sign-in token saved in the device's prefs.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

public class ShopTests : IClassFixture<ServerFixture>
{
    const string Shop = "Canvas/FirstRoot/MainGameUI/ScrollSnap/Content/Shopping/";
    const string ToShop = StartScreen.Tabs + "ShopTab";
    readonly ServerFixture server;
    public ShopTests(ServerFixture server) { this.server = server; }

    /// <summary>
    /// Parses the text StartScreen.Text returns for the path end. A missing or non-numeric value
    /// makes int.Parse throw, which fails the test.
    /// </summary>
    static int Num(string screen, string pathEnd) => int.Parse(StartScreen.Text(screen, pathEnd));

    // Adds the open-box window's three rewards to coins or diamonds, by each one's icon.
    static void AddAwards(string screen, ref int coins, ref int diamonds)
    {
        for (int i = 1; i <= 3; i++)
        {
            int n = Num(screen, "Canvas/WinOpenBox/AwardBox/Award" + i + "/txt");
            if (screen.Contains("Canvas/WinOpenBox/AwardBox/Award" + i + "/icon <img icon_coin>")) coins += n; else diamonds += n;
        }
    }

    static int Award(string tip, string unit)
    {
        // A null tip is matched as empty, so the assert reports it with the tip as its message.
        // The group holds the digits before the unit: 恭喜获得80钻石 with unit 钻石 gives 80.
        Match m = Regex.Match(tip ?? "", "恭喜获得(\\d+)" + unit);
        Assert.True(m.Success, tip);
        return int.Parse(m.Groups[1].Value);
    }

    // The server's own updateUserInfo, as the game sends it, for the player this device signed in as.
    void SetDiamonds(Device device, int diamonds)
    {
        var prefs = JObject.Parse(File.ReadAllText(Path.Combine(device.DataDir, "playerprefs.json")));
        // loginDatabfldt holds JSON as a string, so it is parsed a second time to reach
        // userinfo.token.
        string token = (string)JObject.Parse((string)prefs["loginDatabfldt"])["userinfo"]["token"];
        using var http = new HttpClient();
        // The call blocks until the server replies, so the next Play signs in with the new count.
        http.GetStringAsync(server.Server.Url + "api/updateUserInfo?token=" + token + "&key=diamonds&updateType=1&value=" + diamonds).Wait();
    }

    [Fact]
    public void FreeDiamondsByVideo()
    {
        var s = new Device(server).Play(ToShop, "click " + Shop + "FreeDraw/DiamondsCard/Diamonds", "show");
        int award = Award(StartScreen.Text(s[0], "UITips/Bg/Text"), "钻石");
        // The award is random within this range. The top bar must show 300 plus exactly that
        // award, and the card's countdown starts near 60 seconds.
        Assert.InRange(award, 30, 99);
        Assert.Equal(300 + award, Num(s[0], "TopUI/PlayerData/Diamond/Num"));
        Assert.Contains("剩余次数：4/5", StartScreen.Text(s[0], "DiamondsCard/Count"));
        Assert.InRange(Num(s[0], "DiamondsCard/Mask/time_txt"), 55, 60);
    }

    [Fact]
    public void FreeDiamondsVideoClosedEarlyPaysNothing()
    {
        var device = new Device(server);
        device.Env["UNITY_AD_CLOSED"] = "1";
        var s = device.Play(ToShop, "click " + Shop + "FreeDraw/DiamondsCard/Diamonds", "show");
        // An early close pays nothing and does not use up any of the five draws.
        Assert.Equal("视频未看完，无法获得奖励", StartScreen.Text(s[0], "UITips/Bg/Text"));
        Assert.Equal(300, Num(s[0], "TopUI/PlayerData/Diamond/Num"));
        Assert.Contains("剩余次数：5/5", StartScreen.Text(s[0], "DiamondsCard/Count"));
    }

    [Fact]
    public void FreeCoinsByVideo()
    {
        var s = new Device(server).Play(ToShop, "click " + Shop + "FreeDraw/FragmentCard/Fragment", "show");
        int award = Award(StartScreen.Text(s[0], "UITips/Bg/Text"), "金币");
        Assert.InRange(award, 30000, 44999);
        Assert.Equal(5000 + award, Num(s[0], "TopUI/PlayerData/Coin/Num"));
        Assert.Contains("剩余次数：4/5", StartScreen.Text(s[0], "FragmentCard/Count"));
        Assert.NotNull(StartScreen.Text(s[0], "FragmentCard/Mask/time_txt"));
    }

    [Fact]
    public void CoinPacksByVideoAndForDiamondsReachTheServer()
    {
        var device = new Device(server);
        var s = device.Play(ToShop, "click " + Shop + "Coins/Coin1Card/coin1", "wait 1.5",
            "click " + Shop + "Coins/Coin2Card/coin2", "click " + Shop + "Coins/Coin3Card/coin3", "show");
        Assert.Contains("剩余次数：1/2", StartScreen.Text(s[0], "Coin1Card/Count"));
        // Coin1 is bought by video, and coin2 and coin3 for 60 and 100 diamonds. The top bar and
        // the server must both hold 5000 + 55023*2 + 65946 coins and 300 - 60 - 100 = 140
        // diamonds.
        Assert.Equal(5000 + 55023 * 2 + 65946, Num(s[0], "TopUI/PlayerData/Coin/Num"));
        Assert.Equal(300 - 60 - 100, Num(s[0], "TopUI/PlayerData/Diamond/Num"));
        JObject player = server.Server.State.GetPlayer(File.ReadAllText(Path.Combine(device.DataDir, "android_device_id.txt")).Trim());
        Assert.Equal(5000 + 55023 * 2 + 65946, (int)player["coin"]);
        Assert.Equal(140, (int)player["diamonds"]);
    }

    [Fact]
    public void ChestsOpenWinOpenBoxWithThreeCreditedRewards()
    {
        const string Box = "Canvas/WinOpenBox/";
        var s = new Device(server).Play(ToShop,
            "click " + Shop + "Chests/WoodCard/Open_Wood", "wait 3", "show", "click " + Box + "CloseBtn",
            "click " + Shop + "Chests/GoldCard/Open_Gold", "wait 4", "show", "click " + Box + "CloseBtn",
            "click " + Shop + "Chests/CrystalCard/Open_Crystal", "wait 4", "show");
        // Only the first screen is checked for credits: the wood chest's awards are added to the
        // starting counts less 66 and compared with the top bar.
        int coins = 5000, diamonds = 300 - 66;
        AddAwards(s[0], ref coins, ref diamonds);
        Assert.Equal(coins, Num(s[0], "TopUI/PlayerData/Coin/Num"));
        Assert.Equal(diamonds, Num(s[0], "TopUI/PlayerData/Diamond/Num"));
        Assert.Contains(Box + "AdBtn [button]", s[0]);
        Assert.Contains(Box + "AwardBox/Award3/txt", s[1]);
        Assert.Contains(Box + "AdBtn [button]", s[1]);
        Assert.Contains(Box + "AwardBox/Award3/txt", s[2]);
        Assert.Contains(Box + "DiamonBtn [button]", s[2]);
        // Shortly after opening, the crystal card's countdown reads just under 24 hours.
        Assert.StartsWith("23:59:5", StartScreen.Text(s[2], "CrystalCard/Mask/time_txt"));
    }

    [Fact]
    public void TwoHundredDiamondsOpenTheCrystalChestAgain()
    {
        const string Box = "Canvas/WinOpenBox/";
        var s = new Device(server).Play(ToShop, "click " + Shop + "Chests/CrystalCard/Open_Crystal", "wait 4", "show",
            "click " + Box + "DiamonBtn", "wait 4", "show");
        // Starting from the counts before the second opening, less its 200 diamonds, the new
        // awards must account for the whole change.
        int coins = Num(s[0], "TopUI/PlayerData/Coin/Num"), diamonds = Num(s[0], "TopUI/PlayerData/Diamond/Num") - 200;
        AddAwards(s[1], ref coins, ref diamonds);
        Assert.Equal(coins, Num(s[1], "TopUI/PlayerData/Coin/Num"));
        Assert.Equal(diamonds, Num(s[1], "TopUI/PlayerData/Diamond/Num"));
        Assert.Contains(Box + "DiamonBtn [button]", s[1]);
    }

    [Fact]
    public void CooldownsIgnoreClicksAndUsedUpCountsDisableTheButtons()
    {
        string diamonds = "click " + Shop + "FreeDraw/DiamondsCard/Diamonds", coin1 = "click " + Shop + "Coins/Coin1Card/coin1";
        // The second diamond click falls inside the cooldown and is ignored, leaving 4/5. After 60
        // seconds the mask is gone, and four clicks 62 seconds apart use up the rest. Coin1 has
        // two uses, and both clicks here count.
        var s = new Device(server).Play(ToShop, diamonds, "wait 1.5", diamonds, "wait 1.5", "show", "wait 60", "show",
            diamonds, "wait 62", diamonds, "wait 62", diamonds, "wait 62", diamonds, "wait 62", "show",
            coin1, "wait 1.5", coin1, "wait 1.5", "show");
        Assert.Contains("剩余次数：4/5", StartScreen.Text(s[0], "DiamondsCard/Count"));
        Assert.NotNull(StartScreen.Text(s[0], "DiamondsCard/Mask/time_txt"));
        Assert.DoesNotContain("DiamondsCard/Mask", s[1]);
        Assert.Contains("剩余次数：0/5", StartScreen.Text(s[2], "DiamondsCard/Count"));
        Assert.Contains("DiamondsCard/Diamonds [button disabled]", s[2]);
        Assert.Contains("剩余次数：0/2", StartScreen.Text(s[3], "Coin1Card/Count"));
        Assert.Contains("Coin1Card/coin1 [button disabled]", s[3]);
    }

    [Fact]
    public void SixtySixDiamondsBuyCoin2ButNotTheWoodChest()
    {
        var device = new Device(server);
        // This first Play signs the player in and saves the token that SetDiamonds reads.
        device.Play("wait 1");
        SetDiamonds(device, 66);
        // At 66 diamonds, coin2 at 60 is affordable while the wood chest and coin3 are not. After
        // the buy 6 remain, so coin2 is disabled too.
        var s = device.Play(ToShop, "show", "click " + Shop + "Coins/Coin2Card/coin2", "show");
        Assert.Contains("WoodCard/Open_Wood [button disabled]", s[0]);
        Assert.Contains("Coin2Card/coin2 [button]", s[0]);
        Assert.Contains("Coin3Card/coin3 [button disabled]", s[0]);
        Assert.Equal(6, Num(s[1], "TopUI/PlayerData/Diamond/Num"));
        Assert.Contains("Coin2Card/coin2 [button disabled]", s[1]);
    }

    [Fact]
    public void CrystalCooldownResumesAfterARestart()
    {
        var device = new Device(server);
        device.Play(ToShop, "click " + Shop + "Chests/CrystalCard/Open_Crystal", "wait 3");
        // This Play is a restart: the crystal countdown carries on from the first run, and
        // clicking the card opens no box.
        var s = device.Play(ToShop, "click " + Shop + "Chests/CrystalCard/Open_Crystal", "wait 3", "show");
        Assert.StartsWith("23:5", StartScreen.Text(s[0], "CrystalCard/Mask/time_txt"));
        Assert.DoesNotContain("Canvas/WinOpenBox", s[0]);
    }
}
