/*
 * Holds the player's saved game state: settings flags, treasure counters, distance and damage
 * records, login tracking and progress ids. Load and Save read and write every persisted field
 * under a fixed string key in one ES2 file. Load uses each field's current value as the fallback,
 * so a missing file or key leaves the constructor defaults in place. After a save, the matching
 * security hash is refreshed through DataManager. Some mutators reach into other managers:
 * ReleaseUpgrade switches off ads.Inters, and AddDmg reports new damage records to achievements.
 */
using System;
using UnityEngine;

/// <summary>
/// ゲーム中に使用するデータのセット
/// </summary>
public class GameData : Data, ISave
{
    // --------------------------------------------------
    // 定数

    protected const string KEY_IS_PLAY = "IsPlay";
    protected const string KEY_IS_SOUND = "IsSound";
    protected const string KEY_IS_RATED = "IsRated";
    protected const string KEY_IS_HOWTO = "IsHowto";
    protected const string KEY_IS_UPGRADE = "IsUpgrade";
    protected const string KEY_IS_COMPOSE = "IsCompose";
    protected const string KEY_IS_SETTING_PAUSE = "IsSettingPause";
    protected const string KEY_DISTANCE = "Distance";
    protected const string KEY_DISTANCE_BEST = "DistanceBest";
    protected const string KEY_DISTANCE_TOTAL = "DistanceTotal";
    protected const string KEY_DMG_BEST = "DmgBest";
    protected const string KEY_TREASURE_CNT = "TreasureCnt";
    protected const string KEY_TREASURE_UP_CNT = "TreasureUpCnt";
    protected const string KEY_TREASURE_ACC_CNT = "TreasureAccCnt";
    protected const string KEY_REBORN_CNT = "RebornCnt";
    protected const string KEY_CLOSE_SEC = "CloseSec";
    protected const string KEY_LOGIN_DATE = "LoginDate";
    protected const string KEY_LOGIN_CNT = "LoginCnt";
    protected const string KEY_POLICY_ID = "PolicyId";
    protected const string KEY_SCENARIO_ID = "ScenarioId";
    protected const string KEY_TUTORIAL_ID = "TutorialId";

    // --------------------------------------------------

    /// <summary>
    /// BGM.SEフラグ
    /// </summary>
    protected bool _isPlay;

    /// <summary>
    /// サウンドフラグ
    /// </summary>
    protected bool _isSound = true;

    /// <summary>
    /// プレイレビューフラグ
    /// </summary>
    protected bool _isRated;

    public bool IsHowto;

    /// <summary>
    /// プレイフラグ
    /// </summary>
    public bool IsPlay
    {
        get { return _isPlay; }
        set { _isPlay = value; }
    }

    /// <summary>
    /// サウンドフラグ
    /// </summary>
    public bool IsSound
    {
        get { return _isSound; }
        set { _isSound = value; }
    }

    /// <summary>
    /// プレイレビューフラグ
    /// </summary>
    public bool IsRated
    {
        get { return _isRated; }
        set { _isRated = value; }
    }

    /// <summary>
    /// 開放メニュー用フラグ
    /// </summary>
    protected bool _isUpgrade;

    /// <summary>
    /// 開放メニュー用フラグ
    /// </summary>
    public bool IsUpgrade
    {
        get { return _isUpgrade; }
    }

    public bool IsCompose;

    /// <summary>
    /// 現在の宝箱カウント
    /// </summary>
    public IntValue TreasureCnt { get; protected set; }

    /// <summary>
    /// 現在の宝箱カウント（所持数上 UP）
    /// </summary>
    public IntValue TreasureUpCnt { get; protected set; }

    /// <summary>
    /// 現在の宝箱カウント（宝箱所持数 UP）
    /// </summary>
    public IntValue TreasureAccCnt { get; protected set; }

    public bool IsSettingPause = true;

    // 累積転生回数
    public int RebornCnt { get; protected set; }
    public double Distance { get; protected set; }
    public double DistanceBest { get; protected set; }
    public double DistanceTotal { get; protected set; }

    /// <summary>
    /// 単日積算ダメージ
    /// </summary>
    protected double _dmg;

    /// <summary>
    /// 単日積算ダメージ
    /// </summary>
    public double Dmg
    {
        get
        {
            return _dmg;
        }
    }

    /// <summary>
    /// 達成ダメージ
    /// </summary>
    public double DmgBest { get; protected set; }

    public long CloseSec { get; protected set; }
    /// <summary>
    /// True once at least 60 accumulated seconds have been added through AddCloseSec since the last
    /// ClearCloseSec or load.
    /// </summary>
    public bool IsCloseReward
    {
        get
        {
            return 60 <= CloseSec;
        }
    }

    public DateTime LoginDate { get; protected set; }
    public int LoginCnt { get; protected set; }

    public int PolicyId;
    public int ScenarioId;
    public int TutorialId;

    // --------------------------------------------------

    public GameData()
    {
        _classId = "Game";
        _baseFileName = "game.dat";

        RebornCnt = 0;

        CloseSec = 0;

        Distance = 0D;
        DistanceBest = 0D;
        DistanceTotal = 0D;
        DmgBest = 0D;
        LoginDate = default(DateTime);
        LoginCnt = 0;
        PolicyId = 0;
        ScenarioId = 0;
        TutorialId = 0;

        // The treasure counters start at zero. Load and Save touch only their Value, never
        // replacing these instances.
        TreasureCnt = IntValue.Create(0, string.Empty);
        TreasureUpCnt = IntValue.Create(0, string.Empty);
        TreasureAccCnt = IntValue.Create(0, string.Empty);
    }

    /// <summary>
    /// アップグレードを解放
    /// </summary>
    public bool ReleaseUpgrade()
    {
        // Returns false and does nothing if already released. Otherwise it sets the flag once and
        // disables ads.Inters, and Load relies on this to replay that side effect at startup.
        if (_isUpgrade) return false;

        // アップグレードフラグを有効化
        _isUpgrade = true;

        // 常時表示広告を停止
        var ads = AdsManager.Instance;
        ads.Inters.Enable = false;

        return true;
    }

    /// <summary>
    /// 転生
    /// </summary>
    public void Reborn()
    {
        // Rebirth counts up and restarts the current run's distance, while DistanceBest and
        // DistanceTotal are kept.
        RebornCnt++;
        Distance = 0;
    }

    /// <summary>
    /// 魔石を換算した値を取得
    /// </summary>
    public double GetGoldByGem(int gem)
    {
        // Converts gems to gold at 10 per best star count, with the star count raised to at least
        // 5, plus a 10% bonus for 100 or more gems. Example: StarCntBest 3 becomes 5 × 10 = 50 per
        // gem, and 100 gems give 5000 × 1.1 = 5500 once Math.Floor trims the float error.
        var instance = DataManager.Instance;

        // 進行で倒せるクエストモンスターのおおよその数値を利用する
        double gold = Math.Max(instance.Quest.StarCntBest, 5L) * 10f;
        var value = gold * gem;

        // トリガー回収の報酬ボーナスを掛ける
        if (100 <= gem) value *= 1.1f;

        return Math.Floor(value);
    }

    public void ClearDmg()
    {
        _dmg = 0D;
    }

    /// <summary>
    /// ダメージを加算
    /// </summary>
    public void AddDmg(double damage)
    {
        // Dmg accumulates until ClearDmg and is not saved, while DmgBest is. The achievement is
        // updated only when the running total passes the previous best.
        _dmg += damage;

        if (DmgBest < Dmg)
        {
            DmgBest = Math.Max(DmgBest, Dmg);

            var instance = DataManager.Instance;
            instance.Achievement.UpdateMax(AchievementId.DAMAGE_TOTAL, DmgBest);
        }
    }

    /// <summary>
    /// Distance is the current run and is zeroed by Reborn. DistanceTotal keeps growing across
    /// runs, and DistanceBest tracks the highest single-run value.
    /// </summary>
    public void AddDistance(double dis)
    {
        Distance += dis;
        DistanceTotal += dis;

        DistanceBest = Math.Max(DistanceBest, Distance);
    }

    public void ClearCloseSec()
    {
        CloseSec = 0;
    }

    public void AddCloseSec(long sec)
    {
        CloseSec += sec;
    }

    public void UpdateLoginDate()
    {
        LoginDate = DateTime.UtcNow;
    }

    /// <summary>
    /// True while LoginDate still holds default(DateTime), that is before UpdateLoginDate has run
    /// or a saved date has been loaded.
    /// </summary>
    public bool IsFirstLogin()
    {
        return LoginDate.CompareTo(default(DateTime)) <= 0;
    }

    public bool IsDailyLogin()
    {
        // Compares the stored login date with today's UTC date field by field and returns true as
        // soon as the year, month or day is larger, checked in that order. An equal date returns
        // false. The log prints both dates as yyyyMMdd.
        var dt = DateTime.UtcNow;
        Debug.LogFormat("ログインチェック： {0:0000}{1:00}{2:00} -> {3:0000}{4:00}{5:00}",
            LoginDate.Year,
            LoginDate.Month,
            LoginDate.Day,
            dt.Year,
            dt.Month,
            dt.Day);

        if (LoginDate.Year < dt.Year) return true;
        if (LoginDate.Month < dt.Month) return true;
        if (LoginDate.Day < dt.Day) return true;

        return false;
    }

    public int UpdateLoginCnt()
    {
        // Counts consecutive daily logins in a cycle of 1 to 5, using whole UTC days between the
        // stored LoginDate and today. A gap under 2 days (same day or next day) increments,
        // wrapping 6 back to 1. A gap of 2 or more days, including the first login from
        // default(DateTime), resets to 1. It reads LoginDate as the previous login, so it has to
        // run before UpdateLoginDate overwrites it.
        var lastDt = new DateTime(LoginDate.Year, LoginDate.Month, LoginDate.Day);
        var nowDt = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day);
        var diff = nowDt.Subtract(lastDt);
        Debug.LogFormat("差: {0}", diff.TotalDays);
        if (diff.TotalDays < 2)
        {
            LoginCnt++;
            if (5 < LoginCnt) LoginCnt = 1;
        }
        else
        {
            LoginCnt = 1;
        }
        return LoginCnt;
    }

    // --------------------------------------------------

    protected string GetFileId()
    {
        // Load and Save both build the ES2 reader and writer from this id, so they address the
        // same data.
        return GetDataFileWithParam(GetFileName(), "SAVE_PASSWORD_PLACEHOLDER");
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    public void Load()
    {
        // Existence is checked by the plain file name, while reading uses the parameterised file
        // id.
        if (ES2.Exists(GetFileName()))
        {
            using (var reader = ES2Reader.Create(GetFileId()))
            {
                _isPlay = GetVars(reader, KEY_IS_PLAY, _isPlay);
                _isSound = GetVars(reader, KEY_IS_SOUND, _isSound);
                _isRated = GetVars(reader, KEY_IS_RATED, _isRated);
                IsHowto = GetVars(reader, KEY_IS_HOWTO, IsHowto);

                // アップグレード解放済みの場合は解放時の処理を実行する
                var isUpgrade = GetVars(reader, KEY_IS_UPGRADE, _isUpgrade);
                // The saved upgrade flag is not assigned directly: ReleaseUpgrade sets _isUpgrade
                // and also reapplies its ad change.
                if (isUpgrade) ReleaseUpgrade();
                IsCompose = GetVars(reader, KEY_IS_COMPOSE, IsCompose);

                IsSettingPause = GetVars(reader, KEY_IS_SETTING_PAUSE, IsSettingPause);

                TreasureCnt.Value = GetVars(reader, KEY_TREASURE_CNT, TreasureCnt.Value);
                TreasureUpCnt.Value = GetVars(reader, KEY_TREASURE_UP_CNT, TreasureUpCnt.Value);
                TreasureAccCnt.Value = GetVars(reader, KEY_TREASURE_ACC_CNT, TreasureAccCnt.Value);
                RebornCnt = GetVars(reader, KEY_REBORN_CNT, RebornCnt);
                CloseSec = GetVars(reader, KEY_CLOSE_SEC, CloseSec);

                Distance = GetVars(reader, KEY_DISTANCE, Distance);
                DistanceBest = GetVars(reader, KEY_DISTANCE_BEST, DistanceBest);
                DistanceTotal = GetVars(reader, KEY_DISTANCE_TOTAL, DistanceTotal);
                DmgBest = GetVars(reader, KEY_DMG_BEST, DmgBest);

                LoginDate = GetVars(reader, KEY_LOGIN_DATE, LoginDate);
                LoginCnt = GetVars(reader, KEY_LOGIN_CNT, LoginCnt);
                PolicyId = GetVars(reader, KEY_POLICY_ID, PolicyId);
                ScenarioId = GetVars(reader, KEY_SCENARIO_ID, ScenarioId);
                TutorialId = GetVars(reader, KEY_TUTORIAL_ID, TutorialId);

                if (DataManager.IsDebug) Debug.Log("GameData: データを読み込みました。");
            }
        }
    }

    /// <summary>
    /// 保存
    /// </summary>
    public void Save()
    {
        // Writes the same keys Load reads. A field added to only one of the two methods either
        // resets on load or is never persisted.
        using (var writer = ES2Writer.Create(GetFileId()))
        {
            SetVars(writer, KEY_IS_PLAY, _isPlay);
            SetVars(writer, KEY_IS_SOUND, _isSound);
            SetVars(writer, KEY_IS_RATED, _isRated);
            SetVars(writer, KEY_IS_HOWTO, IsHowto);
            SetVars(writer, KEY_IS_UPGRADE, IsUpgrade);
            SetVars(writer, KEY_IS_COMPOSE, IsCompose);
            SetVars(writer, KEY_IS_SETTING_PAUSE, IsSettingPause);
            SetVars(writer, KEY_TREASURE_CNT, TreasureCnt.Value);
            SetVars(writer, KEY_TREASURE_UP_CNT, TreasureUpCnt.Value);
            SetVars(writer, KEY_TREASURE_ACC_CNT, TreasureAccCnt.Value);
            SetVars(writer, KEY_REBORN_CNT, RebornCnt);
            SetVars(writer, KEY_CLOSE_SEC, CloseSec);

            SetVars(writer, KEY_DISTANCE, Distance);
            SetVars(writer, KEY_DISTANCE_BEST, DistanceBest);
            SetVars(writer, KEY_DISTANCE_TOTAL, DistanceTotal);
            SetVars(writer, KEY_DMG_BEST, DmgBest);

            SetVars(writer, KEY_LOGIN_DATE, LoginDate);
            SetVars(writer, KEY_LOGIN_CNT, LoginCnt);
            SetVars(writer, KEY_POLICY_ID, PolicyId);
            SetVars(writer, KEY_SCENARIO_ID, ScenarioId);
            SetVars(writer, KEY_TUTORIAL_ID, TutorialId);

            writer.Save();

            if (DataManager.IsDebug) Debug.Log("GameData: データを保存しました。");
        }

        // The hash update runs after the writer block has saved and been disposed, so it follows
        // the finished write.
        var instance = DataManager.Instance;
        instance.Security.GetByFile(this).UpdateHash();
    }
}
