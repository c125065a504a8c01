/*
 * Keeps a list of SecurityData entries, each tied to a Data object, and stores them all in one
 * file. Add subscribes to each new entry, so any entry update rewrites the whole file. Load reads
 * the entries in list order when the file exists, then calls UpdateCheck. UpdateCheck sets
 * CheckHash. When the file exists, every entry's CheckHash must pass. When it does not exist, the
 * first entry whose CheckExist is true sets CheckHash to false.
 */
using System.Collections.Generic;
using UnityEngine;

public class SecurityControlData : Data, ISave
{
    public SecurityControlData()
    {
        _classId = "Seq";
        _baseFileName = string.Format("53wJfd9Ae7.dat");
        List = new List<SecurityData>();
        // Stays true until UpdateCheck runs. An empty list also leaves it true.
        CheckHash = true;
    }

    // リスト
    public List<SecurityData> List { get; protected set; }

    // チェック結果
    public bool CheckHash { get; protected set; }

    //--------------------------------------

    // 生成
    static public SecurityControlData Create()
    {
        return new SecurityControlData();
    }

    // 破棄
    ~SecurityControlData()
    {
        // Detaches the save handler from every entry in the list.
        for (int i = 0; i < List.Count; i++)
        {
            List[i].OnUpdate -= OnUpdateSecurity;
        }
    }

    //--------------------------------------

    // 設定されたファイルを取得
    public SecurityData GetByFile(Data data)
    {
        for (int i = 0; i < List.Count; i++)
        {
            // Returns the first entry whose Data equals the argument, or null when none do.
            if (List[i].Data.Equals(data))
            {
                return List[i];
            }
        }
        return null;
    }

    // ファイルを追加
    public void Add(int id, Data data)
    {
        var dt = SecurityData.Create(id, data);
        // From now on, each update of this entry calls Save, which rewrites every entry.
        dt.OnUpdate += OnUpdateSecurity;
        List.Add(dt);
    }

    // チェック状態の更新
    public void UpdateCheck()
    {
        bool isData = false;
        // Whether the security file exists decides which test the loop applies.
        if (ES2.Exists(GetFileName()))
        {
            isData = true;
        }

        bool tmp = true;
        int exist = 0;
        for (int i = 0; i < List.Count; i++)
        {
            if (isData)
            {
                // Stops at the first failed entry, so later entries are not checked.
                tmp = tmp && List[i].CheckHash();
                if (tmp == false)
                {
                    break;
                }
            }
            else
            {
                if (List[i].CheckExist())
                {
                    exist++;
                }

                // セキュリティファイルが無いのに対象ファイルが存在する
                if (1 <= exist)
                {
                    tmp = false;
                    Debug.Log("■" + GetFileName() + ": false (ファイル削除の可能性)");
                    break;
                }
            }
        }

        CheckHash = tmp;
    }

    //--------------------------------------

    protected string GetFileId()
    {
        return GetDataFileWithParam(GetFileName(), "DATA_KEY_PLACEHOLDER");
    }

    // データの読み込み
    public void Load()
    {
        if (ES2.Exists(GetFileName()))
        {
            // Entries read in list order, so entries must be added in the same order as when the
            // file was written.
            using (var reader = ES2Reader.Create(GetFileId()))
            {
                for (int i = 0; i < List.Count; i++)
                {
                    List[i].RelationLoad(reader);
                }

                // リーダーのデバッグ用ログ出力
                if (DataManager.IsDebug) Debug.Log("SecurityControlData: データを読み込みました。");
            }
        }

        // Runs even when there was no file to read, so CheckHash always reflects the current files
        // after Load.
        UpdateCheck();
    }

    // データの保存
    public void Save()
    {
        using (var writer = ES2Writer.Create(GetFileId()))
        {
            for (int i = 0; i < List.Count; i++)
            {
                List[i].RelationSave(writer);
            }

            // Nothing is stored until the writer's Save is called after all entries are written.
            writer.Save();
            if (DataManager.IsDebug) Debug.Log("SecurityControlData: データを保存しました。");
        }
    }

    // 更新された際のイベント
    protected void OnUpdateSecurity(Data dt)
    {
        Save();
    }
}
