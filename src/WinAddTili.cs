/*
 * A stamina popup with two ways to gain stamina: pay 300 diamonds for 50 stamina, or watch a
 * rewarded video for Gameconfig.ad_add_tili stamina. Each button and the close action report their
 * own code through saveAppStaticCum.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



/// <summary>
/// 广告弹窗添加体力界面
/// </summary>
public class WinAddTili : UIBase
{
    public Text ad_add_tili;

    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        PopWin();
        ad_add_tili.text = "体力+" + Gameconfig.Instance.ad_add_tili;
    }



    public void DiamonClick()
    {
        AdControl.Instance.saveAppStaticCum("6003");
        // Fewer than 300 diamonds fails; exactly 300 succeeds and leaves zero.
        if (GameData.player_data.Data.Diamonds < 300)
        {
            UIManager._instance.ShowTips("钻石不足");
            AdControl.Instance.saveAppStaticCum("6004");
            return;
        }
        else
        {
            UIManager._instance.ShowTips("恭喜获得50体力");
            ManagerController.changeDiamon(-300);
            ManagerController.changeTili(50);
            this.Close();
        }
    }
    public void AdClick()
    {
        AdControl.Instance.saveAppStaticCum("6005");
        // Stamina is granted only when the callback reports isover true; otherwise the popup stays
        // open.
        AdControl.Instance.playRewardedVideoAd(1, (bool isover, int adtype) =>
        {
            if (isover)
            {
                UIManager._instance.ShowTips(string.Format("恭喜获得{0}体力", Gameconfig.Instance.ad_add_tili));
                ManagerController.changeTili(Gameconfig.Instance.ad_add_tili);
                this.Close();
                AdControl.Instance.saveAppStaticCum("6006");
            }
        });

    }
    public void Close()
    {
        // Successful purchases also go through here, so this code is reported after them too.
        this.Hide();
        AdControl.Instance.saveAppStaticCum("6002");

    }

}
