/// <summary>
/// ステージの終了種類
/// </summary>
public enum GameEndType
{
    NONE = 0,
    CLEAR,
    DIE,
}
