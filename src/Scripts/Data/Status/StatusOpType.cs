/// <summary>
/// オプションが変えるステータス (並び順 = 表示順)
/// </summary>
public enum StatusOpType
{
    HP,
    ATTACK,
    DEFENSE,
    AGILITY,
    HEAL,
    GUARD,
    ATTACK_AREA_MIN,
    ATTACK_AREA_MAX,
    ATTACK_CNT,
    CHARGE_CNT,
    ATTACK_CRITICAL,
    ATTACK_CHARGE,
    EXP,
    GOLD,
    WALK_SPEED,
}
