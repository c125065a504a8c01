/// <summary>
/// スペシャルID (SpecialMaster のID)
/// </summary>
public enum SpecialId
{
    CRITICAL = 1,
    AREA = 2,
    DOUBLE = 3,
    HEAL = 11,
    GUARD = 12,
    REVIVAL = 13,
}
