using System.Collections.Generic;

/// <summary>
/// Reply of api/getSginList: the server's current day beside the seven days.
/// </summary>
public class SignData
{
    public int Day { get; set; }
    public List<SignList> Data { get; set; }
}

public class SignList
{
    public int Day { get; set; }
    public string Award { get; set; }
    //0未签到 1已签到(可看视频再领) 2已领完
    public string State { get; set; }
}
