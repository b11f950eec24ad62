/*
 * Shows one troop card built from GameData.role_soldier_data.Data[index] and handles its unlock,
 * level-up and breakthrough. Init caches the buttons and red dots, then calls InitView, which
 * rereads the record and sets the texts, power, button labels and click_type. InitView runs again
 * after every coin change through the CoinChange subscription, and after each action. UpLvClick
 * acts on click_type: it writes the new grade or quality into GameData, redraws, and reports
 * through NetControl. Breakthrough happens only after a rewarded video finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;
using DragonBones;
using System;

public class SoldierItem : MonoBehaviour
{
    public GameObject soldier_quality;
    public GameObject soldier_name;
    [Tooltip("兵种等级")]
    public GameObject soldier_grade;
    [Tooltip("兵种战力")]
    public GameObject soldier_fight;
    [Tooltip("兵种技能描述")]
    public GameObject soldier_skill;
    [Tooltip("兵种觉醒按钮")]
    public GameObject soldier_awaken;
    [Tooltip("兵种变强按钮")]
    public GameObject soldier_strong;
    [Tooltip("兵种解锁按钮")]
    public GameObject soldier_unlock;

    [Tooltip("升级金币盒子")]
    public GameObject coin_box;
    [Tooltip("突破倒计时")]
    public Text time_text;

    [Tooltip("升级按钮")]
    public GameObject upLvBtn;
    private Button upLvButton;
    public Text up_lv_txt;
    public Text up_lv_coin;
    public Image up_lv_icon;

    [Tooltip("突破")]
    public GameObject Promote;
    public GameObject ad_Icon;


    public GameObject unLockBtn;
    private Button unLockButton;
    public Text UnLockTxt;
    private GameObject upLvRed;
    private GameObject unLockRed;
    public UnityArmatureComponent fillmask;
    public Image solider_img;

    public Sprite[] quality_spr_arr;
    /// <summary>
    /// Background sprite name prefixes are chosen by the card index, so index must be 0 to 3;
    /// InitView appends quality + 1 to the chosen prefix.
    /// </summary>
    private string[] solider_imgbgarr = new string[] { "pic_dakuai_l", "pic_zhanshi_l", "pic_qibing_l", "pic_toumao_l" };

    private void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so a destroyed card stops redrawing when
        // coins change.
        ManagerController.CoinChange += new ManagerController.OnCoinChange(OnCoinChanged);
    }

    private void OnDestroy()
    {
        ManagerController.CoinChange -= new ManagerController.OnCoinChange(OnCoinChanged);
    }

    private void OnCoinChanged(int value)
    {

        InitView();
    }

    //数据
    private RoleSoldierList soldier_data;
    private RoleList role_data;
    private int index;
    //兵种等级
    private int Grade;

    //0解锁，1升级，2突破，3满级
    private int click_type;

    //升级需要的金币
    private int up_coin;

    //突破的结束时间记录
    private long tupo_time;
    /// <summary>
    /// InitView reads index, and through SetState the buttons cached here, so Init is expected to
    /// run before the first coin change.
    /// </summary>
    public void Init(int index,RoleList role)
    {
        this.index = index;
        upLvButton = upLvBtn.GetComponent<Button>();
        unLockButton = unLockBtn.GetComponent<Button>();
        upLvRed = upLvBtn.transform.Find("Red").gameObject;
        unLockRed = unLockBtn.transform.Find("Red").gameObject;
        role_data = role;
        InitView();
    }

    /// <summary>
    /// 初始数据设置
    /// </summary>
    private void InitView()
    {

        
        soldier_data = GameData.role_soldier_data.Data[index];
        //标记等级
        Grade = int.Parse(soldier_data.Grade);
        //icon图片
        soldier_quality.GetComponent<Image>().sprite = quality_spr_arr[int.Parse(soldier_data.Quality)];
        solider_img.sprite = GameLogin.Instance.GetResLoad<Sprite>("solider/" + solider_imgbgarr[index] + (int.Parse(soldier_data.Quality) + 1).ToString());
        //名字
        soldier_name.GetComponent<Text>().text = soldier_data.Name;

        //升级部分  
        int role_grade = Grade % 10;
        // The shown level is Grade % 10, with 0 shown as 10, while quality below is Grade / 10.
        // For example, Grade 7 shows level 7 at quality 0, and Grade 20 shows level 10 at quality
        // 2.
        role_grade = role_grade == 0 ? 10 : role_grade;
        soldier_grade.GetComponent<Text>().text = "<color=#FFFB60>等级</color>" +
            "<color=#FFFFFF> " + role_grade + "</color>";
        int quality = Mathf.FloorToInt(Grade / 10);
        //技能描述

        soldier_skill.GetComponent<Text>().text = "<color=#FFFFFF>" + soldier_data.Des + "</color>";
       
        soldier_awaken.GetComponent<Text>().text = soldier_data.Quality_lock + "级可觉醒";



        // Upgrade_num is indexed so that Grade 1 reads position 0. A cost of 0 marks a level where
        // breakthrough replaces upgrading, which sets click_type 2.
        up_coin = soldier_data.Upgrade_num[Grade -1];
        up_lv_coin.text = up_coin + "";


        string tupo_key = soldier_data.Id + "tupo_time";

        
        coin_box.SetActive(true);
        time_text.gameObject.SetActive(false);

        if (up_coin == 0)
        {
            click_type = 2;
        }

        // The breakthrough marker shows only at a zero-cost level while quality is below the
        // number of Solider_fighting entries, which serves as the tier cap.
        Promote.SetActive(up_coin == 0 && quality < soldier_data.Solider_fighting.Count);

        //是否解锁
        int is_unlock = soldier_data.Is_unclock;
      

        int player_grade = GameData.player_data.Data.Rank;
        int unlock_grade = soldier_data.Quality_lock;
        up_lv_txt.transform.localPosition = new Vector2(0f, 13.5f);


        //计算战力
        soldier_fight.GetComponent<Text>().text = "战力:" + FightTool.CountFightNum(Grade, soldier_data.Solider_fighting[int.Parse(soldier_data.Quality)], quality);


        //解锁是否可点击,升级按钮是否可点击
        up_lv_txt.gameObject.SetActive(up_coin != 0 || is_unlock == 0 ||  quality >= soldier_data.Solider_fighting.Count);


        // A locked troop shows the disabled unlock button until the player's rank reaches its
        // unlock level; from then on the upgrade button shows Unlock with click_type 0.
        if (is_unlock == 0)//未解锁
        {
            upLvBtn.SetActive(false);
            unLockBtn.SetActive(true);
            UnLockTxt.text = "";
            //判断按钮是否可点击，根据临时数据
            unLockBtn.GetComponent<Button>().interactable = false;

            if (player_grade >= unlock_grade)//解锁
            {
                //解锁
                unLockBtn.GetComponent<Button>().interactable = true;
                upLvBtn.SetActive(true);
                unLockBtn.SetActive(false);
                up_lv_txt.text = "解锁";

                click_type = 0;
                up_lv_txt.gameObject.SetActive(true);
            }
        }
        else //已解锁
        {
            upLvBtn.SetActive(true);
            unLockBtn.SetActive(false);
            up_lv_txt.text = "升级";

            // Unlocked troops default to upgrade, and a zero cost switches them to breakthrough.
            // Reaching the tier cap overrides both with MAX and click_type 3, which no case in
            // UpLvClick handles.
            click_type = 1;

            


            if (up_coin == 0 )
            {
                //突破按钮
                click_type = 2;
                coin_box.SetActive(false);
                up_lv_txt.transform.localPosition = new Vector2(20, 0f);
                time_text.gameObject.SetActive(false);
            }

            //显示技能
            //刷新描述
            soldier_skill.GetComponent<Text>().text = "<color=#FFFFFF>" + soldier_data.Des + "</color>";

            if (quality >= soldier_data.Solider_fighting.Count)
            {
                up_lv_txt.text = "MAX";
                click_type = 3;
                coin_box.SetActive(false);
                up_lv_txt.transform.localPosition = new Vector2(0, 0);
                SetState(false);
                ToolMono.SetObjActive(ad_Icon,false);
            }else{
                if(click_type== 1){
                    // Upgrade is enabled, with its red dot, only while Coin covers up_coin;
                    // breakthrough is always enabled because it is paid for with a rewarded video.
                    SetState(GameData.player_data.Data.Coin >= up_coin);
                }else{
                    SetState(true);
                }

            }
        }
    }

    /// <summary>
    /// 0解锁1升级2突破
    /// </summary>
    public void UpLvClick()
    {
        switch (click_type)
        {
            case 0:
                //解锁
                GameData.role_soldier_data.Data[index].Is_unclock = 1;
                // Unlocking stores grade 1 and redraws before reporting; the report reads
                // soldier_data, which InitView has just reloaded from this entry.
                GameData.role_soldier_data.Data[index].Grade = "1";
                InitView();
                NetControl.Instance.UpdateSoliderData(soldier_data.Config_id, 1, 1);
                break;
            case 1:
                //升级
                if (GameData.player_data.Data.Coin >= up_coin)
                {
                    // Coins are spent through ManagerController.changeCoin before Grade is
                    // advanced and stored back as a string; the card then redraws from GameData.
                    ManagerController.changeCoin(up_coin * -1);
                    Grade++;
                    GameData.role_soldier_data.Data[index].Grade = Grade + "";
                    InitView();
                    NetControl.Instance.UpdateSoliderData(soldier_data.Config_id, 1, 2);
                    AudioManager._instance.PlayAudioByName("waiweishengji");
                    // The statistics id is 8000 + 2 × Id − 1 for an upgrade and 8000 + 2 × Id for
                    // a breakthrough. For example, Id 3 gives 8005 and 8006.
                    AdControl.Instance.saveAppStaticCum((8000 + int.Parse(soldier_data.Id) * 2 - 1).ToString());
                    playFill();
                }
                else
                {
                    UIManager._instance.ShowTips("金币不足");
                }
                break;
            case 2:
                //突破
                AdControl.Instance.playRewardedVideoAd(1,(bool isover,int adtype)=>{
                    if(isover){
                        SoliderTuPo();
                        AudioManager._instance.PlayAudioByName("tupo");
                        AdControl.Instance.saveAppStaticCum((8000 + int.Parse(soldier_data.Id) * 2).ToString());
                    }
                });
                break;
        }
    }

    //突破
    private void SoliderTuPo()
    {
        // Breakthrough proceeds only at a zero-cost level. It raises both Grade and Quality by
        // one, so Quality then selects the next Solider_fighting entry and the next sprite.
        if (up_coin != 0)
        {
            return;
        }
        //设置和保存升级数据设置

        Grade++;
        GameData.role_soldier_data.Data[index].Grade = Grade + "";
        GameData.role_soldier_data.Data[index].Quality = (int.Parse(soldier_data.Quality) + 1) + "";            
        InitView();           
        NetControl.Instance.UpdateSoliderData(soldier_data.Config_id, 1, 3);

        playFill();
    }

    /// <summary>
    /// 设置active状态，用于解锁和升级切换状态
    /// </summary>
    /// <param name="interactable"></param>
    private void SetState(bool interactable){

        Button btn;
        GameObject red;
        // The unlock state targets the unlock button and its red dot; every other state targets
        // the upgrade button. The red dot follows interactable.
        if(click_type ==0){
            btn = unLockButton;
            red = unLockRed;
        }else{
            btn = upLvButton;
            red = upLvRed;
        }

        ToolMono.SetBtnInteractable(btn, interactable);
        ToolMono.SetObjActive(red, interactable);
    }

    private void playFill(){
        if (!fillmask.gameObject.activeSelf)
        {
            fillmask.gameObject.SetActive(true);
        }
        // Activates the DragonBones armature if it is hidden, then plays its animation once.
        fillmask.animation.Play("newAnimation", 1);
    }
}
