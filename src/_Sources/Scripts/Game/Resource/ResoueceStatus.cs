/// <summary>
/// リソースの読み込み状態
/// </summary>
public enum ResoueceStatus
{
    INIT = 0,
    LOADING,
    LOADED,
}
