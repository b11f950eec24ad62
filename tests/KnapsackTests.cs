/*
 * Checks the knapsack, equipment-slot and marquee panels inside the test process. Each test signs
 * a new player in against the class's server, opens a panel through the UI manager and reads
 * EngineHost.Show's text dump of the screen. Because the engine runs in-process, a test can edit
 * GameData lists between opens and check how the panel redraws. The Engine collection keeps these
 * tests from running in parallel with the other classes that reset the same static engine state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Knapsack, equipment and marquee panels. No button opens them, so after sign-in each test
/// opens its panel the way any caller in the program does: UIManager._instance.Show with its name.
/// </summary>
[Collection("Engine")]
public class KnapsackTests : IClassFixture<ServerFixture>
{
    /// <summary>
    /// Path of the first equipment row. The dump gives later rows of the same name a #n suffix, so
    /// the second row is Equip + "#2".
    /// </summary>
    const string Equip = "Canvas/SecondRoot/EquipmentUIView/Content/EquipItem(Clone)";
    readonly ServerFixture server;
    public KnapsackTests(ServerFixture server) { this.server = server; }

    [Fact]
    public void KnapsackListsFragmentsByCountThenEquipmentByQualityAndType()
    {
        InProcess.SignIn(server);
        var view = (KnapsackUIView)InProcess.Open(UIModel.KnapsackView, null);
        string s = EngineHost.Show();
        // Fragments come first, largest stack first. Three stacks (5, 3, 1) and seven pieces of
        // equipment make ten rows, so row #9 is the sixth equipment entry: id 5, the gloves.
        Assert.Contains("KnapsackItem(Clone)/Num \"5\"", s);
        Assert.Contains("KnapsackItem(Clone)#3/Num \"1\"", s);
        Assert.Contains("KnapsackItem(Clone)#10", s);
        Assert.Contains("KnapsackItem(Clone)#9/Num \"2\"", s); // two leather gloves
        Assert.Equal(new[] { 5, 3, 1 }, view.HeroFragmentLists.Select(f => f.Item_num));
        // purple ring, blue helmet, green corselet/necklace/weapon, white hands/weapon
        Assert.Equal(new[] { 4, 3, 2, 6, 7, 5, 1 }, view.EquipLists.Select(e => e.Id));
    }

    [Fact]
    public void ASlotClickShowsTheItemsInformation()
    {
        InProcess.SignIn(server);
        InProcess.Open(UIModel.KnapsackView, null);
        string s = InProcess.Click("Canvas/KnapsackView/Content/KnapsackItem(Clone)#4");
        Assert.Contains("InformationView/NameDes \"龙纹戒指(紫色)\"", s);
        Assert.Contains("InformationView/Des \"刻有龙纹的戒指，攻击+90\"", s);
        s = InProcess.Click("Canvas/KnapsackView/Content/KnapsackItem(Clone)");          // a fragment
        Assert.Contains("InformationView/Num \"" + GameData.herofragment_data.Data[0].Item_num + "\"", s);
        Assert.DoesNotContain("龙纹", s.Substring(s.IndexOf("InformationView")));
    }

    [Fact]
    public void AnEmptyStackIsSkippedAndTheContentComesBackWithItems()
    {
        InProcess.SignIn(server);
        // Zeroing one stack drops its row. Two fragment rows remain, so the equipment runs from
        // row 3 to row 9, and row #9 is the last entry, id 1.
        GameData.herofragment_data.Data[2].Item_num = 0;
        InProcess.Open(UIModel.KnapsackView, null);
        string s = EngineHost.Show();
        Assert.Contains("KnapsackItem(Clone)#2/Num \"3\"", s);
        Assert.Contains("KnapsackItem(Clone)#9/Num \"1\"", s);              // the equipment follows
        // Opening the view sorted this list itself, so index 1 now holds the stack of 3. With only
        // the 5 left, the gloves become row 7: one fragment row plus six equipment rows.
        GameData.herofragment_data.Data[1].Item_num = 0;                     // the 3, sorted in place
        GameData.equip_data.Data.First(e => e.Id == 5).Item_num = 3;         // the gloves
        InProcess.Open(UIModel.KnapsackView, null);
        Assert.Contains("KnapsackItem(Clone)#7/Num \"3\"", EngineHost.Show());
        // The copy keeps the same objects, so AddRange brings back every stack, the zeroed ones
        // included.
        var fragments = GameData.herofragment_data.Data.ToList();
        GameData.herofragment_data.Data.Clear();
        GameData.equip_data.Data.Clear();
        InProcess.Open(UIModel.KnapsackView, null);
        Assert.DoesNotContain("KnapsackView/Content", EngineHost.Show());
        GameData.herofragment_data.Data.AddRange(fragments);
        InProcess.Open(UIModel.KnapsackView, null);
        Assert.Contains("KnapsackView/Content/KnapsackItem(Clone)/Num \"5\"", EngineHost.Show());
    }

    [Fact]
    public void ReplaceSwapsWithTheWornItemAndTheListRedraws()
    {
        InProcess.SignIn(server);
        // The weapon slot lists the worn iron sword first and the other sword second. Swapping
        // keeps the row order and moves only the worn label, as the worn ids 7 and then 1 confirm.
        InProcess.Open(UIModel.equipmentUIView, UIModel.weapon);
        string s = EngineHost.Show();
        Assert.Contains(Equip + "/Name \"铁剑(普通)\"", s);
        Assert.Contains(Equip + "/ItemBtn/Text \"已穿戴\"", s);
        Assert.Contains(Equip + "#2/Name \"青铜长剑(优秀)\"", s);
        Assert.Contains(Equip + "#2/ItemBtn/Text \"替换\"", s);
        s = InProcess.Click(Equip + "#2/ItemBtn");
        Assert.Contains(Equip + "/ItemBtn/Text \"替换\"", s);
        Assert.Equal(7, GameLogin.Instance.GetWornEquipment(UIModel.weapon).Id);
        s = InProcess.Click(Equip + "/ItemBtn");
        Assert.Contains(Equip + "#2/ItemBtn/Text \"替换\"", s);
        Assert.Equal(1, GameLogin.Instance.GetWornEquipment(UIModel.weapon).Id);
    }

    [Fact]
    public void TwoWearsIntoAnEmptySlotLeaveOneWorn()
    {
        InProcess.SignIn(server);
        // Unwearing the weapon empties the slot, so both rows offer a wear button. Two wears in a
        // row must still leave exactly one weapon worn.
        GameLogin.Instance.GetWornEquipment(UIModel.weapon).Is_wear = 0;
        InProcess.Open(UIModel.equipmentUIView, UIModel.weapon);
        InProcess.Click(Equip + "/ItemBtn");
        InProcess.Click(Equip + "#2/ItemBtn");
        Assert.Single(GameData.equip_data.Data, e => e.Equip_type == UIModel.weapon && e.Is_wear == 1);
    }

    [Fact]
    public void WearFillsAnEmptySlotAndASlotWithoutItemsSaysSo()
    {
        InProcess.SignIn(server);
        InProcess.Open(UIModel.equipmentUIView, UIModel.corselet);
        InProcess.Click(Equip + "/ItemBtn");
        Assert.Equal(2, GameLogin.Instance.GetWornEquipment(UIModel.corselet).Id);
        // With the only necklace at count 0 the slot has nothing to list, and no rows from the
        // corselet view opened just before may remain.
        GameData.equip_data.Data.First(e => e.Equip_type == UIModel.necklace).Item_num = 0;
        InProcess.Open(UIModel.equipmentUIView, UIModel.necklace);
        string s = EngineHost.Show();
        Assert.Contains("EquipmentUIView/NoEquip \"暂无装备\"", s);
        Assert.DoesNotContain(Equip, s);                                     // nor the corselet's row
    }

    [Fact]
    public void MarqueeScrollsQueuedMessagesAndPopsTheSecondBanner()
    {
        InProcess.SignIn(server);
        // Type 1 messages queue: the second appears only after the first has scrolled, each within
        // a 6.5-second wait. Type 2 is visible after 2.5 seconds and gone 2 seconds later.
        InProcess.Open(UIModel.HorseRace, "first", 1);
        InProcess.Open(UIModel.HorseRace, "second", 1);   // shown again while the first one scrolls
        Assert.Contains("Horse1/Msg \"first\"", EngineHost.Show());
        EngineHost.Wait(6.5f);
        Assert.Contains("Horse1/Msg \"second\"", EngineHost.Show());
        EngineHost.Wait(6.5f);
        Assert.DoesNotContain("Horse1", EngineHost.Show());
        InProcess.Open(UIModel.HorseRace, "pop", 2);
        EngineHost.Wait(2.5f);
        Assert.Contains("Horse2/Msg \"pop\"", EngineHost.Show());
        EngineHost.Wait(2);
        Assert.DoesNotContain("Horse2", EngineHost.Show());
    }
}
