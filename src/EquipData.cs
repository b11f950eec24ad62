using System.Collections.Generic;

/// <summary>
/// Reply of Wddjw/getEquipmentData.
/// </summary>
public class EquipData
{
    public List<EquipList> Data { get; set; }
}

/// <summary>
/// 装备
/// </summary>
public class EquipList
{
    public int Id { get; set; }
    public string Equipname { get; set; }
    //部位, one of the UIModel slot keys ("weapon", "corselet", ...)
    public string Equip_type { get; set; }
    //品质 1白 2绿 3蓝 4紫
    public int Quality { get; set; }
    //是否穿戴 0否 1是
    public int Is_wear { get; set; }
    public string Fighting { get; set; }
    public string Hp { get; set; }
    public string Equip_defense { get; set; }
    public string Des { get; set; }
    public int Item_num { get; set; }
}
