/// <summary>
/// 游戏状态: UIModel.Game_state carries it and UIManager shows the top bar only in Main.
/// </summary>
public enum GameState
{
    Loading,//登录加载
    Main,//主界面
    GameLoad,//进入战斗加载
    Game,//战斗中
}
