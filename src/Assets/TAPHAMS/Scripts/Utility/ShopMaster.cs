/*
 * Fills shop entries for the in-game and the paid shop from a ShopId. SetUseData and SetBuyData
 * each pick fixed values by id, pass them to the entry's SetData, then store GetExplanation's text
 * on the same entry. GetExplanation chooses text first by the entry's Type and then by its Id, and
 * for gem packs defers to GetGemExplanation. An id with no case skips SetData, so the explanation
 * is built from whatever Type and Id the entry already holds.
 */
using FenmeRioMob;
using UnityEngine;

public class ShopMaster
{
    /// <summary>
    /// IDからインゲームアイテムのデータを取得
    /// </summary>
    public static void SetUseData(ShopData dt, ShopId id)
    {
        switch (id)
        {
            case ShopId.USE_TREASURE_1: dt.SetData(string.Empty, ShopType.USE, "宝箱 1個", 0, 50, 1, string.Empty); break;
            case ShopId.USE_TREASURE_5: dt.SetData(string.Empty, ShopType.USE, "宝箱 5個", 0, 250, 5, string.Empty); break;
            case ShopId.USE_TREASURE_10: dt.SetData(string.Empty, ShopType.USE, "宝箱 10個", 0, 500, 10, string.Empty); break;
            case ShopId.USE_GOLD_10: dt.SetData(string.Empty, ShopType.USE, "GOLD", 0, 10, 0, string.Empty); break;
            case ShopId.USE_GOLD_100: dt.SetData(string.Empty, ShopType.USE, "GOLD", 0, 100, 0, string.Empty); break;
        }

        // Runs after the switch so the explanation is read from the entry as just filled; it is
        // assigned even when no case matched.
        dt.Explanation = GetExplanation(dt);
    }

     /// <summary>
    /// IDから課金アイテムのデータを取得
    /// </summary>
    public static void SetBuyData(ShopData dt, ShopId id)
    {
        switch (id)
        {
            // The paid shop reuses the treasure ids for its three smallest gem packs, so the same
            // id gives different data here than in SetUseData.
            case ShopId.USE_TREASURE_1: dt.SetData("jp.fenmerio.tapHammers.gem1", ShopType.PURCHASE, "100GEM", 1, 0, 100, string.Empty); break;
            case ShopId.USE_TREASURE_5: dt.SetData("jp.fenmerio.tapHammers.gem5", ShopType.PURCHASE, "530GEM", 5, 0, 530, string.Empty); break;
            case ShopId.USE_TREASURE_10: dt.SetData("jp.fenmerio.tapHammers.gem10", ShopType.PURCHASE, "1100GEM", 10, 0, 1100, string.Empty); break;
            case ShopId.PURCHASE_GEM_50: dt.SetData("jp.fenmerio.tapHammers.gem50", ShopType.PURCHASE, "5800GEM", 50, 0, 5800, string.Empty); break;
            case ShopId.PURCHASE_GEM_100: dt.SetData("jp.fenmerio.tapHammers.gem100", ShopType.PURCHASE, "12000GEM", 100, 0, 12000, string.Empty); break;
            case ShopId.PURCHASE_STARTER: dt.SetData("jp.fenmerio.tapHammers.starter", ShopType.PURCHASE, "スターターパック", 0, 0, 0, string.Empty); break;
            case ShopId.PURCHASE_PREMIUM: dt.SetData("jp.fenmerio.tapHammers.premium", ShopType.PURCHASE, "プレミアムパック", 0, 0, 0, string.Empty); break;
        }

        dt.Explanation = GetExplanation(dt);
    }

    /// <summary>
    /// IDから、購入画面に出力する説明文を取得
    /// </summary>
    public static string GetExplanation(ShopData dt)
    {
        // Highlight colour for emphasised text: the update colour moved 40% of the way toward
        // gray.
        Color c = Color.Lerp(Constants.CLR_UPDATE, Color.gray, 0.4f);

        switch (dt.Type)
        {
            case ShopType.USE:
                switch (dt.Id)
                {
                    case ShopId.USE_TREASURE_1: return "宝箱のお試しパックです。";
                    case ShopId.USE_TREASURE_5: return "たまに" + "宝箱LV+1".Color(c) + "が届きます。\n※宝箱LV上限の場合は含まれません。";
                    case ShopId.USE_TREASURE_10: return "必ず" + "宝箱LV+1が1個以上".Color(c) + "届きます。\n※宝箱LV上限の場合は含まれません。";
                    case ShopId.USE_GOLD_10: return "GEMをGOLD(G)に替えます。";
                    case ShopId.USE_GOLD_100: return "GEMをGOLD(G)に替えます。\n" + "10％分".Color(c) + "お得なパックです。";
                }

                // An unmatched id breaks out to the final empty-string return.
                break;


            case ShopType.PURCHASE:
                switch (dt.Id)
                {
                    case ShopId.USE_TREASURE_1:
                    case ShopId.USE_TREASURE_5:
                    case ShopId.USE_TREASURE_10:
                    case ShopId.PURCHASE_GEM_50:
                    // Every plain gem pack gets its text computed from its rate and amount instead
                    // of a fixed string.
                    case ShopId.PURCHASE_GEM_100: return GetGemExplanation(dt.Rate, dt.TargetAmount);
                    case ShopId.PURCHASE_STARTER: return "宝箱5個＆100GEM".Color(c) + "の入ったスターターパックです。\nまた" + "全画面広告なし、死亡待ち時間なし".Color(c) + "になります。";
                    case ShopId.PURCHASE_PREMIUM: return "宝箱10個＆650GEM".Color(c) + "の入ったプレミアムパックです。";
                }

                break;
        }

        return string.Empty;
    }

    public static string GetGemExplanation(int rate, int amount)
    {
        Color c = Color.Lerp(Constants.CLR_UPDATE, Color.gray, 0.4f);

        //計算
        int baseAmount = 100;
        int baseSumAmount = baseAmount * rate;
        // Bonus over a flat 100 gems per rate unit, e.g. rate 5 and amount 530 gives 530 - 500 =
        // 30.
        int add = amount - baseSumAmount;
        
        // The highlighted "{0}GEM分" is joined first, then add fills {0}.
        string explanation = string.Format("{0}GEM分".Color(c) + "お得なパックです。", add);

        // An amount of exactly 100 replaces the bonus text with the trial-pack text, whatever the
        // rate.
        if (amount == baseAmount)
        {
            explanation = "お試し用のパックです。";
        }

        return explanation;
    }
}
