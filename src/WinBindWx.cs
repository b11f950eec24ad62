/*
 * Starts a WeChat login through the Android bridge or a native iOS entry point, then closes the
 * window.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using DG.Tweening;

public class WinBindWx : MonoBehaviour
{

    /// <summary>
    /// Bound to a natively linked function in the iOS build; ClickBind calls it only on the iPhone
    /// player.
    /// </summary>
    [DllImport("__Internal",EntryPoint ="openWX")]
   public static extern void openWX(string str1);


    public void ClickBind(){
        if(Application.platform == RuntimePlatform.Android){
            AndroidRequest.Instance.Call("wechatLogin");
        }else if(Application.platform == RuntimePlatform.IPhonePlayer){
            openWX("123");
        }
        // The window closes at once, without waiting for the login result.
        ClickClose();
        
        
    }
    public void ClickClose(){
        this.gameObject.SetActive(false);
    }
}
