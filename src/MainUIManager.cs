/*
 * Owns the cameras that render each role and the throne into textures shown by the main screen's
 * UI. Awake publishes the instance. Start creates a 512x512 render texture for every camera, then
 * has MainGameUI refresh so MainBattleUIView reads the new textures. SetModelType, driven by page
 * scrolling, turns the throne and role cameras on or off for the page in view.
 */
using Newtonsoft.Json;

using Newtonsoft.Json.Linq;



using Tools;

using UnityEngine;

using UnityEngine.UI;


/// <summary>
/// 主场景3D展示（角色）动态变化
/// </summary>

public class MainUIManager : MonoBehaviour
{

    public static MainUIManager Instance { get; private set; }

    public Camera[] cam;

    public Camera shibei;

    public GameObject UI3DModels;

    /// <summary>
    /// -1 means no role has been chosen yet; SetModelType then falls back to the player's own role.
    /// </summary>
    private int lastSelectRoleIndex = -1;
    private void Awake()
    {
        Instance = this;

        if (!GuideModel.Instance.Is_guild)
        {
            AdControl.Instance.saveAppStaticCum("20009");
        }
    }


    // Use this for initialization
    void Start()

    {
        // MainBattleUIView sets this flag when the guide enters a fight, and it is cleared here
        // after one report.
        if (Gameconfig.Instance.Statictag3001)
        {
            AdControl.Instance.saveAppStaticCum("3013");
            Gameconfig.Instance.Statictag3001 = false;
        }


        OfflineManager.instance.checkofflineaward();
        AudioManager._instance.StopMusic();
        UIModel.Instance.Game_state = GameState.Main;
        UIManager._instance.Show(UIModel.MainGameUI, null, false);
        UIManager._instance.topUI.SetActive(true);
        SetModelType(1);
        RenderTexture texture;
        for (int i = 0; i < cam.Length; i++)
        {
            texture = new RenderTexture(512, 512, 16);
            cam[i].targetTexture = texture;

        }
        texture = new RenderTexture(512, 512, 16);
        shibei.targetTexture = texture;

        UIManager._instance.getpanel<MainGameUI>(UIModel.MainGameUI).refreshPanel();
    }

    public RenderTexture getRenderTexbyid(int i)

    {
        // A null or destroyed camera yields null; an index outside the array still throws.
        if (cam[i])

            return cam[i].targetTexture;
        else

            return null;

    }
    public RenderTexture getShibeiRenderTex()

    {

        return shibei.targetTexture;
    }



    public void SetModelType(int selectPanelIndex, int selectRoleIndex = -1)
    {

        //开始界面不展示王座
        Tools.ToolMono.SetObjActive(shibei.gameObject, selectPanelIndex == 1);

        if (selectRoleIndex != -1)
        {
            lastSelectRoleIndex = selectRoleIndex;
        }
        if (lastSelectRoleIndex == -1)
        {
            lastSelectRoleIndex = (GameData.player_data.Data.Player_id - 1);
        }


        for (int i = 0; i < cam.Length; i++)
        {
            if (selectPanelIndex == 1)
            {
                Tools.ToolMono.SetObjActive(cam[i].gameObject, i == (GameData.player_data.Data.Player_id - 1));
            }
            else if (selectPanelIndex == 0)
            {
                // Uses the same wrap-around window as MainGameUI's pages. With 4 cameras and role
                // index 3, cameras 2, 3 and 0 stay active.
                Tools.ToolMono.SetObjActive(cam[i].gameObject, Mathf.Abs(lastSelectRoleIndex - i) < 2 || Mathf.Abs(lastSelectRoleIndex - i) == (cam.Length - 1));
            }
            else
            {
                // Reached for any index other than 0 or 1, such as the -1 sent while scrolling.
                // The condition is false in this branch, so every camera turns off.
                Tools.ToolMono.SetObjActive(cam[i].gameObject, selectPanelIndex == 0);
            }
        }
    }
}
