/// <summary>
/// 所持リストID (ファイル名 own_{0}.dat)
/// </summary>
public enum OwnControlId
{
    WEAPON = 1,
    HEAD,
    BODY,
    ACC,
    SPECIAL,
}
