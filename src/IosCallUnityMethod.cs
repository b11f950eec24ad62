/*
 * Receives string messages from native iOS code and logs them. The ad state is forwarded to
 * AdControl, and the device string is stored in NetModel before login starts.
 */
using UnityEngine;
public class IosCallUnityMethod : MonoBehaviour {

    public void bindWXSuccess(string json) {
        Debug.Log ("绑定微信返回1");
        Debug.Log ("绑定微信返回111：" + json);
        Newtonsoft.Json.Linq.JObject ob = Newtonsoft.Json.Linq.JObject.Parse (json);
        Debug.Log ("绑定微信返回2：" + json);
    }

    public void getAdstate(string state){
        Debug.Log("ios state"+ state);
        // The state must be an integer string, since int.Parse throws otherwise.
        AdControl.Instance.getAdState(int.Parse(state),0);
    }

    public void GetDevice(string device){
        Debug.Log("ios device"+ device);
        NetModel.Instance.iosDevice = device;
        // The device is stored before Initlogin is called.
        NetControl.Instance.Initlogin();

    }

}
