using System;
using System.IO;
using Xunit;

public class DataTests : IDisposable
{
    readonly string _dir = TestGame.NewDataPath();

    public void Dispose()
    {
        TestGame.Restart(_dir);
        Directory.Delete(_dir, true);
    }

    static string Capture(Action act)
    {
        TextWriter old = Console.Out;
        StringWriter sw = new StringWriter();
        Console.SetOut(sw);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(old);
        }
        return sw.ToString();
    }

    [Fact]
    public void SaveAndLoad_NextStartReadsTheSameGame()
    {
        TestGame.Restart(_dir);
        DataManager dm = DataManager.Instance;
        dm.GoldAmount.Add(12345.5);
        dm.GemAmount.Add(77);
        dm.Player.AddExp(1e6);
        dm.OwnWeapon.Add(OwnData<WeaponData>.Create(WeaponData.Create(5, 3, 10)));
        int level = dm.Player.Level;
        double exp = dm.Player.Exp;
        Assert.True(level > 1);
        dm.Save();

        TestGame.Restart(_dir);
        dm = DataManager.Instance;
        Assert.Equal(12345.5, dm.GoldAmount.Amount);
        Assert.Equal(77, dm.GemAmount.Amount);
        Assert.Equal(level, dm.Player.Level);
        Assert.Equal(exp, dm.Player.Exp);
        Assert.Equal(2, dm.OwnWeapon.List.Count);
        WeaponData w = dm.OwnWeapon.GetById(5);
        Assert.NotNull(w);
        Assert.Equal(3, w.Level.Value);
        Assert.Equal(1, dm.OwnWeapon.GetEquip().Id);
    }

    [Fact]
    public void Tamper_RefusedBackupRestoredCheatCounted()
    {
        TestGame.Restart(_dir);
        DataManager.Instance.GemAmount.Add(10);
        DataManager.Instance.Save();
        DataManager.Instance.Backup();
        DataManager.Instance.GemAmount.Add(90);
        DataManager.Instance.Save();
        string file = Path.Combine(_dir, "0", "amount_2.dat");
        byte[] bytes = File.ReadAllBytes(file);
        bytes[bytes.Length / 2] ^= 0x5a;
        File.WriteAllBytes(file, bytes);

        TestGame.Restart(_dir);
        DataManager dm = null;
        string log = Capture(() => dm = DataManager.Instance);
        Assert.Contains("不正なデータを検出したため", log);
        Assert.Contains("バックアップを復元しました", log);
        Assert.Equal(10, dm.GemAmount.Amount);
        Assert.Equal(1, dm.Network.CheatCnt);
    }

    [Fact]
    public void IntegrityCheck_FourCases()
    {
        TestGame.Restart(_dir);
        DataManager dm = DataManager.Instance;
        dm.Save();
        string player = Path.Combine(_dir, "0", "player.dat");
        string seq = Path.Combine(_dir, "0", "53wJfd9Ae7.dat");
        byte[] good = File.ReadAllBytes(player);
        Func<bool> check = () =>
        {
            dm.Security.UpdateCheck();
            return dm.Security.CheckHash;
        };
        Assert.True(check());

        byte[] bad = (byte[])good.Clone();
        bad[bad.Length - 1] ^= 1;
        File.WriteAllBytes(player, bad);
        Assert.False(check());

        File.Delete(player);
        Assert.False(check());

        File.WriteAllBytes(player, good);
        Assert.True(check());
        File.Delete(seq);
        Assert.False(check());
    }

    [Fact]
    public void Achievements_CountAndRewardOnce()
    {
        TestGame.Restart(_dir);
        DataManager dm = DataManager.Instance;
        AchievementControlData ach = dm.Achievement;
        ach.Add(AchievementId.TAP_CNT, 60);
        ach.Add(AchievementId.TAP_CNT, 50);
        ach.Add(AchievementId.ENEMY_CNT, 3);
        ach.UpdateMax(AchievementId.LEVEL_MAX, 25);
        ach.UpdateMax(AchievementId.LEVEL_MAX, 12);
        Assert.Equal(110, ach.Get(AchievementId.TAP_CNT).Value);
        Assert.Equal(3, ach.Get(AchievementId.ENEMY_CNT).Value);
        Assert.Equal(25, ach.Get(AchievementId.LEVEL_MAX).Value);

        AchievementData tap = ach.Get(AchievementId.TAP_CNT);
        int gem = dm.GemAmount.Amount;
        RewardEntity et = tap.Reward();
        Assert.NotNull(et);
        dm.ReceiveReward(et);
        Assert.Equal(gem + 1, dm.GemAmount.Amount);
        Assert.Equal(1, tap.Level.Value);
        Assert.Null(tap.Reward());
        Assert.Equal(gem + 1, dm.GemAmount.Amount);
    }

    [Fact]
    public void Utils_ScoreUnitsAndValueByLevel()
    {
        Assert.Equal("999", Utils.GetScoreString(999, true));
        Assert.Equal("1K", Utils.GetScoreString(1000, true));
        Assert.Equal("1.23K", Utils.GetScoreString(1234, true));
        Assert.Equal("12.3K", Utils.GetScoreString(12345, true));
        Assert.Equal("999K", Utils.GetScoreString(999999, true));
        Assert.Equal("1M", Utils.GetScoreString(1000000, true));
        Assert.Equal("1G", Utils.GetScoreString(1e9, true));
        Assert.Equal("-1.5K", Utils.GetScoreString(-1500, true));
        Assert.Equal("1,234,567", Utils.GetScoreString(1234567));

        Assert.Equal(50f, Utils.GetValueByLevel(50, 100, 1, 100, 1));
        Assert.Equal(100f, Utils.GetValueByLevel(50, 100, 1, 100, 100));
        Assert.Equal(75f, Utils.GetValueByLevel(0, 100, 1, 5, 4));
        Assert.Equal(50f, Utils.GetValueByLevel(50, 100, 1, 100, -3));
        Assert.Equal(100f, Utils.GetValueByLevel(50, 100, 1, 100, 500));
    }
}
