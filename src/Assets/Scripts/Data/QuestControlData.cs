/*
 * Tracks quest progress as a serial number that moves forward on a clear and back on most
 * failures, and maps it to a quest id and a sub-stage id. Alongside it, it keeps play, clear and
 * star counters, streak counters fed to achievements, an adaptive quest level, and a treasure
 * level derived from the best star count. UpdateQuest rebuilds a three-entry List of QuestData
 * (previous, current and next quest) whenever the current quest changes, and routes each entry's
 * OnUpdate event to UpdateCnt. PlayCnt, ClearCnt, StarCnt and StarCntMax add the current quest's
 * own totals to the _last* sums folded in from quests already left. Load and Save persist every
 * field, plus the selected quest's data, in one ES2 file, and Save then refreshes the security
 * hash.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestControlData : ControlData<QuestData>, ISave
{
    protected
    const string KEY_LAST_PLAY_CNT = "LastPlayCnt";
    protected
    const string KEY_LAST_CLEAR_CNT = "LastClearCnt";
    protected
    const string KEY_LAST_STAR_CNT = "LastStarCnt";
    protected
    const string KEY_LAST_STAR_CNT_MAX = "LastStarCntMax";
    protected
    const string KEY_PLAY_CNT_TOTAL = "PlayCntTotal";
    protected
    const string KEY_CLEAR_CNT_TOTAL = "ClearCntTotal";
    protected
    const string KEY_STAR_CNT_BEST = "StarCntBest";
    protected
    const string KEY_STAR_CNT_BEST_MAX = "StarCntBestMax";
    protected
    const string KEY_QUEST_LEVEL = "QuestLevel";
    protected
    const string KEY_QUEST_LEVEL_CNT = "QuestLevelCnt";
    protected
    const string KEY_LAST_QUEST_LEVEL_SERIAL = "LastQuestLevelSerial";
    protected
    const string KEY_IS_REPEAT = "IsRepeat";
    protected
    const string KEY_IS_BOSS = "IsBoss";
    protected
    const string KEY_CURRENT_SERIAL = "CurrentSerial";
    protected
    const string KEY_SERIAL_BEST = "SerialBest";
    protected
    const string KEY_LAST_TREASURE_SERIAL = "LastTreasureSerial";
    protected
    const string KEY_CLEAR_CNT_NO_DEATH = "ClearCntNoDeath";
    protected
    const string KEY_CLEAR_CNT_INIT_EQUIP = "ClearCntInitEquip";
    protected
    const string KEY_CLEAR_CNT_NO_TAP = "ClearCntNoTap";
    protected
    const string KEY_CLEAR_CNT_STAR_MAX = "ClearCntStarMax";

    /// <summary>
    /// Serials run from 1 to 1000000; GetNextSerial and GetPrevSerial clamp to this range.
    /// </summary>
    public
    const int SERIAL_MIN = 1;
    public
    const int SERIAL_MAX = 1000000;
    public
    const int QUEST_LEVEL_MIN = 1;
    /// <summary>
    /// QuestLevel is always clamped to 1..3 when it is raised or lowered.
    /// </summary>
    public
    const int QUEST_LEVEL_MAX = 3;

    /// <summary>
    /// The _last* sums hold counts from quests the player has already moved away from. UpdateQuest
    /// adds to them only when called with isSaveReady true, and Reborn is the only place that
    /// zeroes them.
    /// </summary>
    protected
    long _lastPlayCnt;
    protected
    long _lastClearCnt;
    protected
    long _lastStarCnt;
    protected
    long _lastStarCntMax;
    /// <summary>
    /// When true, a clear in UpdateQuestId leaves the serial where it is.
    /// </summary>
    public
    bool IsQuestRepeat;
    public
    bool IsBoss;
    /// <summary>
    /// Set by UpdateQuestId and Reborn, and exposed read-only through LastMoveStatus.
    /// </summary>
    protected
    QuestMoveStatus _lastMoveStatus;

    protected QuestControlData()
    {
        _classId = "QuestCtl";
        _baseFileName = string.Format("quest.dat");
        PlayCntTotal = 0;
        ClearCntTotal = 0;
        StarCntBest = 0;
        StarCntBestMax = 0;
        QuestLevel = QUEST_LEVEL_MIN;
        QuestLevelCnt = 0;
        LastQuestLevelSerial = 0;
        ClearCntNoDeath = 0;
        ClearCntInitEquip = 0;
        ClearCntNoTap = 0;
        ClearCntStarMax = 0;
        _lastMoveStatus = QuestMoveStatus.NONE;
        // These IntValue objects are created once here. Load and Reborn later change only their
        // Value.
        CurrentSerial = IntValue.Create(SERIAL_MIN, string.Empty);
        LastTreasureSerial = IntValue.Create(0, string.Empty);
        SerialBest = 0;
        _prevSerial = 0;
        TreasureLevel = IntValue.Create(1, string.Empty);

        // CurrentSerial must exist before this call because CurrentQuestId reads it. Serial 1
        // builds a list for quests 20, 1 and 2.
        UpdateQuest(CurrentQuestId, false);
    }

    // TREASUREレベル
    public IntValue TreasureLevel { get; protected set; }

    // TREASUREレベルアップに必要な星の数
    public long TreasureLevelNext { get; protected set; }

    // 最終結果クリア単位でのプレイ回数
    public long PlayCnt
    {
        get
        {
            // This adds the current quest's own count to the sum from earlier quests, so it keeps
            // growing across quest changes until Reborn.
            return SelectedQuest().PlayCnt + _lastPlayCnt;
        }
    }

    // 最終結果クリア単位でのクリア回数
    public long ClearCnt
    {
        get
        {
            return SelectedQuest().ClearCnt + _lastClearCnt;
        }
    }

    // 最終結果クリア単位での獲得済み星
    public long StarCnt
    {
        get
        {
            return SelectedQuest().StarCnt + _lastStarCnt;
        }
    }

    // 最終結果クリア単位での獲得可能な星
    public long StarCntMax
    {
        get
        {
            return SelectedQuest().StarCntMax + _lastStarCntMax;
        }
    }

    // 記録上のプレイ回数
    public long PlayCntTotal { get; protected set; }

    // 記録上のクリア回数
    public long ClearCntTotal { get; protected set; }

    // 記録上の最高獲得星
    public long StarCntBest { get; protected set; }

    // 記録上の最高獲得可能星
    public long StarCntBestMax { get; protected set; }

    // ノーデス数
    public long ClearCntNoDeath { get; protected set; }

    // 初期装備クリア数
    public long ClearCntInitEquip { get; protected set; }

    // 放置クリア数
    public long ClearCntNoTap { get; protected set; }

    // 星MAXクリア数
    public long ClearCntStarMax { get; protected set; }

    //--------------------------------------

    // クエストレベル
    public int QuestLevel { get; protected set; }

    // クエストレベルカウント
    public int QuestLevelCnt { get; protected set; }

    // クエストレベルが変化したセリアル番号
    public int LastQuestLevelSerial { get; protected set; }

    // 現在のセリアル番号
    public IntValue CurrentSerial { get; protected set; }

    // 記録上のセリアル番号
    public int SerialBest { get; protected set; }

    // 前回のセリアル番号
    public int _prevSerial { get; protected set; }

    // 開封したTREASUREのセリアル番号
    public IntValue LastTreasureSerial { get; protected set; }

    //--------------------------------------

    // セリアル番号の移動状態
    public QuestMoveStatus LastMoveStatus
    {
        get
        {
            return _lastMoveStatus;
        }
    }

    // クエスト番号に変更があったか
    public bool IsUpdateQuestId
    {
        get
        {
            // A _prevSerial of 0 maps to quest 20 (ceil 0 is 0, and 0 wraps to 20). Before the
            // first UpdateQuestId after construction, this therefore reports a change whenever the
            // serial is in quest 1. After Load, _prevSerial equals the current serial, so it
            // reports no change.
            var prevQuestId = GetQuestId(_prevSerial);
            var nextQuestId = GetQuestId(CurrentSerial.Value);
            Debug.LogFormat("IsUpdateQuestId: 前回:{0}, 今回:{1} = {2}", prevQuestId, nextQuestId, prevQuestId != nextQuestId);
            return (prevQuestId != nextQuestId);
        }
    }

    // 生成
    static public QuestControlData Create()
    {
        var obj = new QuestControlData();
        return obj;
    }

    // 破棄
    ~QuestControlData()
    {
        // Detaches OnUpdateQuest from every entry still in the list.
        for (int i = 0; i < List.Count; i++)
        {
            List[i].OnUpdate -= OnUpdateQuest;
        }
    }

    //--------------------------------------

    // 初期ステージかを確認
    public bool GetIsTutorialStage()
    {
        var dm = DataManager.Instance;
        // ClearCnt includes the sums from earlier quests, so a single clear anywhere ends the
        // tutorial state, and so does any reborn.
        if (0 < dm.Quest.ClearCnt) return false;
        if (0 < dm.Game.RebornCnt) return false;
        return true;
    }

    // セリアル番号取得
    static public int GetSerial(int questId, int detailId)
    {
        // Ten sub-stages per quest. For example, quest 3, detail 4 gives (3-1)*10+4 = 24.
        return (questId - 1) * 10 + detailId;
    }

    // セリアル番号からクエスト番号の取得
    static public int GetQuestId(int serial)
    {
        // 20問制
        int questId = Mathf.CeilToInt((float)serial / 10f);
        // Quest ids wrap every 20 quests. Serial 24 gives ceil(2.4) = 3; serial 200 gives 20 % 20
        // = 0, which becomes 20; serial 210 gives 21 % 20 = 1.
        questId %= 20;
        if (questId == 0) questId = 20;
        return questId;
    }

    // セリアル番号からクエスト枝番号の取得
    static public int GetDetailId(int serial)
    {
        // Details run from 1 to 10. Serial 24 gives 4, and serial 30 gives 0, which becomes 10.
        int detailId = serial % 10;
        if (detailId == 0) detailId = 10;
        return detailId;
    }

    // ベースクエスト取得
    public QuestData GetBaseQuest(int questId)
    {
        // Returns a new QuestData that is not placed in List and not subscribed to OnUpdateQuest.
        return QuestData.Create(questId);
    }

    // リストからクエスト取得
    protected QuestData GetQuest(int questId)
    {
        // Searches only the three loaded entries and skips null slots. A quest outside previous,
        // current and next yields null, and so does every detail lookup built on it.
        for (int i = 0; i < List.Count; i++)
        {
            if (List[i] == null) continue;
            if (List[i].Id == questId)
            {
                return List[i];
            }
        }
        return null;
    }

    // クエスト詳細取得
    public QuestDetailData GetDetail(int questId, int detailId)
    {
        var quest = GetQuest(questId);
        if (quest == null) return null;
        return quest.GetDetail(detailId);
    }

    // クエスト詳細取得
    public QuestDetailData GetDetail(int serial)
    {
        // For example, serial 30 resolves to quest 3, detail 10.
        int questId = GetQuestId(serial);
        int detailId = GetDetailId(serial);
        return GetDetail(questId, detailId);
    }

    // 現在のクエスト取得
    public QuestData SelectedQuest()
    {
        int questId = CurrentQuestId;
        return GetQuest(questId);
    }

    // 現在のクエスト詳細取得
    public QuestDetailData SelectedDetail()
    {
        int questId = CurrentQuestId;
        int detailId = CurrentQuestDetailId;
        return GetDetail(questId, detailId);
    }

    // 現在のクエスト取得
    public int CurrentQuestId
    {
        get
        {
            return GetQuestId(CurrentSerial.Value);
        }
    }

    // 現在のクエスト詳細取得
    public int CurrentQuestDetailId
    {
        get
        {
            return GetDetailId(CurrentSerial.Value);
        }
    }

    // セリアル番号手動設定(制限なし)
    public void SetQuestSerialForTest(int serial)
    {
        // Writes the serial without calling UpdateQuest, so List is not rebuilt. SelectedQuest
        // finds the new quest only if it is already one of the three loaded entries.
        CurrentSerial.Value = serial;
    }

    // 前のセリアル番号取得
    public int GetPrevSerial()
    {
        // Never goes below 1, so from serial 1 the previous serial is still 1.
        return Mathf.Max(CurrentSerial.Value - 1, 1);
    }

    // 次のセリアル番号取得
    public int GetNextSerial()
    {
        // Never passes SERIAL_MAX, so at the cap the next serial equals the current one.
        return Mathf.Min(CurrentSerial.Value + 1, SERIAL_MAX);
    }

    // クリア結果を記録する
    // リスト入れ替え
    protected void UpdateQuest(int questId, bool isSaveReady)
    {
        // リストに格納されているデータが更新するデータと等しければ処理を抜ける
        if (2 <= List.Count)
        {
            // Slot 1 holds the current quest. If it already matches, the existing entries and
            // their subscriptions are kept and nothing is folded into the sums.
            if (List[1].Id == questId)
            {
                return;
            }

            // キャッシュを更新
            if (isSaveReady == true)
            {
                // The outgoing current quest's totals are added to the sums before its object is
                // discarded, so the aggregate properties do not drop.
                var data = List[1];
                _lastPlayCnt += data.PlayCnt;
                _lastClearCnt += data.ClearCnt;
                _lastStarCnt += data.StarCnt;
                _lastStarCntMax += data.StarCntMax;
            }
        }

        // 一時的に格納していたデータを剥がす
        while (0 < List.Count)
        {
            // Each entry is unsubscribed before removal, so discarded QuestData objects no longer
            // trigger UpdateCnt.
            var data = List[0];
            if (data != null)
            {
                data.OnUpdate -= OnUpdateQuest;
            }
            List.RemoveAt(0);
        }

        // 新規データを生成
        for (int i = 0; i < 3; i++)
        {
            // The ids go through GetSerial and GetQuestId so that they wrap. Quest 1 yields 20, 1,
            // 2, and quest 20 yields 19, 20, 1.
            int tmpId = questId - 1 + i;
            tmpId = GetQuestId(GetSerial(tmpId, 1));
            if (Mathf.CeilToInt(1 / 10f) <= tmpId && tmpId <= Mathf.CeilToInt(SERIAL_MAX / 10f))
            {
                // Every rebuild creates fresh QuestData objects through QuestData.Create.
                var data = QuestData.Create(tmpId);
                data.OnUpdate += OnUpdateQuest;
                List.Add(data);
            }
            else
            {
                List.Add(null);
            }
        }
    }

    // クエストIDを更新
    public void UpdateQuestId(GameEndType type)
    {
        int prevSerial = CurrentSerial.Value;
        // The old serial is recorded first so that IsUpdateQuestId can compare it with the serial
        // chosen below.
        _prevSerial = prevSerial;

        // ゲーム基本結果の判定
        if (type == GameEndType.CLEAR)
        {
            // リピートモードの場合は変更しない
            if (IsQuestRepeat)
            {
                _lastMoveStatus = QuestMoveStatus.NONE;
            }
            else
            {
                int nextSerial = GetNextSerial();
                // NEXT is reported only if the serial actually moved, which fails only at
                // SERIAL_MAX.
                _lastMoveStatus = prevSerial == nextSerial ? QuestMoveStatus.NONE : QuestMoveStatus.NEXT;
                CurrentSerial.Value = nextSerial;
            }
        }
        else
        {
            // ボスはそのままリトライ可能
            if (GetDetailId(prevSerial) == 1 || GetDetailId(prevSerial) == 6)
            {
                // A failure on detail 1 or 6 keeps the same serial, for example a failure at
                // serial 26.
                _lastMoveStatus = QuestMoveStatus.NONE;
                CurrentSerial.Value = prevSerial;
            }
            else
            {
                int prevSerial2 = GetPrevSerial();
                // Other failures step back one, for example from serial 24 to 23 with PREV.
                // UpdateQuest then runs with isSaveReady true, so a step back into the previous
                // quest folds the old quest's totals.
                _lastMoveStatus = prevSerial == prevSerial2 ? QuestMoveStatus.NONE : QuestMoveStatus.PREV;
                CurrentSerial.Value = prevSerial2;
            }
        }

        // クエストリストを更新
        UpdateQuest(CurrentQuestId, true);
    }

    //--------------------------------------

    // クエストレベルカウントUP
    public void AddQuestLevelCnt()
    {
        // Only a serial beyond the last counted one adds to the count, so replaying the same or an
        // earlier serial does not count again.
        if (LastQuestLevelSerial < CurrentSerial.Value)
        {
            if (0 <= QuestLevelCnt)
            {
                QuestLevelCnt++;
            }
            else
            {
                // A negative count left by failures restarts at 1 instead of climbing back from
                // below zero.
                QuestLevelCnt = 1;
            }

            // 3連続で上がる
            if (3 <= QuestLevelCnt)
            {
                // For example, a count of 2 at level 1 becomes 3, the level rises to 2 and the
                // count resets to 0. At level 3 the clamp keeps it at 3.
                QuestLevel = Mathf.Clamp(QuestLevel + 1, QUEST_LEVEL_MIN, QUEST_LEVEL_MAX);
                QuestLevelCnt = 0;
            }
            LastQuestLevelSerial = CurrentSerial.Value;
        }
        Debug.LogFormat("クエストLV.{0} (カウント:{1})", QuestLevel, QuestLevelCnt);
    }

    // クエストレベルカウントClear
    public void ClearQuestLevelCnt()
    {
        if (QuestLevelCnt <= 0)
        {
            // A count already at 0 or below goes further down, while a positive streak is replaced
            // by -1.
            QuestLevelCnt--;
        }
        else
        {
            QuestLevelCnt = -1;
        }
        // Resetting this lets the next AddQuestLevelCnt count at any serial of 1 or more.
        LastQuestLevelSerial = 0;

        // 3連続で下がる
        if (QuestLevelCnt <= -3)
        {
            // For example, counts of 0, -1 and -2 become -3 on the next failure, the level drops
            // by one (never below 1) and the count returns to 0.
            QuestLevel = Mathf.Clamp(QuestLevel - 1, QUEST_LEVEL_MIN, QUEST_LEVEL_MAX);
            QuestLevelCnt = 0;
        }
        Debug.LogFormat("クエストLV.{0} (カウント:{1})", QuestLevel, QuestLevelCnt);
    }

    // クエストレベルDown
    public void DownQuestLevel()
    {
        QuestLevel = Mathf.Clamp(QuestLevel - 1, QUEST_LEVEL_MIN, QUEST_LEVEL_MAX);
        QuestLevelCnt = 0;
        LastQuestLevelSerial = 0;
        Debug.LogFormat("クエストLV.{0} (カウント:{1})", QuestLevel, QuestLevelCnt);
    }

    //--------------------------------------

    // 計算
    public void UpdateCnt(bool isEvent = true)
    {
        var achievement = DataManager.Instance.Achievement;

        // 最高獲得記録の保存
        if (StarCntBest < StarCnt)
        {
            // The best count and the maximum possible stars are recorded together from the same
            // run.
            StarCntBest = StarCnt;
            StarCntBestMax = StarCntMax;
            achievement.UpdateMax(AchievementId.STAR_CNT, StarCntBest);
        }

        // レベルスターEXP
        int lv = 1;
        int starNext = 0;
        // lv ends at the highest level whose star threshold StarCntBest meets, and starNext holds
        // the first threshold not met. As an illustration, with thresholds 0, 10 and 30 and a best
        // of 15, lv is 2 and starNext is 30. lv stays 1 even if the first threshold is not met.
        for (int i = lv; i <= TreasureData.ID_MAX; i++)
        {
            int star = QuestMaster.GetStarExp(i);
            starNext = star;

            if (star <= StarCntBest)
            {
                lv = i;
            }
            else
            {
                break;
            }
        }

        // 新たなレベルに到達したか
        bool isTreLvUp = TreasureLevel.Value < lv;
        TreasureLevel.Value = lv;
        // This is 0 or negative when every level up to TreasureData.ID_MAX has been reached,
        // because starNext then holds the last threshold.
        TreasureLevelNext = starNext - StarCntBest;

        // TREASUREレベルアップ通知
        if (isEvent && isTreLvUp && GameAccessControl.Instance != null)
        {
            GameAccessControl.Instance.UICtl.ShowNotification(NotificationType.TREASURE_LV, null);
        }

        // Load passes false, so restoring data raises neither this event nor the notification.
        if (isEvent) OnUpdate(this);
    }

    // クリア回数に加算
    public void AddCntTotal(bool isClear, long starCnt, bool isTouch)
    {
        var achievement = DataManager.Instance.Achievement;

        // Every call counts as a play, whether or not it was a clear.
        PlayCntTotal++;
        if (isClear) ClearCntTotal++;

        // ユニーククリア達成
        if (isClear)
        {
            // ClearCntNoTap is a streak of consecutive clears without touch input; a touched clear
            // resets it to 0.
            if (isTouch)
            {
                ClearCntNoTap = 0;
            }
            else
            {
                ClearCntNoTap++;
            }

            // 最も進行したステージのクリアのみ加算
            if (SerialBest < CurrentSerial.Value)
            {
                // ClearCntNoDeath counts clears that reach a new best serial. Replays of earlier
                // serials neither add to it nor reset it, but any failure resets it.
                SerialBest = CurrentSerial.Value;
                ClearCntNoDeath++;
                achievement.UpdateMax(AchievementId.STAGE_CNT_NO_DEATH, ClearCntNoDeath);

                // Five or more stars counts toward the perfect-star streak; fewer resets it.
                if (starCnt >= 5)
                {
                    ClearCntStarMax++;
                    achievement.UpdateMax(AchievementId.STAR_CNT_PERFECT, ClearCntStarMax);
                }
                else
                {
                    ClearCntStarMax = 0;
                }
            }
            else
            {
                if (starCnt >= 5)
                {
                    // On a replay, a five-star clear can start a streak at 1 but cannot extend a
                    // streak that is already running.
                    if (ClearCntStarMax <= 0)
                    {
                        ClearCntStarMax++;
                        achievement.UpdateMax(AchievementId.STAR_CNT_PERFECT, ClearCntStarMax);
                    }
                }
                else
                {
                    ClearCntStarMax = 0;
                }
            }
        }
        // ユニーククリア未達成
        else
        {
            // クリア未達成は達成リセット
            ClearCntNoDeath = 0;
            // A failed play resets all three streaks; ClearCntInitEquip is not touched here.
            ClearCntNoTap = 0;
            ClearCntStarMax = 0;
        }
    }

    //--------------------------------------

    // リボーン
    // 進捗リセットした時に使用
    public void Reborn()
    {
        _lastMoveStatus = QuestMoveStatus.NONE;
        // Quest progress returns to serial 1 and level 1. The lifetime totals, best star count and
        // streak counters are kept.
        CurrentSerial.Value = SERIAL_MIN;
        _prevSerial = 0;
        SerialBest = 0;
        LastTreasureSerial.Value = 0;
        QuestLevel = QUEST_LEVEL_MIN;
        QuestLevelCnt = 0;
        LastQuestLevelSerial = 0;

        // QuestList初期化
        UpdateQuest(CurrentQuestId, false);
        // If the list was already centred on quest 1, UpdateQuest returned early. The existing
        // entries are then reset here instead of being rebuilt.
        for (int i = 0; i < List.Count; i++)
        {
            var quest = List[i];
            if (quest != null)
            {
                quest.Reborn();
            }
        }

        // Zeroed after the rebuild. UpdateQuest was called with false, so nothing was folded into
        // these sums before they were cleared.
        _lastPlayCnt = 0;
        _lastClearCnt = 0;
        _lastStarCnt = 0;
        _lastStarCntMax = 0;
    }

    //--------------------------------------

    protected string GetFileId()
    {
        // Builds the identifier that ES2Reader and ES2Writer open, from the file name through
        // GetDataFileWithParam.
        return GetDataFileWithParam(GetFileName(), "DATA_KEY_PLACEHOLDER");
    }

    public void Load()
    {
        // Existence is checked by file name. Without a file, every field keeps the value from the
        // constructor or from earlier use.
        if (ES2.Exists(GetFileName()))
        {
            using (var reader = ES2Reader.Create(GetFileId()))
            {
                // Each read passes the field's current value along with its key.
                _lastPlayCnt = GetVars(reader, KEY_LAST_PLAY_CNT, _lastPlayCnt);
                _lastClearCnt = GetVars(reader, KEY_LAST_CLEAR_CNT, _lastClearCnt);
                _lastStarCnt = GetVars(reader, KEY_LAST_STAR_CNT, _lastStarCnt);
                _lastStarCntMax = GetVars(reader, KEY_LAST_STAR_CNT_MAX, _lastStarCntMax);
                PlayCntTotal = GetVars(reader, KEY_PLAY_CNT_TOTAL, PlayCntTotal);
                ClearCntTotal = GetVars(reader, KEY_CLEAR_CNT_TOTAL, ClearCntTotal);
                StarCntBest = GetVars(reader, KEY_STAR_CNT_BEST, StarCntBest);
                StarCntBestMax = GetVars(reader, KEY_STAR_CNT_BEST_MAX, StarCntBestMax);
                QuestLevel = GetVars(reader, KEY_QUEST_LEVEL, QuestLevel);
                QuestLevelCnt = GetVars(reader, KEY_QUEST_LEVEL_CNT, QuestLevelCnt);
                LastQuestLevelSerial = GetVars(reader, KEY_LAST_QUEST_LEVEL_SERIAL, LastQuestLevelSerial);
                IsQuestRepeat = GetVars(reader, KEY_IS_REPEAT, IsQuestRepeat);
                IsBoss = GetVars(reader, KEY_IS_BOSS, IsBoss);
                LastTreasureSerial.Value = GetVars(reader, KEY_LAST_TREASURE_SERIAL, LastTreasureSerial.Value);
                // CurrentSerial is read before UpdateQuest, so the list is rebuilt around the
                // saved quest.
                CurrentSerial.Value = GetVars(reader, KEY_CURRENT_SERIAL, CurrentSerial.Value);
                SerialBest = GetVars(reader, KEY_SERIAL_BEST, SerialBest);
                // Setting _prevSerial to the loaded serial makes IsUpdateQuestId report no change
                // until the next UpdateQuestId.
                _prevSerial = CurrentSerial.Value;
                ClearCntNoDeath = GetVars(reader, KEY_CLEAR_CNT_NO_DEATH, ClearCntNoDeath);
                ClearCntInitEquip = GetVars(reader, KEY_CLEAR_CNT_INIT_EQUIP, ClearCntInitEquip);
                ClearCntNoTap = GetVars(reader, KEY_CLEAR_CNT_NO_TAP, ClearCntNoTap);
                ClearCntStarMax = GetVars(reader, KEY_CLEAR_CNT_STAR_MAX, ClearCntStarMax);

                UpdateQuest(CurrentQuestId, false);
                var selectedQuest = SelectedQuest();
                if (selectedQuest != null)
                {
                    // The selected quest reads its own data from the same reader, after the list
                    // has been rebuilt for the loaded serial.
                    selectedQuest.RelationLoad(reader);
                }
                // Recomputes TreasureLevel and TreasureLevelNext from the loaded StarCntBest
                // without firing events.
                UpdateCnt(false);

                if (DataManager.IsDebug) Debug.Log("QuestData: データを読み込みました。\n" + reader);
            }
        }
    }

    public void Save()
    {
        // Writes the same keys that Load reads.
        using (var writer = ES2Writer.Create(GetFileId()))
        {
            SetVars(writer, KEY_LAST_PLAY_CNT, _lastPlayCnt);
            SetVars(writer, KEY_LAST_CLEAR_CNT, _lastClearCnt);
            SetVars(writer, KEY_LAST_STAR_CNT, _lastStarCnt);
            SetVars(writer, KEY_LAST_STAR_CNT_MAX, _lastStarCntMax);
            SetVars(writer, KEY_PLAY_CNT_TOTAL, PlayCntTotal);
            SetVars(writer, KEY_CLEAR_CNT_TOTAL, ClearCntTotal);
            SetVars(writer, KEY_STAR_CNT_BEST, StarCntBest);
            SetVars(writer, KEY_STAR_CNT_BEST_MAX, StarCntBestMax);
            SetVars(writer, KEY_QUEST_LEVEL, QuestLevel);
            SetVars(writer, KEY_QUEST_LEVEL_CNT, QuestLevelCnt);
            SetVars(writer, KEY_LAST_QUEST_LEVEL_SERIAL, LastQuestLevelSerial);
            SetVars(writer, KEY_IS_REPEAT, IsQuestRepeat);
            SetVars(writer, KEY_IS_BOSS, IsBoss);
            SetVars(writer, KEY_LAST_TREASURE_SERIAL, LastTreasureSerial.Value);
            SetVars(writer, KEY_CURRENT_SERIAL, CurrentSerial.Value);
            SetVars(writer, KEY_SERIAL_BEST, SerialBest);
            SetVars(writer, KEY_CLEAR_CNT_NO_DEATH, ClearCntNoDeath);
            SetVars(writer, KEY_CLEAR_CNT_INIT_EQUIP, ClearCntInitEquip);
            SetVars(writer, KEY_CLEAR_CNT_NO_TAP, ClearCntNoTap);
            SetVars(writer, KEY_CLEAR_CNT_STAR_MAX, ClearCntStarMax);

            var selectedQuest = SelectedQuest();
            if (selectedQuest != null)
            {
                // Only the selected quest's data is written, through the same writer, before
                // writer.Save().
                selectedQuest.RelationSave(writer);
            }
            writer.Save();
            if (DataManager.IsDebug) Debug.Log("QuestData: データを保存しました。");
        }

        // セキュリティ用チェックの更新
        var security = DataManager.Instance.Security;
        // The hash is refreshed after the using block has closed the writer.
        var securityData = security.GetByFile(this);
        securityData.UpdateHash();
    }

    protected void OnUpdateQuest(Data dt)
    {
        // A change in any subscribed QuestData recomputes the best stars and treasure level and
        // raises this object's OnUpdate.
        UpdateCnt(true);
    }

}
