using UnityEngine;

/// <summary>
/// The GameScene's registry: one access point to its controls and containers.
/// Instance == null outside GameScene.
/// </summary>
[DefaultExecutionOrder(-100)]
public class GameAccessControl : MonoBehaviour
{
    #region Field

    [SerializeField]
    protected GameControl _gameCtl;

    [SerializeField]
    protected GameUIControl _uiCtl;

    [SerializeField]
    protected GamePlayerControl _playerCtl;

    [SerializeField]
    protected GameCameraControl _cameraCtl;

    [SerializeField]
    protected UIFadeViewControl _fadeViewCtl;

    [SerializeField]
    protected GameTreasureStageControl _treasureStageCtl;

    [SerializeField]
    protected GameRebornStageControl _rebornStageCtl;

    [SerializeField]
    protected GameBgControl _bgCtl;

    [SerializeField]
    protected Transform _stageTf;

    [SerializeField]
    protected Transform _objContainerTf;

    [SerializeField]
    protected Transform _infoContainerTf;

    [SerializeField]
    protected Transform _fixContainerTf;

    [SerializeField]
    protected Transform _coverFgTf;

    [SerializeField]
    protected Transform _blackoutBgTf;

    [SerializeField]
    protected Transform _spotlightTf;

    [SerializeField]
    protected Transform _waveMaskTf;

    #endregion

    #region Property

    public static GameAccessControl Instance { get; private set; }

    public GameControl GameCtl { get { return _gameCtl; } }
    public GameUIControl UICtl { get { return _uiCtl; } }
    public GamePlayerControl PlayerCtl { get { return _playerCtl; } }
    public GameCameraControl CameraCtl { get { return _cameraCtl; } }
    public UIFadeViewControl FadeViewCtl { get { return _fadeViewCtl; } }
    public GameTreasureStageControl TreasureStageCtl { get { return _treasureStageCtl; } }
    public GameRebornStageControl RebornStageCtl { get { return _rebornStageCtl; } }
    public GameBgControl BgCtl { get { return _bgCtl; } }

    /// <summary>
    /// Stage root: enemies, waves and the hero live under it (pause reaches them through it).
    /// </summary>
    public Transform StageTf { get { return _stageTf; } }
    public Transform ObjContainerTf { get { return _objContainerTf; } }
    public Transform InfoContainerTf { get { return _infoContainerTf; } }
    public Transform FixContainerTf { get { return _fixContainerTf; } }
    public Transform CoverFgTf { get { return _coverFgTf; } }
    public Transform BlackoutBgTf { get { return _blackoutBgTf; } }
    public Transform SpotlightTf { get { return _spotlightTf; } }
    public Transform WaveMaskTf { get { return _waveMaskTf; } }

    #endregion

    #region System

    // Not cleared on destroy: the scene's other OnDestroy handlers still reach the controls through it while the
    // scene ends, and a destroyed Instance compares == null afterwards.
    protected void Awake()
    {
        Instance = this;
    }

    #endregion
}
