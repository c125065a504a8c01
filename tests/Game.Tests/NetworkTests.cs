using System;
using System.Diagnostics;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// Issue 9: the network jobs through NetworkManager as the game calls it, against the server stand-in in-process.
public class NetworkTests : IDisposable
{
    private readonly Server _server = new Server { Log = null };
    private readonly string _oldUrl = Engine.GameServerUrl;
    private readonly string _path = TestGame.NewDataPath();

    public NetworkTests()
    {
        TestGame.Restart(_path);
        Engine.GameServerUrl = _server.Start();
    }

    public void Dispose()
    {
        _server.Stop();
        Engine.GameServerUrl = _oldUrl;
    }

    private static NetworkManager Net { get { return Singleton<NetworkManager>.Instance; } }
    private static NetworkData Data { get { return DataManager.Instance.Network; } }

    // Runs frames (with a little wall time for the HTTP thread) until done() or 10 s.
    private static bool Until(Func<bool> done)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!done() && sw.ElapsedMilliseconds < 10000)
        {
            TestGame.Frames(0.1f);
            Thread.Sleep(5);
        }
        return done();
    }

    private static NetworkResultEntity Call(Action<Action<NetworkResultEntity>> request)
    {
        NetworkResultEntity result = null;
        request(r => result = r);
        Assert.True(Until(() => result != null), "no reply");
        return result;
    }

    private string NewAccount()
    {
        Assert.True(Call(Net.UpdateAccount).IsSuccess);
        return Data.Account;
    }

    [Fact]
    public void AccountSyncCreatesTheUserThenUpdatesItAndSurvivesNoServer()
    {
        string account = NewAccount();
        Assert.True(account.Length >= 16);
        Assert.NotNull(_server.GetUser(account));

        TestGame.Restart(_path);
        DataManager.Instance.ReceiveReward(RewardEntity.CreateGem(25));
        Assert.Equal(account, Data.Account);
        Assert.True(Call(Net.UpdateAccount).IsSuccess);
        Assert.Equal(DataManager.Instance.GemAmount.Amount, _server.GetUser(account).Gem);
        Assert.True(_server.GetUser(account).Gem >= 25);

        TestGame.Restart(TestGame.NewDataPath());
        _server.Stop();
        Assert.False(Call(Net.UpdateAccount).IsSuccess);
        Assert.False(Data.IsAccount);
    }

    [Fact]
    public void NewBestIsPostedOnceAndTheNextUserReplyBringsRanks()
    {
        string account = NewAccount();
        DataManager dm = DataManager.Instance;
        dm.Achievement.UpdateMax(AchievementId.STAGE_MAX, 12);
        dm.Game.AddDistance(500);
        Assert.True(Call(Net.PostLeaderboards).IsSuccess);
        Assert.Equal(12, _server.GetUser(account).Score1);
        Assert.Equal(500, _server.GetUser(account).Score2);
        Assert.Equal(12, dm.Leaderboard.Get(LeaderboardId.Quest).Score);

        bool called = false;
        dm.Achievement.UpdateMax(AchievementId.STAGE_MAX, 13);
        Net.PostLeaderboards(r => called = true);
        Assert.True(Call(Net.GetUser).IsSuccess);
        Assert.False(called);
        Assert.Equal(12, _server.GetUser(account).Score1);
        Assert.Equal(1, dm.Leaderboard.Get(LeaderboardId.Quest).Rank);
        Assert.Equal(1, dm.Leaderboard.Get(LeaderboardId.Quest).RankTotal);
    }

    [Fact]
    public void NoticeArrivesIsClearedOnTheServerAndGrantsItsGemsOnce()
    {
        string account = NewAccount();
        DataManager dm = DataManager.Instance;
        _server.SetNotice(account, 30, "gift");
        Call(Net.GetUser);
        Assert.Equal("gift", Data.NoticeMsg);
        Assert.True(Until(() => Data.NoticeStatus == 2));
        Assert.Equal(0, _server.GetUser(account).NoticeStatus);

        int gem = dm.GemAmount.Amount;
        Action<int, string> grant = (g, msg) => OSManager.Instance.ShowMessage("", msg, "OK", r => dm.ReceiveReward(RewardEntity.CreateGem(g)));
        Net.CompleteNotice(grant);
        Net.CompleteNotice(grant);
        Call(Net.GetUser);
        Net.CompleteNotice(grant);
        Assert.Equal(gem + 30, dm.GemAmount.Amount);
    }

    [Fact]
    public void SuspendedAccountAndNewVersionFollowTheServer()
    {
        string account = NewAccount();
        Assert.True(Data.IsAccountValid);
        _server.SetStatus(account, 9);
        _server.LatestVersion = "9.9.9";
        Call(Net.GetUser);
        Assert.False(Data.IsAccountValid);
        Assert.True(Data.IsNewVersion);

        _server.SetStatus(account, 1);
        _server.LatestVersion = null;
        Call(Net.GetUser);
        Assert.True(Data.IsAccountValid);
        Assert.False(Data.IsNewVersion);
    }

    [Fact]
    public void RestRewardSetsTheCheatFlagWhenTheDeviceClockIsFarFromTheServer()
    {
        _server.ClockOffset = TimeSpan.FromHours(-2);
        bool done = false;
        Net.GetRestReward(r => done = true);
        Assert.True(Until(() => done));
        Assert.True(Data.IsCheatDate);
        Assert.False(Data.IsUtcDate);

        _server.ClockOffset = TimeSpan.Zero;
        done = false;
        Net.GetRestReward(r => done = true);
        Assert.True(Until(() => done));
        Assert.False(Data.IsCheatDate);
        Assert.True(Data.IsUtcDate);
    }

    [Fact]
    public void UserReplyWithAWrongHashIsIgnored()
    {
        _server.CheckHash = false;
        _server.Identifier = "other";
        string account = NewAccount();
        _server.SetNotice(account, 30, "gift");
        _server.SetName(account, "Bob");
        Assert.True(Call(Net.GetUser).IsSuccess);
        Assert.Equal(0, Data.NoticeStatus);
        Assert.Equal("", Data.Name);

        _server.Identifier = Application.identifier;
        Call(Net.GetUser);
        Assert.Equal("Bob", Data.Name);
    }
}
