/// <summary>
/// スペシャルの状態 (保存値)
/// </summary>
public enum SpecialStatus
{
    INIT = 0,
    RUN = 1,
    RECOVERY = 2,
    LOCKED = 3,
}
