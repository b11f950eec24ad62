using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 登录场景: logs in, shows the loading progress, then enters the guide or the main scene once
/// every startup load is in. Also the resource loader and a few lookups for the other scenes.
/// </summary>
public class GameLogin : MonoBehaviour
{
    public static GameLogin Instance;

    [Tooltip("加载进度条")]
    public Slider loading_slider;
    [Tooltip("加载进度文字")]
    public Text loading_text;

    [Tooltip("小兵阵列横向间距")]
    public float node_x = 1.5f;
    [Tooltip("小兵阵列纵向间距")]
    public float node_y = 1.5f;

    //是否已开始登录
    private bool is_login = false;
    //是否已进入游戏
    private bool is_enter = false;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UIModel.Instance.Game_state = GameState.Loading;
        CpsSdkModel.Instance.OnErrorMonitor();
        SetProgress(0);
        EventDispatcher.Instace.addEventListener(EventType.UPDATELOADING, OnLoading);
        AndroidCallUnityMethod.onThirdLogin += OnThirdLogin;
        // On iPhone the login starts when the native side sends the device (IosCallUnityMethod.GetDevice).
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Login();
        }
    }

    private void OnDestroy()
    {
        AndroidCallUnityMethod.onThirdLogin -= OnThirdLogin;
    }

    void Update()
    {
        if (!is_enter && NetModel.Instance.IsNet)
        {
            is_enter = true;
            SetProgress(1);
            EnterGame();
        }
    }

    void Login()
    {
        if (is_login)
        {
            return;
        }
        is_login = true;
        NetControl.Instance.Initlogin();
    }

    //第三方登录成功, starts the login if it has not started yet
    void OnThirdLogin(string token = null)
    {
        Debug.Log("第三方登录成功");
        Login();
    }

    //加载进度
    void OnLoading(Event evt)
    {
        SetProgress((float)evt.eventParams);
    }

    void SetProgress(float progress)
    {
        progress = Mathf.Clamp01(progress);
        if (loading_slider)
        {
            loading_slider.value = progress;
        }
        if (loading_text)
        {
            loading_text.text = "加载中..." + Mathf.FloorToInt(progress * 100) + "%";
        }
    }

    //进入游戏: 新手引导 或 主界面
    void EnterGame()
    {
        if (GuideModel.Instance.Is_guild)
        {
            SceneManager.LoadScene("GuideScene");
        }
        else
        {
            SceneManager.LoadScene("Main");
        }
    }

    //加载资源
    public T GetResLoad<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

    /// <summary>
    /// Bubble sort of targets by distance to self, farthest first.
    /// </summary>
    public List<GameObject> Bubbling(List<GameObject> targets, GameObject self)
    {
        Vector3 pos = self.transform.position;
        for (int i = 0; i < targets.Count - 1; i++)
        {
            for (int j = 0; j < targets.Count - 1 - i; j++)
            {
                float d1 = Vector3.Distance(targets[j].transform.position, pos);
                float d2 = Vector3.Distance(targets[j + 1].transform.position, pos);
                if (d1 < d2)
                {
                    GameObject temp = targets[j];
                    targets[j] = targets[j + 1];
                    targets[j + 1] = temp;
                }
            }
        }
        return targets;
    }

    //某部位的所有装备(拥有的)
    public List<EquipList> GetEquipmentData(string slotKey)
    {
        List<EquipList> list = new List<EquipList>();
        foreach (EquipList item in GameData.equip_data.Data)
        {
            if (item.Equip_type == slotKey && (item.Item_num > 0 || item.Is_wear == 1))
            {
                list.Add(item);
            }
        }
        return list;
    }

    //某部位正在穿戴的装备, null if none
    public EquipList GetWornEquipment(string slotKey)
    {
        foreach (EquipList item in GameData.equip_data.Data)
        {
            if (item.Equip_type == slotKey && item.Is_wear == 1)
            {
                return item;
            }
        }
        return null;
    }
}
