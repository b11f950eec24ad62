/*
 * The battle HUD panel. Show passes its timer, skill panel, result panel, sprint button, revive
 * texts and joystick to Game.instance, clears old skill icons, and resets the kill counts and the
 * sprint button. A sprint click asks Game.onJipaoClick; on success it locks the button, clears the
 * sprint state after the skill duration and unlocks the button after the cooldown. The panel also
 * plays the revive fly effect, a two-frame finger hint, fading kill and start prompts, and the
 * result panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI;

public class fightUI : UIBase
{
    public static fightUI _instance;
    public Text timeleft;
    public GameObject skillpanel;
    public GameObject game_over_panel;
    public GameObject jipaoBtn;
    public Text fuhuonum;
    public Text fuhuostate;
    public Text soliderLimit;
    public GameObject joystick;

    public Text killplayercount;

    public Text killplayercount2;
    public GameObject lanhuo;
    public GameObject honghuohuo;

    //复活动画
    public GameObject flyanime;

    //手指滑动
    public Image finger;
    public Sprite[] finger_arr;

    public Image prompt;
    //提示语言，前面的击杀提示
    public Sprite[] kill_arr;
    //开局提示
    public Sprite start;

    public CountdownItem JipaoCountdownItem;
    private void Awake()
    {
        // _instance is set only by the first fightUI to wake; later instances leave it pointing at
        // the first.
        if (_instance == null)
        {
            _instance = this;
        }
        SetJiPaoState(false);
        // The countdown length is the sprint skill's cooldown, truncated to whole seconds.
        JipaoCountdownItem.CountdownTime = (int)Gameconfig.skill_JiPao.cd;
    }

    //疾跑提示
    void Update()
    {
        if (Game.instance.mainpalyer != null)
        {
            if (Game.instance.playcontrol.jipaostate)
            {
                // While sprint is active, child 2 of the sprint button is visible only while
                // jipaostateatk is false.
                jipaoBtn.transform.GetChild(2).gameObject.SetActive(!Game.instance.playcontrol.jipaostateatk);

            }
        }
    }

    #region 贝塞尔曲线算法-飞行

    /// <summary>
    /// 二次贝塞尔曲线算法
    /// </summary>
    /// <param name="t"></param>
    /// <param name="start"></param>
    /// <param name="center"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    public static Vector3 GetBezierPoint(float t, Vector3 start, Vector3 center, Vector3 end)
    {
        // A quadratic Bezier curve: t = 0 returns start, t = 1 returns end, and t = 0.5 returns
        // 0.25·start + 0.5·center + 0.25·end.
        return (1 - t) * (1 - t) * start + 2 * t * (1 - t) * center + t * t * end;
    }

    /// <summary>
    /// 开始复活动画
    /// </summary>
    public void flytofuhuo(Vector3 startpoint)
    {
        flyanime.SetActive(true);
        // Kills any running tween first, so a new revive effect restarts from startpoint; the
        // object hides when it reaches the revive count text after 0.7 s.
        flyanime.transform.DOKill();
        flyanime.transform.position = startpoint;
        flyanime.transform.DOMove(fuhuonum.transform.position, 0.7f).OnComplete(() =>
        {
            flyanime.SetActive(false);
        });
    }

    private Vector3[] linePointList;//飞行路径控制点数组
    private int finger_index = 0;     //当前手指图片的索引
    //飞行路径，设置点
    public IEnumerator Move()
    {
        // Places flyanime at each following point of linePointList in turn, waiting 0.3 s between
        // points, then hides it.
        for (int i = 0; i < linePointList.Length - 1; i++)
        {
            //开始坐标
            Vector3 start = linePointList[i];
            //结束坐标
            Vector3 end = linePointList[i + 1];
            //设置物体移动        
            flyanime.transform.position = Vector3.Lerp(start, end, 1f);
            yield return new WaitForSeconds(0.3f);
        }
        flyanime.SetActive(false);
    }
    #endregion

    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);

        Game.instance.timeleft = timeleft;
        Game.instance.skillpanel = skillpanel;
        Game.instance.game_over_panel = game_over_panel;
        Game.instance.jipaoBtn = jipaoBtn;
        Game.instance.fuhuonum = fuhuonum;
        Game.instance.fuhuostate = fuhuostate;
        Game.instance.soliderLimit = soliderLimit;
        Game.instance.joystick = joystick;
        Game.instance.fightpanel = this;

        finger.gameObject.SetActive(false);

        

        if (!ItemSpawn._instance)
        {
            ItemSpawn._instance = GameObject.Find("ItemSpawn").GetComponent<ItemSpawn>();
        }
        killplayercount.text = string.Format("击杀：{0}", 0);
        // The remaining count starts at the player plus Gameconfig.Instance.robotcount;
        // UpdateKillText later reads it from HeroManager.HeroCount.
        killplayercount2.text = string.Format("剩余：{0}", 1 + Gameconfig.Instance.robotcount);
        Game.instance.game_over_panel.SetActive(false);
        clearskillpanel();
        refreshJiPaoBtn();
    }

    /// <summary>
    /// 更新击杀数量数值
    /// </summary>
    public void UpdateKillText()
    {
        killplayercount.text = string.Format("击杀：{0}", Game.instance.playcontrol.KillPlayerCount);
        killplayercount2.text = string.Format("剩余：{0}", Battle.CBattle.Instance.HeroManager.HeroCount);
    }

    //清空技能图标
    void clearskillpanel()
    {
        // Unity defers Destroy to the end of the frame, so childCount stays the same during the
        // loop and every child is visited.
        for (int i = 0; i < skillpanel.transform.childCount; i++)
        {
            Destroy(skillpanel.transform.GetChild(i).gameObject);
        }
    }


    /// <summary>
    /// 设置疾跑的
    /// </summary>
    /// <param name="value"></param>
    void SetJiPaoState(bool value)
    {
        if (value)
        {
            // Child 3, the countdown, is switched on here but not off; refreshJiPaoBtn resets it
            // through CountdownItem.clear.
            jipaoBtn.transform.GetChild(3).gameObject.SetActive(value);
        }
        jipaoBtn.transform.GetChild(1).gameObject.SetActive(value);
        jipaoBtn.transform.GetChild(2).gameObject.SetActive(value);
    }

    void ClearJiPaoState()
    {
        SetJiPaoState(false);
    }

    //设置疾跑按钮
    void refreshJiPaoBtn()
    {
        jipaoBtn.GetComponent<Button>().interactable = true;
        SetJiPaoState(false);
        //景跑之后的倒计时清空（设置为空）
        jipaoBtn.transform.GetChild(3).GetComponent<CountdownItem>().clear();
    }

    //疾跑点击事件
    public void onJipaoClick()
    {
        if (Game.instance.onJipaoClick())
        {
            SetJiPaoState(true);
            jipaoBtn.GetComponent<Button>().interactable = false;
            // Both resets are Invokes by method name, so ClearJiPaoState and refreshJiPaoBtn must
            // keep those names.
            Invoke("ClearJiPaoState",Gameconfig.skill_JiPao.duartion);
            Invoke("refreshJiPaoBtn",Gameconfig.skill_JiPao.cd);
        }
    }

    //复活点击事件
    public void onFuhuoClick()
    {
        Game.instance.onFuhuoClick();
    }

    //显示游戏结果面板
    public void showGameover(bool succ)
    {
        game_over_panel.GetComponent<ResultUIView>().Show(new object[] { succ, Gameconfig.Instance.GetFightCoin(Game.instance.Rank), Game.instance.Rank });
    }

    //手指滑动
    public void ShowFinger()  
    {
        // The loop runs only while the finger object is active and ends on the first call after it
        // is hidden; Show hides it.
        if (!finger.gameObject.activeSelf)
        {
            return;
        }   
        // Toggles finger_index between 0 and 1, so finger_arr needs at least two sprites.
        finger_index = finger_index != 0 ? 0 : 1;
        finger.sprite = finger_arr[finger_index];
        Invoke("ShowFinger",0.55f);
    }
    //提示语言
    #region 提示语言
    /// <summary>
    /// 提示
    /// </summary>
    /// <param name="type">0击杀，1开局</param>
    /// <param name="value">这三个参数，如果是type==1则值发0和不发都行</param>
    public void showPrompt(int type, int value = 0)
    {
        if (type < 0 || type > 1)
        {
            return; 
        }
       
        if (type == 0)
        {
            // Kill prompts clamp value to the last sprite. For example, value 5 with three sprites
            // shows kill_arr[2].
            if (value > kill_arr.Length - 1)
            {
                value = kill_arr.Length - 1;
            }
            prompt.sprite = kill_arr[value];
        }
        else if (type == 1)
        {
            prompt.sprite = start;
        }

        prompt.SetNativeSize();

        // Stopping any running fade, restoring opaque white and cancelling the pending hide lets
        // each new prompt stay fully visible for one second before fading over another second.
        prompt.DOKill();
        prompt.color = Color.white;

        CancelInvoke("promptHide");
        Invoke("promptHide", 1f);
    }

    void promptHide()
    {
        prompt.DOFade(0, 1f);
    }

    #endregion
}
