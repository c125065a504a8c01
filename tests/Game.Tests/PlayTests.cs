using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayTests : IDisposable
{
    readonly string _dir = TestGame.NewDataPath();
    string _log;

    public void Dispose()
    {
        TestGame.Restart(_dir);
    }

    // A start of GameScene at a stage after the tutorial (its first stage cleared, today's login bonus taken,
    // the rate prompt answered).
    Commands StartAt(int serial, Action<DataManager> setup = null)
    {
        TestGame.Restart(_dir);
        DataManager dm = DataManager.Instance;
        dm.Quest.SelectedDetail().AddResult(true, 3, true);
        dm.Quest.CurrentSerial.Value = serial;
        dm.Game.UpdateLoginDate();
        dm.Game.IsRated = true;
        setup?.Invoke(dm);
        dm.Save();
        Commands cmds = TestGame.Start(_dir, "GameScene");
        cmds.Run("wait 2");
        return cmds;
    }

    static void Strong(DataManager dm)
    {
        while (dm.Player.Level < 30)
        {
            dm.Player.AddExp(1e6);
        }
    }

    static GameAccessControl Access => GameAccessControl.Instance;

    static T Live<T>() where T : Component
    {
        return Scenes.Live().OfType<T>().FirstOrDefault();
    }

    // Taps (every 4th a charged one, for stacked blocks) until done; the log of the taps so far in _log.
    bool Tap(Commands cmds, Func<bool> done, int max = 400, float pause = 0.2f)
    {
        _log = "";
        for (int i = 0; i < max && !done(); i++)
        {
            _log += cmds.Run(i % 4 == 3 ? "touch 1" : "touch 0.1");
            _log += cmds.Run("wait " + pause.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        return done();
    }

    static bool Visible(string field)
    {
        return Scenes.Get<UIFadeControl>(Access.UICtl, field).Visible;
    }

    static void Elapse(TimeData time, double seconds)
    {
        FieldInfo f = typeof(TimeData).GetField("_lastTime", BindingFlags.NonPublic | BindingFlags.Instance);
        f.SetValue(time, ((DateTime)f.GetValue(time)).AddSeconds(-seconds));
    }

    [Fact]
    public void J34_Tutorial_TapThenLongTapShowsFooterAndSpecials()
    {
        Commands cmds = TestGame.Start(_dir, "GameScene");
        Assert.Contains("_gestureTxt: タップ", cmds.Run("wait 2") + cmds.Run("show タップ"));
        Assert.False(Visible("_footerFadeCtl"));
        cmds.Run("touch 0.1");
        cmds.Run("wait 3");
        Assert.Equal(1, DataManager.Instance.Game.TutorialId);
        Assert.Contains("_gestureTxt: 長押しタップ", cmds.Run("show タップ"));
        cmds.Run("touch 0.1");
        cmds.Run("wait 3");
        Assert.Equal(1, DataManager.Instance.Game.TutorialId);
        cmds.Run("touch 2");
        cmds.Run("wait 3");
        Assert.Equal(2, DataManager.Instance.Game.TutorialId);
        Assert.DoesNotContain("_gestureTxt", cmds.Run("show タップ"));
        Assert.True(Visible("_footerFadeCtl"));
        Assert.True(Visible("_spGrpFadeCtl"));
    }

    [Fact]
    public void J4_TapAttacks_LongTouchChargesAnAreaAttack()
    {
        Commands cmds = StartAt(2);
        AttackEntity last = null;
        Access.PlayerCtl.OnAttack += et => last = et;
        GameObjectControl[] objs = Scenes.Live().OfType<GameObjectControl>().ToArray();
        double hp = objs.Sum(o => o.Hp);
        cmds.Run("touch 0.1");
        cmds.Run("wait 0.3");
        Assert.False(last.IsAttackArea);
        Assert.NotNull(Live<GameDamageControl>());
        Assert.True(objs.Sum(o => o.Hp) < hp);
        cmds.Run("wait 1");
        cmds.Run("touch 2");
        cmds.Run("wait 0.3");
        Assert.True(last.IsAttackArea);
        Assert.NotNull(Live<GamePlayerCircleAreaControl>());
    }

    [Fact]
    public void J5_WavesComeEnemiesHitBackGaugesMoveGoalEndsTheStage()
    {
        Commands cmds = StartAt(2);
        GameControl game = Access.GameCtl;
        Assert.NotNull(Live<GameEnemyControl>());
        Assert.NotNull(Live<GameBlockControl>());
        double hpMax = Access.PlayerCtl.HpMax;
        Assert.True(Tap(cmds, () => Access.PlayerCtl.Hp < hpMax, 60, 1f));
        Assert.True(game.GetDistance() > 0 && game.PlayTime > 0);
        string show = cmds.Run("show");
        Assert.Contains("_disGaugeCtl/_valueTxt: ", show);
        Assert.DoesNotContain("_disGaugeCtl/_valueTxt: 0\n", show);
        Assert.DoesNotContain("_timeGaugeCtl/_valueTxt: 0\n", show);
        Assert.DoesNotContain("_hpGaugeCtl/_valueTxt: " + hpMax, show);
        Assert.True(Tap(cmds, () => game.State == GameState.RESULT));
        Assert.True(game.IsCleared);
    }

    [Fact]
    public void J6_ClearShowsStarsMovesToTheNextStageAndEveryTenthReloadsTheScene()
    {
        Commands cmds = StartAt(9, Strong);
        GameControl game = Access.GameCtl;
        GameEnemyControl enemy = Live<GameEnemyControl>();
        Assert.True(Tap(cmds, () => cmds.Run("show QP").Contains("★★★")));
        Assert.Contains("starCnt: ", _log);
        cmds.Run("wait 4");
        Assert.Equal(10, DataManager.Instance.Quest.CurrentSerial.Value);
        Assert.Same(game, Access.GameCtl);
        Assert.Equal(GameState.PLAY, game.State);
        Assert.True(enemy == null && game.GetDistance() < 10);
        Assert.Contains(Scenes.Live().OfType<GameEnemyControl>(), e => e.IsBoss);
        Assert.True(Tap(cmds, () => DataManager.Instance.Quest.CurrentSerial.Value == 11));
        string log = cmds.Run("wait 4");
        Assert.True(game == null);
        Assert.Contains("IsUpdateQuestId: 前回:1, 今回:2 = True", log);
        Assert.Equal(2, DataManager.Instance.Quest.CurrentQuestId);
        Assert.Contains("_titleTxt: " + DataManager.Instance.Quest.SelectedQuest().Name, cmds.Run("show"));
    }

    [Fact]
    public void J6_ClearingTheLastStageOfQuest20ReloadsTheSceneWithQuest1()
    {
        Commands cmds = StartAt(200, Strong);
        GameControl game = Access.GameCtl;
        Assert.True(Tap(cmds, () => game == null, 60));
        Assert.Contains("IsUpdateQuestId: 前回:20, 今回:1 = True", _log);
        Assert.Equal(201, DataManager.Instance.Quest.CurrentSerial.Value);
        cmds.Run("wait 1");
        Assert.Contains("_titleTxt: " + DataManager.Instance.Quest.SelectedQuest().Name, cmds.Run("show"));
    }

    [Fact]
    public void J7_KillsGiveGoldAndExpLevelUpReleasesSpecials()
    {
        Commands cmds = StartAt(2, dm =>
        {
            while (dm.Player.Level < 2)
            {
                dm.Player.AddExp(1);
            }
            dm.Player.AddExp(dm.Player.NextPartExp - dm.Player.PartExp - 1);
        });
        DataManager dm = DataManager.Instance;
        double gold = dm.GoldAmount.Amount;
        Assert.True(Tap(cmds, () => _log.Contains("レベルアップ")));
        Assert.Contains("レベルアップしました！ 2 -> 3", _log);
        Assert.True(dm.GoldAmount.Amount > gold);
        Assert.NotNull(Live<GameLevelupScoreControl>());
        cmds.Run("wait 1");
        Assert.Contains("スペシャル「ヒール」</color>が解放されました！", cmds.Run("show"));
        Assert.Contains("Special0/_infoTxt: ヒール", cmds.Run("show"));
    }

    [Fact]
    public void J21_TutorialAndBossDropAChestThatGivesAnItem()
    {
        Commands cmds = TestGame.Start(_dir, "GameScene");
        Strong(DataManager.Instance);
        Tap(cmds, () => Access.GameCtl.State == GameState.RESULT);
        Assert.Equal(1, DataManager.Instance.Quest.LastTreasureSerial.Value);
        Assert.Contains("をゲット！", cmds.Run("show"));

        cmds = StartAt(5, Strong);
        Tap(cmds, () => _log.Contains("宝箱でした"));
        Assert.Equal(5, DataManager.Instance.Quest.LastTreasureSerial.Value);
        Assert.Contains("をゲット！", cmds.Run("show"));
    }

    // The hero with 1 HP walks into the enemies until one of them kills him; the death dialog is up.
    Commands Die(int serial, int gems = 0)
    {
        Commands cmds = StartAt(serial, dm =>
        {
            dm.Player.LastHp = 1;
            dm.GemAmount.Add(gems);
        });
        Assert.True(Tap(cmds, () => Access.GameCtl.State == GameState.RESULT, 200, 1f));
        Assert.False(Access.GameCtl.IsCleared);
        cmds.Run("wait 3");
        return cmds;
    }

    [Fact]
    public void J8_DeathDialogCountsDownAndGemsRevive()
    {
        Commands cmds = Die(3, 10);
        DataManager dm = DataManager.Instance;
        string show = cmds.Run("show");
        Assert.Contains("_timeTxt: HP回復まで 60SEC", show);
        Assert.Contains("_gemStartTxt: 3GEM", show);
        Assert.Equal(2, dm.Quest.CurrentSerial.Value);
        cmds.Run("call UIDeathDialogViewControl.OnGemStart");
        Assert.Equal(7, dm.GemAmount.Amount);
        Assert.False(dm.DieTime.Enable);
        cmds.Run("wait 3");
        Assert.Equal(dm.Player.Status.Hp.Value, dm.Player.LastHp);
        Assert.Equal(GameState.PLAY, Access.GameCtl.State);
        Assert.True(Access.PlayerCtl.IsLive);
    }

    [Fact]
    public void J11_RevivalSpecialEquippedBringsTheHeroBackAtDeath()
    {
        Commands cmds = StartAt(3, dm =>
        {
            while (dm.Player.Level < 3)
            {
                dm.Player.AddExp(100);
            }
            var own = dm.OwnSpecial;
            int idx = own.List.FindIndex(x => x.Target.Id == (int)SpecialId.REVIVAL);
            own.List[idx].Target.Level.Value = 1;
            Assert.True(own.ToggleEquip(idx));
            dm.Player.LastHp = 1;
        });
        SpecialData revival = DataManager.Instance.OwnSpecial.GetById((int)SpecialId.REVIVAL);
        Tap(cmds, () => revival.Status != SpecialStatus.INIT || Access.GameCtl.State != GameState.PLAY, 200, 1f);
        Assert.NotEqual(SpecialStatus.INIT, revival.Status);
        Assert.True(Access.PlayerCtl.IsLive);
        Assert.False(DataManager.Instance.DieTime.Enable);
        Assert.Equal(GameState.PLAY, Access.GameCtl.State);
    }

    [Fact]
    public void DeathTimer_PriceFallsHpRegrowsStartGivesPartHpTimeoutCloses()
    {
        Commands cmds = Die(2);
        DataManager dm = DataManager.Instance;
        double hpMax = dm.Player.Status.Hp.Value;
        Elapse(dm.DieTime, 30);
        cmds.Run("wait 0.1");
        string show = cmds.Run("show");
        Assert.Contains("HP回復まで 30SEC", show);
        Assert.Contains("_gemStartTxt: 2GEM", show);
        Elapse(dm.DieTime, 15);
        Assert.Contains("_gemStartTxt: 1GEM", cmds.Run("wait 0.1") + cmds.Run("show"));
        cmds.Run("call UIDeathDialogViewControl.OnGemStart");
        Assert.True(dm.DieTime.Enable);
        cmds.Run("call UIDeathDialogViewControl.OnStart");
        Assert.False(dm.DieTime.Enable);
        Assert.InRange(dm.Player.LastHp, hpMax * 0.7, hpMax * 0.8);
        cmds.Run("wait 3");
        Assert.Equal(GameState.PLAY, Access.GameCtl.State);

        cmds = Die(2);
        dm = DataManager.Instance;
        Assert.True(dm.DieTime.Enable);
        Elapse(dm.DieTime, 61);
        cmds.Run("wait 3");
        Assert.False(dm.DieTime.Enable);
        Assert.Equal(GameState.PLAY, Access.GameCtl.State);
    }

    [Fact]
    public void J26_QuestPanelShowsPrevCurrentNext_RepeatKeepsTheStage()
    {
        Commands cmds = StartAt(3, Strong);
        var list = Scenes.Get<System.Collections.Generic.List<QuestInfoControl>>(Live<QuestInfoGroupControl>(), "_questInfoCtlList");
        Assert.Equal(new[] { 2, 3, 4 }, list.Select(q => q.Serial));
        cmds.Run("call GameUIControl.OnToggleRepeat");
        Assert.True(DataManager.Instance.Quest.IsQuestRepeat);
        Assert.True(Scenes.Get<UnityEngine.UI.Image>(Live<QuestInfoGroupControl>(), "_repeatImg").enabled);
        Assert.True(Tap(cmds, () => Access.GameCtl.State == GameState.RESULT));
        Assert.True(Access.GameCtl.IsCleared);
        cmds.Run("wait 5");
        Assert.Equal(3, DataManager.Instance.Quest.CurrentSerial.Value);
        Assert.Equal(GameState.PLAY, Access.GameCtl.State);
    }

    [Fact]
    public void StarResult_ClearTimeAndHpBands()
    {
        QuestDetailData std = QuestDetailData.Create(1, 3, "", false, false, true);
        QuestDetailData boss = QuestDetailData.Create(1, 5, "", true, false, true);
        Assert.Equal(5, std.GetStarResult(true, 30.9f, 0.9f));
        Assert.Equal(3, std.GetStarResult(true, 31f, 0.89f));
        Assert.Equal(2, std.GetStarResult(true, 75f, 0.49f));
        Assert.Equal(1, std.GetStarResult(true, 76f, 0.2f));
        Assert.Equal(0, std.GetStarResult(false, 10f, 1f));
        Assert.Equal(5, boss.GetStarResult(true, 45.5f, 1f));
        Assert.Equal(2, boss.GetStarResult(true, 90f, 0.1f));
        Assert.Equal(1, boss.GetStarResult(true, 91f, 0.1f));
        Assert.Equal(0, QuestDetailData.Create(1, 3, "", false, false, false).GetStarResult(true, 1f, 1f));
    }

    [Fact]
    public void QuestLevelAndMove_ThreeTopClearsRaiseDeathsLowerRepeatAndBossRetryKeep()
    {
        TestGame.Restart(_dir);
        QuestControlData q = DataManager.Instance.Quest;
        for (int serial = 2; serial <= 4; serial++)
        {
            q.CurrentSerial.Value = serial;
            q.AddQuestLevelCnt();
            q.AddQuestLevelCnt();
        }
        Assert.Equal(2, q.QuestLevel);
        q.ClearQuestLevelCnt();
        q.ClearQuestLevelCnt();
        Assert.Equal(2, q.QuestLevel);
        q.ClearQuestLevelCnt();
        Assert.Equal(1, q.QuestLevel);
        q.DownQuestLevel();
        Assert.Equal(1, q.QuestLevel);

        q.UpdateQuestId(GameEndType.CLEAR);
        Assert.Equal(5, q.CurrentSerial.Value);
        q.UpdateQuestId(GameEndType.DIE);
        Assert.Equal(4, q.CurrentSerial.Value);
        q.CurrentSerial.Value = 6;
        q.UpdateQuestId(GameEndType.DIE);
        Assert.Equal(6, q.CurrentSerial.Value);
        q.IsQuestRepeat = true;
        q.UpdateQuestId(GameEndType.CLEAR);
        Assert.Equal(6, q.CurrentSerial.Value);
    }

    [Fact]
    public void DamageRoll_AttackLessHalfDefenseTimesTenCriticalDoubles()
    {
        TestGame.Start(_dir, "GameScene");
        int[] rolls = new int[200];
        for (int i = 0; i < rolls.Length; i++)
        {
            GameHpControl target = Engine.Create("Target", null, typeof(GameHpControl)).GetComponent<GameHpControl>();
            AttackEntity et = AttackEntity.Create(1, WeaponType.AREA, Vector2.zero, 1f, 7f, AttackDirection.RIGHT);
            et.IsAttackArea = true;
            et.DistanceNow = 1f;
            et.IsCritical = i % 2 == 1;
            DamageEntity d = target.RunDamage(et);
            rolls[i] = (int)(d.IsCritical ? d.Damage / 2 : d.Damage);
            Assert.Null(target.RunDamage(et));
        }
        Assert.All(rolls, r => Assert.InRange(r, 70, 72));
        Assert.True(rolls.Distinct().Count() > 1);
    }
}
