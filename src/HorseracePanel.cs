/*
 * Shows announcement banners in two styles: index 1 queues messages that scroll one after another
 * across horse1, and index 2 pops a message onto horse2 by scaling it in, holding it and scaling
 * it out. Show routes each call by data[1]. AddMessage feeds a queue for each banner and starts
 * the Scrolling coroutine only when that banner is idle; the coroutine drains the queue, clears
 * the busy flag and hides the banner.
 */
using System.Collections.Generic;
using System.Collections;
using Tools;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HorseracePanel : UIBase
{
    public GameObject horse1;
    public GameObject horse2;
    public Text m_TxtMsg;
    public Text m_TxtMsg2;
    Queue<string> m_MsgQueue;
    Queue<string> m_MsgQueue2;
    /// <summary>
    /// AddMessage reads these busy flags; Scrolling sets one on its first dequeue and clears it
    /// once its queue is empty.
    /// </summary>
    private bool isScrolling = false;
    private bool isScrolling2 = false;
    /// <summary>
    /// data[0] is the message and data[1] the banner index: 1 scrolls on horse1, 2 pops on horse2.
    /// Init runs first and keeps messages queued by an earlier Show, so they scroll in turn.
    /// </summary>
    public override void Show(object[] data = null, bool needblack = false)
    {
        Init();
        base.Show(data, needblack);
        // This throws if data is null or has fewer than two entries, or if data[1] is not an
        // integer string; any index other than 1 or 2 only shows the panel.
        int index = int.Parse(data[1].ToString());
        if (index == 1)
        {
            horse1.SetActive(true);
            AddMessage(data[0].ToString(), index);
        }
        else if (index == 2)
        {
            horse2.SetActive(true);
            scaleText(data[0].ToString());
        }
        
    }


    public void Init()
    {
        m_MsgQueue = m_MsgQueue ?? new Queue<string>();
        m_MsgQueue2 = m_MsgQueue2 ?? new Queue<string>();
    }
    public void scaleText(string msg)
    {
        m_TxtMsg2.text = msg;
        // Killing the tweens on horse2's transform first lets a new message restart the pop
        // cleanly; the sequence takes 4 seconds in all, 1 to open, 2 held and 1 to close, then it
        // hides the banner.
        DOTween.Kill(horse2.transform);
        horse2.transform.localScale = new Vector3(1, 0, 1);
        Sequence s = horse2.transform.DOSequence();
        Tweener t1 = horse2.transform.DOScaleY(1, 1f); //缩放   
        Tweener t2 = horse2.transform.DOScaleY(0, 1f);

        s.Append(t1); //插入切换   
        s.AppendInterval(2f);//停留   
        s.Append(t2);//插入切换
        s.AppendCallback(delegate ()
        {
            horse2.SetActive(false);
        });  //设定回调函数
    }

    /// <summary>
    /// 添加消息
    /// </summary>
    /// <param name="msg"></param>
    public void AddMessage(string msg,int posidx)
    {
        Queue<string> queue = m_MsgQueue;
        bool busy = isScrolling;
        if (posidx == 2)
        {
            queue = m_MsgQueue2;
            busy = isScrolling2;
        }
        queue.Enqueue(msg);
        if (busy)
        {
            return;
        }
        // StartCoroutine runs Scrolling at once up to its first yield, which sets the busy flag,
        // so a second message in the same frame is only queued.
        StartCoroutine(Scrolling(posidx));
    }

    /// <summary>
    /// 移动文字
    /// </summary>
    /// <returns></returns>
    public IEnumerator Scrolling(int posidx)
    {
        // Both banners take their start point from horse1's width. Example: a width of 800 gives
        // beginX 400; a text 300 wide gives distance 500, so it slides from x 400 to x -500 over 6
        // seconds.
        float rW = this.horse1.GetComponent<RectTransform>().sizeDelta.x;
        float beginX = rW / 2;
        Text label=m_TxtMsg;
        Queue<string> queue = m_MsgQueue;
        if (posidx != 1)
        {
            queue=m_MsgQueue2;
            label = m_TxtMsg2;
        }

        while (queue.Count > 0)
        {
            //持续时间
            float duration = 6;
            //轮数
            int loop = 1;

            string str = queue.Dequeue();
            label.text = str;
            float textW = label.preferredWidth;
            Vector3 pos = label.rectTransform.localPosition;
            float distance = beginX * 2 - textW;

            if (posidx==1)
            {
                isScrolling = true;
            }
            else if(posidx ==2)
            {
                isScrolling2 = true;
            }

            while (loop > 0)
            {
                //设置位置
                label.rectTransform.localPosition = new Vector3(beginX, pos.y, pos.z);
                label.rectTransform.DOLocalMoveX(-distance, duration).SetEase(Ease.Linear);
                yield return new WaitForSeconds(duration);
                loop--;
            }
            // Waits one frame before the next queued message is placed back at the start point.
            yield return null;
        }
        if (posidx == 1)
        {
            isScrolling = false;
            horse1.SetActive(false);
        }
        else if (posidx == 2)
        {
            isScrolling2 = false;
            horse2.SetActive(false);
        }
        yield break;
    }
}
