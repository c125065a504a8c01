/*
 * Holds one quest branch: its fixed settings (inner name, boss flag, star flag) and its saved
 * progress (best star count, plays, clears). Create assigns the ids first, then the serial number
 * from QuestControlData, then the settings. GetStarResult turns a play result into a star count.
 * AddResult records it, keeps the best count, reports to DataManager.Instance.Quest and raises
 * OnUpdate for the parent QuestData. The three progress values are stored under fixed keys.
 */
using UnityEngine;

public class QuestDetailData : Data, IRelationSave
{
    /// <summary>
    /// Keys under which RelationLoad and RelationSave read and write the three progress values.
    /// </summary>
    protected
    const string KEY_STAR_CNT = "StarCnt";
    protected
    const string KEY_PLAY_CNT = "PlayCnt";
    protected
    const string KEY_CLEAR_CNT = "ClearCnt";

    protected
    long _playCnt;
    protected
    long _clearCnt;
    protected
    bool _isBoss;
    protected
    bool _isStar;
    protected
    string _innerName = string.Empty;

    // コンストラクタ
    protected QuestDetailData()
    {
        StarCnt = 0;
    }

    // クエスト番号
    public int QuestId { get; protected set; }

    // 枝番号
    public int DetailId { get; protected set; }

    // セリアル番号
    public int SerialNum { get; protected set; }

    // 親クラス取得
    public QuestData Parent { get; protected set; }

    // 内部名
    public string InnerName
    {
        get
        {
            return _innerName;
        }
    }

    //--------------------

    // 獲得済み星
    public long StarCnt { get; protected set; }

    // 獲得可能な星
    public long StarCntMax
    {
        get
        {
            // Non-star branches have a maximum of 0, so AddResult clamps any star count they
            // report down to 0.
            if (IsStar == true)
            {
                return 5;
            }
            else
            {
                return 0;
            }
        }
    }

    // プレイ回数
    public long PlayCnt
    {
        get
        {
            return _playCnt;
        }
    }

    // クリア回数
    public long ClearCnt
    {
        get
        {
            return _clearCnt;
        }
    }

    // ボス戦か
    public bool IsBoss
    {
        get
        {
            return _isBoss;
        }
    }

    // 星が獲得可能か判定
    public bool IsStar
    {
        get
        {
            return _isStar;
        }
    }

    //--------------------

    // 名前取得
    public string GetName()
    {
        return _innerName;
    }

    // ゲーム内の名前を取得
    public string GetGameName()
    {
        return _innerName;
    }

    //--------------------


    // 生成
    static public QuestDetailData Create(int questId, int detailId, string innerName, bool isBoss, bool isSecret, bool isStar)
    {
        var obj = new QuestDetailData();
        obj.QuestId = questId;
        obj.DetailId = detailId;
        // Needs QuestId and DetailId already set, which is why they are assigned on the lines
        // above.
        obj.SerialNum = QuestControlData.GetSerial(obj.QuestId, obj.DetailId);
        obj.SetData(innerName, isBoss, isSecret, isStar);
        return obj;
    }

    // 獲得星を結果から取得
    public long GetStarResult(bool isClear, float time, float hpRate)
    {
        long starCnt = 0;
        // A cleared star branch earns 1 star, plus 0–2 for time and 0–2 for HP, so at most 5.
        // Example: a normal branch cleared in 40.7 s with hpRate 0.6 gives 1 + 1 + 1 = 3.
        if (IsStar == false)
        {
            return 0;
        }

        if (isClear == true)
        {
            starCnt++;
            starCnt += GetStarByTime(time);
            starCnt += GetStarByHpRate(hpRate);
        }
        return starCnt;
    }

    // 獲得数を取得
    public long GetStarByTime(float time)
    {
        long starCnt = 0;
        // Flooring means 30.9 s counts as 30 s, which still earns 2 stars on a normal branch.
        time = Mathf.Floor(time); // 小数点以下を切り捨てた秒数

        // Boss branches use the looser limits of 45 s and 90 s, while normal branches use 30 s and
        // 75 s. Times past the upper limit earn nothing.
        if (_isBoss == true)
        {
            if (time <= 45f)
            {
                starCnt += 2;
            }
            else if (time <= 90f)
            {
                starCnt++;
            }
        }
        else
        {
            if (time <= 30f)
            {
                starCnt += 2;
            }
            else if (time <= 75f)
            {
                starCnt++;
            }
        }
        return starCnt;
    }

    // 獲得数を取得
    public long GetStarByHpRate(float hpRate)
    {
        long starCnt = 0;
        // At 0.9 or above the result is 2 stars; from 0.5 up to just below 0.9 it is 1; below 0.5
        // it is 0. A rate of exactly 0.5 earns 1.
        if (0.9f <= hpRate)
        {
            starCnt += 2;
        }
        else if (0.5f <= hpRate)
        {
            starCnt++;
        }
        return starCnt;
    }

    // 結果を加算
    public void AddResult(bool isClear, long starCnt, bool isTouch)
    {
        // Every call counts as a play; only a cleared result adds a clear and can change StarCnt.
        _playCnt++;
        // クリアした場合
        if (isClear == true)
        {
            _clearCnt++;
            // Clamps to the range 0 to StarCntMax. Example: 7 on a star branch becomes 5, and a
            // stored 3 stays 3 if the new count is 2, because only higher counts replace it.
            if (starCnt > StarCntMax)
            {
                starCnt = StarCntMax;
            }
            else if (starCnt < 0)
            {
                starCnt = 0;
            }

            if (StarCnt < starCnt) StarCnt = starCnt;
        }

        // DataManagerにクリア回数を加算
        DataManager.Instance.Quest.AddCntTotal(isClear, starCnt, isTouch);
        // The parent QuestData listens to this event and recounts its totals.
        OnUpdate(this);
    }

    // 進捗データを完全リセット
    public void Reborn()
    {
        // Raises no event; QuestData.Reborn recomputes its totals itself after resetting every
        // branch.
        StarCnt = 0;
        _playCnt = 0;
        _clearCnt = 0;
    }

    // データ設定
    public void SetData(string innerName, bool isBoss, bool isSecret, bool isStar)
    {
        // Uses DetailId, so that must be set first, as Create does.
        _classId = string.Format("Detail_{0}", DetailId);
        _innerName = innerName;
        _isBoss = isBoss;
        _isStar = isStar;
    }

    // データの読み込み
    public void RelationLoad(ES2Reader reader)
    {
        StarCnt = GetVars(reader, KEY_STAR_CNT, StarCnt);
        _playCnt = GetVars(reader, KEY_PLAY_CNT, _playCnt);
        _clearCnt = GetVars(reader, KEY_CLEAR_CNT, _clearCnt);
    }

    // データの書き込み
    public void RelationSave(ES2Writer writer)
    {
        SetVars(writer, KEY_STAR_CNT, StarCnt);
        SetVars(writer, KEY_PLAY_CNT, _playCnt);
        SetVars(writer, KEY_CLEAR_CNT, _clearCnt);
    }
}
