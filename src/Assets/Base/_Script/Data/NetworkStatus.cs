/// <summary>
/// アカウントの状態 (サーバ値 0=INIT, 9=DELETE, 他=ACTIVE)
/// </summary>
public enum NetworkStatus
{
    INIT = 0,
    ACTIVE = 1,
    DELETE = 9,
}
