using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Treasure stage, bonuses, rest reward, menus and pause, settings, how-to, credits, toasts, rate, save.
public class AppTests : IDisposable
{
    readonly string _dir = TestGame.NewDataPath();

    public void Dispose()
    {
        TestGame.Restart(_dir);
    }

    static DataManager Dm { get { return DataManager.Instance; } }
    static GameUIControl Ui { get { return GameAccessControl.Instance.UICtl; } }

    // A new start at GameScene after setup has changed and saved the data.
    Commands Start(Action<DataManager> setup = null)
    {
        TestGame.Restart(_dir);
        Dm.Game.UpdateLoginDate();
        setup?.Invoke(Dm);
        Dm.Save();
        Commands c = TestGame.Start(_dir, "GameScene");
        c.Run("wait 2");
        return c;
    }

    // A stage cleared as GameControl.StopGame records it (past the tutorial).
    static void Cleared(DataManager dm, int serial)
    {
        dm.Quest.CurrentSerial.Value = serial;
        dm.Quest.SelectedDetail().AddResult(true, 3, true);
        dm.Quest.UpdateCnt(false);
        dm.Quest.AddCntTotal(true, 3, true);
    }

    // A saved date moved, as the wall clock would have done.
    static void SetDate(object data, string name, object value)
    {
        data.GetType().GetProperty(name).SetValue(data, value);
    }

    static string Press(string tab)
    {
        var tabs = Scenes.Live().OfType<TabButtonControl>().ToList();
        return "press TabButtonControl." + tabs.FindIndex(t => t.name == tab);
    }

    [Fact]
    public void J20_TreasureStage_OpensEachChestThenCloses()
    {
        Commands c = Start(dm =>
        {
            dm.Game.TreasureCnt.Value = 2;
            dm.Game.TreasureUpCnt.Value = 1;
            dm.Game.TreasureAccCnt.Value = 1;
        });
        var stage = GameAccessControl.Instance.TreasureStageCtl;
        var chests = Scenes.Get<List<GameTreasureControl>>(stage, "_treCtlList");
        Assert.True(stage.Visible);
        Assert.Equal(3, chests.Count);
        Assert.Equal(1, chests.Count(t => t.IsUp));
        Assert.Equal(1, chests.Count(t => t.Type == TreasureType.ACC));
        int got = 0;
        Dm.OnReceiveReward += et => got++;
        string log = "";
        for (int i = 0; i < 8 && got < 3; i++)
        {
            log += c.Run("touch 0.1") + c.Run("show をゲット") + c.Run("wait 1.5");
        }
        Assert.Equal(3, got);
        Assert.Contains("宝箱は残り 0個、 ACC0個", log);
        Assert.Contains("RewardNotificationPrefab", log);
        c.Run("wait 5");
        Assert.False(stage.Visible);
        Assert.Equal(GameState.PLAY, GameAccessControl.Instance.GameCtl.State);
    }

    [Fact]
    public void J22_DailyBonus_FirstStartOfTheDayGrantsItsPart()
    {
        Commands c = Start(dm =>
        {
            Cleared(dm, 1);
            SetDate(dm.Game, "LoginDate", DateTime.UtcNow.AddDays(-1));
            SetDate(dm.Game, "LoginCnt", 2);
        });
        Assert.Contains("デイリーボーナス", c.Run("show ボーナス"));
        Assert.Equal(3, Dm.Game.LoginCnt);
        double gold = Dm.GoldAmount.Amount;
        c.Run("call UIBonusDialogViewControl.OnOk");
        Assert.Equal(gold + 500, Dm.GoldAmount.Amount);
        Assert.False(Dm.Game.IsDailyLogin());
        c.Run("wait 1");
        Assert.Contains("refused:", c.Run("call UIBonusDialogViewControl.OnOk"));
        Assert.Equal(gold + 500, Dm.GoldAmount.Amount);
    }

    [Fact]
    public void J23_RestReward_TheNextStartOffersGoldForTheTimeAway()
    {
        Start(dm => Cleared(dm, 1)).Run("quit");
        TestGame.Restart(_dir);
        Dm.Game.PolicyId = Dm.Game.ScenarioId = 1;
        Dm.Network.UpdateUtcDate(DateTime.UtcNow);
        SetDate(Dm.Network, "CloseUtcDate", DateTime.UtcNow.AddMinutes(-30));
        Dm.Save();
        Commands c = TestGame.Start(_dir);
        c.Run("wait 2");
        Assert.InRange(Dm.Game.CloseSec, 1800, 1810);
        Assert.True(Scenes.Get<UIFadeControl>(Ui, "_restRewardBtnCtl").Visible);
        double gold = Dm.GoldAmount.Amount;
        c.Run("call GameUIControl.OnRewardGold");
        Assert.Equal(gold + 250, Dm.GoldAmount.Amount);
        Assert.Equal(0, Dm.Game.CloseSec);
    }

    [Fact]
    public void J35_Menu_PausesTheGameAndResumesOnClose()
    {
        Commands c = Start();
        var game = GameAccessControl.Instance.GameCtl;
        var content = Scenes.Get<RectTransform>(Ui, "_contentViewTf");
        Assert.Equal(GameState.PLAY, game.State);
        c.Run("press TabButtonControl.0");
        c.Run("wait 1");
        Assert.NotEqual(0f, content.anchoredPosition.y);
        Assert.Equal(GameState.PAUSE, game.State);
        c.Run("call UISubTabGroupControl.OnPause");
        Assert.Equal(GameState.PLAY, game.State);
        c.Run("call UISubTabGroupControl.OnPause");
        Assert.Equal(GameState.PAUSE, game.State);
        c.Run("call UISubTabGroupControl.OnClose");
        c.Run("wait 1");
        Assert.False(Scenes.Get<UIRootTabViewControl>(Ui, "_rootTabViewCtl").Visible);
        Assert.Equal(GameState.PLAY, game.State);
    }

    [Fact]
    public void J31_SoundToggle_PausesTheBgmAndIsSaved()
    {
        Commands c = Start();
        c.Run(Press("SettingTab"));
        c.Run("wait 1");
        Func<bool> playing = () =>
        {
            object bgm = Scenes.Get<object>(Singleton<SoundManager>.Instance, "_bgmEt");
            var audio = (EazyTools.SoundManager.Audio)bgm.GetType().GetField("Audio").GetValue(bgm);
            return audio.playing;
        };
        Assert.True(playing());
        c.Run("call SettingScrollerCellControl.OnToggleSound");
        Assert.False(playing());
        Assert.Contains("OFF", c.Run("show OFF"));
        c.Run("quit");

        c = TestGame.Start(_dir, "GameScene");
        c.Run("wait 2");
        Assert.False(Dm.Game.IsSound);
        Assert.False(playing());
        c.Run(Press("SettingTab"));
        c.Run("call SettingScrollerCellControl.OnToggleSound");
        Assert.True(playing());
    }

    [Fact]
    public void J32_Howto_BadgeClearsOnceRead()
    {
        Commands c = Start();
        Func<string, InformationType> badge = tab => Scenes.Get<TabStatusControl>(
            Scenes.Live().OfType<TabButtonControl>().First(t => t.name == tab), "_statusCtl").InfoType;
        Assert.NotEqual(InformationType.NONE, badge("SettingTab"));
        c.Run(Press("SettingTab"));
        c.Run(Press("HowtoScroller1Tab"));
        c.Run(Press("SettingScroller0Tab"));
        Assert.Equal(InformationType.NONE, badge("SettingTab"));
        c.Run("quit");

        TestGame.Start(_dir, "GameScene").Run("wait 2");
        Assert.True(Dm.Game.IsHowto);
        Assert.Equal(InformationType.NONE, badge("SettingTab"));
    }

    [Fact]
    public void J33_Credits_OpenTheOfficialPageAndNoStoreOnDesktop()
    {
        Commands c = Start();
        c.Run(Press("SettingTab"));
        c.Run(Press("CreditScroller2Tab"));
        Assert.Contains("OpenURL: https://twitter.com/example_studio", c.Run("call CreditScrollerCellControl.OnTapOfficial"));
        Assert.DoesNotContain("OpenURL", c.Run("call CreditScrollerCellControl.OnTapApp20"));
    }

    [Fact]
    public void J36_Toasts_RewardAndReleaseFadeAfterSeconds()
    {
        Commands c = Start(dm => Cleared(dm, 1));
        Dm.Game.AddCloseSec(3600);
        c.Run("call GameUIControl.OnRewardGold");
        for (int i = 0; i < 20; i++)
        {
            Dm.Player.AddExp(1e12);
        }
        c.Run("wait 1");
        string shown = c.Run("show");
        Assert.Contains("500G</color>をゲット", shown);
        Assert.Contains("が解放されました", shown);
        c.Run("wait 4");
        Assert.Empty(Scenes.Live().OfType<RewardNotificationControl>());
    }

    [Fact]
    public void J37_RatePrompt_AfterStage10OnceAndOnRate()
    {
        Commands c = Start(dm => Cleared(dm, 10));
        var cover = Scenes.Get<UICoverControl>(Ui, "_coverCtl");
        var game = GameAccessControl.Instance.GameCtl;
        c.Run("call GameUIControl.OnRate");
        Assert.True(cover.Visible);
        Assert.Equal(GameState.PAUSE, game.State);
        c.Run("call UICoverControl.OnTap");
        Assert.True(cover.Visible);
        c.Run("wait 2.5");
        c.Run("call UICoverControl.OnTap");
        Assert.False(cover.Visible);
        Assert.Equal(GameState.PLAY, game.State);

        Assert.False(Dm.Game.IsRated);
        c.Run("call GameUIControl.ShowResultDialog 20 1");
        c.Run("wait 8");
        Assert.True(Dm.Game.IsRated);
        Assert.True(cover.Visible);
        c.Run("call UICoverControl.OnTap");
        Assert.False(cover.Visible);
        Assert.Equal(PauseId.NONE, Scenes.Get<PauseId>(game, "LastPauseId"));
        c.Run("call GameUIControl.ShowResultDialog 20 1");
        c.Run("wait 8");
        Assert.False(cover.Visible);
    }

    [Fact]
    public void J39_J40_PauseBacksUpRestartLoadsTamperRestores()
    {
        Commands c = Start();
        Dm.GemAmount.Add(33);
        c.Run("pause");
        string live = Path.Combine(_dir, "0", "amount_2.dat");
        Assert.Equal(File.ReadAllBytes(live), File.ReadAllBytes(Path.Combine(_dir, "1", "amount_2.dat")));

        TestGame.Start(_dir, "GameScene");
        Assert.Equal(33, Dm.GemAmount.Amount);
        Dm.GemAmount.Add(50);
        Dm.Save();
        byte[] bytes = File.ReadAllBytes(live);
        bytes[bytes.Length / 2] ^= 0x5a;
        File.WriteAllBytes(live, bytes);

        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            TestGame.Start(_dir, "GameScene");
        }
        finally
        {
            Console.SetOut(old);
        }
        Assert.Contains("不正なデータを検出したため", log.ToString());
        Assert.Contains("バックアップを復元しました", log.ToString());
        Assert.Equal(33, Dm.GemAmount.Amount);
        Assert.Equal(1, Dm.Network.CheatCnt);
    }

    [Fact]
    public void J44_CloseTimeRecorded()
    {
        Commands c = Start();
        SetDate(Dm.Network, "CloseUtcDate", DateTime.UtcNow.AddHours(-5));
        c.Run("call GameUIControl.OnUpdateCloseUtcDate");
        TestGame.Restart(_dir);
        Assert.InRange(Dm.Network.CloseUtcDate, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
    }

    [Fact]
    public void LoginBonusDayCount_CountsConsecutiveDaysWrapsAfterFiveResetsOnAGap()
    {
        TestGame.Restart(_dir);
        GameData g = Dm.Game;
        Assert.True(g.IsFirstLogin());
        Func<int, int, int> next = (daysAgo, cnt) =>
        {
            SetDate(g, "LoginDate", DateTime.UtcNow.AddDays(-daysAgo));
            SetDate(g, "LoginCnt", cnt);
            return g.UpdateLoginCnt();
        };
        Assert.Equal(1, next(1, 0));
        Assert.Equal(5, next(1, 4));
        Assert.Equal(1, next(1, 5));
        Assert.Equal(1, next(3, 3));
        SetDate(g, "LoginDate", DateTime.UtcNow);
        Assert.False(g.IsDailyLogin());
        Assert.False(g.IsFirstLogin());
        SetDate(g, "LoginDate", DateTime.UtcNow.AddDays(-1));
        Assert.True(g.IsDailyLogin());
    }

    [Fact]
    public void RestReward_UnderAMinuteNoButton_PastAnHourPaysOneHour()
    {
        Commands c = Start(dm => Cleared(dm, 1));
        var btn = Scenes.Get<UIFadeControl>(Ui, "_restRewardBtnCtl");
        Dm.Network.UpdateUtcDate(DateTime.UtcNow);
        c.Run("pause");
        SetDate(Dm.Network, "CloseUtcDate", DateTime.UtcNow.AddSeconds(-30));
        c.Run("resume");
        Assert.InRange(Dm.Game.CloseSec, 30, 40);
        Assert.False(btn.Visible);
        c.Run("pause");
        Assert.Contains("動画: ", c.Run("resume")); // back within a second: no reward, but the buttons are updated

        c.Run("pause");
        SetDate(Dm.Network, "CloseUtcDate", DateTime.UtcNow.AddHours(-2));
        c.Run("resume");
        Assert.True(btn.Visible);
        double gold = Dm.GoldAmount.Amount;
        c.Run("call GameUIControl.OnRewardGold");
        Assert.Equal(gold + 500, Dm.GoldAmount.Amount);
    }

    [Fact]
    public void TreasureCountsAndUpgradePicks()
    {
        TestGame.Restart(_dir);
        GameData g = Dm.Game;
        var ups = new Dictionary<int, HashSet<int>>();
        int total = 0;
        foreach (var (n, times) in new[] { (1, 5), (5, 30), (10, 100) })
        {
            ups[n] = new HashSet<int>();
            for (int i = 0; i < times; i++)
            {
                Dm.ReceiveReward(RewardEntity.CreateTreasure(n));
                total += n;
                ups[n].Add(g.TreasureUpCnt.Value);
            }
        }
        Assert.Equal(total, g.TreasureCnt.Value);
        Assert.Equal(new[] { 0 }, ups[1].OrderBy(x => x));
        Assert.Equal(new[] { 0, 1 }, ups[5].OrderBy(x => x));
        Assert.Equal(new[] { 1, 2, 3, 4 }, ups[10].OrderBy(x => x));
    }
}
