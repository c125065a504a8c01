/// <summary>
/// 報酬の種類
/// </summary>
public enum RewardType
{
    GOLD,
    GEM,
    TREASURE,
    WEAPON,
    WEAR_HEAD,
    WEAR_BODY,
    WEAR_ACC,
}
