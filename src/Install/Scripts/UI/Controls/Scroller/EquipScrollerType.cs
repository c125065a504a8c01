/// <summary>
/// 装備リストの種類
/// </summary>
public enum EquipScrollerType
{
    WEAPON,
    HEAD,
    BODY,
    ACC,
}
