/*
 * Describes one equipment item whose level rises either by paying gold or by collecting copies,
 * depending on LevelType. Level-up follows the LevelData template: Next supplies the next level's
 * EquipData, and IsLevelup checks that data's TargetGold against the player's gold in DataManager,
 * or its TargetCount against the collected Count. SetData then copies the next level's cost fields
 * onto this instance. AddCount is the entry point for copies and tries a level-up for count-type
 * items. Sell price, compose price, compose level and rich-text labels are all computed from the
 * current fields.
 */
using UnityEngine;

/// <summary>
/// 装備品の構造体
/// </summary>
public class EquipData : StatusData
{
    // ==============================================
    // 変数&プロパティ

    public EquipData()
    {
        // Defaults to gold-based leveling with all costs and counts at zero; Id and Rare keep
        // their default of zero here.
        LevelType = EquipLevelType.GOLD;
        BaseSellGold = 0D;
        TargetGold = 0D;
        TargetCount = 0;
        TargetGoldMax = 0D;
        Count = 0;
        PairId = 0;
    }

    // ＩＤ
    public int Id { get; protected set; }

    // レア度
    public int Rare { get; protected set; }

    // 同名レア度（ペアＩＤ）
    public int PairId { get; protected set; }

    // レベルタイプ
    public EquipLevelType LevelType { get; protected set; }

    // 売却金額
    public double BaseSellGold { get; protected set; }

    // 次のレベルに必要な金額
    public double TargetGold { get; set; }

    // 次のレベルに必要な整数
    public long TargetCount { get; set; }

    // 錬金時の必要金額
    public double TargetGoldMax { get; set; }

    // レート計算
    public int RatedLevel(int lv, float rate = 1f)
    {
        // Scales a level by rate according to how this item levels, rounding up. Example with rate
        // 1: GOLD at lv 7 gives 7, COUNT at lv 7 gives ceil(3.5) = 4, and NONE ignores lv and
        // gives 10. Any other LevelType gives 0.
        switch (LevelType)
        {
            case EquipLevelType.GOLD:
                return Mathf.CeilToInt(lv * rate);
            case EquipLevelType.COUNT:
                return Mathf.CeilToInt(lv * 0.5f * rate);
            case EquipLevelType.NONE:
                return Mathf.CeilToInt(10 * rate);
            default:
                return 0;
        }
    }

    /// <summary>
    /// 売却金額
    /// </summary>
    public double SellGold
    {
        get
        {
            // Takes 70% of the base price plus the cost of the next level. Because 0.7f is a float
            // widened to double, a base of 100 with no level cost gives a value just under 70
            // rather than exactly 70.
            var result = (BaseSellGold + TargetGold) * 0.7f;
            return result;
        }
    }

    /// <summary>
    /// 錬金金額
    /// </summary>
    public double ComposeGold
    {
        get
        {
            // Compose price is 120% of the base price plus TargetGoldMax. The same float-to-double
            // widening applies to the 1.2f factor.
            var result = (BaseSellGold + TargetGoldMax) * 1.2f;
            return result;
        }
    }

    /// <summary>
    /// 錬金レベルのリミット
    /// </summary>
    public virtual int ComposeLevelLimit
    {
        get
        {
            return 100;
        }
    }

    // 取得数
    public long Count { get; set; }

    // ==============================================
    // メソッド

    /// <summary>
    /// インスタンス作成
    /// </summary>
    public static T Create<T>(int id, int level = 1, int lvMax = 0, StatusOpId[] opIdArr = null) where T : IEquipData
    {
        // Dispatches on the requested type to the matching subclass factory. The double cast
        // through object is needed because T is only known to implement IEquipData. Any other T
        // gets default(T), which is null for reference types.
        if (typeof(T) == typeof(WeaponData))
        {
            return (T)(object)WeaponData.Create(id, level, lvMax, opIdArr);
        }
        else if(typeof(T) == typeof(HeadWearData))
        {
            return (T)(object)HeadWearData.Create(id, level, lvMax, opIdArr);
        }
        else if (typeof(T) == typeof(BodyWearData))
        {
            return (T)(object)BodyWearData.Create(id, level, lvMax, opIdArr);
        }
        else if (typeof(T) == typeof(AccWearData))
        {
            return (T)(object)AccWearData.Create(id, level, lvMax, opIdArr);
        }

        return default(T);
    }

    /// <summary>
    /// 取得数を加算
    /// </summary>
    public bool AddCount()
    {
        // 取得数追加
        Count = System.Math.Min(Count + 1, long.MaxValue);

        // 取得数レベルタイプだった場合は
        // レベルアップ処理する
        if(LevelType == EquipLevelType.COUNT)
        {
            // Only count-leveled items try a level-up here, and the return value reports whether
            // one happened. Gold-leveled items always return false after the count is incremented.
            return Levelup();
        }

        return false;
    }

    // ==============================================
    // メソッド

    public override bool IsLevelup()
    {
        // Checks against the next level's data, not this one. A null Next blocks level-up. GOLD
        // needs the player's gold to cover Next.TargetGold, COUNT needs Count to reach
        // Next.TargetCount, and NONE never levels here.
        var dt = Next as EquipData;
        if (dt == null) return false;

        var instance = DataManager.Instance;
        switch (LevelType)
        {
            case EquipLevelType.GOLD:
                return instance.GoldAmount.CanUse(dt.TargetGold);
            case EquipLevelType.COUNT:
                return dt.TargetCount <= Count;
            default:
                return false;
        }
    }

    /// <summary>
    /// Order matters. The check runs first, the gold cost is read from Next before the base class
    /// advances the level, and gold is spent only after base.Levelup has applied the new level's
    /// data. COUNT items spend nothing, and their Count is not consumed.
    /// </summary>
    public override bool Levelup()
    {
        var oldLv = Level.Value;

        // レベルアップ出来るか判定
        if (!IsLevelup()) return false;

        var instance = DataManager.Instance;

        // 必要金額を事前に格納
        // 「BaseLevelData.Levelup」で「Next」が変わるため
        var dt = Next as EquipData;
        if (dt == null) return false;
        var needGold = dt.TargetGold;

        // レベルアップ処理実行
        if (!base.Levelup()) return false;

        switch (LevelType)
        {
            case EquipLevelType.GOLD:
                if (!instance.GoldAmount.Use(needGold)) return false;
                break;
            default:
                break;
        }

        Debug.Log($"レベルアップしました！ {oldLv} -> {Level.Value}");

        return true;
    }

    /// <summary>
    /// 錬金に必要となるレベルを取得
    /// </summary>
    /// <param name="baseDt">素材装備</param>
    public int GetComposeLevel(IEquipData baseDt)
    {
        // A missing material yields 0.
        if (baseDt == null) return 0;

        // 同一ＩＤだと追加レベルが高い
        var isSameId = baseDt.Id == Id;

        // 曇らせ係数の計算
        var leveledLv = RatedLevel(Level.Max, baseDt.LevelType == EquipLevelType.COUNT ? 2 : 1);

        // 曇らせ係数（素材装備のレベルによる）
        var baseRate = isSameId ? 0.9f : 0.5f;

        // 曇らせ係数（素材装備とのレア度による）
        var rareRate = Mathf.Clamp(1f + (Rare - baseDt.Rare) * 0.1f, 0.1f, 2f);

        // 曇らせレベル
        var glazePrice = Mathf.Max(Mathf.FloorToInt(leveledLv * baseRate * rareRate + 0.01f), 1);

        // Example with this item gold-leveled at Level.Max 20: a gold-leveled material with the
        // same Id and same Rare gives 20 × 0.9 × 1 = 18. A different Id, with this Rare 5 against
        // material Rare 3, gives 20 × 0.5 × 1.2 = 12. A count-leveled material doubles the rate
        // passed to RatedLevel. The +0.01 keeps products such as 11.9999 from flooring one too
        // low, and the result is never below 1. The rare factor is clamped to 0.1..2, so Rare gaps
        // beyond −9 or +10 change nothing.
        return glazePrice;
    }

    /// <summary>
    /// 装備品文字列取得
    /// </summary>
    public string GetEquipString(bool isRich)
    {
        // Returns the "E " marker, coloured with the equip colour when isRich is set.
        var str = "E ";
        if (isRich)
        {
            str = Utils.GetColorString(str, Constants.CLR_EQUIP);
        }
        return str;
    }

    /// <summary>
    /// レア度文字列取得
    /// </summary>
    public string GetRareString(bool isRich = true)
    {
        // Rare below 2 shows no stars, leaving an empty string that is still wrapped in colour
        // when isRich is set. Rare up to 4 uses the first rare colour and anything above uses the
        // second.
        var str = (2 <= Rare) ? $"★{Rare}" : string.Empty;
        if (isRich)
        {
            if (Rare <= 4)
            {
                str = str.Color(Constants.CLR_RARE_1);
            }
            else
            {
                str = str.Color(Constants.CLR_RARE_2);
            }
            
        }
        return str;
    }

    protected override void SetData(BaseLevelData baseDt)
    {
        base.SetData(baseDt);

        // Only the level-dependent cost fields are copied from the next level's data, so Id, Rare,
        // PairId and Count carry over unchanged across a level-up. If the data is not an
        // EquipData, only the base copy happens.
        var targetDt = baseDt as EquipData;
        if (targetDt == null) return;
        LevelType = targetDt.LevelType;
        BaseSellGold = targetDt.BaseSellGold;
        TargetGold = targetDt.TargetGold;
        TargetCount = targetDt.TargetCount;
        TargetGoldMax = targetDt.TargetGoldMax;
    }

}
