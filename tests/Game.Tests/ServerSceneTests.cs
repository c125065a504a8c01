using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// The server jobs through the host's scenes: ErrorScene on a suspended account and back (J42), the network test screen (J43).
public class ServerSceneTests : IDisposable
{
    private readonly Server _server = new Server { Log = null };
    private readonly string _oldUrl = Engine.GameServerUrl;
    private readonly string _path = TestGame.NewDataPath();

    public ServerSceneTests()
    {
        Engine.GameServerUrl = _server.Start();
    }

    public void Dispose()
    {
        _server.Stop();
        Engine.GameServerUrl = _oldUrl;
    }

    // Runs the command (wait: with a little wall time for the HTTP thread) until the printed texts contain text.
    private static string Until(Commands cmds, string command, string text)
    {
        string all = "";
        Stopwatch sw = Stopwatch.StartNew();
        while (!all.Contains(text) && sw.ElapsedMilliseconds < 15000)
        {
            all += cmds.Run(command) + cmds.Run("show");
            Thread.Sleep(2);
        }
        Assert.Contains(text, all);
        return all;
    }

    private static void Reply(Action<Action<NetworkResultEntity>> request)
    {
        NetworkResultEntity result = null;
        request(r => result = r);
        Stopwatch sw = Stopwatch.StartNew();
        while (result == null && sw.ElapsedMilliseconds < 10000)
        {
            TestGame.Frames(0.1f);
            Thread.Sleep(2);
        }
        Assert.True(result != null && result.IsSuccess);
    }

    [Fact]
    public void SuspendedAccountGoesToErrorSceneAtTheNextStageAndBackWhenCleared()
    {
        TestGame.Restart(_path);
        DataManager dm = DataManager.Instance;
        Reply(Singleton<NetworkManager>.Instance.UpdateAccount);
        string account = dm.Network.Account;
        dm.ReceiveReward(RewardEntity.CreateGold(1e9));
        foreach (SkillId id in new[] { SkillId.HP, SkillId.ATTACK, SkillId.DEFENSE, SkillId.AGILITY })
        {
            for (int i = 0; i < 30; i++)
            {
                dm.Skill.Get(id).Levelup();
            }
        }
        dm.Player.SyncLastStatusData();
        dm.Quest.SetQuestSerialForTest(12);
        dm.Quest.AddCntTotal(true, 3, true);
        dm.Game.UpdateLoginDate();
        dm.Game.IsRated = true;
        dm.Save();
        _server.SetStatus(account, 9);

        Commands cmds = TestGame.Start(_path, "GameScene");
        string log = Until(cmds, "touch 0.1", "ErrorScene/Error/_msgCtl/_msgTxt: ");
        Assert.Contains("本アカウントは利用停止となりました。", log);
        Assert.DoesNotContain("NullReferenceException", log);
        Assert.False(DataManager.Instance.Network.IsAccountValid);

        cmds.Run("resume");
        cmds.Run("wait 2");
        Assert.Contains("ErrorScene/", cmds.Run("show"));
        _server.SetStatus(account, 1);
        FieldInfo last = typeof(NetworkManager).GetField("_lastAccessDate", BindingFlags.Instance | BindingFlags.NonPublic);
        last.SetValue(Singleton<NetworkManager>.Instance, DateTime.UtcNow.AddMinutes(-31)); // the next :00/:30 retry is due
        log = Until(cmds, "resume", "GameScene/Canvas/");
        Assert.True(DataManager.Instance.Network.IsAccountValid);
        Assert.DoesNotContain("NullReferenceException", log);
    }

    [Fact]
    public void NetworkTestScreenButtonsPrintTheReplies()
    {
        Commands cmds = TestGame.Start(_path, "NetworkTestScene");
        Until(cmds, "wait 0.1", "ACTIVE");
        string account = DataManager.Instance.Network.Account;
        cmds.Run("call NetworkTestControl.OnGetUser");
        Until(cmds, "wait 0.1", "_logTxt: [NetworkResultEntity: code:200, result: {\"status\":1");

        DataManager.Instance.Achievement.UpdateMax(AchievementId.STAGE_MAX, 7);
        cmds.Run("call NetworkTestControl.OnLeaderboardsPost");
        Until(cmds, "wait 0.1", "_logTxt: [NetworkResultEntity: code:200, result: {}]");
        Assert.Equal(7, _server.GetUser(account).Score1);

        _server.SetNotice(account, 20, "gift");
        cmds.Run("call NetworkTestControl.OnUpdateUser");
        Until(cmds, "wait 0.1", "\"rank_1\":1");
        Stopwatch sw = Stopwatch.StartNew();
        while (DataManager.Instance.Network.NoticeStatus != 2 && sw.ElapsedMilliseconds < 10000)
        {
            cmds.Run("wait 0.1");
            Thread.Sleep(2);
        }
        Assert.Contains("20GEMを獲得。\ngift", cmds.Run("call NetworkTestControl.OnNotice"));
        Assert.DoesNotContain("GEM", cmds.Run("call NetworkTestControl.OnNotice"));
    }
}
