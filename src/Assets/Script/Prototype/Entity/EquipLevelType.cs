/// <summary>
/// 装備のレベルアップ種類 (WeaponMaster.LT / WearMaster.T の値)
/// </summary>
public enum EquipLevelType
{
    NONE = 0,
    GOLD = 1,
    COUNT = 3,
}
