using System;

/// <summary>
/// 実績コントロールクラス
/// </summary>
public class AchievementControlData : ControlData<AchievementData>, ISave
{
    #region ISave members

    protected string GetFileId()
    {
        return Data.GetDataFileWithParam(GetFileName(), "SAVE_PASSWORD_PLACEHOLDER");
    }
    public void Load()
    {
        if (ES2.Exists(GetFileName()))
        {
            using (ES2Reader reader = ES2Reader.Create(GetFileId()))
            {
                for (int i = 0, cnt = List.Count; i < cnt; ++i)
                {
                    List[i].RelationLoad(reader);
                }
                UpdateInfo();

                if (DataManager.IsDebug)
                {
                    UnityEngine.Debug.Log("AchievementControlData: データを読み込みました。");
                }
            }
        }
    }
    public void Save()
    {
        using (ES2Writer writer = ES2Writer.Create(GetFileId()))
        {
            for (int i = 0, cnt = List.Count; i < cnt; ++i)
            {
                List[i].RelationSave(writer);
            }
            writer.Save();

            if (DataManager.IsDebug)
            {
                UnityEngine.Debug.Log("AchievementControlData: データを保存しました。");
            }
        }

        DataManager.Instance.Security.GetByFile(this).UpdateHash();
    }

    #endregion // ISave members

    #region implementation

    public AchievementControlData()
    {
        _classId = "Achievement";
        _baseFileName = string.Format("achievement.dat");
        LimitCount = 100;

        foreach (AchievementId id in Enum.GetValues(typeof(AchievementId)))
        {
            AchievementData dt = AchievementData.Create(id, 0);
            dt.OnUpdate += OnUpdateData;
            List.Add(dt);
        }
    }

    /// <summary>
    /// 生成
    /// </summary>
    public static AchievementControlData Create()
    {
        return new AchievementControlData();
    }
    /// <summary>
    /// デストラクタ
    /// </summary>
    ~AchievementControlData()
    {
        for (int i = 0, cnt = List.Count; i < cnt; ++i)
        {
            List[i].OnUpdate -= OnUpdateData;
        }
    }
    /// <summary>
    /// 合計スコア (各実績の現在レベルのスコアの合計)
    /// </summary>
    public double Score
    {
        get
        {
            double score = 0d;
            for (int i = 0, cnt = List.Count; i < cnt; ++i)
            {
                score += List[i].Score;
            }
            return score;
        }
    }
    /// <summary>
    /// 取得
    /// </summary>
    public AchievementData Get(AchievementId id)
    {
        for (int i = 0, cnt = List.Count; i < cnt; ++i)
        {
            if (List[i].Id == id)
            {
                return List[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 値を加算 (回数など)
    /// </summary>
    public void Add(AchievementId id, double value)
    {
        AchievementData dt = Get(id);
        if (dt == null)
        {
            return;
        }
        UpdateValue(dt, dt.Value + value);
    }
    /// <summary>
    /// 最大値を更新 (到達値など)
    /// </summary>
    public void UpdateMax(AchievementId id, double value)
    {
        AchievementData dt = Get(id);
        if (dt == null || value <= dt.Value)
        {
            return;
        }
        UpdateValue(dt, value);
    }
    /// <summary>
    /// 値を更新して、受け取れる報酬が出来たときと一覧に出たときに通知
    /// </summary>
    protected void UpdateValue(AchievementData dt, double value)
    {
        bool isLevelup = dt.IsLevelup();
        bool isRelease = dt.IsRelease;

        dt.Value = value;

        bool isNewLevelup = !isLevelup && dt.IsLevelup();
        if (isNewLevelup)
        {
            dt.Info.Type = InformationType.NEW;
        }
        if (isNewLevelup || isRelease != dt.IsRelease)
        {
            dt.OnUpdate(dt);
        }
    }

    protected void OnUpdateData(Data dt)
    {
        UpdateInfo();
        OnUpdate(this);
    }

    #endregion // implementation
}
