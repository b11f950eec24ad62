/*
 * Counts a Text down from CountdownTime seconds each time the object is enabled, and deactivates
 * it at zero when isHide is set.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 倒计时文本
/// </summary>
public class CountdownItem : MonoBehaviour
{
    /// <summary>
    /// 倒计时时长（秒）
    /// </summary>
    public int CountdownTime;

    public Text Text;

    public bool isHide = true;

    /// <summary>
    /// 计时
    /// </summary>
    float timer;


    private void Awake()
    {
        if (Text == null)
            Text = GetComponent<Text>();
    }

    private void OnEnable()
    {
        if (Text != null)
        {
            timer = CountdownTime;
            Text.text = Mathf.CeilToInt(timer).ToString();
        }
    }

    public void clear()
    {
        timer = 0;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (Text != null)
        {
            // A timer of exactly 0 means stopped: clear() and the end of a countdown set it, so
            // later frames do nothing.
            if (timer == 0) return;
            timer -= Time.deltaTime;
            // Rounding up shows 3 while 2.3 seconds remain, so 0 appears only when time runs out.
            int t = Mathf.CeilToInt(timer);
            // Text.text already holds the last shown integer, so the label is rewritten only when
            // the second changes.
            if (t != int.Parse(Text.text))
            {
                Text.text = t.ToString();
            }
            if (t <= 0)
            {
                timer = 0;
                if (isHide)
                {
                    gameObject.SetActive(false);
                }

            }
        }
    }


}
