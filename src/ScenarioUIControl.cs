using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The prologue scene: paragraphs in the letterbox, advanced by taps, the father keeping or walking
/// by their tags; at the end the prologue counts as seen and the game starts.
/// </summary>
public class ScenarioUIControl : BaseUIControl
{
    /// <summary>
    /// Paragraph tags: what the father does while the paragraph shows.
    /// </summary>
    protected const int TAG_KEEP = 0;
    protected const int TAG_WALK = 1;

    [SerializeField]
    protected UIFadeViewControl _fadeCtl;

    [SerializeField]
    protected RpgTextControl _rpgTextCtl;

    [SerializeField]
    protected FatherControl _fatherCtl;

    protected bool _isReady = false;

    protected bool _isMoveScene = false;

    private void Start()
    {
        _rpgTextCtl.OnParagraphBegan += OnParagraphBegan;

        GameResourceControl.Instance.Load();

        _fadeCtl.FadeIn(false);
        _fadeCtl.FadeScenario(true, () =>
        {
            // Placeholder lines: the story text is not in the sources.
            _rpgTextCtl.AddParagraph("ここはプロローグです。", TAG_KEEP);
            _rpgTextCtl.AddParagraph("タップで次へ進みます。", TAG_WALK);
            _rpgTextCtl.AddParagraph("それでは、はじめましょう。", TAG_KEEP);

            _isReady = true;
            _rpgTextCtl.NextMsg();
        });

        Singleton<SoundManager>.Instance.PlayBgm(BgmType.Scenario);
    }

    protected void OnDestroy()
    {
        _rpgTextCtl.OnParagraphBegan -= OnParagraphBegan;
    }

    /// <summary>
    /// Tap: the next paragraph (or the rest of this one); after the last, on to the game.
    /// </summary>
    public void OnTap()
    {
        if (!_isReady || _isMoveScene)
        {
            return;
        }

        if (_rpgTextCtl.NextMsg())
        {
            return;
        }

        _isMoveScene = true;

        DataManager.Instance.Game.ScenarioId = 1;
        DataManager.Instance.Save();

        _fadeCtl.FadeIn(true, () =>
        {
            SceneManager.LoadScene("GameScene");
        });
    }

    protected void OnParagraphBegan(RpgParagraph par)
    {
        if (par.Tag == TAG_WALK)
        {
            _fatherCtl.RunWalk();
        }
        else
        {
            _fatherCtl.RunKeep();
        }
    }
}
