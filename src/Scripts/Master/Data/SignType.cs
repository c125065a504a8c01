/// <summary>
/// 比較値の符号
/// </summary>
public enum SignType
{
    PLUS,
    MINUS,
}
