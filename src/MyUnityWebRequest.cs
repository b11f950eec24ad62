using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MyUnityWebRequest : MonoBehaviour {
    static MyUnityWebRequest instance;

    long currenttime;

    public static MyUnityWebRequest Instance
    {
        get
        {
            // The host GameObject is created lazily on first access, and the component added to it
            // runs every coroutine below. Nothing keeps it across scene loads here, so if it is
            // destroyed, the next access creates a new one.
            if (instance == null)
            {
                GameObject host = new GameObject("MyUnityWebRequest");
                 
                instance = host.AddComponent<MyUnityWebRequest>();   
            }
            return instance;
        }
    }
    IEnumerator _myGet(string url, System.Action<bool, string> actionResult)
    {
        
        using (UnityWebRequest uwr = UnityWebRequest.Get(url))
        {
            yield return uwr.SendWebRequest();
            
            // Both HTTP and network errors count as failure. On failure, the error is shown
            // through UIManager._instance, so that instance must exist while requests are in
            // flight.
            if (uwr.isHttpError || uwr.isNetworkError)
            {
                Debug.Log(uwr.error);
                
                UIManager._instance.ShowTips(uwr.error);
                // actionResult is invoked without a null check, so myGet needs a non-null
                // callback.
                actionResult.Invoke(false, null);
            }
            else
            {

                actionResult.Invoke(true, uwr.downloadHandler.text);
            }
        }
    }

    string currenturl="";
    public void myGet(string url,Dictionary<string,string>data, System.Action<bool, string> callback)
    {
        url += "?";
        foreach (KeyValuePair<string, string> kv in data)
        {
           
            url = url + kv.Key + "=" + System.Uri.EscapeDataString(kv.Value + "") + "&";
        }

        // Trims the last character, which is the trailing "&" after at least one pair or the bare
        // "?" when data is empty. Example: url "a" with {x:1} gives "a?x=1&" and then "a?x=1";
        // with no pairs it gives "a?" and then "a". Keys are appended as given; values are
        // URL-escaped (a null value as an empty string), so a space, "&" or "=" stays in its value.
        url = url.Substring(0,url.Length-1);
        // currenturl and currenttime are overwritten on every call, so with several requests in
        // flight they only describe the most recent one.
        currenturl = url;
        currenttime = Util.getTImeMS();
        StartCoroutine(_myGet(url, callback)); 
    }

    /// <summary>
    /// GET请求
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    public void Get(string url, System.Action<UnityWebRequest> actionResult)
    {
        StartCoroutine(_Get(url, actionResult));

    }
    /// <summary>
    /// 下载文件，下载后的保存路径和文件名称
    /// </summary>
    /// <param name="url"></param>
    /// <param name="downloadFilePathAndName"></param>
    /// <param name="actionResult"></param>
    public void DownloadFile(string url, string downloadFilePathAndName, System.Action<UnityWebRequest> actionResult)
    {

        StartCoroutine(_DownloadFile(url, downloadFilePathAndName, actionResult));
    }

    /// <summary>
    /// 获取图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    public void GetTexture(string url, System.Action<Texture2D> actionResult)
    {
        StartCoroutine(_GetTexture(url, actionResult));
    }

    /// <summary>
    /// 获取数据存储对象 AssetBundle和SafeAssetBundle
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    public void GetAssetBundle(string url, System.Action<AssetBundle> actionResult)
    {
        StartCoroutine(_GetAssetBundle(url, actionResult));
    }

    /// <summary>
    /// 获取语言片段
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    /// <param name="audioType"></param>
    public void GetAudioClip(string url, System.Action<AudioClip> actionResult, AudioType audioType = AudioType.WAV)
    {
        StartCoroutine(_GetAudioClip(url, actionResult, audioType));
    } 
    #region Post请求方法-easy
    /// <summary>
    /// Post请求方法
    /// </summary>
    /// <param name="serverURL"></param>
    /// <param name="dictionaryData">post数据集合</param>
    /// <param name="callback">回调返回 bool：是否请求成功 string：请求内容 </param>
    public void myPost(string serverURL, Dictionary<string, string> dictionaryData,System.Action<bool, string> callback = null)
    {
        StartCoroutine(_myPost(serverURL, dictionaryData, callback));
    }
    #endregion

    #region Post请求方法
    /// <summary>
    /// Post请求方法
    /// </summary>
    /// <param name="serverURL"></param>
    /// <param name="dictionaryData">post数据集合</param>
    IEnumerator _myPost(string serverURL, Dictionary<string, string> dictionaryData, System.Action<bool, string> callback = null)
    {
        // Disposed once the coroutine ends, as in _myGet.
        using (UnityWebRequest uwr = UnityWebRequest.Post(serverURL, dictionaryData))
        {
            yield return uwr.SendWebRequest();
            // With a null callback the request still runs, but its result is dropped without any
            // logging.
            if (callback != null)
            {
                if (uwr.isHttpError || uwr.isNetworkError)
                {
                    callback(false, null);
                }
                else
                {
                    callback(true, uwr.downloadHandler.text);
                }
            }


        }
    }
    #endregion

    #region Post请求方法
    /// <summary>
    /// Post请求方法
    /// </summary>
    /// <param name="serverURL"></param>
    /// <param name="lstformData">formdata数据集合</param>
    public void Post(string serverURL, List<IMultipartFormSection> lstformData, System.Action<UnityWebRequest> actionResult)
    {
        StartCoroutine(_Post(serverURL, lstformData, actionResult));
    }
    #endregion

    #region 上传文件方法
    /// <summary>
    /// 上传文件方法
    /// </summary>
    /// <param name="url"></param>
    /// <param name="contentBytes">要上传的文件字节流</param>
    /// <param name="actionResult"></param>
    public void UploadByPut(string url, byte[] contentBytes,System.Action<bool> actionResult)
    {
 
        // An empty string is passed explicitly, so the "application/octet-stream" default of
        // _UploadByPut does not apply here and the upload goes out with an empty content type.
        StartCoroutine(_UploadByPut(url, contentBytes, actionResult, ""));
    }
    #endregion
    #region Get请求方法
    /// <summary>
    /// GET请求 本地调用外部的传统方法
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    IEnumerator _Get(string url, System.Action<UnityWebRequest> actionResult)
    {
        using (UnityWebRequest uwr = UnityWebRequest.Get(url))
        {
            yield return uwr.SendWebRequest();
 
            // The request is disposed when the using block exits, so actionResult must read what
            // it needs synchronously and must not keep the UnityWebRequest.
            if (actionResult != null)
                actionResult(uwr);
        }

    }
    #endregion

    #region 下载文件方法
    /// <summary>
    /// 下载文件，下载后的保存路径和文件名称
    /// </summary>
    /// <param name="url"></param>
    /// <param name="downloadFilePathAndName"></param>
    /// <param name="actionResult"></param>
    IEnumerator _DownloadFile(string url, string downloadFilePathAndName, System.Action<UnityWebRequest> actionResult)
    {
        using var uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET);
        // DownloadHandlerFile writes the body straight to the given path, so the full response is
        // never held in memory. The caller gets the request object and has to check its error
        // state itself, synchronously: the request is disposed once the coroutine ends.
        uwr.downloadHandler = new DownloadHandlerFile(downloadFilePathAndName);
        yield return uwr.SendWebRequest();
        if (actionResult != null)
            actionResult(uwr);

    }
    #endregion

    #region 获取图片方法
    /// <summary>
    /// 获取图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    IEnumerator _GetTexture(string url, System.Action<Texture2D> actionResult)
    {

        UnityWebRequest uwr = new UnityWebRequest(url);
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        uwr.downloadHandler = downloadTexture;
        yield return uwr.SendWebRequest();
        Texture2D tex = null;
        // On any error the callback receives null instead of a texture, so callers have to test
        // for null.
        if (!(uwr.isNetworkError || uwr.isHttpError))
        {
            tex = downloadTexture.texture;
        }

        if (actionResult != null)
            actionResult(tex);

    }
    #endregion

    #region 获取数据存储AssetBundle方法
    /// <summary>
    /// 获取数据存储AssetBundle
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    IEnumerator _GetAssetBundle(string url, System.Action<AssetBundle> actionResult)
    {
        UnityWebRequest www = new UnityWebRequest(url);

        // A CRC of 0 skips the checksum check.
        DownloadHandlerAssetBundle handler = new DownloadHandlerAssetBundle(www.url, 0);
        www.downloadHandler = handler;
        //Send the request and wait for a response
        yield return www.SendWebRequest();
        AssetBundle bundle = null;
        // As with textures, a failed fetch hands null to the callback rather than skipping it.
        if (!(www.isNetworkError || www.isHttpError))
        {
            bundle = handler.assetBundle;
        }

        if (actionResult != null)
            actionResult(bundle);

    }
    #endregion

    #region 获取软件资源的方法
    /// <summary>
    /// 获取软件资源 后期可以根据项目需要自定义类型
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    /// <param name="audioType"></param>
    /// <returns></returns>
    IEnumerator _GetAudioClip(string url, System.Action<AudioClip> actionResult, AudioType audioType = AudioType.WAV)
    {
        using (UnityWebRequest uwr = UnityWebRequestMultimedia.GetAudioClip(url, audioType))
        {
            yield return uwr.SendWebRequest();
            // On error, or with a null callback, nothing is invoked at all, so a caller waiting
            // for a result gets no notice that the fetch failed.
            if (!(uwr.isNetworkError || uwr.isHttpError) && actionResult != null)
            {
                actionResult(DownloadHandlerAudioClip.GetContent(uwr));
            }

        }
    }
    #endregion

    #region Post请求方法
    /// <summary>
    /// Post请求方法
    /// </summary>
    /// <param name="serverURL"></param>
    /// <param name="lstformData">formdata数据集合</param>
    IEnumerator _Post(string serverURL, List<IMultipartFormSection> lstformData, System.Action<UnityWebRequest> actionResult)
    {
        UnityWebRequest uwr = UnityWebRequest.Post(serverURL, lstformData);
        yield return uwr.SendWebRequest();
        if (actionResult != null)
            actionResult(uwr);

    }
    #endregion

    #region 把读取到的数据流上传
    /// <summary>
    /// 把读取到的数据流上传
    /// </summary>
    /// <param name="contentBytes"></param>
    /// <param name="contentType"></param>
    /// <returns></returns>
    IEnumerator _UploadByPut(string url,byte[] contentBytes, System.Action<bool> actionResult, string contentType = "application/octet-stream")
    {
        UnityWebRequest uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPUT);
        UploadHandler uploadHandler = new UploadHandlerRaw(contentBytes);
        uploadHandler.contentType = contentType;
        uwr.uploadHandler = uploadHandler;
        yield return uwr.SendWebRequest();

        // Only success or failure reaches the caller, and the response body and error text are
        // discarded.
        bool result = true;
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            result = false;
        }
          
        if (actionResult != null)
        {
            actionResult(result);
        }        

    }
    #endregion




    #region post请求
    /// <summary>
    /// Post请求方法
    /// </summary>
    /// <param name="serverURL"></param>
    /// <param name="jsonData">post数据集合</param>
    public void PostData(string serverURL, string jsonData, System.Action<bool, string> callback = null)
    {
        StartCoroutine(_PostData(serverURL, jsonData, callback));
    }

    /// <summary>
    /// POST请求 真正的请求方法放入协程
    /// </summary>
    /// <param name="url"></param>
    /// <param name="jsondata"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator _PostData(string url, string jsondata,System.Action<bool, string> callback = null)
    {
        // The JSON string is sent as UTF-8 bytes, which matches the charset declared in the
        // Content-Type header below.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(jsondata);
        //Post请求需要使用UploadHandlerRaw传递参数
        using var request = new UnityWebRequest(url, "POST");
        request.uploadHandler = new UploadHandlerRaw(bytes);
        // A buffer download handler is attached explicitly because a request built with the
        // constructor would otherwise have no body to read in the callback.
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        //讲请求发送,等待
        yield return request.SendWebRequest();
        if (request.isHttpError || request.isNetworkError)
        {
            Debug.LogError("请求失败: " + request.error);
            // On failure the callback still gets the response body text rather than null, so a
            // caller can read any error payload the server returned. This differs from myGet and
            // myPost, which pass null on failure.
            callback?.Invoke(false, request.downloadHandler.text);
        }
        else
        {
            Debug.Log("请求成功:"+request.downloadHandler.text);
            callback?.Invoke(true, request.downloadHandler.text);
        }
    }
    #endregion
}
