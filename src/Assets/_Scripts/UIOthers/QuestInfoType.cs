/// <summary>
/// クエスト情報の種類
/// </summary>
public enum QuestInfoType
{
    NONE = 0,
    MAIN,
    SUB,
}
