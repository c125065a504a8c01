using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu jobs (J9-J17, J27, J28, J30) through the GameScene menus the host builds.
public class MenuTests : IDisposable
{
    readonly string _dir = TestGame.NewDataPath();
    Commands _c;

    public void Dispose()
    {
        TestGame.Restart(_dir);
    }

    static DataManager Dm => DataManager.Instance;

    // A save with what the job needs, then a new start at GameScene.
    void Play(Action<DataManager> give, params string[] lines)
    {
        TestGame.Restart(_dir);
        give(DataManager.Instance);
        DataManager.Instance.Save();
        _c = TestGame.Start(_dir, "GameScene");
        Run("wait 2");
        Run(lines);
    }

    string Run(params string[] lines)
    {
        return string.Concat(lines.Select(l => _c.Run(l)));
    }

    static void Level(DataManager dm, int level)
    {
        while (dm.Player.Level < level)
        {
            dm.Player.AddExp(1e15);
        }
    }

    static void Weapons(DataManager dm, params int[] ids)
    {
        foreach (int id in ids)
        {
            dm.OwnWeapon.Add(OwnData<WeaponData>.Create(WeaponData.Create(id, 1, 0)));
        }
    }

    [Fact]
    public void J9_SkillLevelupPaysGoldAndRaisesStatus()
    {
        Play(dm => dm.GoldAmount.Add(1000), "press TabButtonControl.0", "wait 1");
        double hp = Dm.Player.Status.Hp.Value;
        Run("call SkillScrollerCellControl.0.OnLevelup");
        Assert.Equal(900, Dm.GoldAmount.Amount);
        Assert.Equal(1, Dm.Skill.Get(SkillId.HP).Level.Value);
        Assert.True(Dm.Player.Status.Hp.Value > hp);
        Assert.Contains("HP <size=10><color=#99CCFFFF>LV<size=2> </size></color></size>1", Run("show HP <size"));
    }

    [Fact]
    public void J10_RebornResetsProgressKeepsItemsAndOpensTheChest()
    {
        Play(dm => { dm.GoldAmount.Add(5000); Level(dm, 100); Weapons(dm, 2, 3); },
            "press TabButtonControl.0", "wait 1", "call SkillScrollerCellControl.6.OnLevelup", "wait 1");
        Assert.Contains("転生しますか", Run("show 転生しますか"));
        Run("call UIMessageDialogViewControl.OnYes", "wait 3");
        Assert.True(GameAccessControl.Instance.RebornStageCtl.Visible);
        Assert.Equal(GameState.PAUSE, GameAccessControl.Instance.GameCtl.State);
        Run("wait 6");
        Assert.False(GameAccessControl.Instance.RebornStageCtl.Visible);
        Assert.Equal(1, Dm.Game.RebornCnt);
        Assert.Equal(1, Dm.Player.Level);
        Assert.Equal(3, Dm.OwnWeapon.List.Count);
        Assert.Equal(5000, Dm.GoldAmount.Amount);
        Assert.Equal(Dm.Player.Status.Hp.Value, Dm.Player.LastHp);
        Assert.Equal(1, Dm.Quest.CurrentSerial.Value);
        Run("wait 4");
        Assert.True(((GameTreasureStageControl)Commands.Find("GameTreasureStageControl", out _)).Visible);
    }

    [Fact]
    public void J11_SpecialsLevelEquipRunAndRecover()
    {
        Play(dm => { dm.GoldAmount.Add(10000); Level(dm, 100); },
            "press TabButtonControl.0", "wait 1", "press TabButtonControl.6", "wait 1",
            "call SpecialScrollerCellControl.0.OnLevelup");
        var own = Dm.OwnSpecial;
        Assert.Equal(2, own.List[0].Target.Level.Value);
        Assert.Equal(10000 - 600, Dm.GoldAmount.Amount);
        foreach (int i in new[] { 0, 1, 2, 4 })
        {
            Run("call SpecialScrollerCellControl." + i + ".OnEquip");
        }
        Run("call GameUIControl.OnRootTabClose", "wait 1");
        Assert.Equal(new[] { 1, 2, 3, 11, 12 }, own.GetEquipList().Select(x => x.Id).ToArray());
        for (int i = 0; i < 5; i++)
        {
            Run("call SpecialBtnControl." + i + ".OnRun");
        }
        var hero = GameAccessControl.Instance.PlayerCtl;
        foreach (var f in new[] { "_isSpCritical", "_isSpArea", "_isSpShadow", "_isSpGuard" })
        {
            Assert.True(Scenes.Get<bool>(hero, f), f);
        }
        Run("wait 1");
        var shadow = Scenes.Get<GameShadowPlayerControl>(hero, "_shadowCtl");
        Assert.NotNull(Scenes.Get<SpriteRenderer>(shadow, "_weaponRdr").sprite);
        Assert.Equal(SpecialStatus.RUN, own.GetEquipList()[0].Status);
        Run("wait 11");
        Assert.False(Scenes.Get<bool>(hero, "_isSpShadow"));
        Assert.Equal(SpecialStatus.RECOVERY, own.GetEquipList()[0].Status);
        Run("wait 300");
        Assert.Equal(SpecialStatus.INIT, own.GetEquipList()[0].Status);
    }

    [Fact]
    public void J12_AutoAttackTogglesAndAttacks()
    {
        Play(dm => { });
        int attacks = 0;
        GameAccessControl.Instance.PlayerCtl.OnAttack += e => attacks++;
        Assert.Contains("オン", Run("call AutoSpecialBtnControl.OnRun", "touch 0.1", "wait 8", "show オン"));
        Assert.True(attacks >= 3, "attacks " + attacks);
        Run("call AutoSpecialBtnControl.OnRun", "wait 1");
        Assert.False(Dm.OwnSpecial.Auto.Enable);
        Assert.False(Scenes.Get<bool>(GameAccessControl.Instance.PlayerCtl, "_isSpAuto"));
    }

    [Fact]
    public void J13_EquipThroughTheCompareDialogChangesStatus()
    {
        Play(dm => { Weapons(dm, 4); dm.OwnHead.Add(OwnData<HeadWearData>.Create(HeadWearData.Create(1, 1, 0))); },
            "press TabButtonControl.1", "wait 1", "call WeaponScrollerCellControl.0.OnEquip", "wait 1");
        int attack = Dm.Player.Status.Attack.Value, defense = Dm.Player.Status.Defense.Value;
        Assert.Contains("装備", Run("show 装備"));
        Run("call UIEquipDialogViewControl.OnEquip", "wait 1");
        Assert.Equal(4, Dm.OwnWeapon.GetEquip().Id);
        Assert.True(Dm.Player.Status.Attack.Value > attack);
        Run("press TabButtonControl.8", "wait 1", "call WearScrollerCellControl.0.OnDetail", "wait 1",
            "call UIDetailDialogViewControl.OnEquip", "wait 1", "call UIEquipDialogViewControl.OnEquip", "wait 1");
        Assert.Equal(1, Dm.OwnHead.GetEquip().Id);
        Assert.True(Dm.Player.Status.Defense.Value > defense);
    }

    [Fact]
    public void J14_EquipmentLevelupToMaxReleasesCompose()
    {
        Play(dm => { dm.GoldAmount.Add(100000); Weapons(dm, 2); }, "press TabButtonControl.1", "wait 1");
        var w = Dm.OwnWeapon.GetById(2);
        Run("call WeaponScrollerCellControl.0.OnLevelup");
        Assert.Equal(2, w.Level.Value);
        Assert.Equal(100000 - 200, Dm.GoldAmount.Amount);
        Assert.False(Dm.Game.IsCompose);
        for (int i = 0; i < 8; i++)
        {
            Run("call WeaponScrollerCellControl.0.OnLevelup");
        }
        Assert.Equal(10, w.Level.Value);
        Assert.True(Dm.Game.IsCompose);
        Assert.Contains("装備の合成</color>が解放されました", Run("wait 1", "show 合成"));
    }

    [Fact]
    public void J15_SellRefusedWhenEquippedOrFavouriteDetailBrowses()
    {
        Play(dm => Weapons(dm, 2, 3), "press TabButtonControl.1", "wait 1");
        Assert.Contains("装備中なので売れません", Run("call WeaponScrollerCellControl.2.OnSell", "wait 1"));
        Run("call WeaponScrollerCellControl.0.OnToggleFavorite");
        Assert.Contains("装備中なので売れません", Run("call WeaponScrollerCellControl.0.OnSell", "wait 1"));
        double gold = Dm.GoldAmount.Amount;
        Assert.Contains("売却してもいいですか", Run("call WeaponScrollerCellControl.1.OnSell", "wait 1", "show 売却"));
        Run("call UIMessageDialogViewControl.OnYes", "wait 1");
        Assert.Equal(2, Dm.OwnWeapon.List.Count);
        Assert.True(Dm.GoldAmount.Amount > gold);
        Assert.Contains("2<color=#999EA8FF>/2", Run("call WeaponScrollerCellControl.0.OnDetail", "wait 1", "show /2"));
        Assert.Contains("1<color=#999EA8FF>/2", Run("call UIDetailDialogViewControl.OnNext", "show /2"));
        Assert.Contains("2<color=#999EA8FF>/2", Run("call UIDetailDialogViewControl.OnPrev", "show /2"));
    }

    [Fact]
    public void J16_ComposeRemovesMaterialsPaysGoldRaisesMaxLevel()
    {
        Play(dm => { dm.GoldAmount.Add(100000); dm.Game.IsCompose = true; Weapons(dm, 2, 2, 2); },
            "press TabButtonControl.1", "wait 1", "call WeaponScrollerCellControl.0.OnDetail", "wait 1",
            "call UIDetailDialogViewControl.OnCompose", "wait 1",
            "call ComposeScrollerCellControl.0.OnSelect", "call ComposeScrollerCellControl.1.OnSelect", "wait 1");
        Assert.Contains("2/10", Run("show を選択中"));
        Run("call UIComposeDialogViewControl.OnCompose", "wait 2");
        Assert.Equal(2, Dm.OwnWeapon.List.Count);
        Assert.Contains(Dm.OwnWeapon.List, x => x.Target.Id == 2 && x.Target.Level.Max > 10);
        Assert.True(Dm.GoldAmount.Amount < 100000);
    }

    [Fact]
    public void J17_SlotExpansionTakesGemsAddsSlots()
    {
        Play(dm => { dm.GemAmount.Add(15); Weapons(dm, Enumerable.Repeat(2, 21).ToArray()); },
            "press TabButtonControl.1", "wait 1");
        Assert.Contains("所持数が枠を超えています", Run("show 枠"));
        Run("call LimitScrollerCellControl.OnAdd", "wait 1");
        Assert.Equal(5, Dm.GemAmount.Amount);
        Assert.Equal(30, Dm.OwnWeapon.LimitCount);
        Run("call LimitScrollerCellControl.OnAdd", "wait 1");
        Assert.Equal(5, Dm.GemAmount.Amount);
        Assert.Equal(30, Dm.OwnWeapon.LimitCount);
    }

    [Fact]
    public void J27_AchievementCollectedForGemsScoreShows()
    {
        Play(dm => Level(dm, 12), "touch 0.1", "wait 1", "press TabButtonControl.3", "wait 1",
            "press TabButtonControl.15", "wait 1");
        Assert.True(Dm.Achievement.Get(AchievementId.TAP_CNT).Value >= 1);
        Run("call AchievementScrollerCellControl.1.OnLevelup", "wait 1");
        Assert.Equal(1, Dm.GemAmount.Amount);
        Assert.Contains("スコア </color>1", Run("show スコア"));
    }

    [Fact]
    public void J28_J30_CollectionAndStatusLists()
    {
        Play(dm => Weapons(dm, 2, 2, 3), "press TabButtonControl.1", "wait 1", "press TabButtonControl.11", "wait 1");
        Assert.Equal(3, Scenes.Live().OfType<CollectionScrollerCellControl>().Count());
        Assert.Contains("_nameTxt: 2", Run("show 2"));
        string status = Run("press TabButtonControl.3", "wait 1", "show");
        Assert.Contains("こうげき", status);
        Assert.Contains("E </color>きづち", status);
    }

    // The branches the menu jobs rest on that no job test takes: a level-up without the gold is refused, and a
    // protected (favourite) material adds nothing to the compose level.
    [Fact]
    public void Rules_LevelupRefusedWithoutGold_FavouriteMaterialAddsNoComposeLevel()
    {
        TestGame.Restart(_dir);
        var dm = Dm;
        var hp = dm.Skill.Get(SkillId.HP);
        dm.GoldAmount.Add(150);
        Assert.True(hp.Levelup());
        Assert.False(hp.Levelup());
        Assert.Equal(50, dm.GoldAmount.Amount);
        Assert.Equal(1, hp.Level.Value);

        Weapons(dm, 2, 2, 2);
        var w = dm.OwnWeapon;
        var mats = new List<int> { w.List[1].Idx, w.List[2].Idx };
        int both = w.GetComposeLevel(w.List[0].Idx, mats);
        w.List[1].IsFavorite = true;
        Assert.True(w.GetComposeLevel(w.List[0].Idx, mats) < both);
    }
}
