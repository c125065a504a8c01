/// <summary>
/// 情報の種類 (大小比較するので順番が優先度)
/// </summary>
public enum InformationType
{
    NONE = 0,
    NEW,
    UPDATE,
    HOWTO,
    ERROR,
}
