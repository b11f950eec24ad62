/*
 * Runs a shop panel where rewarded ads and diamonds are exchanged for diamonds, coins and chest
 * openings. Remaining free counts and cooldown seconds live in ShoppingModel.Instance, and the
 * diamond balance lives in GameData. UpdateAndShow rebuilds labels, cooldown masks and button
 * states from that data and runs again after each click handler. Each cooldown counts down once
 * per second by rescheduling itself with Invoke. The crystal chest's end time is saved in
 * PlayerPrefs as epoch seconds so Start can resume it, and shared click handlers tell buttons
 * apart by the name of the selected GameObject.
 */
using LitJson;
using System.Collections.Generic;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class ShoppingUIView : UIBase
{
    /// <summary>
    /// Diamond price of the wood chest. RewardBox and ChangeBtnState both use a strict "greater
    /// than" check, so a balance of exactly 66 does not open it.
    /// </summary>
    const int WOOD_COUNT = 66;
    /// <summary>
    /// Diamond price of the coin2 purchase; ChangeBtnState enables coin2_Btn only when the balance
    /// is above this value.
    /// </summary>
    const int COIN2_COUNT = 60;
    /// <summary>
    /// Diamond price of the coin3 purchase, checked the same way against coin3_Btn.
    /// </summary>
    const int COIN3_COUNT = 100;
    [SerializeField]
    public GameObject free_diamon_mask;
    [SerializeField]
    public GameObject free_fragment_mask;
    [SerializeField]
    public GameObject Crystal_mask;

    [SerializeField]
    public Text coin1_txt;
    [SerializeField]
    public Text coin2_txt;
    [SerializeField]
    public Text coin3_txt;

    [SerializeField]
    [Tooltip("免费抽取钻石次数")]
    public Text diamonds_count;
    [SerializeField]
    [Tooltip("免费抽取碎片次数")]
    public Text fragment_count;
    [SerializeField]
    [Tooltip("免费抽取金币次数")]
    public Text coin_count;

    [SerializeField]
    [Tooltip("免费抽取钻石按钮")]
    public Button diamonds_btn;
    [SerializeField]
    [Tooltip("免费抽取碎片按钮")]
    public Button fragment_btn;
    [SerializeField]
    [Tooltip("免费抽取金币按钮")]
    public Button coin_btn;

    [SerializeField]
    [Tooltip("木质宝箱奖池")]
    public Text wood_des;
    [SerializeField]
    [Tooltip("黄金宝箱奖池")]
    public Text gold_des;
    [SerializeField]
    [Tooltip("紫水晶宝箱奖池")]
    public Text crystal_des;
    [SerializeField]
    [Tooltip("木质宝箱按钮")]
    public Button Open_Wood_btn;
    [SerializeField]
    [Tooltip("金币宝箱按钮2")]
    public Button coin2_Btn;
    [SerializeField]
    [Tooltip("金币宝箱按钮3")]
    public Button coin3_Btn;

    private bool is_post = false;
    /// <summary>
    /// Coin amounts for the coin1, coin2 and coin3 offers at indexes 0, 1 and 2. AdBuyCoin reads
    /// them by index, so initCoinCount must have filled the list first; it runs inside
    /// UpdateAndShow from Show.
    /// </summary>
    List<int> buycoin_list = new List<int>();
    private void Start()
    {
        // Subscribed before Show so diamond changes from then on update the price-gated buttons.
        ManagerController.DiamonChange += OnDiamonChange;
        Show();
        // The saved value is an absolute end time in seconds. For example, endTime 1000 and
        // curTime 400 give 600 seconds left, and the countdown resumes from there.
        if (PlayerPrefs.HasKey("crystal_time"))
        {
            int endTime = PlayerPrefs.GetInt("crystal_time");
            long curTime = Util.getTimeS();
            long cha = endTime - curTime;
            if (cha > 0)
            {
                ShoppingModel.Instance.Crystal_time = (int)cha;
                CrystalTimeDown();
            }
            else
            {
                // The end time has already passed, so the crystal chest is available.
                ShoppingModel.Instance.Crystal_time = 0;
            }
        }
        else
        {
            ShoppingModel.Instance.Crystal_time = 0;
        }
        // Show ran before Crystal_time was restored, so this second FreeDraw makes the crystal
        // mask match the restored timer.
        FreeDraw();
    }

    void OnDestroy()
    {
        // ManagerController.DiamonChange is static, so without this it would keep calling into a
        // destroyed view.
        ManagerController.DiamonChange -= OnDiamonChange;
    }

    void OnDiamonChange(int value)
    {
        ChangeBtnState();
    }

    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        UpdateAndShow();
    }



    /// <summary>
    /// Rebuilds everything shown from model and player data. Handlers call it right after starting
    /// an ad, before any reward, so ad callbacks redraw their own parts again.
    /// </summary>
    public void UpdateAndShow()
    {
        FreeDraw();
        FreeChest();
        FreeCoin();
        ChangeBtnState();
        initCoinCount();

    }

    /// <summary>
    /// 免费抽取钻石
    /// </summary>
    void FreeDraw()
    {
        // Free diamond draws out of 5; the button turns off at zero.
        diamonds_count.text = "<color=#00FF22>剩余次数：" + ShoppingModel.Instance.Free_diamonds + "/5</color>";
        diamonds_btn.interactable = ShoppingModel.Instance.Free_diamonds > 0 ? true : false;

        fragment_count.text = "<color=#00FF22>剩余次数：" + ShoppingModel.Instance.Free_fragment + "/5</color>";
        fragment_btn.interactable = ShoppingModel.Instance.Free_fragment > 0 ? true : false;

        // While the cooldown has seconds left, the mask covers the diamond button; its time_txt
        // child is updated by FreeDiamonTimeDown.
        if (ShoppingModel.Instance.Free_diamons_time > 0)
            free_diamon_mask.SetActive(true);
        else
            free_diamon_mask.SetActive(false);

        if (ShoppingModel.Instance.Free_fragment_time > 0)
            free_fragment_mask.SetActive(true);
        else
            free_fragment_mask.SetActive(false);

        // The crystal mask covers the crystal chest for the whole 24-hour wait started in
        // RewardBox.
        if (ShoppingModel.Instance.Crystal_time > 0)
        {
            Crystal_mask.SetActive(true);
        }
        else
        {
            Crystal_mask.SetActive(false);
        }

    }
    /// <summary>
    /// 免费宝箱
    /// </summary>
    void FreeChest()
    {
        // Fixed chest titles; they do not depend on any state.
        wood_des.text = "<color=#FFFFFF>\n<size=35>木质宝箱</size></color>";
        gold_des.text = "<color=#FFFFFF>\n</color><color=#FFE800><size=35>黄金宝箱</size></color>";
        crystal_des.text = "<color=#FFFFFF>\n</color><color=#EB00FF><size=35>紫水晶宝箱</size></color>";

    }
    
    /// <summary>
    /// Ad-paid coin claims out of 2, with the button disabled when none are left.
    /// </summary>
    void FreeCoin()
    {
        coin_count.text = "<color=#FFFFFF>一堆金币\n</color><color=#00FF22>剩余次数：" + ShoppingModel.Instance.Ad_coin1_count + "/2</color>";
        coin_btn.interactable = ShoppingModel.Instance.Ad_coin1_count  > 0 ? true : false;
    }

    /// <summary>
    /// 免费抽取奖品按钮
    /// </summary>
    public void FreeCountClick()
    {
        // A shared handler: the clicked button's GameObject name picks the branch. Any other name
        // only triggers the refresh at the end.
        string btnname = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
        switch (btnname)
        {
            case "Diamonds"://免费得钻石
                // During cooldown the click returns early and skips the refresh.
                if (ShoppingModel.Instance.Free_diamons_time > 0)
                {
                    return;
                }
                   
                    AdControl.Instance.saveAppStaticCum("7001");
                    if (ShoppingModel.Instance.Free_diamonds > 0)
                    {
                        // The reward is granted only in the callback, and only when isover reports
                        // the ad as finished.
                        AdControl.Instance.playRewardedVideoAd(1, (bool isover, int adtype) =>
                        {
                            if (isover)
                            {
                                ShoppingModel.Instance.Free_diamonds--;
                                // Random.Range with ints excludes the maximum, so the award is 30
                                // to 99 diamonds.
                                int awardnum = UnityEngine.Random.Range(30, 100);
                                UIManager._instance.ShowTips("恭喜获得" + awardnum + "钻石");
                                // Set to 61 because FreeDiamonTimeDown at once decrements it and
                                // shows 60.
                                ShoppingModel.Instance.Free_diamons_time = 61;
                                ManagerController.changeDiamon(awardnum);
                                FreeDraw();
                                FreeDiamonTimeDown();
                                AdControl.Instance.saveAppStaticCum("7002");

                            }
                        });
                    }
                    else
                    {
                        UIManager._instance.ShowTips("次数已用完");
                    }
                break;
            case "Fragment"://免费得碎片
                if (ShoppingModel.Instance.Free_fragment_time > 0)
                {
                    return;
                }

                    AdControl.Instance.saveAppStaticCum("7003");
                    if (ShoppingModel.Instance.Free_fragment > 0)
                    {
                        AdControl.Instance.playRewardedVideoAd(1,(bool isover,int adtype) =>
                        {
                            if (isover)
                            {
                                ShoppingModel.Instance.Free_fragment--;
                                // Awards 30000 to 44999 coins, since the upper bound is excluded.
                                int awardnum = UnityEngine.Random.Range(30000, 45000);
                                ManagerController.changeCoin(awardnum);
                                UIManager._instance.ShowTips("恭喜获得" + awardnum + "金币");
                                ShoppingModel.Instance.Free_fragment_time = 61;
                                FreeDraw();
                                FreeFragmentTimeDown();
                                AdControl.Instance.saveAppStaticCum("7004");

                            }
                        });
                    }
                    else
                    {
                        UIManager._instance.ShowTips("次数已用完");
                    }

                break;
        }
        // Runs right away, not after the ad, so it shows the state from before the reward.
        UpdateAndShow();

    }
    /// <summary>
    /// 钻石免费冷却
    /// </summary>
    void FreeDiamonTimeDown()
    {
        // One tick per call: it takes off one second, writes the remainder to the mask's time_txt
        // and schedules itself one second later. At zero it calls FreeDraw to hide the mask.
        // Starting from 61, the display goes 60 down to 0, and one more tick hides the mask.
        // Invoke finds the method by its name string, so renaming it breaks the loop without an
        // error.
        if (ShoppingModel.Instance.Free_diamons_time <= 0)
        {
            FreeDraw();
            return;
        }
        else
        {
            ShoppingModel.Instance.Free_diamons_time--;
            free_diamon_mask.transform.Find("time_txt").GetComponent<Text>().text = "" + ShoppingModel.Instance.Free_diamons_time;
            Invoke("FreeDiamonTimeDown", 1);
        }
    }

    /// <summary>
    /// Same one-second tick as FreeDiamonTimeDown, for the fragment cooldown.
    /// </summary>
    void FreeFragmentTimeDown()
    {
        if (ShoppingModel.Instance.Free_fragment_time <= 0)
        {
            FreeDraw();
            return;
        }
        else
        {
            ShoppingModel.Instance.Free_fragment_time--;
            free_fragment_mask.transform.Find("time_txt").GetComponent<Text>().text = "" + ShoppingModel.Instance.Free_fragment_time;
            Invoke("FreeFragmentTimeDown", 1);
        }
    }

    /// <summary>
    /// Same tick for the crystal chest, with the seconds shown through Util.formatTime.
    /// </summary>
    void CrystalTimeDown()
    {
        if (ShoppingModel.Instance.Crystal_time <= 0)
        {
            FreeDraw();
            return;
        }
        else
        {
            ShoppingModel.Instance.Crystal_time--;
            Crystal_mask.transform.Find("time_txt").GetComponent<Text>().text = Util.formatTime(ShoppingModel.Instance.Crystal_time);
            Invoke("CrystalTimeDown", 1);
        }
    }

    /// <summary>
    /// The coin1 offer is limited by Ad_coin1_count and pays only after a finished ad. The coin2
    /// and coin3 offers charge diamonds at once and allow a purchase when the balance equals the
    /// price.
    /// </summary>
    public void AdBuyCoin()
    {
        string btnname = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
        int awardnum = 0;
        switch (btnname)
        {
            case "coin1":
                    if (ShoppingModel.Instance.Ad_coin1_count <= 0)
                    {
                        UIManager._instance.ShowTips("次数已用完");
                        return;
                    }
                    AdControl.Instance.saveAppStaticCum("7010");
                    AdControl.Instance.playRewardedVideoAd(1,(bool isover,int adty)=> 
                    {
                        if (isover)
                        {
                            ShoppingModel.Instance.Ad_coin1_count--;
                            // The lambda captures awardnum, so the value used is read from
                            // buycoin_list only when the ad finishes.
                            awardnum = buycoin_list[0];
                            ManagerController.changeCoin(awardnum);
                            FreeCoin();
                            UIManager._instance.ShowTips("恭喜获得" + awardnum + "金币");
                            AdControl.Instance.saveAppStaticCum("7011");
                        }
                    });
                    break;
            case "coin2":
                    if (GameData.player_data.Data.Diamonds < COIN2_COUNT)
                    {
                        UIManager._instance.ShowTips("钻石不足");
                        return;
                    }
                    AdControl.Instance.saveAppStaticCum("7012");
                    awardnum = buycoin_list[1];
                    ManagerController.changeCoin(awardnum);
                    ManagerController.changeDiamon(-COIN2_COUNT);
                    UIManager._instance.ShowTips("恭喜获得" + awardnum + "金币");
                    FreeCoin();

                break;
            case "coin3":

                    if (GameData.player_data.Data.Diamonds < COIN3_COUNT)
                    {
                        UIManager._instance.ShowTips("钻石不足");
                        return;
                    }
                    AdControl.Instance.saveAppStaticCum("7013");
                awardnum = buycoin_list[2];
                ManagerController.changeCoin(awardnum);
                UIManager._instance.ShowTips("恭喜获得" + awardnum + "金币");
                ManagerController.changeDiamon( -COIN3_COUNT);
                FreeCoin();
                break;
        }

    }
    /// <summary>
    /// The wood chest costs diamonds, the gold chest needs a finished ad every time, and the
    /// crystal chest needs both the 24-hour timer at zero and a finished ad. WinOpenBox receives
    /// the clicked object's name so it can tell the chests apart.
    /// </summary>
    public void RewardBox()
    {
        GameObject onclickobject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        switch (onclickobject.name)
        {
            case "Open_Wood":
                    AdControl.Instance.saveAppStaticCum("7005");
                    // Strict "greater than", matching ChangeBtnState.
                    if (GameData.player_data.Data.Diamonds > WOOD_COUNT)
                    {
                        ManagerController.changeDiamon(-WOOD_COUNT);
                        UIManager._instance.Show(UIModel.WinOpenBox, new object[] { onclickobject.name }, true);
                    }
                    else
                    {
                        UIManager._instance.ShowTips("钻石不足");
                        break;
                    }
                break;
            case "Open_Gold":
                    AdControl.Instance.saveAppStaticCum("7006");
                    AdControl.Instance.playRewardedVideoAd(1, (bool isover, int adtype) =>
                    {
                        if (isover)
                        {
                            AdControl.Instance.saveAppStaticCum("7007");
                            UIManager._instance.Show(UIModel.WinOpenBox, new object[] { onclickobject.name }, true);
                        }
                    });
                break;
            case "Open_Crystal":
                // While the crystal timer runs, clicking does nothing but refresh.
                if (ShoppingModel.Instance.Crystal_time <= 0)
                {
                    AdControl.Instance.saveAppStaticCum("7008");
                    AdControl.Instance.playRewardedVideoAd(1, (bool isover, int adtype) =>
                    {
                        if (isover)
                        {
                            UIManager._instance.Show(UIModel.WinOpenBox, new object[] { onclickobject.name }, true);
                            // 24 hours, which is 86400 seconds.
                            ShoppingModel.Instance.Crystal_time = 1 * (3600 * 24);
                            long curTime = Util.getTimeS();
                            // Stores now plus 86400 as an absolute end time so Start can work out
                            // the remaining time after a restart.
                            int endTime = (int) (curTime + ShoppingModel.Instance.Crystal_time);
                            PlayerPrefs.SetInt("crystal_time", endTime);
                            FreeDraw();
                            CrystalTimeDown();
                            AdControl.Instance.saveAppStaticCum("7009");
                        }

                    });
                }
                break;
        }
        UpdateAndShow();
    }

    public override void Hide()
    {
        base.Hide();
    }

    void initCoinCount()
    {
        buycoin_list.Clear();
        // Fixed amounts. Indexes 0 and 1 both hold coin1_int, so the coin1 and coin2 offers give
        // the same coins.
        int coin1_int = 55023;
        int coin3_int = 65946;
        buycoin_list.Add(coin1_int);
        buycoin_list.Add(coin1_int);
        buycoin_list.Add(coin3_int);

        coin1_txt.text = coin1_int+"";
        coin2_txt.text = coin1_int + "";
        coin3_txt.text = coin3_int + "";
    }

    /// <summary>
    /// Runs from UpdateAndShow and from every DiamonChange event, so these buttons follow the
    /// current diamond balance.
    /// </summary>
    void ChangeBtnState()
    {
        ToolMono.SetBtnInteractable(Open_Wood_btn, GameData.player_data.Data.Diamonds > WOOD_COUNT);
        ToolMono.SetBtnInteractable(coin2_Btn, GameData.player_data.Data.Diamonds > COIN2_COUNT);
        ToolMono.SetBtnInteractable(coin3_Btn, GameData.player_data.Data.Diamonds > COIN3_COUNT);

    }
}
