/// <summary>
/// 防具の部位
/// </summary>
public enum WearType
{
    HEAD,
    BODY,
    ACC,
}
