/*
 * Pre-battle panel offering three rewarded-video bonuses before entering a level. Each bonus is
 * written to Gameconfig only when the ad callback reports completion. Its button is then disabled
 * until Clear re-enables all three. The fight button enters the level whose type MainBattleUIView
 * set beforehand.
 */
using DG.Tweening;

using Newtonsoft.Json.Linq;




using DataModel;

using Managers;

using Tools;

using UnityEngine;

using UnityEngine.UI;



public class fightprepare : UIBase

{

	public Button videobtn1;

	public Button videobtn2;

	public Button videobtn3;

	public Text AttackText;
	void Start()
	{
		// With FIGHT_PREPARE_ATK at 0.25, the text shows 25%.
		AttackText.text = string.Format("使你的所有部队攻击力<color=#FF5F53>增加{0}%</color>", Mathf.Floor(Gameconfig.Instance.FIGHT_PREPARE_ATK * 100));
	}

	// Update is called once per frame
	void Update()

	{


	}
	public override void Show(object[] data = null, bool needblack = false)

	{

		// base.Show is not called; PopWin shows the panel, and data and needblack are ignored.
		PopWin();
		AdControl.Instance.saveAppStaticCum("11001");

	}

	public void onclosebtnClick()
	{
		AudioManager._instance.playButtonSound();
		UIManager._instance.hidepanel(UIModel.fightprepare);
		AdControl.Instance.saveAppStaticCum("11002");
	}
	public void ongoldawardClick()

	{
		AdControl.Instance.saveAppStaticCum("11003");
		AudioManager._instance.playButtonSound();
		AdControl.Instance.playRewardedVideoAd(1, (bool isover, int adtype) =>
		{
			// When isover is false, nothing is granted and the button stays usable for another
			// try.
			if (isover)
			{
				AdControl.Instance.saveAppStaticCum("11004");
				Gameconfig.Instance.resultgoldcoindouble = true;
				videobtn1.interactable = false;
			}
		});

	}

	public void onatkpromteClick()

	{
		AdControl.Instance.saveAppStaticCum("11005");
		AudioManager._instance.playButtonSound();
		AdControl.Instance.playRewardedVideoAd(1, (bool isover, int adtype) =>
		{
			if (isover)
			{
				AdControl.Instance.saveAppStaticCum("11006");
				Gameconfig.Instance.fightprepareatk = Gameconfig.Instance.FIGHT_PREPARE_ATK;
				videobtn2.interactable = false;
			}
		});

	}

	public void onAddSoliderClick()
	{
		AudioManager._instance.playButtonSound();
		AdControl.Instance.playRewardedVideoAd(1, (bool isover, int adtype) =>
		{
			if (isover)
			{
				Gameconfig.Instance.fightStartSoliderCount = Gameconfig.Instance.FIGHT_START_SOLIDER_COUNT;
				videobtn3.interactable = false;
			}
		});


	}

	public void onfightbtnClick()

	{
		AdControl.Instance.saveAppStaticCum("11007");
		Gameconfig.Instance.Statictag11008 = true;
		AudioManager._instance.playButtonSound();
		Managers.LevelManager.Instance.EnterLevel();
	}
	public void Clear()

	{
		videobtn1.interactable = true;
		videobtn2.interactable = true;
		videobtn3.interactable = true;
	}
}
