/// <summary>
/// ゲームの状態
/// </summary>
public enum GameState
{
    INIT = 0,
    PLAY,
    PAUSE,
    RESULT,
}
