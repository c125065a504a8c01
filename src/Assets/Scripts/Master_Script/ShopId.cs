/// <summary>
/// ショップ商品ID (保存値)
/// </summary>
public enum ShopId
{
    USE_TREASURE_1 = 1,
    USE_TREASURE_5 = 2,
    USE_TREASURE_10 = 3,
    USE_GOLD_10 = 11,
    USE_GOLD_100 = 12,
    PURCHASE_GEM_50 = 21,
    PURCHASE_GEM_100 = 22,
    PURCHASE_STARTER = 31,
    PURCHASE_PREMIUM = 32,
}
