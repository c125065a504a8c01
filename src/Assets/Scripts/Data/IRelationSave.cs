/// <summary>
/// 親データのファイルに一緒に保存するデータ
/// </summary>
public interface IRelationSave
{
    void RelationLoad(ES2Reader reader);
    void RelationSave(ES2Writer writer);
}
