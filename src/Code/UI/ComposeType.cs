/// <summary>
/// 合成対象の種類
/// </summary>
public enum ComposeType
{
    WEAPON,
    HEAD,
    BODY,
    ACC,
}
