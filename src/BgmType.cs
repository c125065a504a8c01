/// <summary>
/// BGMの種類
/// </summary>
public enum BgmType
{
    Game,
    Mode,
    Scenario,
    Treasure,
}
