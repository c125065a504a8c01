using System;
using Xunit;

// The video reward and the interstitial as GameUIControl runs them after a cleared stage (J24, J25).
public class AdsTests
{
    private static DataManager Dm { get { return DataManager.Instance; } }

    // A save at stage 4 (tutorial stage: no clear yet); the first clear makes it the 4th stage cleared.
    private static Commands StartAtStage4(string path, int intersCnt)
    {
        TestGame.Restart(path);
        Dm.Quest.CurrentSerial.Value = 4;
        for (int i = 0; i < intersCnt; i++)
        {
            Dm.Ads.AddIntersCnt();
        }
        Dm.Save();
        var cmds = TestGame.Start(path, "GameScene");
        cmds.Run("wait 2");
        return cmds;
    }

    private static string PlayToClear(Commands cmds)
    {
        string log = "";
        for (int i = 0; i < 300 && GameAccessControl.Instance.GameCtl.State == GameState.PLAY; i++)
        {
            log += cmds.Run("touch 0.1") + cmds.Run("wait 0.2");
        }
        Assert.Equal(GameState.RESULT, GameAccessControl.Instance.GameCtl.State);
        return log;
    }

    [Fact]
    public void VideoRewardButtonAfterTheFourthStageGrantsOnlyWhenWatched()
    {
        var cmds = StartAtStage4(TestGame.NewDataPath(), 0);
        PlayToClear(cmds);
        cmds.Run("wait 1");
        Assert.Contains("_videoRewardBtnCtl", cmds.Run("show AD"));
        RewardAdsId id = Dm.Ads.LastRewardAdsId;
        long gem = Dm.GemAmount.Amount;

        cmds.Run("call UIRewardBtnControl.OnRun");
        cmds.Run("wait 1");
        cmds.Run("call UIMessageDialogViewControl.OnNo");
        cmds.Run("wait 2");
        Assert.Equal(gem, Dm.GemAmount.Amount);
        Assert.False(Dm.RewardAdsTime.Enable);

        cmds.Run("call UIRewardBtnControl.OnRun");
        cmds.Run("wait 1");
        cmds.Run("call UIMessageDialogViewControl.OnYes");
        Assert.Contains("動画視聴の報酬を受け取りました。", cmds.Run("wait 2"));
        Assert.Equal(gem + (id == RewardAdsId.GEM ? 10 : 0), Dm.GemAmount.Amount);
        Assert.True(Dm.RewardAdsTime.Enable && Dm.RewardAdsTime.HasSecLeft());
    }

    [Fact]
    public void InterstitialOnTheThirdStageThenTheNextStageAndNoneAfterTheStarterPack()
    {
        string path = TestGame.NewDataPath();
        var cmds = StartAtStage4(path, 2);
        string log = PlayToClear(cmds) + cmds.Run("wait 5");
        Assert.Contains("全画面広告", log);
        Assert.NotEqual(GameState.RESULT, GameAccessControl.Instance.GameCtl.State);
        Assert.False(Dm.Ads.AddIntersCnt());

        Assert.True(AdsManager.Instance.Inters.Enable);
        Dm.Game.ReleaseUpgrade();
        Dm.Save();
        TestGame.Restart(path);
        Assert.True(Dm.Game.IsUpgrade);
        Assert.False(AdsManager.Instance.Inters.Enable);
    }
}
