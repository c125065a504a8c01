using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : IDisposable
{
    const string Premium = "jp.fenmerio.tapHammers.premium";
    const string Starter = "jp.fenmerio.tapHammers.starter";
    readonly string _dir = TestGame.NewDataPath();

    public void Dispose()
    {
        IAPButton.IAPButtonStoreManager.PayNextPurchase = false;
        TestGame.Restart(_dir);
        Directory.Delete(_dir, true);
    }

    static ShopScrollerCellControl Cell(int i)
    {
        return (ShopScrollerCellControl)Commands.Find("ShopScrollerCellControl." + i, out _);
    }

    [Fact]
    public void GemShop_ChestAndGoldForGems_NotEnoughGemsChangesNothing()
    {
        Commands c = TestGame.Start(_dir, "GameScene");
        c.Run("wait 1");
        DataManager dm = DataManager.Instance;
        dm.ReceiveReward(RewardEntity.CreateGem(10));
        c.Run("press TabButtonControl.2");
        c.Run("call ShopScrollerCellControl.0.OnBuy");
        Assert.Equal(0, dm.GemAmount.Amount);
        Assert.Equal(dm.Game.GetGoldByGem(10), dm.GoldAmount.Amount);
        Assert.True(dm.GoldAmount.Amount > 0);

        Assert.False(Scenes.Get<UIButtonControl>(Cell(2), "_purchaseBtn").Enable);
        c.Run("call ShopScrollerCellControl.2.OnBuy");
        Assert.Equal(0, dm.GemAmount.Amount);
        Assert.Equal(0, dm.Game.TreasureCnt.Value);

        c.Run("call ShopScrollerCellControl.2.OnDetail");
        c.Run("wait 0.5");
        string table = c.Run("show");
        Assert.Contains("宝箱のレア度確率について", table);
        Assert.Contains("★1 90%", table);
        c.Run("call UIMessageDialogViewControl.OnNo");

        dm.ReceiveReward(RewardEntity.CreateGem(50));
        c.Run("call ShopScrollerCellControl.2.OnBuy");
        c.Run("wait 1");
        Assert.Equal(0, dm.GemAmount.Amount);
        Assert.Equal(1, dm.Game.TreasureCnt.Value);
        Assert.True(GameAccessControl.Instance.TreasureStageCtl.Visible);
    }

    [Fact]
    public void Purchase_Unpaid_DeclinedNothingGrantedResumes_RestoreReports()
    {
        Commands c = TestGame.Start(_dir, "GameScene");
        c.Run("wait 1");
        DataManager dm = DataManager.Instance;
        GameControl game = GameAccessControl.Instance.GameCtl;
        UICoverControl cover = Scenes.Get<UICoverControl>(GameAccessControl.Instance.UICtl, "_coverCtl");

        GameAccessControl.Instance.UICtl.StartPurchase(Premium);
        Assert.True(cover.Visible);
        Assert.Equal(PauseId.PURCHASE, Scenes.Get<PauseId>(game, "LastPauseId"));
        Assert.Contains("課金処理に失敗しました。\nPaymentDeclined", c.Run("wait 0.5"));
        Assert.False(cover.Visible);
        Assert.Equal(PauseId.NONE, Scenes.Get<PauseId>(game, "LastPauseId"));
        Assert.Equal(0, dm.GemAmount.Amount);
        Assert.Equal(0, dm.Game.TreasureCnt.Value);

        c.Run("press TabButtonControl.2");
        c.Run("press TabButtonControl.13");
        Assert.Contains("¥2,400", c.Run("show ¥"));
        c.Run("press TabButtonControl.4");
        Assert.Contains("データを復元しました。", c.Run("call SettingScrollerCellControl.OnRestore"));
        Assert.False(cover.Visible);
    }

    [Fact]
    public void Purchase_Paid_GrantsOnce_StarterOneTime_ForeignReceiptRefused()
    {
        Commands c = TestGame.Start(_dir, "GameScene");
        c.Run("wait 1");
        DataManager dm = DataManager.Instance;
        GameUIControl ui = GameAccessControl.Instance.UICtl;

        Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(Premium);
        string old = product.receipt;
        typeof(Product).GetProperty("receipt").SetValue(product, "{\"Store\":\"StandIn\",\"TransactionID\":\"0\",\"Payload\":\"" + Premium + "\"}");
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Scenes.Get<PurchaseControl>(ui, "_purchaseCtl").onPurchaseComplete.Invoke(product);
        }
        finally
        {
            Console.SetOut(console);
            typeof(Product).GetProperty("receipt").SetValue(product, old);
        }
        Assert.Contains("データが不正だったため、処理に失敗しました。", log.ToString());
        Assert.Equal(0, dm.GemAmount.Amount);
        Assert.Equal(0, dm.Game.TreasureCnt.Value);

        IAPButton.IAPButtonStoreManager.PayNextPurchase = true;
        ui.StartPurchase(Premium);
        Assert.Contains("「プレミアムパック」が反映されました。", c.Run("wait 0.2"));
        Assert.Equal(650, dm.GemAmount.Amount);
        Assert.Equal(10, dm.Game.TreasureCnt.Value);

        IAPButton.IAPButtonStoreManager.PayNextPurchase = true;
        ui.StartPurchase(Starter);
        c.Run("wait 0.2");
        Assert.Equal(750, dm.GemAmount.Amount);
        Assert.Equal(15, dm.Game.TreasureCnt.Value);
        Assert.True(dm.Game.IsUpgrade);
        Assert.False(AdsManager.Instance.Inters.Enable);

        IAPButton.IAPButtonStoreManager.PayNextPurchase = true;
        ui.StartPurchase(Starter);
        Assert.DoesNotContain("反映されました", c.Run("wait 0.2"));
        Assert.Equal(750, dm.GemAmount.Amount);
        Assert.Equal(15, dm.Game.TreasureCnt.Value);
    }
}
