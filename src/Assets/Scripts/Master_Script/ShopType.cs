/// <summary>
/// ショップの種類 (GEM使用 / 課金)
/// </summary>
public enum ShopType
{
    USE,
    PURCHASE,
}
