/// <summary>
/// チュートリアル表示の状態
/// </summary>
public enum TutorialStatus
{
    INIT = 0,
    RUNNING,
    ENDED,
}
