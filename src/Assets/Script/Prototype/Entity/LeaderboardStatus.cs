/// <summary>
/// 順位の変動
/// </summary>
public enum LeaderboardStatus
{
    STAY = 0,
    UP,
    DOWN,
}
