/*
 * Provides level-holding data. BaseLevelData keeps an IntValue level with a minimum of 0 and
 * builds the rich-text "LV x/max" label, and LevelData<T> adds a next-level object that is created
 * lazily and cached. Subclasses supply CreateNext and SetData. Levelup asks IsLevelup, copies the
 * next level's number and data into this object, then raises OnUpdate.
 */
using UnityEngine;

/// <summary>
/// 次レベルのデータを持つレベルデータ
/// </summary>
public abstract class LevelData<T> : BaseLevelData where T : BaseLevelData
{
    /// <summary>
    /// 次データ
    /// </summary>
    BaseLevelData _nextDt;

    /// <summary>
    /// 次データ
    /// </summary>
    public T Next
    {
        get
        {
            // 次のレベルが無い場合はなし
            var nextLv = Level.Value + 1;
            // At Level.Max there is no next level. Example: Value 9 with Max 10 asks for level 10,
            // while Value 10 returns null.
            if (Level.Max < nextLv) return null;

            // キャッシュされているデータを返す
            if (_nextDt != null && _nextDt.Level.Value == nextLv) return (T)_nextDt;

            // データを更新して返す
            _nextDt = CreateNext(nextLv);
            // The cache is rebuilt whenever the level has moved past the cached data, so after
            // Levelup the next call creates data for the new following level.
            return (T)_nextDt;
        }
    }

    /// <summary>
    /// 次データがあるか判定
    /// </summary>
    public bool IsNext
    {
        get
        {
            return Next != null;
        }
    }

    protected LevelData() : base()
    {
    }

    public virtual bool IsLevelup()
    {
        var next = Next;
        if (next == null) return false;

        return true;
    }

    public virtual bool Levelup()
    {
        // IsLevelup is virtual, so subclass rules such as cost checks also gate this path.
        if (!IsLevelup()) return false;

        T next = (T)Next;
        if (next == null) return false;

        // The level number is set before SetData copies the rest, and OnUpdate fires last, once
        // the object is fully updated.
        Level.Value = next.Level.Value;
        SetData(next);
        OnUpdate.Invoke(this);
        return true;
    }

    protected virtual BaseLevelData CreateNext(int level)
    {
        // Without an override there is never a next level, so IsNext is false and Levelup always
        // fails.
        return null;
    }

    protected abstract void SetData(BaseLevelData dt);
}

/// <summary>
/// レベルを持つデータ
/// </summary>
public class BaseLevelData : InfoData
{
    // ==============================================
    // 変数&プロパティ

    /// <summary>
    /// レベル
    /// </summary>
    public IntValue Level { get; protected set; }

    /// <summary>
    /// レベル文字列取得
    /// </summary>
    public string GetLvString(int baseSize, bool isRich = true, bool isLvMax = true)
    {
        var formatEt = StringFormatEntity.Create();
        formatEt.Value.Size = baseSize;
        // Title text is 70% of the base size and never below 1, so a base of 20 gives 14.
        formatEt.Title.Size = Mathf.Max(Mathf.RoundToInt(baseSize * 0.7f), 1);

        return GetCustomLvString(Level.Value, Level.Max, isRich, isLvMax, formatEt);
    }

    /// <summary>
    /// レベル表記
    /// </summary>
    public static string GetCustomLvString(int lv, int lvMax, bool isRich, bool isLvMax, StringFormatEntity formatEt = null)
    {
        var isUseFormatSet = formatEt != null;
        // Example with no format set and isRich and isLvMax on: lv 5 of 10 gives a title-coloured,
        // size-8 "LV", then "5" followed by "/10" in the sub colour at size 9. At lv 10, "/10"
        // gets no colour of its own and the whole "10/10" takes the max colour.
        var isMax = lvMax <= lv;

        var messageHead = "LV<size=2> </size>";
        var messageBody = lv.ToString();
        var messageFoot = isLvMax ? "/" + lvMax : string.Empty;

        if (isRich)
        {
            messageHead = messageHead.Color(isUseFormatSet ? formatEt.Title.Color : Constants.CLR_TITLE);
            // With a format set, a size of 0 or less skips the size tag; without one, the default
            // size of 8 applies.
            if (!isUseFormatSet || 0 < formatEt.Title.Size) messageHead = messageHead.Size(isUseFormatSet ? formatEt.Title.Size : 8);
        }

        if (isRich && !isMax)
        {
            messageFoot = messageFoot.Color(isUseFormatSet ? formatEt.Sub1.Color : Constants.CLR_SUB);
            if (!isUseFormatSet || 0 < formatEt.Sub1.Size) messageFoot = messageFoot.Size(isUseFormatSet ? formatEt.Sub1.Size : 9);
        }

        messageBody += messageFoot;

        if (isRich && isMax)
        {
            // 最大値色指定
            messageBody = messageBody.Color(Constants.CLR_MAX);
        }

        return messageHead + messageBody;
    }

    // ==============================================
    // メソッド

    protected BaseLevelData() : base()
    {
        Level = IntValue.Create(0, string.Empty);
        Level.Min = 0;
    }

    public override bool IsRelease
    {
        get
        {
            // Released once a positive maximum level is set.
            return 0 < Level.Max;
        }
    }
}
