/*
 * Revive prompt with a timeout: once enabled, it shows the continue button after 5 seconds and
 * ends the battle as a loss after 10, unless a fully watched rewarded ad revives the player first.
 */
using BY.Game;
using Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description:复活界面
/// </summary>
public class FuHuoUI : UIBase
{
    public GameObject continueBtn;
    void OnEnable()
    {
        if (GuideController.Instance.IsShowBanner)
        {
            AdControl.Instance.showBanner();
        }
        ToolMono.SetObjActive(continueBtn, false);
        // Invoke finds methods by name, so these strings must match the method names; OnDisable
        // cancels both calls, so reopening the panel restarts the countdown.
        Invoke("continue_btnOnClick", 10);
        Invoke("show_continueBtn", 5);
    }
    void show_continueBtn()
    {
        ToolMono.SetObjActive(continueBtn, true);
    }
    public  void continue_btnOnClick()
    {

        UIManager._instance.hidepanel(UIModel.FuHuoUI);
        Battle.CBattle.Instance.GameEnd(false);
    }

    void OnDisable()
    {
        CancelInvoke("continue_btnOnClick");
        CancelInvoke("show_continueBtn");
    }

    public void FuHuo_btnOnClick()
    {
        AdControl.Instance.playRewardedVideoAd(1,(isover,adtype)=> {
            if(isover)
            {
                UIManager._instance.hidepanel(UIModel.FuHuoUI);
                Game.instance.PlayerFuHuo();
                AdControl.Instance.hideBanner();
            }
        });
    }
}
