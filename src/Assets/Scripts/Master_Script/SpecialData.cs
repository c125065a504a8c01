/*
 * Holds one special weapon's level data and runs its timed cycle from INIT to RUN to RECOVERY and
 * back to INIT, using DOTween timers. Create builds an instance for an id and level and has
 * SpecialMaster fill it. Run starts a linear tween over the run time; when it completes it calls
 * RunRecovery, which starts a recovery tween, and when that completes status returns to INIT. Both
 * phases share the single _tw field, so starting either one kills the other. RelationSave and
 * RelationLoad store the elapsed times and the status per Id, and loading restarts the tween that
 * matches the restored status.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 特別武器データクラス
/// </summary>
public class SpecialData : LevelData<SpecialData>, IEquipData, IPauseControl, IRelationSave
{
    /// <summary>
    /// 各クラスのキー
    /// </summary>
    #region IRelationSave members

    /// <summary>
    /// キー：ステータス
    /// </summary>
    protected const string KEY_STATUS = "Status";
    /// <summary>
    /// キー：効果時間
    /// </summary>
    protected const string KEY_RUN_TIME = "RunTime";
    /// <summary>
    /// キー：回復時間
    /// </summary>
    protected const string KEY_RECOVERY_TIME = "RecoveryTime";

    #endregion // IRelationSave members

    #region implementation

    /// <summary>
    /// 値
    /// </summary>
    protected double _value = 0;
    /// <summary>
    /// 効果時間
    /// </summary>
    protected float _runTime = 0;
    /// <summary>
    /// 回復時間
    /// </summary>
    protected float _recoveryTime = 0;
    /// <summary>
    /// プレイヤー解除レベル
    /// </summary>
    protected int _releasePlayerLevel = 0;

    /// <summary>
    /// タイマー
    /// </summary>
    protected Tween _tw = null;
    /// <summary>
    /// ステータス
    /// </summary>
    protected SpecialStatus _status = SpecialStatus.INIT;
    /// <summary>
    /// 名前
    /// </summary>
    protected string _name = string.Empty;
    /// <summary>
    /// タップフラグ
    /// </summary>
    /// <descripton>
    /// タップで動作開始か
    /// </descripton>
    public bool IsTap = true;
    /// <summary>
    /// 説明
    /// </summary>
    public string Explanation = string.Empty;
    /// <summary>
    /// 色
    /// </summary>
    public Color Color = Color.white;
    
    protected SpecialData()
    {
        // This is only the default key; RelationLoad and RelationSave replace it with
        // "Special_{Id}" so that each weapon's values are stored separately.
        _classId = "Special";
        RunTimeMax = 0;
        RecoveryTimeMax = 0;
        // Level starts at 0 with no name; Create overwrites its value and, when given one, its
        // max.
        Level = IntValue.Create(0, string.Empty);
    }

    /// <summary>
    /// 種類取得
    /// </summary>
    public int Id { get; protected set; }
    /// <summary>
    /// 所持数
    /// </summary>
    public long Count { get; set; }
    /// <summary>
    /// ステータス
    /// </summary>
    public SpecialStatus Status
    {
        get { return _status; }
        set
        {
            // Assigning through this property raises OnUpdate. Reborn and RelationLoad write
            // _status directly, so they change status without notifying.
            _status = value;
            OnUpdate(this);
        }
    }
    /// <summary>
    /// 名前
    /// </summary>
    public string Name { get { return _name; } }
    /// <summary>
    /// 効果値
    /// </summary>
    public double Value { get { return _value; } }
    /// <summary>
    /// 《装備依存値》稀少度
    /// </summary>
    public int Rare { get { return 0; } }
    /// <summary>
    /// 《装備依存値》レベルタイプ
    /// </summary>
    public EquipLevelType LevelType { get { return EquipLevelType.GOLD; } }
    /// <summary>
    /// 《特別武器依存値》効果時間最大
    /// </summary>
    public float RunTimeMax { get; protected set; }
    /// <summary>
    /// 《特別武器依存値》効果時間
    /// </summary>
    public float RunTime { get { return Mathf.Clamp(_runTime, 0f, RunTimeMax); } }
    /// <summary>
    /// 《特別武器依存値》効果時間(残り日時)
    /// </summary>
    public float RunTimeLeft { get { return RunTimeMax - RunTime; } }
    /// <summary>
    /// 《特別武器依存値》効果時間(残り日時)率
    /// </summary>
    public float RunTimeLeftRate { get { return (0 < RunTimeMax) ? Mathf.Clamp01(RunTimeLeft / RunTimeMax) : 1; } }
    /// <summary>
    /// 《特別武器依存値》効果時間動作中フラグ
    /// </summary>
    public bool IsRun { get { return (Status == SpecialStatus.RUN); } }
    /// <summary>
    /// 《特別武器依存値》回復時間最大
    /// </summary>
    public float RecoveryTimeMax { get; protected set; }
    /// <summary>
    /// 《特別武器依存値》回復時間
    /// </summary>
    public virtual float RecoveryTime { get { return (Status == SpecialStatus.RECOVERY) ? Mathf.Clamp(_recoveryTime, 0f, RecoveryTimeMax) : 0f; } }
    /// <summary>
    /// 《特別武器依存値》回復時間(残り日時)
    /// </summary>
    public float RecoveryTimeLeft { get { return RecoveryTimeMax - RecoveryTime; } }
    /// <summary>
    /// 《特別武器依存値》回復時間(残り日時)率
    /// </summary>
    public float RecoveryTimeRate { get { return Mathf.Clamp01(RecoveryTime / RecoveryTimeMax); } }
    /// <summary>
    /// 《装備依存値》目標ゴールド
    /// </summary>
    public double TargetGold { get; set; }
    /// <summary>
    /// 《装備依存値》目標ゴールド最大
    /// </summary>
    public double TargetGoldMax { get; set; }
    /// <summary>
    /// 《装備依存値》売却ゴールド
    /// </summary>
    public double SellGold { get { return 0; } }
    /// <summary>
    /// 《特別武器依存値》プレイヤー解除レベル
    /// </summary>
    public int ReleasePlayerLevel { get { return _releasePlayerLevel; } }
    /// <summary>
    /// 《装備依存値》タップ領域
    /// </summary>
    public Rect Bounds { get { return new Rect(); } }

    /// <summary>
    /// 《装備依存値》ステータス文字取得
    /// </summary>
    public string GetStatusString(bool isRich)
    {
        return string.Empty;
    }
    /// <summary>
    /// 《装備依存値》稀少度文字取得
    /// </summary>
    public string GetRareString(bool isRich)
    {
        return string.Empty;
    }
    /// <summary>
    /// 《装備依存値》複合レベル取得
    /// </summary>
    public int GetComposeLevel(IEquipData baseDt)
    {
        return 0;
    }
    /// <summary>
    /// 《装備依存値》複合上限値
    /// </summary>
    public virtual int ComposeLevelLimit { get { return 0; } }
    /// <summary>
    /// 《装備依存値》ステータス比較文字列取得
    /// </summary>
    public virtual StatusCompareEntity GetCompareStatusEntity(StatusData targetDt, bool isRich)
    {
        // Returns a new entity with nothing added to it; subclasses can override this to supply
        // comparison lines.
        StatusCompareEntity coEntity = StatusCompareEntity.Create();
        return coEntity;
    }
    /// <summary>
    /// 生成
    /// </summary>
    public static SpecialData Create(int id, int lv, int lvMax)
    {
        SpecialData dt = new SpecialData();
        dt.Id = id;
        dt.Level.Value = lv;
        // If lvMax is 0 or less, Level keeps the Max it already had.
        if(0 < lvMax)
        {
            dt.Level.Max = lvMax;
        }
        // If Level.IsInclude rejects lv, Create returns null instead of an unfilled object, and
        // CreateNext passes that null on.
        if (!dt.Level.IsInclude(lv))
        {
            return null;
        }
        // The master table fills in this id and level's values, such as name, times and gold.
        SpecialMaster.SetData(dt, id, lv);
        return dt;
    }
    /// <summary>
    /// デストラクタ
    /// </summary>
    ~SpecialData()
    {
        // Kills any timer this object still owns when it is collected.
        ClearTween();
    }
    /// <summary>
    /// 動作を一時停止
    /// </summary>
    public void Pause()
    {
        // Pause and Resume act only on the current tween, so whichever phase is running freezes
        // and later continues from its elapsed point.
        if(_tw != null)
        {
            _tw.Pause();
        }
    }
    /// <summary>
    /// 動作を再開
    /// </summary>
    public void Resume()
    {
        if(_tw != null)
        {
            _tw.Play();
        }
    }
    /// <summary>
    /// レベルアップ実行可能か
    /// </summary>
    public override bool IsLevelup()
    {
        // Level-up is possible only when a next level exists and the held gold can cover that
        // level's TargetGold.
        SpecialData next = Next;
        if (next == null)
        {
            return false;
        }
        DataManager dMng = DataManager.Instance;
        return dMng.GoldAmount.CanUse(next.TargetGold);
    }
    /// <summary>
    /// レベルアップ
    /// </summary>
    public override bool Levelup()
    {
        if (!IsLevelup())
        {
            return false;
        }

        DataManager dMng = DataManager.Instance;
        SpecialData next = Next;
        if (next == null)
        {
            return false;
        }
        // The cost is read from the next level before base.Levelup changes this object, and that
        // amount is then spent.
        double value = next.TargetGold;
        if (!base.Levelup())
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
    public virtual void Reborn()
    {
        // Clears the timers and status directly, with no OnUpdate, then clears Info. With status
        // at INIT, UpdateLoad's SetRun and SetRecovery both return without starting a tween.
        ClearTween();
        _runTime = 0f;
        _recoveryTime = 0f;

        _status = SpecialStatus.INIT;

        Info.IsClear = true;
        Info.Clear();

        UpdateLoad();
    }
    
    /// <summary>
    /// 名前文字取得
    /// </summary>
    public string GetNameString(bool isRich, bool isEquip = false)
    {
        string str = string.Empty;
        if(isEquip)
        {
            str += "E ";
        }
        str += Name;
        // When equipped, the text becomes "E " plus the name in CLR_EQUIP; otherwise it is the
        // name in CLR_STD.
        str = ClassEx.Color(str, isEquip ? Constants.CLR_EQUIP : Constants.CLR_STD);
        return str;
    }
    /// <summary>
    /// 次のデータを生成
    /// </summary>
    protected override BaseLevelData CreateNext(int level)
    {
        // Keeps the same Id and max level, so only the level differs.
        return Create(Id, level, Level.Max);
    }
    /// <summary>
    /// Same reset as Reborn's timers, but it goes through the Status property, so listeners are
    /// notified.
    /// </summary>
    public virtual void RunClear()
    {
        ClearTween();
        _runTime = 0f;
        _recoveryTime = 0f;
        Status = SpecialStatus.INIT;
    }
    /// <summary>
    /// 効果を敵に有効にする
    /// </summary>
    public virtual bool Run()
    {
        // Only an idle weapon can start. During RUN or RECOVERY this returns false and nothing is
        // counted.
        if (Status != SpecialStatus.INIT)
        {
            return false;
        }

        Status = SpecialStatus.RUN;

        _runTime = 0f;
        _recoveryTime = 0f;
        SetRun();

        // The SP_CNT achievement grows by 1 for each successful start.
        DataManager.Instance.Achievement.Add(AchievementId.SP_CNT, 1d);

        return true;
    }
    /// <summary>
    /// 効果時間終了
    /// </summary>
    public virtual void RunRecovery()
    {
        // Runs only from RUN, normally when the run tween completes; calling it at any other time
        // does nothing.
        if (Status == SpecialStatus.RUN)
        {
            ClearTween();
            _runTime = 0f;
            _recoveryTime = 0f;
            Status = SpecialStatus.RECOVERY;
            SetRecovery();
        }
    }
    /// <summary>
    /// 《ペット》回復時間を設定
    /// </summary>
    protected virtual void SetRecoveryTime(float time)
    {
        // Moves the recovery tween to the given elapsed time. It is ignored unless recovery is
        // active with a live, unfinished tween.
        if (Status != SpecialStatus.RECOVERY)
        {
            return;
        }
        if (_tw == null)
        {
            return;
        }
        if (_tw.IsComplete())
        {
            return;
        }
        // Passing isPlaying to Goto keeps a paused tween paused and a playing one playing after
        // the jump.
        bool isPlaying = _tw.IsPlaying();
        if (isPlaying)
        {
            _tw.Pause();
        }
        _tw.Goto(time, isPlaying);
    }
    /// <summary>
    /// 経過時間をログ出力する
    /// </summary>
    public void Test()
    {
        // Logs the elapsed time of whichever tween currently exists.
        if (_tw != null)
        {
            Debug.LogFormat("{0}", _tw.Elapsed());
        }
    }
    /// <summary>
    /// 残り時間を追加する
    /// </summary>
    public virtual void AddRecoveryTime(float time)
    {
        if (_tw != null)
        {
            // Advances the elapsed position. For example, with RecoveryTimeMax 60 and 10 s
            // elapsed, adding 20 moves the tween to 30 s, leaving 30 s of recovery.
            SetRecoveryTime(_tw.Elapsed() + time);
        }
    }
    /// <summary>
    /// タイマー消去
    /// </summary>
    protected void ClearTween()
    {
        if(_tw != null)
        {
            // _tw is set to null after Kill so that every null check elsewhere sees that no timer
            // is active.
            _tw.Kill();
            _tw = null;
        }
    }
    /// <summary>
    /// 効果時間を設定
    /// </summary>
    protected void SetRun()
    {
        if (Status != SpecialStatus.RUN)
        {
            return;
        }

        ClearTween();
        // The duration RunTimeMax - _runTime lets a restored run resume. For example, with
        // RunTimeMax 10 and _runTime 4, the tween goes from 4 to 10 over 6 s, and linear easing
        // keeps _runTime equal to the run seconds elapsed.
        _tw = DOVirtual.Float(_runTime, RunTimeMax, RunTimeMax - _runTime, (float value) =>
        {
            _runTime = value;
        })
        .OnComplete(() =>
        {
            // When the run ends, the tween's completion moves the weapon into recovery.
            RunRecovery();
        })
        .SetEase(Ease.Linear);
    }
    /// <summary>
    /// 回復時間を設定
    /// </summary>
    protected virtual void SetRecovery()
    {
        if (Status != SpecialStatus.RECOVERY)
        {
            return;
        }

        ClearTween();
        _runTime = 0f;
        // Resumes the same way as SetRun, from _recoveryTime up to RecoveryTimeMax over the
        // remaining seconds.
        _tw = DOVirtual.Float(_recoveryTime, RecoveryTimeMax, RecoveryTimeMax - _recoveryTime, (float value) =>
        {
            _recoveryTime = value;
        })
        .OnComplete(() =>
        {
            OnRecoveryEnded();
        })
        .SetEase(Ease.Linear);
    }
    /// <summary>
    /// 回復完了時処理
    /// </summary>
    protected virtual void OnRecoveryEnded()
    {
        ClearTween();

        // Set through the property so listeners are notified, and Run is allowed again.
        Status = SpecialStatus.INIT;
    }
    /// <summary>
    /// データ設定
    /// </summary>
    public void SetData(string name, double value, float runTime, float recoveryTime, double gold, int releasePlayerLevel, Color clr)
    {
        _name = name;
        _value = value;

        // These maxima are the upper bounds used to clamp RunTime and RecoveryTime and to set the
        // tween lengths.
        RunTimeMax = runTime;
        RecoveryTimeMax = recoveryTime;
        TargetGold = gold;
        _releasePlayerLevel = releasePlayerLevel;
        Color = clr;
    }
    /// <summary>
    /// データ設定
    /// </summary>
    protected override void SetData(BaseLevelData dt)
    {
        SpecialData specialData = dt as SpecialData;
        if (specialData == null)
        {
            return;
        }

        // Copies the other level's values but passes 0 for gold, so this object's TargetGold
        // becomes 0.
        SetData(specialData.Name, specialData.Value, specialData.RunTimeMax, specialData.RecoveryTimeMax, 0, specialData.ReleasePlayerLevel, specialData.Color);
        Explanation = specialData.Explanation;
    }

    #endregion // implementation

    #region IRelationSave members

    public virtual void RelationLoad(ES2Reader reader)
    {
        _classId = string.Format("Special_{0}", Id);
        
        // The current values are passed as the fallbacks for keys that were not saved.
        _runTime = GetVars<float>(reader, KEY_RUN_TIME, _runTime);
        _recoveryTime = GetVars<float>(reader, KEY_RECOVERY_TIME, _recoveryTime);
        // Status is stored as an int and cast back to SpecialStatus.
        _status = (SpecialStatus)GetVars<int>(reader, KEY_STATUS, (int)_status);

        // Only one of SetRun and SetRecovery passes its status check, so at most one tween
        // restarts, continuing from the loaded elapsed time.
        UpdateLoad();
    }
    protected virtual void UpdateLoad()
    {
        SetRun();
        SetRecovery();
    }
    public virtual void RelationSave(ES2Writer writer)
    {
        _classId = string.Format("Special_{0}", Id);

        // The elapsed times are saved, not the remaining ones, so loading can resume a phase
        // part-way.
        SetVars<float>(writer, KEY_RUN_TIME, _runTime);
        SetVars<float>(writer, KEY_RECOVERY_TIME, _recoveryTime);
        SetVars<int>(writer, KEY_STATUS, (int)_status);
    }

    #endregion // IRelationSave members
}
