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

    // A clear after a death (a stage back) or after a reborn (stage 1) records a lower stage: the reached-stage
    // achievement (and the leaderboard score taken from it) keeps the best.
    [Fact]
    public void Achievements_ReachedStageKeepsTheBest()
    {
        TestGame.Restart(_dir);
        AchievementControlData ach = DataManager.Instance.Achievement;
        ach.UpdateMax(AchievementId.STAGE_MAX, 12);
        ach.UpdateMax(AchievementId.STAGE_MAX, 11);
        Assert.Equal(12, ach.Get(AchievementId.STAGE_MAX).Value);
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
