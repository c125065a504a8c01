/// <summary>
/// 通知のアニメーション状態
/// </summary>
public enum NotificationStatus
{
    NONE = 0,
    FADEIN,
    FADEOUT,
}
