/// <summary>
/// 全画面フェードの状態
/// </summary>
public enum FadeViewStatus
{
    IN,
    OUT,
    DIALOG,
    RESULT,
}
