/// <summary>
/// ファイルに保存するデータ
/// </summary>
public interface ISave
{
    void Load();
    void Save();
}
