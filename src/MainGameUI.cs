/*
 * Hosts the main screen's snapping pages and keeps the 3D previews in step with scrolling. Scroll
 * events tell MainUIManager which page is targeted, sending -1 while moving. They also deactivate
 * pages more than one step from the target, treating the first and last pages as neighbours. Show
 * also claims a pending red bag from the server, guarded by a flag while the request is in flight.
 */
using DG.Tweening;

using DanielLochner.Assets.SimpleScrollSnap;

using Newtonsoft.Json.Linq;




using Tools;

using UnityEngine;

using Newtonsoft.Json;

public class MainGameUI : UIBase
{

    public MainBattleUIView mainbattleUIView;

    public DevelopmentUIView developmentUIView;

    public SimpleScrollSnap simplescroll;

    public GameObject BottomUI2;

    public Transform content;

    bool isOpenRedBagRun;


    void Start()

    {
        ScreenAdaptation();
    }

    /// <summary>
    /// Offsets are added to the current positions, so each call moves the objects again; Start
    /// calls it once.
    /// </summary>
    void ScreenAdaptation()
    {
        if(Config.Instance.IsNotchScreen)
        {
            var topUI = UIManager._instance.topUI; 
            topUI.transform.localPosition = new Vector3(0, topUI.transform.localPosition.y - Config.Instance.NotchHeight, 0);
            simplescroll.topMargin = Config.Instance.NotchHeight;
        
        }

        if(AdControl.Instance.IsShowBanner)
        {
            simplescroll.bottomMargin = Config.BannerHight;
            BottomUI2.transform.localPosition = new Vector3(0, BottomUI2.transform.localPosition.y + Config.BannerHight, 0);
        }

    }


    // Update is called once per frame
    void Update()

    {


    }

    public override void Show(object[] data = null, bool needblack = false)

    {
        if(GuideController.Instance.IsShowBanner)
        {
            AdControl.Instance.showBanner();
        }

		// needblack is always passed as false, whatever the caller sent.
		base.Show(data, false);

        OpenRedBag();
    }

    public void refreshPanel()
    {
        mainbattleUIView.Show();
        developmentUIView.Show();
    }

    public void changepage(int pageidx)
    {
        if (getCurrentPageIndex() == pageidx)
        {
            UIManager._instance.ShowTips("您已达到指定界面");
            return;

        }
        else
        {
            simplescroll.GoToPanel(pageidx);
        }
    }

    public int getCurrentPageIndex()
    {
        return simplescroll.CurrentPanel;
    }



    public void OnToggleClick(bool value)
    {
        Debug.Log("toggle change " + (value ? "On" : "Off"));
    }

    void OpenRedBag()
    {
        if (TempDataManager.Instance.IsHaveRedBag && !isOpenRedBagRun)
        {
            isOpenRedBagRun = true;
            NetControl.Instance.OpenPackage("1", (result, data) =>
            {

                if (result)
                {
                    float money = float.Parse(data["data"]["money"].ToString());
                    PopWinManager.Instance.AddPop(UIModel.GetRedBage,money);
                    TempDataManager.Instance.IsHaveRedBag = false;
                }
                isOpenRedBagRun = false;
            });

        }
    }

	public void OnSelected()
	{
        Tools.ToolMono.SetObjActive(content.GetChild(simplescroll.TargetPanel).gameObject, true);
    }

	public void OnScrollChanging()
	{
        MainUIManager.Instance.SetModelType(-1);
    }

    public void OnScrollChanged()
    {
        MainUIManager.Instance.SetModelType(simplescroll.TargetPanel);

        for(int i = 0; i< content.childCount;i++)
        {
            // Keeps the target page and its neighbours active, wrapping at the ends. With 5 pages
            // and target 0, pages 0, 1 and 4 stay on, since the distance from 0 to 4 equals 4.
            Tools.ToolMono.SetObjActive(content.GetChild(i).gameObject, Mathf.Abs(simplescroll.TargetPanel - i) < 2 || Mathf.Abs(simplescroll.TargetPanel - i) == (content.childCount - 1));

        }
    }

}
