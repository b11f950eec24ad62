/*
 * Keeps a scene-persistent manager that opens panels by name: the first Show loads the prefab from
 * "UI/" + name, places it under one of three roots or the canvas according to the name lists, and
 * caches it in childMap, so later calls only reactivate and move it to the top. Panels already
 * under thirdRoot are registered in Start. Game-state changes from UIModel toggle the top UI, and
 * the per-frame Update drives ManagerController.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awoken instance wins.
    /// </summary>
    public static UIManager _instance;

    /// <summary>
    /// These three name lists decide a new panel's parent; names found in none of them go under
    /// canvas.
    /// </summary>
    private List<string> first_root = new List<string>()
    {
        "MainGameUI","Role_Development","Soldier_Development","Shopping","MainBattleUI","sceneselect"
    };
    private List<string> second_root = new List<string>()
    {
        "EquipmentUIView","SignView","TaskView","RewardView","BlackMaskBg","WinRankView"
    };
    private List<string> third_root = new List<string>()
    {
         "FuHuoUI","setpanel","fightui","fightprepare","offlinepanel"
    };
    [Tooltip("一级弹窗界面")]public GameObject firstRoot;
    [Tooltip("二级弹窗界面")]public GameObject secondRoot;
    [Tooltip("三级弹窗界面")]public GameObject thirdRoot;
    [Tooltip("顶部UI")]public GameObject topUI;
    [Tooltip("弹窗界面")]public GameObject canvas;
    public GameObject eventsystem;
    public List<GameObject> bottom_btn;
    public List<string> open_pop = new List<string>();
    private Dictionary<string, GameObject> childMap = new Dictionary<string, GameObject>();
    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
        DontDestroyOnLoad(canvas);
        DontDestroyOnLoad(eventsystem);

        // UIModel calls this handler every time its Game_state is assigned.
        UIModel.Instance.OnGameState += SetGameState;
    }
    private void Start()
    {
        for (int i = 0; i < thirdRoot.transform.childCount; i++)
        {
            GameObject child = thirdRoot.transform.GetChild(i).gameObject;
            // Panels placed under thirdRoot in the scene are registered by object name, so Show
            // reuses them instead of loading a prefab.
            childMap[child.name] = child;
        }
    }
    private void Update()
    {
        ManagerController.Update();
    }
    //根据游戏状态设置界面状态
    public void SetGameState(GameState state)
    {
        switch (state)
        {
            case GameState.Loading:
                topUI.SetActive(false);
                break;
            case GameState.Main:
                topUI.SetActive(true);
                break;
            case GameState.GameLoad:
                topUI.SetActive(false);
                break;
            case GameState.Game:
                topUI.SetActive(false);
                break;
            default:
                break;
        }
    }
    //获取打开窗口上的组件
    public T getpanel<T>(string typename = null) where T:class
    {
        // typename must be non-null, because Dictionary.ContainsKey throws on a null key.
        if(childMap.ContainsKey(typename)){
            return childMap[typename].GetComponent<T>();
        }
        return null;
    }
    //关闭面板
    public void hidepanel(string typename = null)
    {
        if(childMap.ContainsKey(typename)){
            childMap[typename].GetComponent<UIBase>().Hide();
        }
    }
    //打开功能窗口
    public UIBase Show(string typename = null, object[] data = null, bool needblackmask = true)
    {
        //如果有，找到并且摆到第一个物体 并执行点击事件
        if (childMap.ContainsKey(typename))
        {
            UIBase panel = childMap[typename].GetComponent<UIBase>();
            // A cached panel is moved to the last sibling so it draws on top; the black mask is
            // added only when a panel is first created.
            panel.transform.SetAsLastSibling();
            panel.gameObject.SetActive(true);
            panel.Show(data, false);
            //将打开的面板放入列表中
            open_pop.Add(childMap[typename].name);
            return panel;
        }
        //如果没有
        GameObject loadUiPrefabs = GameLogin.Instance.GetResLoad<GameObject>("UI/" + typename);
        GameObject uiPrefabs = GameObject.Instantiate(loadUiPrefabs);
        uiPrefabs.name = loadUiPrefabs.name;
        //将打开的面板放入列表中
        open_pop.Add(uiPrefabs.name);
        if (needblackmask)
        {
            // The mask becomes the panel's first child so it renders behind the panel's own
            // content.
            GameObject bgmask = GameObject.Instantiate(GameLogin.Instance.GetResLoad<GameObject>("UI/BlackMaskBg"));
            bgmask.transform.SetParent(uiPrefabs.transform, false);
            bgmask.SetActive(true);
            bgmask.transform.SetAsFirstSibling();
        }
        if (uiPrefabs)
        {
            UIBase panel = uiPrefabs.GetComponent<UIBase>();
            if(first_root.IndexOf(typename)!=-1){
                uiPrefabs.transform.SetParent(firstRoot.transform, false);
                uiPrefabs.transform.localPosition = new Vector3(0,0,0);
            }else if(second_root.IndexOf(typename)!=-1){
                uiPrefabs.transform.SetParent(secondRoot.transform, false);
                uiPrefabs.transform.localPosition = new Vector3(0,0,0);
            }else if(third_root.IndexOf(typename)!=-1){
                uiPrefabs.transform.SetParent(thirdRoot.transform, false);
                uiPrefabs.transform.localPosition = new Vector3(0,0,0);
            }else{
                 uiPrefabs.transform.SetParent(canvas.transform, false);
                uiPrefabs.transform.localPosition = new Vector3(0,0,0);
            }
            panel.Show(data, false);
            // Cached under the requested name, which is the key later lookups use.
            childMap[typename] = uiPrefabs;
            return panel;
        }
        return null;
    }
    //打开提示窗口
    public void ShowTips(string tips)
    {
        // The tips panel is created once and then reused with the new text, always without a mask.
        Show(UIModel.Uitip, new object[] { tips },false);
    }
    //获取字典中的物体，如果字典中没有，返回空，如果有一起返回
    public GameObject GetDictionaryItem(string typename){
        if (childMap.ContainsKey(typename))
        {
            return childMap[typename];
        }
        Debug.Log("字典中没有该物体");
        return null;
    }

    public void BottomBtnClick()
    {
        // The clicked button is identified by the name of the currently selected object; it
        // stretches to 1.5 wide over 0.5 seconds, then every other bottom button is reset to scale
        // 1.
        GameObject obj = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        for (int i = 0; i < bottom_btn.Count; i++)
        {
            if (bottom_btn[i].name == obj.name)
            {
                bottom_btn[i].GetComponent<RectTransform>().DOScaleX(1.5f, 0.5f).OnComplete(() =>
                {
                    for (int j = 0; j < bottom_btn.Count; j++)
                    {
                        if (bottom_btn[j].name != obj.name)
                        {
                            bottom_btn[j].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        }
                    }
                });
                break;
            }
        }

    }
    //设置屏幕刘海适配
    public void ScreenNotchAdaptation(RectTransform rectTransform)
    {
        // Moving down by half the notch while shrinking by the full notch lowers only the top
        // edge: with a notch of 80, y drops by 40 and height by 80.
        if (Config.Instance.IsNotchScreen&&rectTransform != null){
            var tempPos = rectTransform.anchoredPosition;
            rectTransform.anchoredPosition = new Vector2(tempPos.x, tempPos.y - Config.Instance.NotchHeight/2);
            var tempSizeDelta = rectTransform.sizeDelta;
			rectTransform.sizeDelta = new Vector2(tempSizeDelta.x, tempSizeDelta.y - Config.Instance.NotchHeight);
        }
        if(AdControl.Instance.IsShowBanner&&rectTransform !=null){
            var tempPos = rectTransform.anchoredPosition;
            // Likewise, moving up by half the banner height while shrinking by all of it raises
            // only the bottom edge.
            rectTransform.anchoredPosition = new Vector2(tempPos.x, tempPos.y + Config.BannerHight/2f);
            var tempSizeDelta = rectTransform.sizeDelta;
			rectTransform.sizeDelta = new Vector2(tempSizeDelta.x, tempSizeDelta.y - Config.BannerHight);
        }
    }
}
