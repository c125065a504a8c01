/// <summary>
/// 時間データID (ファイル名 time_{0}.dat)
/// </summary>
public enum TimeId
{
    PLAY = 1,
    DIE = 2,
    REWARD_ADS = 3,
}
