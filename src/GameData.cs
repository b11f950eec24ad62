/// <summary>
/// 玩家数据: everything the server sends at login, kept for the whole run.
/// </summary>
public static class GameData
{
    public static PlayerData player_data;
    public static HeroFragmentData herofragment_data;
    public static EquipData equip_data;
    public static RoleData role_data;
    public static RoleSoldierData role_soldier_data;
    public static SignData sign_data;
    public static TaskData task_data;
    public static RewardData reward_data;
    public static RedBalanceData Redbalance_data;
    public static TiXianSignData tixiansign_data;
    public static RankData rankData;
    public static TXLogData txlog_data;
    //是否绑定微信
    public static bool isBind;
    //绑定类型
    public static int bind_type;
}
