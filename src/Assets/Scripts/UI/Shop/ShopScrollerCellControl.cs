/*
 * Fills one shop row from a ShopData item and carries out its purchase. UpdateView picks an icon,
 * name, explanation and price. Gem-priced items (USE type with treasure or gold ids) show their
 * gem cost, and their button is enabled only while the gem balance covers it. Every other item
 * takes its localized price from IAPButtonStoreManager and stays disabled until the store returns
 * a product. OnBuy either spends gems and hands the collected rewards to DataManager one by one,
 * or starts a store purchase through the UI controller; it then calls SetData to redraw. OnDetail
 * lists treasure rarity rates up to the current treasure level, highest first, in a scrolling
 * alert.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.Purchasing.IAPButton;
using UnityEngine.UI;

/// <summary>
/// ショップ: スクローラのCell管理.
/// </summary>
public class ShopScrollerCellControl : ScrollerCellControl
{
    // 変数定義:宣言

    [SerializeField]
    protected Text _nameTxt = null;

    /// <summary>
    /// Icon image; UpdateView loads the chosen texture into it with a 100 by 100 rect.
    /// </summary>
    [SerializeField]
    protected Image _showImg = null;

    /// <summary>
    /// Buy button. Its Enable is set first from gem affordability or store availability, and the
    /// starter-item check at the end of UpdateView can override it.
    /// </summary>
    [SerializeField]
    protected UIButtonControl _purchaseBtn = null;

    /// <summary>
    /// Price label. IsError is raised only for gem prices the player cannot pay.
    /// </summary>
    [SerializeField]
    protected UITextControl _purchaseTxt = null;

    [SerializeField]
    protected Text _explTxt = null;

    // 関数定義:公開

    /// <summary>
    /// 表示データの更新.
    /// </summary>
    public override void UpdateView()
    {
        // The base view is refreshed first. If the bound data is not a ShopData, the method
        // returns with only the base update applied.
        base.UpdateView();

        ShopData dt = _dt as ShopData;
        if (dt == null)
        {
            return;
        }

        DataManager dm = DataManager.Instance;
        PlayerData player = dm.Player;

        // テクスチャ表示.
        bool gemVisible = false;
        string path = string.Empty;
        // gemVisible becomes true only for USE items with treasure or gold ids. It decides below
        // whether the price is checked against gems or fetched from the store.
        switch (dt.Type)
        {
            case ShopType.USE:
                switch (dt.Id)
                {
                    case ShopId.USE_TREASURE_1:
                    case ShopId.USE_TREASURE_5:
                    case ShopId.USE_TREASURE_10:
                        // The index 1 formatted with "00" gives "Textures/UI/ui_treasure_01", so
                        // all three treasure bundles share one icon.
                        path = string.Format("{0}{1}", "Textures/UI/ui_treasure_", 1.ToString("00"));
                        gemVisible = true;
                        break;

                    case ShopId.USE_GOLD_10:
                    case ShopId.USE_GOLD_100:
                        path = string.Format("{0}{1}", "Textures/UI/ui_gold_", 1.ToString("00"));
                        gemVisible = true;
                        break;
                }
                break;

            // Under PURCHASE, the treasure ids and both gem packs share the gem icon, while the
            // starter and premium packs share ui_starter.
            case ShopType.PURCHASE:
                switch (dt.Id)
                {
                    case ShopId.USE_TREASURE_1:
                    case ShopId.USE_TREASURE_5:
                    case ShopId.USE_TREASURE_10:
                    case ShopId.PURCHASE_GEM_50:
                    case ShopId.PURCHASE_GEM_100:
                        path = string.Format("{0}{1}", "Textures/UI/ui_gem_", 1.ToString("00"));
                        break;

                    case ShopId.PURCHASE_STARTER:
                    case ShopId.PURCHASE_PREMIUM:
                        path = string.Format("{0}", "Textures/UI/ui_starter");
                        break;
                }
                break;
        }
        // Resources.Load resolves the path inside a Resources folder; the "as" cast yields null if
        // the loaded asset is not a Texture2D.
        Texture2D img = Resources.Load(path) as Texture2D;
        Utils.UI.LoadImage(_showImg, img, new Rect(0f, 0f, 100f, 100f));

        // 名前.
        _nameTxt.text = string.Format("{0}", dt.Name);

        switch (dt.Id)
        {
            // ゴールド系.
            case ShopId.USE_GOLD_10:
            case ShopId.USE_GOLD_100:
                // Gold items append the gold they yield: dt.Amount in gems is converted by
                // GetGoldByGem and formatted by GoldAmount. OnBuy grants the same conversion, so
                // the shown and granted gold match.
                _nameTxt.text += " " + dm.GoldAmount.GetAmountString(dm.Game.GetGoldByGem(dt.Amount), true);
                break;
        }
        
        // 説明.
        _explTxt.text = Utils.GetColorString(dt.Explanation, Constants.CLR_EXPL);

        // 購入ボタン
        _purchaseTxt.Text.text = dt.AmountString;
        // For gem items, CanUse checks the balance against dt.Amount without spending it. The
        // label turns to its error state exactly when the button is disabled.
        if (gemVisible)
        {
            _purchaseBtn.Enable = dm.GemAmount.CanUse(dt.Amount);
            _purchaseTxt.IsError = !_purchaseBtn.Enable;
        }
        else
        {
            // 課金ストアからの情報を取得.
            IAPButtonStoreManager storeMgr = IAPButtonStoreManager.Instance;
            // For store items, the store id is looked up and the price label is replaced by the
            // product's localized price string. With no product, the button is disabled and the
            // label shows "...". IsError is cleared because no balance check applies here.
            UnityEngine.Purchasing.Product product = storeMgr.GetProduct(dt.StoreId);
            
            if (product != null)
            {
                _purchaseBtn.Enable = true;
                _purchaseTxt.Text.text = product.metadata.localizedPriceString; // 文字列で取得
            }
            else
            {
                _purchaseBtn.Enable = false;
                _purchaseTxt.Text.text = "...";
            }
            _purchaseTxt.IsError = false;
        }

        // ユーザー状態によるデータ表示.
        if (dt.Id == ShopId.PURCHASE_STARTER)
        {
            // The starter pack is one-time. When Game.IsUpgrade is true, the button is disabled
            // and "(購入済)" is appended; otherwise the button is enabled and "(1度限り)" is appended.
            // This replaces whatever Enable value the store lookup set above.
            if (dm.Game.IsUpgrade)
            {
                _purchaseBtn.Enable = false;
                // 購入済
                _nameTxt.text += ClassEx.Color("(購入済)", Constants.CLR_SUB);
            }
            else
            {
                _purchaseBtn.Enable = true;
                // 1度限り.
                _nameTxt.text += ClassEx.Color("(1度限り)", Constants.CLR_SUB);
            }
        }
    }

    /// <summary>
    /// 購入.
    /// </summary>
    public void OnBuy()
    {
        // Does nothing until a data item is bound.
        if (_dt == null)
        {
            return;
        }

        ShopData dt = _dt as ShopData;

        DataManager dm = DataManager.Instance;

        // okFuncProc turns true only after gems were actually deducted, and rewards are granted
        // only then.
        bool okFuncProc = false;
        // 複数項目でも対応
        List<RewardEntity> rewardList = new List<RewardEntity>(); // 購入可能の際に追い加え、一括で処理を行う
        switch (dt.Type)
        {
            case ShopType.USE:
                switch (dt.Id)
                {
                    // ガチャチケット
                    case ShopId.USE_TREASURE_1:
                    case ShopId.USE_TREASURE_5:
                    case ShopId.USE_TREASURE_10:
                        // GemAmount.Use both checks and deducts the balance. When it returns
                        // false, the list stays empty and nothing is granted.
                        if (dm.GemAmount.Use(dt.Amount))
                        {
                            rewardList.AddRange(dt.RewardList);
                            okFuncProc = true;
                        }
                        break;

                    case ShopId.USE_GOLD_10:
                    case ShopId.USE_GOLD_100:
                        if (dm.GemAmount.Use(dt.Amount))
                        {
                            // For gold, a single gold reward is built from the same GetGoldByGem
                            // conversion that UpdateView shows in the name.
                            rewardList.Add(RewardEntity.CreateGold(dm.Game.GetGoldByGem(dt.Amount)));
                            okFuncProc = true;
                        }
                        break;
                }
                break;
            
            case ShopType.PURCHASE:
                {
                    // Store items grant nothing in this method; only the store id is passed to
                    // StartPurchase on the UI controller.
                    GameAccessControl.Instance.UICtl.StartPurchase(dt.StoreId);
                }
                break;
        }
        if (okFuncProc)
        {
            // Each collected reward goes to ReceiveReward in list order, so a bundle's RewardList
            // is granted entry by entry.
            for (int i = 0; i < rewardList.Count; i++)
            {
                DataManager.Instance.ReceiveReward(rewardList[i]);
            }
        }

        // 表示更新.
        SetData(_dt);
    }

    /// <summary>
    /// 宝箱レアリティ率の表示.
    /// </summary>
    public void OnDetail()
    {
        // Builds the rarity popup from the treasure list, gated by the player's current treasure
        // level.
        DataManager dm = DataManager.Instance;
        List<MsgEntity> msgList = new List<MsgEntity>();

        // 昇順説明を収集.
        for (int i = 0; i < dm.Treasure.List.Count; i++)
        {
            // 現在レベルが対象LVに満たない場合
            if (dm.Quest.TreasureLevel.Value + 1 < dm.Treasure.List[i].Id)
            {
                // The walk over Treasure.List stops at the first entry whose Id exceeds
                // TreasureLevel + 1. At level 3, for example, it ends at the first entry with an
                // Id above 4.
                break;
            }
            // Each entry's rarity text becomes one left-aligned message.
            MsgEntity msg = MsgEntity.Create(DataManager.Instance.Treasure.List[i].GetRareString());
            msg.Anchor = TextAnchor.MiddleLeft;
            msgList.Add(msg);
        }
        // 降順へ.
        msgList.Reverse();

        // ヘッダ挿入.
        string headerStr = "宝箱のレア度確率について";
        headerStr += string.Format(ClassEx.Color("\n【宝箱LV.{0}】", Constants.CLR_EQUIP), dm.Quest.TreasureLevel.Value);

        // The header is inserted at index 0 after the reverse, so it stays on top while the
        // entries run from the highest level down.
        msgList.Insert(0, MsgEntity.Create(headerStr));

        GameAccessControl.Instance.UICtl.ShowMsgScrollerAlert(msgList, null, "OK");
    }

    // 確率テスト.
    protected void TreasureTest(int lv)
    {
        // Creates ten STD treasure controls at the given level and logs each reward's id, name and
        // status. Weapon rewards are named through WeaponData and all other rewards through
        // WearData.
        for (int i = 0; i < 10; i++)
        {
            GameTreasureControl gsCtl = GameTreasureControl.Create(TreasureType.STD, lv, false);
            RewardEntity reward = gsCtl.Reward();
            EquipRewardEntity eReward = reward as EquipRewardEntity;

            // ログ
            if (eReward.Type == RewardType.WEAPON)
            {
                Debug.LogFormat("{0}: {1}, {2} {3}", i, eReward.Data.Id, (eReward.Data as WeaponData).GetNameString(true, false), eReward.Data.GetStatusString(true));
            }
            else
            {
                Debug.LogFormat("{0}: {1}, {2} {3}", i, eReward.Data.Id, (eReward.Data as WearData).GetNameString(true, false), eReward.Data.GetStatusString(true));
            }
        }
    }

    // 確率テスト.
    protected void RewardTest()
    {
        for (int i = 0; i < 10; i++)
        {
            RewardEntity reward = null;

            // SetEntityAcc fills the reward through the ref parameter, called with 1 and
            // StatusOpCost.PLUS. Ten such rewards are logged in the same format as TreasureTest.
            RewardMaster.SetEntityAcc(ref reward, 1, StatusOpCost.PLUS);

            EquipRewardEntity eReward = reward as EquipRewardEntity;

            // ログ
            if (eReward.Type == RewardType.WEAPON)
            {
                Debug.LogFormat("{0}: {1}, {2} {3}", i, eReward.Data.Id, (eReward.Data as WeaponData).GetNameString(true, false), eReward.Data.GetStatusString(true));
            }
            else
            {
                Debug.LogFormat("{0}: {1}, {2} {3}", i, eReward.Data.Id, (eReward.Data as WearData).GetNameString(true, false), eReward.Data.GetStatusString(true));
            }
        }
    }
}
