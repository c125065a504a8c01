/// <summary>
/// チュートリアルの段階 (GameData.TutorialId に +1 ずつ保存)
/// </summary>
public enum TutorialId
{
    NONE = 0,
    TAP = 1,
    LONG_TAP = 2,
}
