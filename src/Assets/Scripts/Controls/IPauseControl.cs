/// <summary>
/// 一時停止・再開できるもの
/// </summary>
public interface IPauseControl
{
    void Pause();
    void Resume();
}
