/// <summary>
/// フェード状態
/// </summary>
public enum FadeStatus
{
    IN,
    OUT,
}
