/// <summary>
/// 実績の種類 (AchievementMaster の並び)
/// </summary>
public enum AchievementId
{
    TAP_CNT = 1,
    LEVEL_MAX,
    STAR_CNT,
    STAR_CNT_PERFECT,
    SP_CNT,
    DEATH_CNT,
    REBORN_CNT,
    STAGE_CNT,
    STAGE_MAX,
    ENEMY_CNT,
    BOSS_CNT,
    DAMAGE_TOTAL,
    STAGE_CNT_NO_DEATH,
}
