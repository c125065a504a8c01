/*
 * Owns the quest, distance and achievement leaderboards. It saves and loads them together in one
 * file along with the time of the last update, and relays a change in any single board as its own
 * update event. Each board reads or writes its fields through RelationLoad or RelationSave on the
 * shared reader or writer, in list order.
 */
using System;
using UnityEngine;

// ----------------------------------------------
// コントロール

/// <summary>
/// 操作データ
/// </summary>
public class LeaderboardControlData : ControlData<LeaderboardData>, ISave
{
    // ==============================================
    // 定数&変数

    // 定数
    protected const string KEY_UPDATE_UTC_DATE = "UpdateUtcDate";

    // 変数

    public DateTime UpdateUtcDate { get; protected set; }

    // ==============================================
    // メソッド

    protected LeaderboardControlData()
    {
        _classId = "LBCtl";
        _baseFileName = string.Format("leaderboard.dat");

        UpdateUtcDate = default(DateTime);
        LimitCount = 10;

        // データ追加
        List.Add(LeaderboardData.Create(LeaderboardId.Quest));
        List.Add(LeaderboardData.Create(LeaderboardId.Distance));
        List.Add(LeaderboardData.Create(LeaderboardId.Achievement));

        for (int i = 0; i < List.Count; i++)
        {
            // Subscribing here lets a rank change in any board reach OnUpdateData. The finalizer
            // removes the same handlers.
            List[i].OnUpdate += OnUpdateData;
        }
    }

    /// <summary>
    /// インスタンス作成
    /// </summary>
    public static LeaderboardControlData Create()
    {
        var instance = new LeaderboardControlData();
        return instance;
    }

    ~LeaderboardControlData()
    {
        // イベント削除
        for (int i = 0; i < List.Count; i++)
        {
            List[i].OnUpdate -= OnUpdateData;
        }
    }

    public LeaderboardData Get(LeaderboardId id)
    {
        for (int i = 0; i < List.Count; i++)
        {
            // Linear search by board id; returns null for an id not in the list.
            if (List[i].Id == id) return List[i];
        }
        return null;
    }

    public void UpdateUpdateUtcDate()
    {
        // Records the current UTC time, which Save persists under its own key.
        UpdateUtcDate = DateTime.UtcNow;
    }

    protected string GetFileId()
    {
        return GetDataFileWithParam(GetFileName(), "SAVE_PASSWORD_PLACEHOLDER");
    }

    public void Load()
    {
        // If no save file exists, the boards keep the zeroed values from LeaderboardData.Create.
        if (ES2.Exists(GetFileName()))
        {
            using (var reader = ES2Reader.Create(GetFileId()))
            {
                UpdateUtcDate = GetVars(reader, KEY_UPDATE_UTC_DATE, UpdateUtcDate);

                for (int i = 0; i < List.Count; i++)
                {
                    var dt = List[i];
                    dt.RelationLoad(reader);
                }

                if (DataManager.IsDebug) Debug.Log("LeaderboardControlData: データを読み込みました。\n" + reader);
            }
        }
    }

    public void Save()
    {
        using (var writer = ES2Writer.Create(GetFileId()))
        {
            SetVars(writer, KEY_UPDATE_UTC_DATE, UpdateUtcDate);

            for (int i = 0; i < List.Count; i++)
            {
                var dt = List[i];
                dt.RelationSave(writer);
            }
            
            writer.Save();

            if (DataManager.IsDebug) Debug.Log("LeaderboardControlData: データを保存しました。");
        }

        var instance = DataManager.Instance;
        instance.Security.GetByFile(this).UpdateHash();
    }

    // ---------------------------

    protected void OnUpdateData(Data dt)
    {
        // Info is refreshed before this control's own OnUpdate is raised with itself as the
        // sender.
        UpdateInfo();
        OnUpdate.Invoke(this);
    }
}
