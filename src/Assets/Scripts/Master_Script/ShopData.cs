/*
 * Holds one shop entry: its id, shop type, store id, display name, rate, price amount, reward
 * amount and the rewards it grants. The protected constructor only sets defaults. CreateUse and
 * CreateBuy build an instance and then pass it to ShopMaster.SetUseData or SetBuyData. The public
 * SetData writes every field and rebuilds RewardList from the entry's Type and Id, so the rewards
 * always follow the last SetData call. AmountString shows the explicit amount text when there is
 * one; otherwise it formats Amount.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ショップデータクラス
/// </summary>
public class ShopData : Data
{
    #region implementation

    /// <summary>
    /// This is explicit display text for the amount; when it is empty, AmountString formats Amount
    /// instead.
    /// </summary>
    protected string _amountStr = string.Empty;

    /// <summary>
    /// 説明
    /// </summary>
    public string Explanation = string.Empty;

    /// <summary>
    /// The defaults are a USE type, empty text, zero amounts and an empty, non-null RewardList,
    /// which SetData later clears and refills.
    /// </summary>
    protected ShopData(ShopId id)
    {
        _classId = "Shop";
        Id = id;
        Type = ShopType.USE;
        StoreId = string.Empty;

        Name = string.Empty;
        Amount = 0;
        TargetAmount = 0;
        _amountStr = string.Empty;
        RewardList = new List<RewardEntity>();
    }

    /// <summary>
    /// ID
    /// </summary>
    public ShopId Id { get; protected set; }
    /// <summary>
    /// ショップの種類
    /// </summary>
    public ShopType Type { get; protected set; }
    /// <summary>
    /// ストアID
    /// </summary>
    public string StoreId { get; protected set; }

    /// <summary>
    /// 名前
    /// </summary>
    public string Name { get; protected set; }
    /// <summary>
    /// 取得率
    /// </summary>
    public int Rate { get; protected set; }
    /// <summary>
    /// 数量
    /// </summary>
    public int Amount { get; protected set; }
    /// <summary>
    /// 数量文字
    /// </summary>
    public string AmountString
    {
        get { return (0 < _amountStr.Length) ? _amountStr : DataManager.Instance.GemAmount.GetAmountString(Amount, true); }
        // Assigning an empty string brings back the formatted fallback.
        set { _amountStr = value; }
    }
    /// <summary>
    /// 報酬数量
    /// </summary>
    public int TargetAmount { get; protected set; }
    /// <summary>
    /// 報酬リスト
    /// </summary>
    public List<RewardEntity> RewardList { get; protected set; }

    /// <summary>
    /// 生成
    /// </summary>
    public static ShopData CreateUse(ShopId id)
    {
        ShopData dt = new ShopData(id);
        ShopMaster.SetUseData(dt, id);
        return dt;
    }
    /// <summary>
    /// 生成
    /// </summary>
    public static ShopData CreateBuy(ShopId id)
    {
        ShopData dt = new ShopData(id);
        ShopMaster.SetBuyData(dt, id);
        return dt;
    }
    /// <summary>
    /// データ設定
    /// </summary>
    public ShopData SetData(string storeId, ShopType type, string name, int rate, int amount, int targetAmount, string amountStr = "")
    {
        StoreId = storeId;
        Type = type;
        Name = name;
        Rate = rate;
        Amount = amount;
        TargetAmount = targetAmount;
        _amountStr = amountStr;

        // The list is cleared first, so repeated SetData calls replace the rewards rather than add
        // to them.
        RewardList.Clear();
        switch(Type)
        {
            case ShopType.USE:
                switch(Id)
                {
                    // In a USE shop, treasure packs grant TargetAmount treasures; for example,
                    // TargetAmount 5 gives one treasure reward of 5. Gold ids add no reward here.
                    case ShopId.USE_TREASURE_1:
                    case ShopId.USE_TREASURE_5:
                    case ShopId.USE_TREASURE_10:
                        RewardList.Add(RewardEntity.CreateTreasure(TargetAmount));
                        break;
                    case ShopId.USE_GOLD_10:
                    case ShopId.USE_GOLD_100:
                    default:
                        break;
                }
                break;
            case ShopType.PURCHASE:
                switch (Id)
                {
                    case ShopId.USE_TREASURE_1:
                    case ShopId.USE_TREASURE_5:
                    case ShopId.USE_TREASURE_10:
                    // In a PURCHASE shop these ids grant TargetAmount gems, so the treasure ids
                    // bought here pay out gems, not treasure.
                    case ShopId.PURCHASE_GEM_50:
                    case ShopId.PURCHASE_GEM_100:
                        RewardList.Add(RewardEntity.CreateGem(TargetAmount, true));
                        break;
                    // The bundles ignore TargetAmount and grant fixed rewards: 100 gems plus 5
                    // treasures for the starter pack, and 650 gems plus 10 treasures for the
                    // premium pack.
                    case ShopId.PURCHASE_STARTER:
                        RewardList.Add(RewardEntity.CreateGem(100, true));
                        RewardList.Add(RewardEntity.CreateTreasure(5));
                        break;
                    case ShopId.PURCHASE_PREMIUM:
                        RewardList.Add(RewardEntity.CreateGem(650, true));
                        RewardList.Add(RewardEntity.CreateTreasure(10));
                        break;
                    default:
                        break;
                }
                break;
        }

        // Returns this so the call can be chained.
        return this;
    }
    /// <summary>
    /// データ設定
    /// </summary>
    protected virtual void SetData(ShopData dt)
    {
        // Copies another entry's fields through the public SetData. RewardList is then rebuilt
        // from the copied Type together with this entry's own Id.
        ShopData shopData = dt as ShopData;
        if (shopData == null)
        {
            return;
        }

        SetData(shopData.StoreId, shopData.Type, shopData.Name, shopData.Rate, shopData.Amount, shopData.TargetAmount, shopData._amountStr);
    }

    #endregion // implementation
}
