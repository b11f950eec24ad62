/*
 * Shows the end-of-battle result and pays its coins. Show reads data[0] as the win flag, data[1]
 * as the coin reward and data[2] as the rank. It sets the win or loss visuals, credits the coins
 * at once and records statistics. DoubleCoin, continue_btnOnClick and onCloseBtnClick each record
 * their own statistic and finish through Close, which resets per-fight settings and leaves the
 * level.
 */
using BY;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResultUIView : UIBase
{
    [Tooltip("显示icon title")]
    public Image icon_show_title;
    [Tooltip("显示icon")]
    public Image icon_show;
    [Tooltip("星星盒子")]
    public GameObject start_box;
    [Tooltip("等级品质描述")]
    public Text level_lab;
    [Tooltip("本局排名")]
    public Text rank_lab;
    [Tooltip("金币奖励")]
    public Text coin_lab;
    [Tooltip("失败--描述")]
    public Text fail_lab;
    [Tooltip("继续按钮")]
    public GameObject continue_btn;
    [Tooltip("双倍金币按钮")]
    public GameObject dou_coin_btn;

    public GameObject failText;
    public GameObject successText;
    object[] panel_date;
    public Sprite[] icon;
    private int resultcoin;
    private bool is_win;
    public override void Show(object[] data = null,bool needblack=false)
    {
        base.Show(data, needblack);
        panel_date = data;
        fail_lab.gameObject.SetActive(false);
        // Direct casts unbox, so data[0] must be a boxed bool and data[1] a boxed int; any other
        // numeric type, such as long, throws InvalidCastException.
        is_win = (bool)data[0];
        if (GuideController.Instance.IsShowBanner)
        {
            AdControl.Instance.showBanner();
        }
        // Both the win and the loss captions stay hidden during the guide.
        failText.SetActive(is_win == false && !GuideModel.Instance.Is_guild);
        successText.SetActive(is_win == true && !GuideModel.Instance.Is_guild);
        rank_lab.text = "第" + data[2].ToString() + "名";

        if (is_win)
        {
            ManagerController.saveTask("winer");
            fail_lab.gameObject.SetActive(false);
            // icon must hold at least four sprites: 0 and 2 for a win, 1 and 3 for a loss.
            icon_show.sprite = icon[0];
            icon_show_title.sprite = icon[2];
            continue_btn.SetActive(false);
            AudioManager._instance.PlayAudioByName("shengli");
            if (Gameconfig.Instance.Statictag2008)
            {
                AdControl.Instance.saveAppStaticCum("2008");
            }
            else
            {
                Gameconfig.Instance.playersucctimes++;
            }
        }
        else {
            fail_lab.gameObject.SetActive(true);
            fail_lab.text = "当前小弟等级与对手差距过大";
            icon_show.sprite = icon[1];
            icon_show_title.sprite = icon[3];
            continue_btn.SetActive(true);
            Gameconfig.Instance.playerfailtimes++;
        }
        dou_coin_btn.transform.GetComponent<Button>().interactable = true;
        // Example: data[1] of 50 with resultgoldcoindouble set pays 100 here; Close clears that
        // flag later.
        resultcoin = (int)data[1];
        if (Gameconfig.Instance.resultgoldcoindouble)
        {
            resultcoin = 2 * resultcoin;
        }
        coin_lab.text = resultcoin.ToString();
        ManagerController.changeCoin(resultcoin);
        EventDispatcher.Instace.dispatchEvent(new Event("updatetopui"));
        if (Gameconfig.Instance.Statictag3001)
        {
            if (Game.instance.Mainplayerkillcount>0)
            {
                // The kill count is added to the base code, so 2 kills records "3003"; with no
                // kills nothing is recorded.
                AdControl.Instance.saveAppStaticCum((3001 + Game.instance.Mainplayerkillcount).ToString());
            }
           
            if (is_win)
            {
                AdControl.Instance.saveAppStaticCum("3011");
            }
            else
            {
                AdControl.Instance.saveAppStaticCum("3012");
            }
        }
        else
        {
            // Outside GuideScene the same counters use the 4000 range, so 2 kills records "4007",
            // and the game time is saved as an attribute.
            if(SceneManager.GetActiveScene().name != "GuideScene")
            {
                AdControl.Instance.saveAppattributes("4005", Game.instance.gametime.ToString());
                if (Game.instance.Mainplayerkillcount > 0)
                {
                    AdControl.Instance.saveAppStaticCum((4005 + Game.instance.Mainplayerkillcount).ToString());
                }
                if (is_win)
                {
                    AdControl.Instance.saveAppStaticCum("4003");
                }
                else
                {
                    AdControl.Instance.saveAppStaticCum("4004");
                }
            }
        }
    }
    public void DoubleCoin()
    {
        if (!is_win)
        {
            AdControl.Instance.saveAppStaticCum("5002");
        }
        else
        {
            AdControl.Instance.saveAppStaticCum("5005");
        }
        if (Gameconfig.Instance.Statictag2008)
        {
            AdControl.Instance.saveAppStaticCum("2009");
        }
        // At guide step 7 the bonus is paid without an ad.
        if(GuideModel.Instance.Is_guild && GuideModel.Instance.Guide_id == 7)
        {
            ManagerController.changeCoin(resultcoin);
            EventDispatcher.Instace.dispatchEvent(new Event("updatetopui"));
            dou_coin_btn.transform.GetComponent<Button>().interactable = false;
            Close();
            return;
        }
        // The bonus pays resultcoin again, so the player ends with twice the shown amount: 50 is
        // shown and paid in Show, then 50 more is paid here. Nothing is paid unless the ad is
        // watched to the end.
        AdControl.Instance.playRewardedVideoAd(1, delegate (bool isover, int adtype) {
            if (isover)
            {
                ManagerController.changeCoin(resultcoin);
                EventDispatcher.Instace.dispatchEvent(new Event("updatetopui"));
                dou_coin_btn.transform.GetComponent<Button>().interactable = false;
                Close();
            }
        });
    }

    public void continue_btnOnClick()
    {
        if (!is_win)
        {
            AdControl.Instance.saveAppStaticCum("5001");
        }
        Close();
        // The check skips changepage when no live MainGameUI is returned.
        MainGameUI mainui = UIManager._instance.getpanel<MainGameUI>(UIModel.MainGameUI);
        if (mainui)
        {
            mainui.changepage(0);
        }
    }

    public void onCloseBtnClick()
    {
        if (!is_win)
        {
            AdControl.Instance.saveAppStaticCum("5003");
        }
        else
        {
            AdControl.Instance.saveAppStaticCum("5004");
        }
        if (Gameconfig.Instance.Statictag2008)
        {
            AdControl.Instance.saveAppStaticCum("2010");
            // Statictag2008 is cleared only on this path, so the 2008 to 2010 records stop after
            // the first close through this button.
            Gameconfig.Instance.Statictag2008 = false;
        }
        Close();
    }
    public void Close()
    {
        // This hides the fight UI panel rather than this view; the resets and ExitLevel run on
        // every path that calls Close.
        UIManager._instance.hidepanel(UIModel.fightui);
        Gameconfig.Instance.resultgoldcoindouble = false;
        Gameconfig.Instance.fightprepareatk = 0;
        Gameconfig.Instance.fightStartSoliderCount = 0;
        AdControl.Instance.hideBanner();
        Managers.LevelManager.Instance.ExitLevel();
    }
    public override void Hide()
    {
        base.Hide();
    }
}
