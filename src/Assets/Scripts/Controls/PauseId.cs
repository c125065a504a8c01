/// <summary>
/// 一時停止の理由
/// </summary>
public enum PauseId
{
    NONE = 0,
    PAUSE,
    COVER_PAUSE,
    ADS,
    PURCHASE,
    DAILY,
    TREASURE_STAGE,
    REBORN_STAGE,
}
