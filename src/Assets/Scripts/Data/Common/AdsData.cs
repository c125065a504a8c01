using System;
using UnityEngine;

/// <summary>
/// 広告関連データ (動画リワードの履歴と全画面広告のカウンタ)
/// </summary>
public class AdsData : Data, ISave
{
    // --------------------------------------------------
    // 定数

    /// <summary>
    /// 動画リワード (GOLD/EXP 2倍) の効果時間(秒)
    /// </summary>
    public const float REWARD_RUN_SEC = 600f;
    /// <summary>
    /// 動画リワードボタンを出しておく時間(秒)。最後の5秒は点滅
    /// </summary>
    public const float REWARD_BTN_SHOW_SEC = 30f;
    /// <summary>
    /// 前回の動画リワードから次のボタンを出すまでの時間(秒)
    /// </summary>
    public const float REWARD_BTN_MARGIN_SEC = 300f;
    /// <summary>
    /// 全画面広告を出すステージ間隔
    /// </summary>
    public const int INTERS_STAGE_CNT = 3;

    protected const string KEY_LAST_REWARD_ADS_ID = "LastRewardAdsId";
    protected const string KEY_LAST_REWARD_DATE = "LastRewardDate";
    protected const string KEY_INTERS_CNT = "IntersCnt";

    // --------------------------------------------------

    /// <summary>
    /// 全画面広告のカウンタ
    /// </summary>
    protected int _intersCnt = 0;

    public AdsData()
    {
        _classId = "Ads";
        _baseFileName = "ads.dat";
        LastRewardAdsId = RewardAdsId.NONE;
        LastRewardDate = DateTime.MinValue;
    }

    /// <summary>
    /// 最後に出した動画リワードの種類
    /// </summary>
    public RewardAdsId LastRewardAdsId { get; set; }

    /// <summary>
    /// 最後に動画リワードボタンを出した・視聴した日時(UTC)
    /// </summary>
    public DateTime LastRewardDate { get; set; }

    /// <summary>
    /// 全画面広告のカウントを進める
    /// </summary>
    /// <returns>全画面広告を出すタイミングなら true</returns>
    public bool AddIntersCnt()
    {
        ++_intersCnt;
        return INTERS_STAGE_CNT <= _intersCnt;
    }

    /// <summary>
    /// 全画面広告のカウントを戻す
    /// </summary>
    public void ClearIntersCnt()
    {
        _intersCnt = 0;
    }

    // --------------------------------------------------

    protected string GetFileId()
    {
        return GetDataFileWithParam(GetFileName(), "SAVE_PASSWORD_PLACEHOLDER");
    }

    /// <summary>
    /// 読み込み
    /// </summary>
    public void Load()
    {
        if (ES2.Exists(GetFileName()))
        {
            using (var reader = ES2Reader.Create(GetFileId()))
            {
                LastRewardAdsId = (RewardAdsId)GetVars<int>(reader, KEY_LAST_REWARD_ADS_ID, (int)LastRewardAdsId);
                LastRewardDate = GetVars<DateTime>(reader, KEY_LAST_REWARD_DATE, LastRewardDate);
                _intersCnt = GetVars<int>(reader, KEY_INTERS_CNT, _intersCnt);

                if (DataManager.IsDebug) Debug.Log("AdsData: データを読み込みました。");
            }
        }
    }

    /// <summary>
    /// 保存
    /// </summary>
    public void Save()
    {
        using (var writer = ES2Writer.Create(GetFileId()))
        {
            SetVars<int>(writer, KEY_LAST_REWARD_ADS_ID, (int)LastRewardAdsId);
            SetVars<DateTime>(writer, KEY_LAST_REWARD_DATE, LastRewardDate);
            SetVars<int>(writer, KEY_INTERS_CNT, _intersCnt);

            writer.Save();

            if (DataManager.IsDebug) Debug.Log("AdsData: データを保存しました。");
        }

        DataManager.Instance.Security.GetByFile(this).UpdateHash();
    }
}
