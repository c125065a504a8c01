/// <summary>
/// オプション値の種類 (並び順 = 表示順)
/// </summary>
public enum StatusOpValueType
{
    VALUE,
    PERCENT,
}
