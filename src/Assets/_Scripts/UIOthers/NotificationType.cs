/// <summary>
/// 通知の種類
/// </summary>
public enum NotificationType
{
    NONE = 0,
    SKILL_RELEASE,
    SPECIAL_RELEASE,
    SPECIAL_EQUIP_CNT,
    COMPOSE_RELEASE,
    TREASURE_LV,
    LEADERBOARD_RELEASE,
    LEADERBOARD_UPDATE,
}
