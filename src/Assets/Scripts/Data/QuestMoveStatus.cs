/// <summary>
/// クエストの移動方向
/// </summary>
public enum QuestMoveStatus
{
    NONE = 0,
    PREV,
    NEXT,
}
