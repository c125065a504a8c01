using UnityEngine;

/// <summary>
/// 実績データクラス (レベル = 受け取った段階、値 = 実績のカウンタ)
/// </summary>
public class AchievementData : LevelData<AchievementData>, IRelationSave
{
    /// <summary>
    /// 各クラスのキー
    /// </summary>
    #region IRelationSave members

    protected const string KEY_LEVEL = "Level";
    protected const string KEY_VALUE = "Value";
    protected const string KEY_INFO = "Info";

    #endregion // IRelationSave members

    #region implementation

    /// <summary>
    /// 種類
    /// </summary>
    protected AchievementId _id;
    /// <summary>
    /// 名前
    /// </summary>
    protected string _name = string.Empty;
    /// <summary>
    /// このレベルの目標値
    /// </summary>
    protected double _targetValue = 0d;
    /// <summary>
    /// 報酬の種類
    /// </summary>
    protected RewardType _rewardType = RewardType.GEM;
    /// <summary>
    /// 報酬のID (装備品のとき)
    /// </summary>
    protected int _rewardId = 0;
    /// <summary>
    /// 報酬のGEM数
    /// </summary>
    protected int _rewardGem = 0;
    /// <summary>
    /// このレベルのスコア
    /// </summary>
    protected double _score = 0d;

    protected AchievementData()
    {
        _classId = "Achievement";
    }

    /// <summary>
    /// 種類取得
    /// </summary>
    public AchievementId Id { get { return _id; } }
    /// <summary>
    /// 名前取得
    /// </summary>
    public string Name { get { return _name; } }
    /// <summary>
    /// 値が付くまで一覧に出さない実績
    /// </summary>
    public bool IsSecret { get; set; }
    /// <summary>
    /// 実績のカウンタ
    /// </summary>
    public double Value { get; set; }
    /// <summary>
    /// このレベルの目標値
    /// </summary>
    public double TargetValue { get { return _targetValue; } }
    /// <summary>
    /// 報酬のGEM数
    /// </summary>
    public int RewardGem { get { return _rewardGem; } }
    /// <summary>
    /// このレベルのスコア
    /// </summary>
    public double Score { get { return _score; } }

    /// <summary>
    /// 開放判定 (シークレットは値が付いてから)
    /// </summary>
    public override bool IsRelease
    {
        get { return !IsSecret || 0d < Value; }
    }

    /// <summary>
    /// 生成
    /// </summary>
    public static AchievementData Create(AchievementId id, int level)
    {
        AchievementData dt = new AchievementData();
        dt._id = id;
        dt.Level.Value = level;
        AchievementMaster.SetData(dt, id, level);
        return dt;
    }
    /// <summary>
    /// 次のデータを生成
    /// </summary>
    protected override BaseLevelData CreateNext(int level)
    {
        AchievementData dt = Create(_id, level);
        dt.Value = Value;
        return dt;
    }
    /// <summary>
    /// 次のレベルの目標値に届いているか
    /// </summary>
    public override bool IsLevelup()
    {
        AchievementData next = Next;
        if (next == null)
        {
            return false;
        }
        return next.TargetValue <= Value;
    }
    /// <summary>
    /// 届いたレベルの報酬を受け取る
    /// </summary>
    /// <returns>報酬 (受け取れないときは null)</returns>
    public RewardEntity Reward()
    {
        AchievementData next = Next;
        if (next == null || !IsLevelup())
        {
            return null;
        }
        RewardType type = next._rewardType;
        int rewardId = next._rewardId;
        int gem = next.RewardGem;
        if (!Levelup())
        {
            return null;
        }
        switch (type)
        {
            case RewardType.GOLD:
                return RewardEntity.CreateGold(gem);
            case RewardType.TREASURE:
                return RewardEntity.CreateTreasure(gem);
            case RewardType.WEAPON:
            case RewardType.WEAR_HEAD:
            case RewardType.WEAR_BODY:
            case RewardType.WEAR_ACC:
                return RewardEntity.CreateEquip(type, rewardId);
            default:
                return RewardEntity.CreateGem(gem);
        }
    }
    /// <summary>
    /// データ設定
    /// </summary>
    public void SetData(string name, double targetValue, RewardType type, int rewardId, int rewardGem, double score)
    {
        _name = name;
        _targetValue = targetValue;
        _rewardType = type;
        _rewardId = rewardId;
        _rewardGem = rewardGem;
        _score = score;
    }
    /// <summary>
    /// データ設定
    /// </summary>
    protected override void SetData(BaseLevelData dt)
    {
        AchievementData achDt = dt as AchievementData;
        if (achDt == null)
        {
            return;
        }
        SetData(achDt.Name, achDt.TargetValue, achDt._rewardType, achDt._rewardId, achDt.RewardGem, achDt.Score);
    }

    #endregion // implementation

    #region IRelationSave members

    public void RelationLoad(ES2Reader reader)
    {
        _classId = string.Format("Achievement_{0}", (int)Id);

        Level.Value = GetVars<int>(reader, KEY_LEVEL, Level.Value);

        AchievementMaster.SetData(this, Id, Level.Value);

        Value = GetVars<double>(reader, KEY_VALUE, Value);
        Info.Type = (InformationType)GetVars<int>(reader, KEY_INFO, (int)Info.Type);
    }

    public void RelationSave(ES2Writer writer)
    {
        _classId = string.Format("Achievement_{0}", (int)Id);

        SetVars<int>(writer, KEY_LEVEL, Level.Value);
        SetVars<double>(writer, KEY_VALUE, Value);
        SetVars<int>(writer, KEY_INFO, (int)Info.Type);
    }

    #endregion // IRelationSave members
}
