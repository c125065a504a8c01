/// <summary>
/// コレクションID (ファイル名 cll_{0}.dat)
/// </summary>
public enum CollectionId
{
    WEAPON = 1,
    HEAD,
    BODY,
    ACC,
}
