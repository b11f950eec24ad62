/*
 * Shows one role's panel (name, fight value, grade, quality frame, strength stars and one of three
 * button groups) and lets the player unlock the role through rewarded ads, make it the active
 * role, raise its grade and raise its strength level. Show stores the data array, and InitView
 * resolves the RoleList from it before refreshing the role details, the ScrollPageTool strip and
 * the stars. Each successful action ends by calling InitView again. setUpCoin and setStrengUpCoin
 * cache the next prices in up_coin and strength_coin, and the click handlers branch on them: -1
 * means maxed, 0 means pay with an ad, and any other value is a coin price. Coin changes broadcast
 * by ManagerController also run InitView, so button states are recomputed against the new balance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;
using DG.Tweening;
/// <summary>
/// 培养面板视图
/// </summary>
public class DevelopmentUIView : UIBase
{
    [Tooltip("角色名字")]
    public Text role_name;
    [Tooltip("角色战力")]
    public GameObject fighting_box;
    [Tooltip("角色战力")]
    public Text role_fighting;//战力
    [Tooltip("角色等级")]
    public Text role_level;//等级
    [Tooltip("角色等级")]
    public Text role_level_1;//等级
    [Tooltip("角色等级品质")]
    public Image role_quality;//等级品质
    [Tooltip("角色展示")]
    public RawImage role_show;//角色展示
    [Tooltip("角色星级--盒子")]
    public GameObject start_box;//角色星级
    [Tooltip("3D角色--盒子")]
    public GameObject role_box;//角色盒子 (防止切换角色界面在显示老角色)
    [Tooltip("按钮装备--盒子")]
    public GameObject useBox;
    public GameObject unlockBox;
    public GameObject lockBox;
    public Text buy_txt;
    GameObject upCoinBox;
    GameObject upAdBox;
    public Text up_coin_txt;
    public Text strengthTxt;
    public GameObject upBtn;
    public GameObject strengthBtn;
    public UnityArmatureComponent upFillMask;
    public UnityArmatureComponent strengthFillMask;
    Button upButton;
    Button strengthButton;
    public Button unlockBtn;
    public Sprite[] quick_img_arr;
    RoleList roleList;

    public Text ClockTimes;
    public Text TotalClockTimes;
    
    public Sprite[] spr_start;
    public ScrollPageTool scrollpage;
    int index = -1;
    int[] buy_coin_arr = { 0, 10000, 22000, 50000, 70000, 100000 };
    int buy_coin;
    int up_coin;
    int strength_coin;
    private object[] data;

    private void Start()
    {
        // The buttons are cached before the Show call below, because that call can reach setUpCoin
        // and setStrengUpCoin, which toggle these buttons.
        upButton = upBtn.GetComponent<Button>();
        strengthButton = strengthBtn.GetComponent<Button>();
        // CoinChange is reached through the type, so it is a static event. OnDestroy removes this
        // handler so it does not call into a destroyed view.
        ManagerController.CoinChange += OnCoinChanged;
        // Opens on the first entry of role_data, whichever role is currently active.
        Show(new object[] { GameData.role_data.Data[0] }, false);
    }

    private void OnDestroy()
    {
        ManagerController.CoinChange -= OnCoinChanged;
    }

    /// <summary>
    /// The passed value is ignored, because InitView rereads the balance from GameData when it
    /// recomputes the buttons.
    /// </summary>
    private void OnCoinChanged(int value)
    {
        InitView();
    }

    public override void Show(object[] data = null, bool needblack = false)
    {
        // Hidden before the refresh; InitView turns it back on only for unlocked roles.
        fighting_box.SetActive(false);
        base.Show(data, needblack);
        // InitView reads data[0] as the RoleList. Passing null falls back to the player's current
        // role.
        this.data = data;
        InitView();
    }
    
    bool IsUnClock
    {
        get
        {
            if (roleList == null)
            {
                return (roleList.Is_unclock >= 3);
            }
            return (roleList.Is_unclock >= roleList.NeedClockCount);
        }
    }
    
    void InitView()
    {
        if (data != null)
        {
            roleList = (RoleList) data[0];
        }
        else
        {
            // Player_id is one-based, so id 1 maps to Data[0]. This relies on role_data being
            // stored in Id order.
            roleList = GameData.role_data.Data[GameData.player_data.Data.Player_id - 1];
        }

        if (!roleList.IsUnClock)
        {
            fighting_box.SetActive(false);
        }
        else
        {
            fighting_box.SetActive(true);
        }

        UpdateAndShowRole();
        // Rebuilds the role strip on every refresh. On first use, ScrollPageTool.Show also
        // schedules a jump to the current role.
        scrollpage.Show();
        InitStarBox();
    }

    /// <summary>
    /// 展示角色信息
    /// </summary>
    public void UpdateAndShowRole()
    {
        if (roleList == null)
        {
            Debug.Log("数据错误，数据为空");
            return;
        }
        // All three groups start hidden and exactly one is shown below: unlockBox for a locked
        // role, useBox for the active role, lockBox for an unlocked role that is not active.
        useBox.SetActive(false);
        unlockBox.SetActive(false);
        lockBox.SetActive(false);
        // Role Id is one-based and render textures are indexed from zero, which matches the index
        // ScrollPageTool uses for the same role.
        role_show.texture = MainUIManager.Instance.getRenderTexbyid(roleList.Id -1);
        role_name.text = roleList.Name;
        // The fight value uses the grade and the Role_fighting entry at Quality, so Quality must
        // be a valid index into that list.
        long fight = Tools.FightTool.CountFightNum(roleList.Grade,roleList.Role_fighting[roleList.Quality],roleList.Quality);
        role_fighting.text = ("" + fight);
        role_level.text = "lv:" + roleList.Grade;
        ClockTimes.text = string.Format("当前观看次数{0}/{1}", roleList.Is_unclock,roleList.NeedClockCount);
        TotalClockTimes.text = string.Format("观看{0}次视频解锁", roleList.NeedClockCount);
        // Quality is clamped to the last frame sprite. For example, with 4 sprites, Quality 6
        // shows quick_img_arr[3].
        int quality_index = roleList.Quality > quick_img_arr.Length -1 ? quick_img_arr.Length - 1 : roleList.Quality;
        role_quality.sprite = quick_img_arr[quality_index];
        if (!roleList.IsUnClock)
        {
            index = 1;
            unlockBox.SetActive(true);
            buy_txt.text = buy_coin + "";
        }
        else
        {
            // Prices are recomputed only for the active role, so up_coin and strength_coin keep
            // their earlier values while another unlocked role is shown.
            if (roleList.Id == GameData.player_data.Data.Player_id)
            {
                useBox.SetActive(true);
                setUpCoin(roleList.Grade);
                setStrengUpCoin(roleList.Strength_lv);
            }
            else
            {
                 lockBox.SetActive(true);
            }
        }
        // A strength_coin of 0 marks an ad-paid strength step and adds a green +1 suffix. The
        // troop count comes from Gameconfig for the current strength level.
        role_level_1.text = "等级：" + roleList.Strength_lv + " 带兵数" + Gameconfig.Instance.getdaibingshu(roleList.Strength_lv)+ (strength_coin == 0 ? "<color=lime> +1</color>":"");
    }

    /// <summary>
    /// 使用角色
    /// </summary>
    public void UseClick()
    {
        // Switches the active role, then refreshes this panel and the main battle view so both
        // show the new selection.
        ManagerController.changeRole(roleList.Id);
        InitView();
        MainBattleUIView._instance.UpdateAndShow();
    }

    public void buyClick()
    {
        // Each completed rewarded ad adds one view toward NeedClockCount. An ad that is not
        // finished (isover false) changes nothing.
        AdControl.Instance.playRewardedVideoAd(1, (isover, adty) =>
        {
            if (isover)
            {
                ManagerController.AddRoleUpAction(roleList.Config_id + "", 1, 1);
                roleList.Is_unclock += 1;
                if (roleList.IsUnClock)
                {
                    // The role becomes active as soon as its own IsUnClock check passes after this
                    // view is counted.
                    ManagerController.changeRole(roleList.Id);
                }
                InitView();
                MainBattleUIView._instance.UpdateAndShow();
            }
        });
    }
    /// <summary>
    /// 角色升级
    /// </summary>
    public void upClick()
    {
        AudioManager._instance.playButtonSound();
        if (isMaxLeve(roleList.Grade))
        {
            return;
        }

        // -1 is the value setUpCoin stores once the grade is maxed.
        if (up_coin == -1)
        {
            return;
        }
        
        if (up_coin == 0)
        {
            // Codes passed to saveAppStaticCum are 10000 + (Id - 1) * 6 + step. Steps 1 to 6 are:
            // coin upgrade, ad upgrade start, ad upgrade finish, coin strength, ad strength start,
            // ad strength finish. For example, role Id 2 starting an ad upgrade passes 10008.
            AdControl.Instance.saveAppStaticCum((10000+((roleList.Id-1)*6+2)).ToString());
            AdControl.Instance.playRewardedVideoAd(1, (isover, adty) =>
            {
                if (isover)
                {
                    // An ad upgrade raises Quality along with Grade, which the coin path does not.
                    // Quality then selects the Role_fighting entry and the frame sprite.
                    roleList.Grade++;
                    roleList.Quality++;
                    setUpCoin(roleList.Grade);
                    InitView();
                    ManagerController.AddRoleUpAction(roleList.Config_id + "", 1, 3);
                    AudioManager._instance.PlayAudioByName("waiweishengji");
                    playFill(upFillMask);
                     AdControl.Instance.saveAppStaticCum((10000+((roleList.Id-1)*6+3)).ToString());
                }
            });
        }
        else
        {
            // The balance is checked here as well as through the button's interactable state,
            // which was set when setUpCoin last ran.
            if (GameData.player_data.Data.Coin < up_coin)
            {
                UIManager._instance.ShowTips("金币不足");
                return;
            }
            AdControl.Instance.saveAppStaticCum((10000+((roleList.Id-1)*6+1)).ToString());
            ManagerController.changeCoin(-up_coin);
            roleList.Grade++;
            ManagerController.AddRoleUpAction(roleList.Config_id + "", 1, 2);
            setUpCoin(roleList.Grade);
            InitView();
            playFill(upFillMask);
        }
    }
    /// <summary>
    /// 角色强化
    /// </summary>
    public void strengthClick()
    {
        AudioManager._instance.playButtonSound();
        // -1 is the strength maximum set by setStrengUpCoin.
        if (strength_coin == -1)
        {
            return;
        }

        // 0 marks every fifth strength level, which is paid for with an ad.
        if (strength_coin == 0)
        {
            AdControl.Instance.saveAppStaticCum((10000+((roleList.Id-1)*6+5)).ToString());
            AdControl.Instance.playRewardedVideoAd(1, (isover, adty) =>
            {
                if (isover)
                {
                    // Strength_lv drives the star row, the troop count and the next strength
                    // price.
                    roleList.Strength_lv++;
                    setStrengUpCoin(roleList.Strength_lv);
                    InitView();
                    ManagerController.AddRoleUpAction(roleList.Config_id + "", 1, 4);
                    AudioManager._instance.PlayAudioByName("tupo");
                    playFill(strengthFillMask);
                    AdControl.Instance.saveAppStaticCum((10000+((roleList.Id-1)*6+6)).ToString());
                }
            });
        }
        else
        {
            if (GameData.player_data.Data.Coin < strength_coin)
            {
                UIManager._instance.ShowTips("金币不足");
                return;
            }
            AdControl.Instance.saveAppStaticCum((10000+((roleList.Id-1)*6+4)).ToString());
            // The coin strength path records action code 4, as the ad path does, and records it
            // before the coins are deducted.
            ManagerController.AddRoleUpAction(roleList.Config_id + "", 1, 4);
            ManagerController.changeCoin(-strength_coin);
            roleList.Strength_lv++;
            setStrengUpCoin(roleList.Strength_lv);
            InitView();
            playFill(strengthFillMask);
        }
    }
    /// <summary>
    /// 强化等级界面初始化
    /// </summary>
    void InitStarBox()
    {
        // Levels below 1 are raised to 1 in the role data itself, not just for display.
        if (roleList.Strength_lv <= 0)
        {
            roleList.Strength_lv = 1;
        }
        // Stars fill in groups of five, and a remainder of 0 counts as a full row. Level 7 lights
        // 2 stars; level 10 lights 5.
        int starNum = roleList.Strength_lv % 5;
        starNum = starNum == 0 ? 5 : starNum;
        for (int i = 0; i < start_box.transform.childCount; i++)
        {
            if (i < starNum)
            {
                start_box.transform.GetChild(i).GetComponent<Image>().sprite = spr_start[1];
            }
            else
            {
                start_box.transform.GetChild(i).GetComponent<Image>().sprite = spr_start[0];
            }
        }
    }

    /// <summary>
    /// Linear search of role_data by Id that returns null when no role matches. It only looks the
    /// role up and changes no state.
    /// </summary>
    public RoleList SetRole(int id)
    {
        foreach (var item in GameData.role_data.Data)
        {
            if (item.Id == id)
            {
                return item;
            }
        }
        return null;
    }
    void setUpCoin(int lv)
    {
        // The coin and ad child boxes are found by name under upBtn once, then reused from these
        // fields.
        if (upCoinBox == null)
        {
            upCoinBox = upBtn.transform.Find("coinBox").gameObject;
        }
        if (upAdBox == null)
        {
            upAdBox = upBtn.transform.Find("adBox").gameObject;
        }
        List<int> upConfigs = roleList.Upgrade_num;
        if (isMaxLeve(lv))
        {
            up_coin_txt.text = "MAX";
            up_coin = -1;
            upCoinBox.SetActive(true);
            upAdBox.SetActive(false);
            Tools.ToolMono.SetBtnInteractable(upButton, false);
            return;
        }
        // Upgrade_num holds one price per grade, so grade lv reads index lv - 1; for example,
        // grade 1 reads Upgrade_num[0]. A price of 0 makes the step ad-paid.
        up_coin = upConfigs[lv - 1];
        up_coin_txt.text = "" + up_coin;
        upCoinBox.SetActive(up_coin != 0);
        upAdBox.SetActive(up_coin == 0);
        if (up_coin == 0)
        {
            Tools.ToolMono.SetBtnInteractable(upButton, true);
        }
        else
        {
            // A coin step is clickable only while the balance covers the price.
            Tools.ToolMono.SetBtnInteractable(upButton, GameData.player_data.Data.Coin >= up_coin);
        }
    }

    void setStrengUpCoin(int lv)
    {
        // Levels 0 and below are priced as level 1.
        lv = lv <= 1 ? 1 : lv;
        List<int> upConfigs = roleList.Upgrade_num;
        // Capped at level 15 or where the list has no cost for lv; -1 marks max.
        if ((lv - 1) * 2 >= upConfigs.Count || lv >= 15)
        {
            strengthTxt.text = "MAX";
            strength_coin = -1;
            strengthBtn.transform.Find("coinBox").gameObject.SetActive(true);
            strengthBtn.transform.Find("adBox").gameObject.SetActive(false);
            Tools.ToolMono.SetBtnInteractable(strengthButton, false);
            return;
        }
        // Example: lv 3 reads Upgrade_num[4].
        strength_coin = upConfigs[(lv - 1) * 2];
        strengthTxt.text = "" + strength_coin;

        // Levels 5 and 10 switch to the ad box and set strength_coin to 0, while the label keeps
        // the list price read above.
        if (lv % 5 == 0)
        {
            strength_coin = 0;
            strengthBtn.transform.Find("coinBox").gameObject.SetActive(false);
            strengthBtn.transform.Find("adBox").gameObject.SetActive(true);
            Tools.ToolMono.SetBtnInteractable(strengthButton, true);
        }
        else 
        {
            strengthBtn.transform.Find("coinBox").gameObject.SetActive(true);
            strengthBtn.transform.Find("adBox").gameObject.SetActive(false);
            Tools.ToolMono.SetBtnInteractable(strengthButton, GameData.player_data.Data.Coin >= strength_coin);
        }
    }

    /// <summary>
    /// Activates the mask object if it is hidden, then plays its newAnimation clip once (play count
    /// 1).
    /// </summary>
    void playFill(UnityArmatureComponent fillMask)
    {
        if(!fillMask.gameObject.activeSelf)
            fillMask.gameObject.SetActive(true);
        fillMask.animation.Play("newAnimation",1);
    }
    /// <summary>
    /// A grade is maxed once it exceeds the number of price entries. With 10 entries, grade 10
    /// still reads index 9 and grade 11 shows MAX.
    /// </summary>
    bool isMaxLeve(int lv)
    {
        return lv > roleList.Upgrade_num.Count;
    }
}
