/*
 * Tracks a SHA hash of another Data object's save file so that changes or deletion of that file
 * can be detected. UpdateHash records the file's current hash, sets IsSuccess and notifies through
 * OnUpdate. CheckHash later compares the file against that record. The IsSuccess and Hash pair is
 * itself saved and loaded under "Seq_{Id}".
 */
using UnityEngine;
/// <summary>
/// セキュリティークラス
/// </summary>
public class SecurityData : Data, IRelationSave
{
    /// <summary>
    /// 各クラスのキー
    /// </summary>
    #region IRelationSave members

    /// <summary>
    /// 成否フラグのキー
    /// </summary>
    protected const string KEY_IS_SUCCESS = "IsSuccess";
    /// <summary>
    /// ハッシュ値のキー
    /// </summary>
    protected const string KEY_HASH = "Hash";

    #endregion // IRelationSave members

    #region implementation

    protected SecurityData(int id, Data data)
    {
        Id = id;
        Data = data;
        IsSuccess = false;
        Hash = string.Empty;
    }

    /// <summary>
    /// ID
    /// </summary>
    public int Id { get; protected set; }

    /// <summary>
    /// セーブデータ
    /// </summary>
    public Data Data { get; protected set; }

    /// <summary>
    /// ハッシュ値の成否フラグ
    /// </summary>
    public bool IsSuccess { get; protected set; }
    /// <summary>
    /// ハッシュ値
    /// </summary>
    public string Hash { get; protected set; }

    /// <summary>
    /// 生成
    /// </summary>
    public static SecurityData Create(int id, Data data)
    {
        SecurityData dt = new SecurityData(id, data);
        return dt;
    }
    /// <summary>
    /// ハッシュ値更新
    /// </summary>
    public bool UpdateHash()
    {
        // If the file is missing, both fields are reset, so CheckHash treats the file as new
        // rather than deleted.
        if (ES2.Exists(Data.GetFileName()))
        {
            IsSuccess = true;
            Hash = GetHash();
            OnUpdate(this);
            return true;
        }

        IsSuccess = false;
        Hash = string.Empty;
        OnUpdate(this);
        return false;
    }
    /// <summary>
    /// セーブファイルの存在を確認
    /// </summary>
    public bool CheckExist()
    {
        return ES2.Exists(Data.GetFileName());
    }
    /// <summary>
    /// ハッシュ値判定
    /// </summary>
    public bool CheckHash()
    {
        bool isLog = false;
        string fileName = Data.GetFileName();
        // Existing file with IsSuccess set: compare the hashes. Existing file without it: true.
        // Missing file with IsSuccess set: false. Missing file without it: true.
        if (CheckExist())
        {
            //成功済み
            if (IsSuccess)
            {
                string hash = GetHash();
                if (isLog)
                {
                    if (Hash == hash)
                    {
                        Debug.Log("□" + fileName + ": true (hash一致)");
                    }
                    else
                    {
                        Debug.Log("■" + fileName + ": false (hash不一致)" + Hash + "≠" + hash);
                    }
                }
                // Any difference between the stored and current hash strings makes the check fail.
                return (Hash == hash);
            }

            // 初期処理(hashに登録予定) or hash生成失敗
            if (isLog)
            {
                Debug.Log("□" + fileName + ": true (hash生成失敗)");
            }
            return true;
        }

        // A hash was recorded earlier but the file is now gone, which counts as a failure.
        if (IsSuccess)
        {
            // ファイル削除
            if (isLog)
            {
                Debug.Log("■" + fileName + ": false (ファイル削除の可能性)");
            }
            return false;
        }

        // 存在しないファイルチェック
        if (isLog)
        {
            Debug.Log("□" + fileName + ": true (新規)");
        }
        return true;
    }

    /// <summary>
    /// ハッシュ値取得
    /// </summary>
    protected string GetHash()
    {
        string fileName = Data.GetFileName();

        if (ES2.Exists(fileName))
        {
            // Hashes the file's raw bytes, so a change to any byte changes the result.
            byte[] data = ES2.LoadRaw(fileName);
            return Utils.GetShaHash(data);
        }
        // A missing file yields an empty string.
        return string.Empty;
    }

    #endregion // implementation

    #region IRelationSave members

    public void RelationLoad(ES2Reader reader)
    {
        // The key is per Id, so each tracked file's record is stored separately.
        _classId = string.Format("Seq_{0}", Id);

        IsSuccess = GetVars<bool>(reader, KEY_IS_SUCCESS, IsSuccess);
        Hash = GetVars<string>(reader, KEY_HASH, Hash);
    }

    public void RelationSave(ES2Writer writer)
    {
        _classId = string.Format("Seq_{0}", Id);

        SetVars<bool>(writer, KEY_IS_SUCCESS, IsSuccess);
        SetVars<string>(writer, KEY_HASH, Hash);
    }

    #endregion // IRelationSave members
}
