/*
 * Drives the battle tab of the main screen by filling the player name, the first unclaimed reward,
 * the grade and the role and throne render textures from GameData and MainUIManager. It also
 * routes button clicks to UIManager panels, ad stats and LevelManager. Show performs the whole
 * refresh, and MainGameUI.refreshPanel runs it again. Role and star changes arrive through static
 * events that Start subscribes and OnDestroy removes. While the guide sits on step 7, Show
 * advances the guide, enters an Army level at once and sets a flag that MainUIManager.Start
 * consumes later.
 */
using DG.Tweening;

using Newtonsoft.Json.Linq;



using Tools;

using UnityEngine;

using UnityEngine.SceneManagement;

using UnityEngine.UI;



public class MainBattleUIView : UIBase

{


	public Image GradIcon;

	public Text GradName;

	public Text GradStart;


	[Tooltip("玩家名称")]

	public Text play_name;

	[Tooltip("玩家段位icon")]

	public GameObject play_icon;

	[Tooltip("奖励名称")]

	public Text reward_name;

	[Tooltip("奖励物品icon")]

	public GameObject reward_icon;

	[Tooltip("奖励进度")]

	public Slider reward_slider;

	[Tooltip("3D角色--盒子")]
	public GameObject role_box;

	[Tooltip("角色展示")]
	public RawImage role_show;

	[Tooltip("王座展示")]
	public RawImage Shibei_show;

	[Tooltip("'更多游戏'按钮")]
	public GameObject MoreGameBtn;

	public static MainBattleUIView _instance;


	private void Start()
	{
		if (_instance == null)
		{
			_instance = this;
		}

		Show();
		// The events are static, so OnDestroy must remove these handlers or the events keep
		// calling a destroyed view.
		ManagerController.RoleChange += OnRoleChanged;
		NetControl.StartChanged += changeGrad;

		MoreGameBtn.SetActive(Config.Instance.IsShowMoreGameBtn);
	}


	private void OnDestroy()

	{
		ManagerController.RoleChange -= OnRoleChanged;
		NetControl.StartChanged -= changeGrad;
	}
	private void OnRoleChanged(int id)
	{
		UpdateAndShow();
	}

	public override void Show(object[] data = null, bool needblack = false)

	{
		base.Show(data,needblack);
		ShowPlayInfo();
		ShowRewardInfo();
		UpdateAndShow();
		changeGrad(0);
        if(GuideModel.Instance.Is_guild && GuideModel.Instance.Guide_id == 7)
        {
			GuideController.Instance.NextStep();
			enterfight();
			Gameconfig.Instance.Statictag3001 = true;
        }
       
	}
	public void ShowPlayInfo()
	{
		play_name.text = GameData.player_data.Data.Name;

	}

	public void ShowRewardInfo()
	{

		// Picks the first reward in list order whose Receive is 0. When every reward is received
		// or the list is empty, the label keeps its old text. For a reward named N with count 3,
		// the label reads NX3.
		RewardList reward_info = SetReward();

		if (reward_info == null)
		{
			Debug.Log("数据为空");
			return;
		}

		reward_name.text = reward_info.Reward_name + "X" + reward_info.Reward_num;
	}

	public void UpdateAndShow()
	{
		
		int roleid = GameData.player_data.Data.Player_id;
		// The lookup only checks that the player id exists in the role data. Role ids are 1-based,
		// so id 1 maps to camera index 0 below.
		RoleList roleinfo = SetRole(roleid);


		if (roleinfo == null)
		{
			Debug.Log("数据错误，数据为空");
			return;
		}

		Shibei_show.texture = MainUIManager.Instance.getShibeiRenderTex();
		role_show.texture = MainUIManager.Instance.getRenderTexbyid(roleid - 1);


	}
	public void changeGrad(int addCount = 0)
	{
		int star = GameData.player_data.Data.Star;
		GradingDefine grad = Managers.GradingManager.Instance.GetGradingDefine(star);
		GradIcon.overrideSprite = Managers.GradingManager.Instance.GetGradingIcon(star);
		// SetNativeSize resizes the rect to the sprite, and the fixed scale then shrinks it for
		// display.
		GradIcon.transform.localScale = new Vector3(0.56f, 0.56f, 0);
		GradIcon.SetNativeSize();
		GradName.text = grad.Name;
		GradName.color = Managers.GradingManager.Instance.GetTextColor(star);
		GradStart.text = star.ToString();
	}

	public void StartBtnClick(int levelType)
	{
		AdControl.Instance.saveAppStaticCum("9001");
		// The stat call above runs before this check, so it also counts clicks that stop here for
		// lack of stamina.
		if (GameData.player_data.Data.Tili < Gameconfig.Instance.yiju_cost_tili)
		{
			UIManager._instance.Show(UIModel.WinAddTili, null, true);
			UIManager._instance.ShowTips("体力不足");
			return;
		}
		if (AudioManager._instance.gameObject)

		{
			AudioManager._instance.playButtonSound();

		}

		Managers.LevelManager.Instance.SetLeveType((Managers.LEVEL_TYPE)levelType);
		// Type 1 goes through the fightprepare panel, whose fight button calls EnterLevel with the
		// type set here; other types enter the level at once.
		if (levelType == 1)
		{
			UIManager._instance.Show(UIModel.fightprepare, null, true);
		}
		else
		{
			Managers.LevelManager.Instance.EnterLevel();
		}
	}

	private void enterfight()
	{
		// Unlike StartBtnClick, a stamina shortfall here returns silently with no tip or panel.
		if (GameData.player_data.Data.Tili < Gameconfig.Instance.yiju_cost_tili)
		{
			return;
		}

		UIModel.Instance.Game_state = GameState.Game;
		Managers.LevelManager.Instance.SetLeveType(Managers.LEVEL_TYPE.Army);
		Managers.LevelManager.Instance.EnterLevel();
	}

	public void RankBtnClick()
	{
		AudioManager._instance.playButtonSound();

		Managers.RankManager.Instance.ShowRankPanel();
	}


	public void SignBtnClick()

	{
		AudioManager._instance.playButtonSound();
		UIManager._instance.Show(UIModel.SignView, null, true);
		AdControl.Instance.saveAppStaticCum("9006");
	}

	public void TaskBtnClick()

	{
		AudioManager._instance.playButtonSound();
		UIManager._instance.Show(UIModel.TaskView, null, true);
		AdControl.Instance.saveAppStaticCum("9003");

	}
	public void MoreGameBtnClick()
	{
		AdControl.Instance.openLeisureArea();
	}

	public void RewardBtnClick()

	{
		AudioManager._instance.playButtonSound();
		UIManager._instance.Show(UIModel.RewardView, null, true);
	}

	public void onScenceSelectClick()
	{
		Debug.Log("场景选择界面");
		AudioManager._instance.playButtonSound();
		UIManager._instance.Show(UIModel.sceneselect, null, false);
	}

	public override void Hide()
	{
		base.Hide();

	}

	/// <summary>
	/// 设置角色数据
	/// </summary>
	/// <param name="id">角色id</param>
	/// <returns></returns>
	public RoleList SetRole(int id)
	{
		// Only looks data up and changes nothing: it returns the first role whose Id matches, or
		// null when none does.
		foreach (RoleList item in GameData.role_data.Data)
		{
			if (item.Id == id)
				return item;

		}

		return null;

	}

	public RewardList SetReward()
	{
		foreach (RewardList item in GameData.reward_data.Data)
		{
			if (item.Receive == 0)
				return item;
		}
		return null;
	}

    public void OpenNickNamePanel()
    {
		UIManager._instance.Show(UIModel.PanelNickName, null, true);
    }
}
