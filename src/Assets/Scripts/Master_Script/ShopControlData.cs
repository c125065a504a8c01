/*
 * Builds a fixed shop catalogue for one ShopType and looks entries up in it. Create calls the
 * protected constructor, which fills the inherited List through Add. A USE catalogue gets entries
 * from ShopData.CreateUse and a PURCHASE catalogue gets entries from ShopData.CreateBuy, so each
 * entry's details are set when the catalogue is built. Get and GetByStoreId scan that list in
 * order and return the first match or null.
 */
using System.Collections.Generic;

/// <summary>
/// ショップコントロールクラス
/// </summary>
public class ShopControlData : ControlData<ShopData>
{
    #region implementation

    protected ShopControlData(ShopType type)
    {
        Type = type;
        // A ShopType other than USE or PURCHASE matches no case, which leaves the catalogue empty.
        switch(Type)
        {
            case ShopType.USE:
                Add(ShopData.CreateUse(ShopId.USE_GOLD_10));
                Add(ShopData.CreateUse(ShopId.USE_GOLD_100));
                Add(ShopData.CreateUse(ShopId.USE_TREASURE_1));
                Add(ShopData.CreateUse(ShopId.USE_TREASURE_5));
                Add(ShopData.CreateUse(ShopId.USE_TREASURE_10));
                break;
            case ShopType.PURCHASE:
                Add(ShopData.CreateBuy(ShopId.PURCHASE_STARTER));
                Add(ShopData.CreateBuy(ShopId.PURCHASE_PREMIUM));
                // The USE_TREASURE ids are built here through CreateBuy, so ShopMaster.SetBuyData
                // sets their fields. The same ShopId can therefore appear in both catalogues with
                // different data.
                Add(ShopData.CreateBuy(ShopId.USE_TREASURE_1));
                Add(ShopData.CreateBuy(ShopId.USE_TREASURE_5));
                Add(ShopData.CreateBuy(ShopId.USE_TREASURE_10));
                Add(ShopData.CreateBuy(ShopId.PURCHASE_GEM_50));
                Add(ShopData.CreateBuy(ShopId.PURCHASE_GEM_100));
                break;
        }
    }

    /// <summary>
    /// 種類
    /// </summary>
    public ShopType Type { get; protected set; }

    /// <summary>
    /// 生成
    /// </summary>
    public static ShopControlData Create(ShopType type)
    {
        ShopControlData dt = new ShopControlData(type);
        return dt;
    }
    /// <summary>
    /// 取得
    /// </summary>
    public ShopData Get(ShopId id)
    {
        // Add does not check ids for uniqueness, so the first matching entry wins; null means the
        // id is absent.
        for(int i = 0, max = List.Count; i < max; ++i)
        {
            if(List[i].Id == id)
            {
                return List[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 取得
    /// </summary>
    public ShopData GetByStoreId(string storeId)
    {
        // String == compares values, so this finds the entry whose store id text matches.
        for (int i = 0, max = List.Count; i < max; ++i)
        {
            if (List[i].StoreId == storeId)
            {
                return List[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 追加
    /// </summary>
    public void Add(ShopData dt)
    {
        List.Add(dt);
    }

    #endregion // implementation
}
