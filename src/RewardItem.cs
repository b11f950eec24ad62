/*
 * One row of a grade reward list. Init stores the row index and its RewardList, shows the required
 * grade, and instantiates Item1 and Item2 into the two boxes, swapping sides on odd rows. Item1
 * shows the reward count and a received or claimable state. A click on its box reaches
 * RewardView.Receive only if that row was found claimable.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;

public class RewardItem : MonoBehaviour
{
    public Text grade_text;

    //模型
    public GameObject Item1
    {
        // Each read of this property calls Resources.Load again; the prefab is not cached in a
        // field.
        get { return Resources.Load<GameObject>("UI/Item/Item1"); }
    }
    public GameObject Item2
    {
        get { return Resources.Load<GameObject>("UI/Item/Item2"); }
    }


    private int index = 0;
    private RewardList list_data;

    private GameObject box1;
    private GameObject box2;
    //Debug按钮是否可点击
    private bool is_click;
    public void Init(int index_value,RewardList data)
    {
        index = index_value;
        list_data = data;
        grade_text.text = data.Grade + "";
        InitBox();
    }

    private void InitBox()
    {
        //初始化左右余数
        box1 = transform.Find("Bg/Box1").gameObject;
        box2 = transform.Find("Bg/Box2").gameObject;

        Debug.Log("判断单双" + index + "----" +  (index / 2 == 0));

        // Even rows put Item1 in Box1 and Item2 in Box2. For example, row 3 gives 3 % 2 = 1, so
        // Item1 goes to Box2 and Item2 to Box1.
        if (index % 2 == 0)
        {
            GameObject item = GameObject.Instantiate(Item1, box1.transform);
            item.SetActive(true);
            ShowItem1(item, box1);
            GameObject item_2 = GameObject.Instantiate(Item2, box2.transform);
            item_2.SetActive(true);
            ShowItem2(item_2);
        }else
        {
            GameObject item_1 = GameObject.Instantiate(Item1, box2.transform);
            item_1.SetActive(true);
            ShowItem1(item_1, box2);
            GameObject item_2 = GameObject.Instantiate(Item2, box1.transform);
            item_2.SetActive(true);
            ShowItem2(item_2);

        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="item"></param>
    /// <param name="box">奇数或偶数位的盒子</param>
    private void ShowItem1(GameObject item,GameObject box)
    {
        // A Button is added, with the claim listener, only when the box has none; a box that
        // already has a Button gets no listener here.
        if (!box.GetComponent<Button>())
        {
            box.AddComponent<Button>().onClick.AddListener(ReceiveBtnClick);
        }

        GameObject icon = item.transform.Find("Icon").gameObject;
        GameObject text = item.transform.Find("Num").gameObject;
        GameObject btn_receive = item.transform.Find("Receive").gameObject;
        GameObject btn = item.transform.Find("Btn").gameObject;
        text.GetComponent<Text>().text = "X" + list_data.Reward_num ;

        //是否领取1为已领取，0为没有领取
        if (list_data.Receive == 1)
        {
            btn_receive.SetActive(true);
            btn.SetActive(false);
        }else
        {
            // An unreceived reward is claimable only when the player's Rank is at least the row's
            // Grade, and only that path sets is_click.
            btn_receive.SetActive(false);
            //判断段位是否达到
            if (GameData.player_data.Data.Rank >= list_data.Grade)
            {
                btn.SetActive(true);
                is_click = true;
            }else
            {
                btn.SetActive(false);
            } 
        }
    }


    private void ShowItem2(GameObject item)
    {
    }

    private void ReceiveBtnClick()
    {
        if (!is_click)
        {
            return;
        }
        UIManager._instance.getpanel<RewardView>(UIModel.RewardView).Receive(list_data);
    }

}
