/*
 * Lazily reads the static "instance" field of the named Java activity class and caches it for
 * later calls such as showToast.
 */
using UnityEngine;
public class AndroidRequest
{
    private static AndroidJavaClass jc;
    private static AndroidJavaObject androidInstance;

    //安卓实例属性
    public static AndroidJavaObject Instance
    {
        get
        {
            if (androidInstance == null)
            {
                // A null result from the static field is not cached, so the lookup repeats on each
                // access.
                initAndroidInstance();
            }
            return androidInstance;
        }
    }

    /**
     * 初始化
     */

    private static void initAndroidInstance()
    {
        jc = new AndroidJavaClass("com.ixvanor.unitylibrary.MainActivity");
        androidInstance = jc.GetStatic<AndroidJavaObject>("instance");
    }
}
