 
//宝箱数据
public class ChestData
{ 
    public int ID { get; set; }
    public int ConfigID { get; set; } 
    /// <summary>
    /// First of two reward slots, each holding a resource type, resource ID and amount.
    /// </summary>
    public Battle.RES_TYPE ResType1 { get; set; }  
    public int ResID1 { get; set; }
    public int ResValue1 { get; set; }

    /// <summary>
    /// Second reward slot, laid out like the first.
    /// </summary>
    public Battle.RES_TYPE ResType2 { get; set; }
    public int ResID2 { get; set; }
    public int ResValue2 { get; set; }
}
