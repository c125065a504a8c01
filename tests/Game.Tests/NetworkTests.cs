using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// The network jobs through NetworkManager as the game calls it (J29, J38: through stage clears and starts),
// against the server stand-in in-process.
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

    // The game saved past the tutorial at stage serial with a strong hero, today's bonus taken and the rate prompt
    // answered, then started at GameScene.
    private Commands StartAt(int serial)
    {
        DataManager dm = DataManager.Instance;
        dm.Quest.SelectedDetail().AddResult(true, 3, true);
        dm.Quest.CurrentSerial.Value = serial;
        dm.ReceiveReward(RewardEntity.CreateGold(1e9));
        foreach (SkillId id in new[] { SkillId.HP, SkillId.ATTACK, SkillId.DEFENSE, SkillId.AGILITY })
        {
            for (int i = 0; i < 30; i++)
            {
                dm.Skill.Get(id).Levelup();
            }
        }
        dm.Player.SyncLastStatusData();
        dm.Game.UpdateLoginDate();
        dm.Game.IsRated = true;
        dm.Save();
        Commands c = TestGame.Start(_path, "GameScene");
        c.Run("wait 2");
        return c;
    }

    // Taps as a player does (every 4th a charged one), with a little wall time for the HTTP thread, until done().
    private static string Play(Commands c, Func<bool> done)
    {
        string log = "";
        for (int i = 0; i < 400 && !done(); i++)
        {
            log += c.Run(i % 4 == 3 ? "touch 1" : "touch 0.1") + c.Run("wait 0.2");
            Thread.Sleep(2);
        }
        Assert.True(done());
        return log;
    }

    private static string Press(string tab)
    {
        return "press TabButtonControl." + Scenes.Live().OfType<TabButtonControl>().ToList().FindIndex(t => t.name == tab);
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
    public void StageClearsPostTheScoresOnceAndTheRanksThatComeBackShowInTheLeaderboardList()
    {
        string account = NewAccount();
        Commands c = StartAt(9);
        DataManager dm = DataManager.Instance;
        Play(c, () => dm.Quest.CurrentSerial.Value == 10);
        Assert.True(Until(() => dm.Leaderboard.Get(LeaderboardId.Quest).Score == 9));
        Assert.Equal(9, _server.GetUser(account).Score1);
        Assert.Equal(Math.Round(dm.Game.DistanceTotal, MidpointRounding.AwayFromZero), _server.GetUser(account).Score2);
        Assert.Equal(0, dm.Leaderboard.Get(LeaderboardId.Quest).Rank);

        Play(c, () => dm.Quest.CurrentSerial.Value == 11);
        Assert.True(Until(() => dm.Leaderboard.Get(LeaderboardId.Quest).Rank == 1));
        Assert.Equal(9, _server.GetUser(account).Score1);

        // The list takes the ranked boards when the scene is built: the next start shows them.
        c = TestGame.Start(_path, "GameScene");
        c.Run("wait 2");
        c.Run(Press("StatusTab"));
        c.Run(Press("LeaderboardScroller2Tab"));
        string list = c.Run("show LeaderboardScroller");
        Assert.Contains("_rankTxt: <color=#FFFFFFFF>1</color><color=#999EA8FF>/1位", list);
        Assert.Contains("_infoTxt: 9\n", list);
    }

    [Fact]
    public void NoticeArrivesWithTheResultIsClearedOnTheServerAndTheNextStageStartGrantsItsGemsOnce()
    {
        string account = NewAccount();
        Commands c = StartAt(12);
        DataManager dm = DataManager.Instance;
        int gem = dm.GemAmount.Amount;
        _server.SetNotice(account, 30, "gift");
        string log = Play(c, () => dm.Network.NoticeStatus == 3);
        Assert.Contains("msg: gift\n[GEM: 30]", log);
        Assert.Equal(gem + 30, dm.GemAmount.Amount);
        Assert.Equal(0, _server.GetUser(account).NoticeStatus);

        int serial = dm.Quest.CurrentSerial.Value;
        log = Play(c, () => dm.Quest.CurrentSerial.Value > serial);
        Assert.DoesNotContain("[GEM", log + c.Run("wait 4"));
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
