/*
 * Represents one skill at one level: its id, name, bonus value, gold cost and unlock requirements,
 * with support for level-up, reset and saving. Create builds an instance at a given level and asks
 * SkillMaster.SetData to fill in that level's data. CreateNext reuses Create so the next level can
 * be inspected. Leveling checks and spends the next level's TargetGold through DataManager's gold
 * amount. RelationLoad and RelationSave store only the level and the info type under per-id keys,
 * and loading reapplies the master data for the stored level.
 */
using UnityEngine;

/// <summary>
/// スキルデータクラス
/// </summary>
public class SkillData : LevelData<SkillData>, IRelationSave
{
    /// <summary>
    /// 各クラスのキー
    /// </summary>
    #region IRelationSave members

    protected const string KEY_LEVEL = "Level";
    protected const string KEY_INFO = "Info";

    #endregion // IRelationSave members

    #region implementation

    /// <summary>
    /// 種類
    /// </summary>
    protected SkillId _id = SkillId.NONE;
    /// <summary>
    /// 上昇値
    /// </summary>
    protected int _value = 0;
    /// <summary>
    /// 解除必要プレイヤーレベル
    /// </summary>
    protected int _releasePlayerLevel = 0;
    /// <summary>
    /// 解除必要武器数
    /// </summary>
    protected int _releaseWeaponCnt = 0;

    /// <summary>
    /// 名前
    /// </summary>
    protected string _name = string.Empty;
    /// <summary>
    /// 説明
    /// </summary>
    public string Explanation = string.Empty;

    protected SkillData()
    {
        _classId = "Skill";
        // Level starts at 0, and Create overwrites it.
        Level = IntValue.Create(0, string.Empty);
    }

    /// <summary>
    /// 種類取得
    /// </summary>
    public SkillId Id { get { return _id; } }
    /// <summary>
    /// 名前取得
    /// </summary>
    public string Name { get { return _name; } }
    /// <summary>
    /// 取得量取得
    /// </summary>
    public int Value { get { return _value; } }
    /// <summary>
    /// 目標ゴールド
    /// </summary>
    public double TargetGold { get; set; }
    /// <summary>
    /// プレイヤー解除レベル
    /// </summary>
    public int ReleasePlayerLevel { get { return _releasePlayerLevel; } }
    /// <summary>
    /// 武器解除数
    /// </summary>
    public int ReleaseWeaponCnt { get { return _releaseWeaponCnt; } }

    /// <summary>
    /// 生成
    /// </summary>
    public static SkillData Create(SkillId id, int level, int lvMax)
    {
        SkillData dt = new SkillData();
        dt._id = id;
        dt.Level.Value = level;
        // A zero or negative lvMax keeps Level's default maximum.
        if(0 < lvMax)
        {
            dt.Level.Max = lvMax;
        }
        // Create returns null when level is outside Level's range, so a next level past the cap
        // comes back as null. IsLevelup and Levelup treat that null as "cannot level up".
        if(!dt.Level.IsInclude(level))
        {
            return null;
        }
        SkillMaster.SetData(dt, id, level);
        return dt;
    }
    /// <summary>
    /// 次のデータを生成
    /// </summary>
    protected override BaseLevelData CreateNext(int level)
    {
        return Create(_id, level, Level.Max);
    }
    /// <summary>
    /// レベルアップ可能か
    /// </summary>
    public override bool IsLevelup()
    {
        // The cost of levelling up is the TargetGold of the next level's data, not this level's.
        SkillData next = Next;
        if(next == null)
        {
            return false;
        }
        DataManager dMng = DataManager.Instance;
        return dMng.GoldAmount.CanUse(next.TargetGold);
    }
    /// <summary>
    /// レベルアップ実行
    /// </summary>
    public override bool Levelup()
    {
        if (!IsLevelup())
        {
            return false;
        }

        DataManager dMng = DataManager.Instance;

        SkillData next = Next;
        if(next == null)
        {
            return false;
        }
        // The cost is taken from the next level's data before the level changes.
        double value = next.TargetGold;

        if(!base.Levelup())
        {
            return false;
        }
        if (!dMng.GoldAmount.Use(value))
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// リボーン
    /// </summary>
    public void Reborn()
    {
        // Builds a level-0 instance, takes its level and data, then clears any pending info so the
        // reset skill shows no notification.
        SkillData dt = SkillData.Create(Id, 0, 0);
        Level.Value = dt.Level.Value;
        SetData(dt);

        Info.IsClear = true;
        Info.Clear();
    }
    /// <summary>
    /// データ設定
    /// </summary>
    public void SetData(string name, int value, double gold, int releasePlayerLevel = 0, int releaseWeaponCnt = 0)
    {
        _name = name;
        _value = value;
        TargetGold = gold;
        _releasePlayerLevel = releasePlayerLevel;
        _releaseWeaponCnt = releaseWeaponCnt;
    }
    /// <summary>
    /// 取得量文字取得
    /// </summary>
    public string GetValueString(bool isRich)
    {
        string str = string.Empty;
        str += ClassEx.Color(Name, Constants.CLR_TITLE);
        str += Utils.GetSignString<int>(Value, false, string.Empty);
        return str;
    }
    /// <summary>
    /// データ設定
    /// </summary>
    protected override void SetData(BaseLevelData dt)
    {
        SkillData skillData = dt as SkillData;
        if (skillData == null)
        {
            return;
        }

        // Copies the name, value and unlock player level from another level's data; the gold and
        // weapon count are passed as 0.
        SetData(skillData.Name, skillData.Value, 0, skillData.ReleasePlayerLevel, 0);
    }

    #endregion // implementation

    #region IRelationSave members

    public void RelationLoad(ES2Reader reader)
    {
        // Each skill saves under its own class id, for example Skill_3 for id value 3, so the
        // skills keep separate keys in one file.
        _classId = string.Format("Skill_{0}", (int)Id);

        // The current level is the fallback when the key is missing. The master data for the
        // loaded level is then reapplied.
        Level.Value = GetVars<int>(reader, KEY_LEVEL, Level.Value);

        SkillMaster.SetData(this, Id, Level.Value);

        // The info type is stored as its int value, with the current type as the fallback.
        Info.Type = (InformationType)GetVars<int>(reader, KEY_INFO, (int)Info.Type);
    }

    public void RelationSave(ES2Writer writer)
    {
        _classId = string.Format("Skill_{0}", (int)Id);

        SetVars<int>(writer, KEY_LEVEL, Level.Value);
        SetVars<int>(writer, KEY_INFO, (int)Info.Type);
    }

    #endregion // IRelationSave members
}
