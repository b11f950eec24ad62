using UnityEngine;
using UnityEngine.SceneManagement;

namespace Managers
{
    /// <summary>
    /// 关卡: keeps the chosen level type, enters the battle scene (paying the stamina) and goes
    /// back to the main scene afterwards.
    /// </summary>
    public class LevelManager : Singleton<LevelManager>
    {
        public const string GameScene = "Game";
        public const string GuideScene = "GuideScene";
        public const string MainScene = "Main";

        private LEVEL_TYPE levelType = LEVEL_TYPE.None;
        public LEVEL_TYPE LevelType { get { return levelType; } }

        public void SetLeveType(LEVEL_TYPE type)
        {
            levelType = type;
        }

        /// <summary>
        /// The guide level (or a guide still before its last step) plays in GuideScene for free;
        /// any other costs yiju_cost_tili and plays in Game.
        /// </summary>
        public void EnterLevel()
        {
            if (levelType == LEVEL_TYPE.None)
            {
                levelType = LEVEL_TYPE.Army;
            }
            bool guide = levelType == LEVEL_TYPE.Guide || (GuideModel.Instance.Is_guild && GuideModel.Instance.Guide_id < GuideModel.LastStep);
            if (!guide)
            {
                if (GameData.player_data.Data.Tili < Gameconfig.Instance.yiju_cost_tili)
                {
                    if (UIManager._instance)
                    {
                        UIManager._instance.ShowTips("体力不足");
                    }
                    return;
                }
                ManagerController.changeTili(-Gameconfig.Instance.yiju_cost_tili);
            }
            else
            {
                levelType = LEVEL_TYPE.Guide;
            }
            if (UIManager._instance)
            {
                fightprepare prepare = UIManager._instance.getpanel<fightprepare>(UIModel.fightprepare);
                if (prepare)
                {
                    prepare.Clear();
                }
                UIManager._instance.hidepanel(UIModel.fightprepare);
                UIManager._instance.hidepanel(UIModel.MainGameUI);
            }
            UIModel.Instance.Game_state = GameState.GameLoad;
            SceneManager.LoadScene(guide ? GuideScene : GameScene);
        }

        //回到主界面
        public void ExitLevel()
        {
            if (UIManager._instance)
            {
                UIManager._instance.hidepanel(UIModel.FuHuoUI);
                UIManager._instance.hidepanel(UIModel.fightui);
            }
            SceneManager.LoadScene(MainScene);
        }
    }
}
