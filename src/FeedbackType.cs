/// <summary>
/// 振動フィードバックの種類 (値はネイティブ側と一致させる)
/// </summary>
public enum FeedbackType
{
}
