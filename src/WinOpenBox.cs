/*
 * A box-opening popup that reveals three rewards one at a time. Show hides the award slots and
 * buttons, sets index to 3, records the task and schedules ShowItem after one second. Each
 * ShowItem call shakes the box, draws a random award and credits it through initItem. It then
 * flies the next slot from below the box to its x position, decrements index and schedules itself
 * 0.55s later. When index reaches zero, the buttons appear. adClick and diamonClick call Show with
 * the same box type, which starts another round of three.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 打开宝箱
/// </summary>
public class WinOpenBox : UIBase
{
    public GameObject awardBox;
    public Sprite[] sprite_arr;

    public GameObject adBtn;
    public GameObject diamonBtn;
    public GameObject closeBtn;

    public GameObject box;
    //物品动画间隔坐标
    float[] posx_arr = new float[] {  -185,0, 185};

    int index;
    string box_type;

    public override void Show(object[] data = null, bool needblack = false)
    {
        // box_type is read before base.Show, so data[0] is required.
        box_type = data[0].ToString();
        base.Show(data, needblack);
        setBtnActive(false);
        // index counts the rewards still to come; the slot used is 3 - index, so index values 3, 2
        // and 1 map to slots 0, 1 and 2.
        this.index = 3;
        //先把奖品隐藏
        InitAwardBox();
        //等待动画结束后出奖
        Invoke("ShowItem", 1);
        ManagerController.saveTask("baoxiang");

    }

    /// <summary>
    /// Hides every child, so the items from a previous round disappear before the new round starts.
    /// </summary>
    private void InitAwardBox()
    {
        for (int i = 0; i < awardBox.transform.childCount; i++)
        {
            awardBox.transform.GetChild(i).gameObject.SetActive(false);
        }

    }

    private void ShowItem()
    {
        // After the third reward, index is 0: the buttons are shown and the chain of Invoke calls
        // stops.
        if (index <= 0)
        {
            setBtnActive(true);
            return;
        }
        BoxShake();
        //生成物品
        object[] item = getAward();
        string type = item[0].ToString();
        int count = int.Parse(item[1].ToString());
        int id = int.Parse(item[2].ToString());
        //设置物品显示
        GameObject itemObj = awardBox.transform.GetChild(3 - index).gameObject;
        itemObj.transform.localPosition = new Vector2(0, -266);
        initItem(itemObj, type, count, id);
        //动画播放
        Sequence sequence = DOTween.Sequence();
        //物品的X坐标
        float x = posx_arr[3 - index];
        // The item starts mirrored (x scale -1) and flips to normal over 0.45s while it moves.
        itemObj.transform.localScale = new Vector2(-1, 1);
        itemObj.SetActive(true);
        // Rises from (0,-266) to (x,222) over 0.55s, the same as the reschedule delay, so each
        // item lands as the next one starts.
        sequence.Append(itemObj.transform.DOLocalMove(new Vector2( x, 222), 0.55f));
        sequence.Insert(0, itemObj.transform.DOScaleX(1, 0.45f)).AppendCallback(() => { });
        index--;
        Invoke("ShowItem", 0.55f);

    }

    private void initItem(GameObject item, string type, int count, int id)
    {
        Image img = item.transform.Find("icon").GetComponent<Image>();
        Text txt = item.transform.Find("txt").GetComponent<Text>();
        txt.text = count + "";
        switch (type)
        {
            case "coin":
                img.sprite = sprite_arr[0];
                // The reward is credited as soon as the item appears, not when the window closes.
                ManagerController.changeCoin(count);
                break;
            case "diamon":
                img.sprite = sprite_arr[1];
                ManagerController.changeDiamon(count);
                break;
            case "piece":
                img.sprite = sprite_arr[2];
                GameData.herofragment_data.Data[this.index].Item_num += count;
                break;
        }
    }

    private void setBtnActive(bool active)
    {
        // Both offer buttons are hidden first; when active is true, only one returns: the diamond
        // button for "Open_Crystal", the ad button otherwise.
        adBtn.SetActive(false);
        diamonBtn.SetActive(false);
        closeBtn.SetActive(active);
        if (active)
        {
            if (box_type == "Open_Crystal")
            {
                diamonBtn.SetActive(true);
            }
            else
            {
                adBtn.SetActive(true);
            }

        }

    }

    public void adClick()
    {
        AdControl.Instance.playRewardedVideoAd(1, ((bool isover, int adtype) =>
        {
            if (isover)
            {
                Show(new object[] { this.box_type });
            }
        }));


    }

    public void diamonClick()
    {
        // Another round costs 200 diamonds; exactly 200 is enough.
        if (GameData.player_data.Data.Diamonds < 200)
        {
            UIManager._instance.ShowTips("钻石不足");
            return;
        }
        ManagerController.changeDiamon(-200);
        Show(new object[] { this.box_type });

    }

    private object[] getAward()
    {
        string type = "";
        int count = 0;
        int id = 0;
        // There is a 70% chance of 3000 to 8999 coins and otherwise 10 to 29 diamonds, since the
        // int Range excludes its maximum; id stays 0.
        if (Random.Range(0f, 1f) < 0.7)
        {
            type = "coin";
            count = Random.Range(3000, 9000);
        }
        else
        {
            type = "diamon";
            count = Random.Range(10, 30);
        }
        return new object[] { type, count, id };
    }

    public void closeWin()
    {
        this.Hide();
    }

    private void BoxShake()
    {
        DG.Tweening.Sequence sequence = DOTween.Sequence();
        // Tilts to -10 degrees, then to +10, then back to 0, over 0.4s in total.
        sequence.Append(box.transform.DORotate(new Vector3(0, 0, -10), 0.15f)).Append(box.transform.DORotate(new Vector3(0, 0, 10), 0.15f)).Append(box.transform.DORotate(new Vector3(0, 0, 0), 0.1f));

    }
}
