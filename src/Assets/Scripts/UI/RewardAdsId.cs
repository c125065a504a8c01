/// <summary>
/// 動画広告の報酬 (テクスチャ ui_btn_reward_{0:00})
/// </summary>
public enum RewardAdsId
{
    NONE = 0,
    GEM = 1,
    GOLD = 2,
    EXP = 3,
}
