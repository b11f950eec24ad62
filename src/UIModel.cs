/*
 * Holds the current game state in a lazily created singleton and notifies OnGameState on every
 * assignment; UIManager subscribes to it. The static strings are panel names that UIManager.Show
 * uses as keys and as prefab paths under "UI/".
 */
using UnityEngine;

public class UIModel
{
    public delegate void OnValueChange(GameState val);
    private static UIModel _instance;
    public OnValueChange OnGameState;
    private GameState game_state;

    public GameState Game_state
    {
        get{
            return game_state;
        }
        // Subscribers are notified on every assignment, even when the value is unchanged.
        set{
            game_state = value;
            if(OnGameState !=null){
                OnGameState(game_state);
            }
        }
    }
    public static UIModel Instance{
        get{
            if(_instance == null){
                _instance = new UIModel();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 界面名字
    /// </summary>
    public static string MainGameUI = "MainGameUI";
    public static string MainBattleUIView = "MainBattleUI";
    public static string equipmentUIView = "EquipmentUIView";
    public static string blackMaskBg = "BlackMaskBg";
    public static string KnapsackView = "KnapsackView";
    public static string InformationView = "InformationView";
    public static string Role_Development = "Role_Development";
    public static string SignView = "SignView";
    public static string TaskView = "TaskView";
    public static string RewardView = "RewardView";
    /// <summary>
    /// The field name differs from its value; the value is the prefab name ShowTips opens.
    /// </summary>
    public static string Uitip = "UITips";
    public static string HorseRace = "horseracePanel";
    public static string loadingfight = "loadingfight";
    public static string sceneselect = "sceneselect";
    public static string setpanel = "setpanel";
    public static string fightui = "fightui";
    public static string FuHuoUI = "FuHuoUI";
    public static string PanelNickName = "PanelNickName";
    public static string WinAddTili = "WinAddTili";
    public static string WinOpenBox = "WinOpenBox";
    public static string fightprepare = "fightprepare";
    public static string offlinepanel = "offlinepanel";
    public static string GradUpPanel = "WinGradUpPanel";
    public static string GetRedBage = "WinGetRedBag";
    public static string WinRankView = "WinRankView";
    public static string WinBindWx = "WinBindWx";
    public static string RMBView = "RMBView";
    /// <summary>
    /// 装备部位
    /// </summary>
    public const string weapon = "weapon";//武器
	public const string corselet = "corselet";//衣服
	public const string ring = "ring";//戒指
	public const string helmet = "helmet";//头盔
	public const string hands = "hands";//手套
	public const string necklace = "necklace";//项链
}
