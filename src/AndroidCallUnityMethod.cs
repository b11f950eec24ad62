/*
 * Receives single-string callbacks and routes each to a game singleton: a WeChat bind result goes
 * to NetControl, ad state to AdControl, event ids to CpsSdkControl, and login status to the
 * onThirdLogin subscribers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class AndroidCallUnityMethod: MonoBehaviour
{

    public delegate void OnThirdLogin(string token = null);

    /// <summary>
    /// Raised only by loginCallback, and with no argument, so subscribers always receive the
    /// default null token.
    /// </summary>
    public static event OnThirdLogin onThirdLogin;



    public void Awake()
    {
        // Keeps this receiver alive across scene loads so later callbacks still reach it.
        DontDestroyOnLoad(this.gameObject);
    }
    /// <summary>
    /// 示例
    /// </summary>
    public void test(string message)
    {
        AndroidRequest.Instance.Call("showToast", message);
    }

    /// <summary>
    /// 绑定微信成功
    /// </summary>
    public void bindWXSuccess(string json)
    {
        Debug.Log("绑定微信返回1");
        Debug.Log("绑定微信返回111："+ json);
        // JObject.Parse throws on malformed JSON, so bindOpenid is never reached for such input.
        JObject jsonObject = JObject.Parse(json);
        Debug.Log("绑定微信返回2：" + json);
        NetControl.Instance.bindOpenid(json, (isOver) =>
        {
            if (isOver)
            {
                Debug.Log("绑定微信成功");
                UIManager._instance.ShowTips("绑定微信成功");
                GameData.isBind = true;
            }
            else
            {
                UIManager._instance.ShowTips("绑定微信失败");
            }
        });
    }

    /// <summary>
    /// 获取广告状态
    /// </summary>
    /// <param name="state">广告SDK类型</param>
    public void getAdstate(string state)
    {
        // int.Parse throws if state is not numeric; the second argument is always 0.
        AdControl.Instance.getAdState(int.Parse(state), 0);
    }

    //调用sdk打点
    /// <summary>
    /// 调用sdk打点
    /// </summary>
    public void postevent(string eventid)
    {
        CpsSdkControl.Instance.EventRequest(eventid, "1");
    }

    public void loginCallback(string state)
    {
        Debug.LogFormat("安卓第三方登录回调 2 state = {0}", state);
        //1成功
        if (state == "1")
        {
            // The event is null when nothing has subscribed.
            if(onThirdLogin != null)
            {
                onThirdLogin();
            }
            
        }
        else
        {
            Debug.LogFormat("第三方登录失败");
        }
    }

}
