/// <summary>
/// クエスト情報の位置
/// </summary>
public enum QuestInfoStatus
{
    NONE = 0,
    PREV,
    CURRENT,
    NEXT,
}
