/// <summary>
/// Reply of api/getUserInfo and api/updateUserInfo; only data is kept.
/// </summary>
public class PlayerData
{
    public PlayerInfo Data { get; set; }

    public class PlayerInfo
    {
        //音效 0开 1关
        public int Audio_state { get; set; }
        //音乐 0开 1关
        public int Music_state { get; set; }
        public int Coin { get; set; }
        public int Diamonds { get; set; }
        public string Name { get; set; }
        //当前使用的角色id,从1开始
        public int Player_id { get; set; }
        //段位等级
        public int Rank { get; set; }
        //星数
        public int Star { get; set; }
        //体力
        public int Tili { get; set; }
        //体力恢复剩余秒数
        public int Tili_left_time { get; set; }
    }
}
