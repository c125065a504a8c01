/// <summary>
/// 宝箱の種類
/// </summary>
public enum TreasureType
{
    STD,
    ACC,
}
