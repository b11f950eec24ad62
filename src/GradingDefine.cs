/*
 * Holds one rank definition row: three award slots, each with a type, ID and value, plus level,
 * display name, star range, icon name and text color. It has no logic, and the defaults describe a
 * rank with zero to three stars.
 */
using Battle;
using UnityEngine;
using UnityEngine.UI;

public class GradingDefine
{
    //段位奖励1
    public AwardType AwardType1 { get; set; }
    public int AwardID1 { get; set; }
    public float AwardValue1 { get; set; }
    //段位奖励2
    public AwardType AwardType2 { get; set; }
    public int AwardID2 { get; set; }
    public float AwardValue2 { get; set; }
    //段位奖励3
    public AwardType AwardType3 { get; set; }
    public int AwardID3 { get; set; }
    public float AwardValue3 { get; set; }
    
    public int Level { get; set; }
    public string Name { get; set; } = "青铜三";
    public int MinStars { get; set; } = 0;
    public int MaxStars { get; set; } = 3;
    public string Icon { get; set; } = "";

    //段位文字代表的颜色
    public string color { get; set; } = "";


}
