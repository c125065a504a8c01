/// <summary>
/// チャージ状態
/// </summary>
public enum ChargeState
{
    NONE = 0,
    CHARGING,
    CHARGED,
}
