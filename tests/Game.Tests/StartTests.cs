using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The start (J0-J3; J43 is in ServerSceneTests) through the host's scenes; the fade view's priority rule.
public class StartTests
{
    private static GameData Game { get { return DataManager.Instance.Game; } }

    private static float FadeTopY()
    {
        return Scenes.Get<RectTransform>(GameAccessControl.Instance.FadeViewCtl, "_topTf").localPosition.y;
    }

    private static float BgLayerX()
    {
        return GameAccessControl.Instance.BgCtl.GetComponentInChildren<GameResourcePartControl>().transform.localPosition.x;
    }

    [Fact]
    public void TermsThenPrologueThenGameAndEachStartResumesWhereTheSaveStands()
    {
        string path = TestGame.NewDataPath();
        var cmds = TestGame.Start(path);
        cmds.Run("wait 1");
        Assert.Contains("利用規約", cmds.Run("show"));
        cmds.Run("call UIMessageDialogViewControl.OnNo");
        cmds.Run("wait 2");
        Assert.Equal(1, Game.PolicyId);

        cmds = TestGame.Start(path);
        cmds.Run("wait 2");
        Assert.Contains("ここはプロローグです。", cmds.Run("show"));
        for (int i = 0; i < 6 && GameAccessControl.Instance == null; i++)
        {
            cmds.Run("call ScenarioUIControl.OnTap");
            cmds.Run("wait 1");
        }
        Assert.True(GameAccessControl.Instance != null);
        Assert.Equal(1, Game.ScenarioId);

        TestGame.Start(path).Run("wait 1");
        Assert.True(GameAccessControl.Instance != null);
    }

    [Fact]
    public void NewSaveStartsTheTutorialStageWhereTheHeroWalksTapsBreakBlocksAndTheFadeOpensAndCloses()
    {
        var cmds = TestGame.Start(TestGame.NewDataPath(), "GameScene");
        cmds.Run("wait 2");
        var ac = GameAccessControl.Instance;
        Assert.Equal(GameState.PLAY, ac.GameCtl.State);
        Assert.IsType<GameStage0Control>(Scenes.Get<GameStageBaseControl>(ac.GameCtl, "_stage"));
        string hud = cmds.Run("show");
        foreach (var s in new[] { "_goldGaugeCtl/_valueTxt: 0", "_gemGaugeCtl/_valueTxt: 0", "_lvGaugeCtl/_valueTxt: 1", "_hpGaugeCtl/_valueTxt: 40" })
        {
            Assert.Contains(s, hud);
        }
        Assert.True(Scenes.Live().OfType<GameBlockControl>().Any() && Scenes.Live().OfType<GameEnemyControl>().Any());
        Assert.Equal(720f, FadeTopY());

        float hero = ac.PlayerCtl.ContainerTf.localPosition.x, cam = Camera.main.transform.position.x, bg = BgLayerX();
        int pieces = 0;
        cmds.Run("touch 0.1");
        for (int i = 0; i < 20; i++)
        {
            TestGame.Frames(0.05f, 0.05f);
            pieces = Math.Max(pieces, GameBlockPieceControl.Count);
        }
        Assert.True(pieces > 0);
        Assert.True(ac.PlayerCtl.ContainerTf.localPosition.x > hero);
        Assert.True(Camera.main.transform.position.x > cam && BgLayerX() != bg);

        for (int i = 0; i < 300 && ac.GameCtl.State == GameState.PLAY; i++)
        {
            cmds.Run("touch 0.1");
            cmds.Run("wait 0.2");
        }
        Assert.Equal(GameState.RESULT, ac.GameCtl.State);
        cmds.Run("wait 1");
        Assert.True(FadeTopY() < 720f);
    }

    [Fact]
    public void PlainRunWaitsUntilPriorityEnd()
    {
        var cmds = TestGame.Start(TestGame.NewDataPath(), "GameScene");
        cmds.Run("wait 1");
        var fade = GameAccessControl.Instance.FadeViewCtl;
        bool started = false, done = false;
        fade.PriorityRun(FadeViewStatus.IN, false);
        fade.Run(FadeViewStatus.OUT, true, () => started = true, () => done = true);
        cmds.Run("wait 1");
        Assert.False(started || done);
        Assert.Equal(240f, FadeTopY());

        fade.PriorityEnd();
        cmds.Run("wait 1");
        Assert.True(started && done);
        Assert.Equal(720f, FadeTopY());
    }
}
