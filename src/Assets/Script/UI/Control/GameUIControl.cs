/*
 * Drives the in-game HUD and its dialogs. Start subscribes to game, camera, stage, player,
 * special-ownership, purchase and video-ad events; it then shifts the header, footer and dialog
 * groups for the platform and runs InitView and Init. OnDestroy removes the same handlers. Each
 * frame, Update pushes level, HP, distance, time, gold, gems, stars and damage into gauge controls
 * and resizes the tap button. Game events flow through OnStartGame, OnResultGame and
 * OnDeathDialogClose into NextStage, which reinitializes the game, reloads the game scene or goes
 * to the error scene. Treasure and reborn stages share _isDialogStage, and pauses are keyed by
 * PauseId on the game control plus the _pauseList objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Execution order 99 makes this component's Start and Update run after scripts left at the default
/// order of 0.
/// </summary>
[DefaultExecutionOrder(99)]
public class GameUIControl : BaseUIControl
{
    #region Object

    /// <summary>
    /// Header group; Start moves it down on iOS and macOS to leave room at the top of the screen.
    /// </summary>
    [SerializeField]
    protected RectTransform _headerGrpTf;

    /// <summary>
    /// Footer group; Start moves it up on every platform branch except iOS/macOS devices without
    /// the sensor housing.
    /// </summary>
    [SerializeField]
    protected RectTransform _footerGrpTf;

    /// <summary>
    /// Parent of every message dialog created by the ShowMsg methods; Start sets its Y offset to
    /// match the footer shift.
    /// </summary>
    [SerializeField]
    protected RectTransform _dialogGrpTf;

    [Space(10)]
    [SerializeField]
    protected NotificationGroupControl _ntfGrpCtl;

    [SerializeField]
    protected AutoSpecialBtnControl _autoSpBtnCtl;

    [Space(10)]
    [SerializeField]
    protected UIButtonControl _repeatBtn;

    [SerializeField]
    protected Button _tapBtn;

    [Space(10)]
    [SerializeField]
    protected UIProgressValueControl _gemGaugeCtl;

    [SerializeField]
    protected UIProgressValueControl _goldGaugeCtl;

    [SerializeField]
    protected UIProgressValueControl _starGaugeCtl;

    [SerializeField]
    protected UIProgressValueControl _dpsGaugeCtl;

    [Space(10)]
    [SerializeField]
    protected LvProgressValueControl _lvGaugeCtl;

    [SerializeField]
    protected UIProgressValueControl _hpGaugeCtl;

    [Space(10)]
    [SerializeField]
    protected UIProgressValueControl _disGaugeCtl;

    [SerializeField]
    protected UIProgressValueControl _timeGaugeCtl;

    /// <summary>
    /// Special-skill slots; UpdateSp decides which are visible and which equipped special each one
    /// shows.
    /// </summary>
    [SerializeField]
    protected List<SpecialBtnControl> _spBtnCtlList = new List<SpecialBtnControl>();

    [SerializeField]
    protected QuestInfoGroupControl _questInfoGrpCtl;

    [Space(10)]
    [SerializeField]
    protected Image _pauseImg;

    [Space(10)]
    [Header("Dialog")]
    [SerializeField]
    protected MsgScrollerControl _msgScrollerDialogCtl;

    [SerializeField]
    protected UIDetailDialogViewControl _detailDialogCtl;

    [SerializeField]
    protected UIEquipDialogViewControl _equipDialogCtl;

    [SerializeField]
    protected UIComposeDialogViewControl _composeDialogCtl;

    [SerializeField]
    protected UIBonusDialogViewControl _bonusDialogCtl;

    [SerializeField]
    protected UIResultDialogViewControl _resultDialogCtl;

    [SerializeField]
    protected UIStartDialogViewControl _startDialogCtl;

    [SerializeField]
    protected UIDeathDialogViewControl _deathDialogCtl;

    /// <summary>
    /// Full-screen cover shown while purchases, ads and the rate prompt are running, so the game
    /// underneath can't be touched.
    /// </summary>
    [SerializeField]
    protected UICoverControl _coverCtl;

    [Space(10)]
    [SerializeField]
    protected RectTransform _contentViewTf;

    [Space(10)]
    [SerializeField]
    protected UIFadeControl _footerFadeCtl;

    [SerializeField]
    protected UIFadeControl _headerFadeCtl;

    [SerializeField]
    protected UIFadeControl _spGrpFadeCtl;

    [SerializeField]
    protected UIRootTabViewControl _rootTabViewCtl;

    /// <summary>
    /// Rest-reward button; ShowRewardBtn shows it when a close reward is pending, and OnRewardGold
    /// hides it once used.
    /// </summary>
    [SerializeField]
    protected UIFadeControl _restRewardBtnCtl;

    [SerializeField]
    protected UIRewardBtnControl _videoRewardBtnCtl;

    [SerializeField]
    protected UIRewardGroupControl _rewardGrpCtl;

    [Space(10)]
    [SerializeField]
    protected UIGestureControl _gestureCtl;

    [Space(10)]
    [SerializeField]
    protected PurchaseControl _purchaseCtl;

    #endregion

    #region Parameter

    private bool _isTouchActBtn;

    private Vector2 _lifeBorderPosDef = Vector2.zero;
    
    protected Tween _videoRewardBtnTw;

    /// <summary>
    /// True while a treasure or reborn stage owns the screen. It blocks OnStartGame and re-entry
    /// into either stage, and OnTouchDown sends touches to the treasure stage control instead of
    /// the game.
    /// </summary>
    private bool _isDialogStage = false;

    /// <summary>
    /// Current pause-image fade; PauseVisible kills it before starting another so two fades never
    /// fight over the alpha.
    /// </summary>
    protected Tween _pauseImgTw;

    /// <summary>
    /// Objects paused and resumed together with the game by OnTogglePause and ShowRate; Start fills
    /// it with the result dialog, the start dialog and the fade view.
    /// </summary>
    protected List<IPauseControl> _pauseList = new List<IPauseControl>();

    /// <summary>
    /// Set for the length of a treasure stage; it stops OnDeathDialogClose from moving to the next
    /// stage and stops a root-tab close from lifting the settings pause.
    /// </summary>
    protected bool _isTreasure = false;

    /// <summary>
    /// Set when a reborn is bought while the death dialog is showing; OnDeathDialogClose consumes
    /// it to start the reborn stage after the dialog closes.
    /// </summary>
    protected bool _isReborn = false;

    #endregion

    #region System

    /// <summary>
    /// Wires every event handler, builds the pause list, applies platform layout offsets, hides the
    /// HUD groups without animation, and then seeds the view. OnStartGame later shows the groups
    /// again.
    /// </summary>
    protected void Start()
    {
        var dtMgr = DataManager.Instance;
        var playerDt = dtMgr.Player;
        var gameDt = dtMgr.Game;

        // Every handler added here is removed in OnDestroy; a new subscription needs a matching
        // removal there too.
        Singleton<NetworkManager>.Instance.OnCompletePurchase += OnCompletePurchase;
        AdsManager.Instance.Video.OnReward += OnVideoAdsReward;

        GameAccessControl.Instance.GameCtl.OnStart += OnStartGame;
        GameAccessControl.Instance.GameCtl.OnResult += OnResultGame;
        GameAccessControl.Instance.GameCtl.OnAttack += OnAttackGame;

        GameAccessControl.Instance.CameraCtl.OnUpdatePos += OnUpdatePosCamera;

        GameAccessControl.Instance.TreasureStageCtl.OnClose += OnCloseTreasureStage;

        GameAccessControl.Instance.RebornStageCtl.OnClose += OnCloseRebornStage;

        DataManager.Instance.Player.OnUpdate += OnUpdatePlayer;

        dtMgr.OwnSpecial.OnUpdate += OnUpdateSpecialOwn;

        _rootTabViewCtl.OnUpdateVisible += OnUpdateVisileRoot;

        _pauseList.Add(_resultDialogCtl);
        _pauseList.Add(_startDialogCtl);
        _pauseList.Add(GameAccessControl.Instance.FadeViewCtl);

        // Scale from screen pixels to a 320-wide reference, used to turn fixed offsets into layout
        // units; a 640-pixel-wide screen gives 2, so the 40-unit header shift below becomes 20.
        var rate = Screen.width / 320f;
        var platF = Application.platform;
        if (platF == RuntimePlatform.IPhonePlayer || platF == RuntimePlatform.OSXPlayer)
        {
            // Sensor-housing devices get fixed offsets: header down 36, footer up 30, and the
            // dialog group's Y set to 30.
            if (Utils.IsSensorHousing)
            {
                var hGrpPosY = _headerGrpTf.anchoredPosition;
                hGrpPosY.y -= 36;
                _headerGrpTf.anchoredPosition = hGrpPosY;

                var fGrpPosY = _footerGrpTf.anchoredPosition;
                fGrpPosY.y += 30;
                _footerGrpTf.anchoredPosition = fGrpPosY;

                _dialogGrpTf.AnchoredPositionY(30.0f);

                Debug.Log("iPhoneX用の配置です。");
            }
            else
            {
                var hGrpPosY = _headerGrpTf.anchoredPosition;
                hGrpPosY.y -= 40.0f / rate;
                _headerGrpTf.anchoredPosition = hGrpPosY;
            }
        }
        else
        {
            // Non-Apple platforms lift the footer and the dialog group by 80/rate; at 1080 pixels
            // wide the rate is 3.375 and the lift is about 23.7.
            var adjPosStack = 80.0f / rate;
            var posY = _footerGrpTf.anchoredPosition;
            posY.y += adjPosStack;
            _footerGrpTf.anchoredPosition = posY;

            _dialogGrpTf.AnchoredPositionY(adjPosStack);

            Debug.Log("Android用の配置です。");
        }

        // Records the header's already-shifted position as its shown position, so this must stay
        // after the platform adjustments.
        _headerFadeCtl.PositionIn = _headerFadeCtl.RectTransform.anchoredPosition;

        // Header, footer and special group start hidden without animation; OnStartGame brings them
        // in.
        _headerFadeCtl.Hide(false);
        _footerFadeCtl.Hide(false);
        _spGrpFadeCtl.Hide(false);

        HideRewardBtn(false);

        // InitView seeds the gauges before Init sets the quest panel and repeat button.
        InitView();
        Init();
    }

    /// <summary>
    /// Removes exactly the handlers that Start added, so that destroyed UI is not called back by
    /// long-lived managers.
    /// </summary>
    protected void OnDestroy()
    {
        Singleton<NetworkManager>.Instance.OnCompletePurchase -= OnCompletePurchase;
        AdsManager.Instance.Video.OnReward -= OnVideoAdsReward;

        GameAccessControl.Instance.GameCtl.OnStart -= OnStartGame;
        GameAccessControl.Instance.GameCtl.OnAttack -= OnAttackGame;
        GameAccessControl.Instance.GameCtl.OnResult -= OnResultGame;

        GameAccessControl.Instance.CameraCtl.OnUpdatePos -= OnUpdatePosCamera;

        GameAccessControl.Instance.TreasureStageCtl.OnClose -= OnCloseTreasureStage;
        GameAccessControl.Instance.RebornStageCtl.OnClose -= OnCloseRebornStage;

        DataManager.Instance.Player.OnUpdate -= OnUpdatePlayer;

        DataManager.Instance.OwnSpecial.OnUpdate -= OnUpdateSpecialOwn;

        _rootTabViewCtl.OnUpdateVisible -= OnUpdateVisileRoot;
    }


    /// <summary>
    /// アプリケーションの状態が変更された時の処理
    /// </summary>
    /// <param name="pauseStatus"></param>
    protected void OnApplicationPause(bool pauseStatus)
    {
        var networkDt = DataManager.Instance.Network;
        var dtMgr = DataManager.Instance;

        // True when the app goes to the background, false when it comes back.
        if (pauseStatus)
        {
            Debug.Log("バックグラウンドに移行しました。");

            // 一時停止状態になった時の処理

            // クローズ時間を更新する
            networkDt.UpdateCloseUtcDate();

            // Saves after the close date is updated, so the save holds the time the app left the
            // foreground.
            dtMgr.Save();

            // The backup is only taken when the security hash check passes after the update.
            dtMgr.Security.UpdateCheck();
            if(dtMgr.Security.CheckHash)
            {
                DataManager.Instance.Backup();
            }
        }
        else
        {
            // 一時停止状態から復帰した時の処理

            Debug.Log("バックグラウンドから復帰しました。");

            // プレイ時間の最終時刻を更新する
            DataManager.Instance.PlayTime.UpdateLastTime();

            //休止報酬の取得
            Singleton<NetworkManager>.Instance.GetRestReward((isSuccess) =>
            {
                // On return from the background, the reward button is refreshed only if the rest
                // reward was fetched; passing false for the video update means no new video offer
                // is rolled here.
                if(isSuccess)
                {
                    ShowRewardBtn(false, true);
                }
            });
        }
    }

    #endregion

    #region Method

    /// <summary>
    /// Initializes the quest info panel and enables the repeat button only when neither the
    /// selected quest detail nor the quest state is a boss. Always returns true.
    /// </summary>
    public bool Init()
    {
        var questControlDt = DataManager.Instance.Quest;
        var gameDt = DataManager.Instance.Game;

        _questInfoGrpCtl.Init();

        var questDetailDt = DataManager.Instance.Quest.SelectedDetail();
        if (questDetailDt.IsBoss)
        {
            _repeatBtn.Enable = false;
        }
        else
        {
            if (questControlDt.IsBoss)
            {
                _repeatBtn.Enable = false;
            }
            else
            {
                _repeatBtn.Enable = true;
            }
        }

        return true;
    }

    /// <summary>
    /// Seeds every gauge without animation from current data; gems start at 0 until the next Update
    /// supplies the real amount.
    /// </summary>
    protected void InitView()
    {
        var dtMgr = DataManager.Instance;
        var playerDt = dtMgr.Player;
        var questControlDt = DataManager.Instance.Quest;
        var gameDt = dtMgr.Game;

        var playerCtl = GameAccessControl.Instance.PlayerCtl;

        SetGem(0);

        SetStar(dtMgr.Quest.StarCnt, dtMgr.Quest.StarCntMax);

        SetLv(playerDt.Level, playerDt.PartExp, playerDt.NextPartExp, false);

        SetHp(playerCtl.Hp, playerCtl.HpMax, false);

        UpdateTapBtn();

        UpdateSp();

        PauseVisible(false, false);

        _questInfoGrpCtl.InitView();
    }

    /// <summary>
    /// Refreshes all HUD gauges every frame with animation and keeps the tap area sized to the
    /// visible panels.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        var dtMgr = DataManager.Instance;
        var playerDt = DataManager.Instance.Player;
        var playerCtl = GameAccessControl.Instance.PlayerCtl;

        var gameDt = DataManager.Instance.Game;

        SetLv(playerDt.Level, playerDt.PartExp, playerDt.NextPartExp, true);

        // While the player is alive, HP comes from the live player control; otherwise the saved
        // last HP is shown against the status maximum.
        if (playerCtl.IsLive)
        {
            SetHp(playerCtl.Hp, playerCtl.HpMax, true);
        }
        else
        {
            SetHp(playerDt.LastHp, playerDt.Status.Hp.Value, true);
        }

        SetDistance(GameAccessControl.Instance.GameCtl.GetDistance());

        SetTime(GameAccessControl.Instance.GameCtl.PlayTime);

        SetGold(dtMgr.GoldAmount.Amount);

        SetGem(dtMgr.GemAmount.Amount);

        SetStar(dtMgr.Quest.StarCnt, dtMgr.Quest.StarCntMax);

        SetDamage(gameDt.Dmg, gameDt.DmgBest);

        UpdateTapBtn();
    }

    /// <summary>
    ///  サーバーへデータ送信
    /// </summary>
    protected void UpdateServerData()
    {
        var dtMgr = DataManager.Instance;

        /* 10章以降ならサーバーへデータ送信 */
         if (10 <= dtMgr.Quest.SerialBest || 0 < dtMgr.Game.RebornCnt)
        {
            Singleton<NetworkManager>.Instance.UpdateAccount((resultEt) =>
            {
            });
        }
    }

    /// <summary>
    /// Posts leaderboard data only when a network account exists; the result of the call is
    /// ignored.
    /// </summary>
    protected void PostServerLeaderboardsData()
    {
        var dtMgr = DataManager.Instance;
        if (!dtMgr.Network.IsAccount) { return; }

        Singleton<NetworkManager>.Instance.PostLeaderboards((resultEt) =>
        {
        });
    }

    /// <summary>
    /// 一時停止画像の表示/非表示
    /// </summary>
    /// <param name="visible"></param>
    /// <param name="isAnim"></param>
    public void PauseVisible(bool visible, bool isAnim)
    {
        // Shows or hides the pause overlay. An animated show fades alpha from 0 to 0.5 in 0.1
        // seconds. An animated hide fades from 0.5 to 0 and only then disables the image, so it
        // stays visible while fading.
        var color = _pauseImg.color;
        var visAlpha = 0.5f;
        var hideAlpha = 0.0f;
        var duration = 0.1f;

        if(_pauseImgTw != null)
        {
            _pauseImgTw.Kill(false);
            _pauseImgTw = null;
        }

        if (isAnim)
        {
            _pauseImg.enabled = true;

            if (visible)
            {
                color.a = hideAlpha;
                _pauseImg.color = color;
                _pauseImgTw = _pauseImg.DOFade(visAlpha, duration);
            }
            else
            {
                color.a = visAlpha;
                _pauseImg.color = color;
                _pauseImgTw = _pauseImg.DOFade(hideAlpha, duration).OnComplete(() =>
                {
                    _pauseImg.enabled = false;
                });
            }
        }
        else
        {
            // Without animation the image is just toggled, and alpha is set to 0.5 only when it
            // becomes visible.
            _pauseImg.enabled = visible;
            if (_pauseImg.enabled)
            {
                color.a = visAlpha;
                _pauseImg.color = color;
            }
        }
    }

    /// <summary>
    /// お知らせ表示
    /// </summary>
    public void ShowNotification(NotificationType type, Data dt = null)
    {
        _ntfGrpCtl.Add(type, dt);
    }

    /// <summary>
    /// スタートダイアログ表示
    /// </summary>
    public void ShowStartDialog()
    {
        // The start dialog opens after a 0.1 second delay rather than in the same frame.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            _startDialogCtl.Show(true);
        });
    }

    /// <summary>
    /// リザルトダイアログ表示
    /// </summary>
    public void ShowResultDialog(float time, float hpRate)
    {
        var dtMgr = DataManager.Instance;

        // When the result animation closes, the screen fades in and NextStage runs after the fade.
        _resultDialogCtl.RunPlay(time, hpRate, (isFlg) =>
        {
            GameAccessControl.Instance.FadeViewCtl.Run(FadeViewStatus.IN, true, null, ()=>
            {
                NextStage();
            });

            /* 評価依頼を表示するなら */
            if (!dtMgr.Game.IsRated && 10 <= dtMgr.Quest.SerialBest)
            {
                ShowRate();
                dtMgr.Game.IsRated = true;
            }
        });
    }

    /// <summary>
    /// 装備ダイアログ表示
    /// </summary>
    /// <param name="dt"></param>
    public void ShowEquipDialog(Data dt, Action<bool> onClose = null)
    {
        // Returns silently without calling onClose when no equip dialog is assigned; the dialog is
        // shown first and its content is filled in after.
        if (_equipDialogCtl == null) { return; }

        _equipDialogCtl.Show(true, (isYes) =>
        {
            onClose?.Invoke(isYes);
        });

        _equipDialogCtl.UpdateView(dt);
    }
    public void ShowDetailDialog(Data dt, Action<bool> onClose = null)
    {
        if (_detailDialogCtl == null) { return; }

        _detailDialogCtl.Show(true, (isYes) =>
        {
            onClose?.Invoke(isYes);
        });

        _detailDialogCtl.UpdateView(dt);
    }

    /// <summary>
    /// 錬金ダイアログ表示
    /// </summary>
    /// <param name="dt"></param>
    public void ShowComposeDialog(Data dt, Action<bool, ComposeResultEntity> onClose = null)
    {
        // The close callback reads LastResultEt at the moment the dialog closes, so the caller
        // receives the result of the last compose.
        if (_composeDialogCtl == null)
        {
            return;
        }

        _composeDialogCtl.Show(true, (isYes) =>
        {
            onClose?.Invoke(isYes, _composeDialogCtl.LastResultEt);
        });
        _composeDialogCtl.UpdateView(dt);
    }

    /// <summary>
    /// アラートダイアログ表示
    /// </summary>
    /// <param name="list"></param>
    /// <param name="onClose"></param>
    /// <param name="okStr"></param>
    public void ShowMsgScrollerAlert(List<MsgEntity> list, Action onClose = null, string okStr = "OK")
    {
        // ダイアログ生成
        var ctl = UIMessageDialogViewControl.Create();
        var tf = ctl.GetComponent<RectTransform>();
        tf.SetParent(_dialogGrpTf);

        // 正規化
        tf.localScale = new Vector3(1, 1, 1);
        var posX = tf.localPosition;
        posX.x = 0;
        tf.localPosition = posX;

        // 表示
        DOVirtual.DelayedCall(0.1f, () =>
        {
            ctl.ShowAlert(list, (isYes) =>
            {
                onClose?.Invoke();

                GameObject.Destroy(ctl.gameObject);
            }, okStr);
        });
    }

    /// <summary>
    /// アラートダイアログ表示
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="onClose"></param>
    /// <param name="okStr"></param>
    public void ShowMsgAlert(string msg, Action onClose = null, string okStr = "OK")
    {
        var list = new List<MsgEntity>();
        list.Add(MsgEntity.Create(msg));

        // ダイアログ生成
        var ctl = UIMessageDialogViewControl.Create();
        var tf = ctl.GetComponent<RectTransform>();
        tf.SetParent(_dialogGrpTf);

         // 正規化
        tf.localScale = new Vector3(1, 1, 1);
        var posX = tf.anchoredPosition;
        posX.x = 0;
        posX.y = 0;
        tf.anchoredPosition = posX;

        // 表示
        DOVirtual.DelayedCall(0.1f, () =>
        {
            ctl.ShowAlert(msg, (isYes) =>
            {
                onClose?.Invoke();

                GameObject.Destroy(ctl.gameObject);
            }, okStr);
        });
    }

    /// <summary>
    /// 確認ダイアログ表示
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="onClose"></param>
    /// <param name="yesStr"></param>
    /// <param name="noStr"></param>
    public void ShowMsgDialog(string msg, Action<bool> onClose = null, string yesStr = "YES", string noStr = "NO")
    {
        // Yes/no dialog: it is created under the dialog group, shown after 0.1 seconds, and
        // destroyed after onClose receives the choice.
        var ctl = UIMessageDialogViewControl.Create();
        var tf = ctl.GetComponent<RectTransform>();
        tf.SetParent(_dialogGrpTf);

        // 正規化
        tf.localScale = new Vector3(1, 1, 1);
        var posX = tf.anchoredPosition;
        posX.x = 0;
        posX.y = 0;
        tf.anchoredPosition = posX;

        // 表示
        DOVirtual.DelayedCall(0.1f, () =>
        {
            ctl.ShowDialog(msg, (isYes) =>
            {
                onClose?.Invoke(isYes);

                GameObject.Destroy(ctl.gameObject);
            }, yesStr, noStr);
        });
    }

    public void SetHp(double hp, double hpMax, bool isAnim)
    {
        // The maximum is applied before the value, so the value is set against the new maximum.
        _hpGaugeCtl.UpdateValueMax(hpMax, isAnim);
        _hpGaugeCtl.UpdateValue(hp, isAnim);
    }

    public void SetLv(int lv, double exp, double expMax, bool isAnim)
    {
        _lvGaugeCtl.UpdateValueMax(expMax, isAnim);
        _lvGaugeCtl.UpdateValue(exp, lv, isAnim);
    }

    public void SetTime(float time)
    {
        // The bar shows time remaining out of 99, and the label shows elapsed time. At 42.6 the
        // bar holds 56.4 and the label reads 43. At 120 the bar is 0 and the label reads 99+, and
        // at exactly 99 the label also reads 99+.
        var timeMax = 99;
        var leftTime = Mathf.Clamp(timeMax - time, 0, timeMax);
        time = Mathf.Clamp(time, 0.0f, timeMax);

        _timeGaugeCtl.UpdateValueMax(timeMax);
        _timeGaugeCtl.UpdateValue(leftTime);
        _timeGaugeCtl.ShowString = string.Format("{0:0}{1}", time, (time < timeMax ? string.Empty : "+"));
    }

    public void SetDistance(float distance)
    {
        // Distance is always shown against a fixed maximum of 100.
        _disGaugeCtl.UpdateValueMax(100);
        _disGaugeCtl.UpdateValue(distance);
    }

    public void SetGem(int value)
    {
        _gemGaugeCtl.UpdateValue(value);
    }

    public void SetGold(double value)
    {
        _goldGaugeCtl.UpdateValue(value);
    }

    public void SetStar(long cnt, long cntMax)
    {
        _starGaugeCtl.UpdateValueMax(cntMax);
        _starGaugeCtl.UpdateValue(cnt);
    }

    public void SetDamage(double dps, double dpsMax)
    {
        _dpsGaugeCtl.UpdateValueMax(dpsMax);
        _dpsGaugeCtl.UpdateValue(dps);
    }

    /// <summary>
    /// 死亡ダイアログ表示
    /// </summary>
    public void SetDeathDialog()
    {
    }

    /// <summary>
    /// タップボタンの状態更新
    /// </summary>
    protected void UpdateTapBtn()
    {
        var canvasRect = GetComponent<RectTransform>();
        var btnRect = _tapBtn.GetComponent<RectTransform>();
        var size = btnRect.sizeDelta;
        var pos = btnRect.anchoredPosition;

        if (_footerFadeCtl.Visible == false)
        {
            size.y = canvasRect.sizeDelta.y - 100;
            pos.y = 0;
        }
        else
        {
            if (_rootTabViewCtl.Visible)
            {
                size.y = canvasRect.sizeDelta.y - 310 - 100 + 60;
                pos.y = 190;
            }
            else
            {
                size.y = canvasRect.sizeDelta.y - 110 - 100 + 60;
                pos.y = 50;
            }
        }

        btnRect.sizeDelta = size;
        btnRect.anchoredPosition = pos;
    }

    public void OnBuySkill(SkillId id)
    {
        var dtMgr = DataManager.Instance;
        var playerDt = dtMgr.Player;

        var skillDt = dtMgr.Skill.Get(id);
        // Reborn asks for confirmation first. Only a yes and a successful level-up start the
        // reborn stage, then reset data, add one treasure accessory count and a reborn
        // achievement, save, and close the root tab.
        if (skillDt.Id == SkillId.REBORN)
        {
            ShowMsgDialog(ClassEx.Color("転生すると、ステージ、ステータスが初期化されます。\n", Constants.CLR_ERR) +
                            "お金(GEM、GOLD)、獲得した装備は残ります。\nまた" + ClassEx.Color("特別なアクセサリ", Constants.CLR_UPDATE) + "がもらえます。\n\n転生しますか？", (isYes) =>
            {
                if(isYes)
                {
                    if(skillDt.Levelup())
                    {
                        if (GameAccessControl.Instance.UICtl != null)
                        {
                            GameAccessControl.Instance.UICtl.StartRebornStage();
                            dtMgr.RebornData();
                            dtMgr.Game.TreasureAccCnt.Value++;
                            dtMgr.Achievement.Add(AchievementId.REBORN_CNT, 1);
                            dtMgr.Save();
                            _rootTabViewCtl.Hide(true);
                        }
                    }
                }
            },
            "する","しない");
        }
        else
        {
            // Other skills only resync the player's status after a successful level-up.
            if (skillDt.Levelup())
            {
                playerDt.SyncLastStatusData();
            }
        }
    }
    public void OnBuySpecial(int ownIdx)
    {
        var dtMgr = DataManager.Instance;
        var playerDt = dtMgr.Player;
        var ownDt = dtMgr.OwnSpecial.Get(ownIdx);

        // Levels up the owned special at that index; the result of the level-up is not checked
        // here.
        ownDt.Target.Levelup();
    }
    public bool OnEquipSp(int ownIdx)
    {
        var controlDt = DataManager.Instance.OwnSpecial;

        // Returns whether the equip toggle succeeded.
        if (controlDt.ToggleEquip(ownIdx))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// special表示更新
    /// </summary>
    protected void UpdateSp()
    {
        var controlDt = DataManager.Instance.OwnSpecial;

        var spEquipList = controlDt.GetEquipList();

        if (DataManager.Instance.OwnSpecial.Auto.IsEquip)
        {
            _autoSpBtnCtl.Visible= true;
            _autoSpBtnCtl.SpecialDt = DataManager.Instance.OwnSpecial.Auto;
        }
        else
        {
            _autoSpBtnCtl.Visible = false;
            _autoSpBtnCtl.SpecialDt = null;
        }

        var idx = 0;
        for (var n = 0; n < _spBtnCtlList.Count; ++n)
        {
            var ctl = _spBtnCtlList[n];
            if (idx < controlDt.EquipCountMax)
            {
                ctl.Visible = true;
                if (n < spEquipList.Count)
                {
                    ctl.SpecialDt = spEquipList[n];
                }
                else
                {
                    ctl.SpecialDt = null;
                }
            }
            else
            {
                ctl.Visible = false;
                ctl.SpecialDt = null;
            }
            idx++;
        }
    }
    public void OnEquipWeapon(int ownIdx)
    {
        var playerDt = DataManager.Instance.Player;

        // After a successful toggle the player's weapon data is refreshed, the weapon resource is
        // loaded by id, the on-screen player is updated and the equip sound plays. Head and body
        // below follow the same steps.
        if (DataManager.Instance.OwnWeapon.ToggleEquip(ownIdx))
        {
            playerDt.UpdateWeapon();

            // 勇者に装備させる
            GameResourceControl.Instance.LoadPlayerWeapon(playerDt.Weapon.Id);
            GameAccessControl.Instance.PlayerCtl.UpdateWeapon();

            Singleton<SoundManager>.Instance.PlaySound(SoundType.PlayerEquip);
        }
    }

    public bool OnLevelupWeapon(int ownIdx)
    {
        var dtMgr = DataManager.Instance;
        var playerDt = dtMgr.Player;

        var ownDt = dtMgr.OwnWeapon.Get(ownIdx);
        // Refreshes the player's weapon data only when the level-up succeeds and returns that
        // outcome; the other Levelup methods work the same way.
        if (ownDt.Target.Levelup())
        {
            playerDt.UpdateWeapon();

            return true;
        }
        return false;
    }

    public void OnEquipHead(int ownIdx)
    {
        var playerDt = DataManager.Instance.Player;

        if (DataManager.Instance.OwnHead.ToggleEquip(ownIdx))
        {
            playerDt.UpdateHead();

            // 勇者に装備させる
            GameResourceControl.Instance.LoadPlayerHead(playerDt.Head.Id);
            GameAccessControl.Instance.PlayerCtl.UpdateHead();

            Singleton<SoundManager>.Instance.PlaySound(SoundType.PlayerEquip);
        }
    }

    public bool OnLevelupHead(int ownIdx)
    {
        var dtMgr = DataManager.Instance;
        var playerDt = dtMgr.Player;

        var ownDt = dtMgr.OwnHead.Get(ownIdx);
        if (ownDt.Target.Levelup())
        {
            playerDt.UpdateHead();

            return true;
        }
        return false;
    }

    public void OnEquipBody(int ownIdx)
    {
        var playerDt = DataManager.Instance.Player;

        if (DataManager.Instance.OwnBody.ToggleEquip(ownIdx))
        {
            playerDt.UpdateBody();

            // 勇者に装備させる
            GameResourceControl.Instance.LoadPlayerBody(playerDt.Body.Id);
            GameAccessControl.Instance.PlayerCtl.UpdateBody();

            Singleton<SoundManager>.Instance.PlaySound(SoundType.PlayerEquip);
        }
    }

    public bool OnLevelupBody(int ownIdx)
    {
        var dtMgr = DataManager.Instance;
        var playerDt = dtMgr.Player;

        var ownDt = dtMgr.OwnBody.Get(ownIdx);
        if (ownDt.Target.Levelup())
        {
            playerDt.UpdateBody();

            return true;
        }
        return false;
    }

    public void OnEquipAcc(int ownIdx)
    {
        var playerDt = DataManager.Instance.Player;

        // Accessories refresh player data and play the sound, but load no resource and do not
        // update the player control.
        if (DataManager.Instance.OwnAcc.ToggleEquip(ownIdx))
        {
            playerDt.UpdateAcc();

            Singleton<SoundManager>.Instance.PlaySound(SoundType.PlayerEquip);
        }
    }

    public bool OnLevelupAcc(int ownIdx)
    {
        var dtMgr = DataManager.Instance;
        var playerDt = dtMgr.Player;

        var ownDt = dtMgr.OwnAcc.Get(ownIdx);
        if (ownDt.Target.Levelup())
        {
            playerDt.UpdateAcc();

            return true;
        }
        return false;
    }

    public void OnRate()
    {
        ShowRate();
    }

    #endregion

    #region その他

    /// <summary>
    /// Chooses how the game continues after a stage ends. An invalid account or a new version means
    /// restart mode, which hides the HUD and loads ErrorScene after 0.5 seconds. An updated quest
    /// id hides the HUD and reloads GameScene. Otherwise the game control and this UI are
    /// reinitialized and onComplete runs, which happens on that path only.
    /// </summary>
    protected void NextStage(Action onComplete = null)
    {
        var accessCtl = GameAccessControl.Instance;
        var dtMgr = DataManager.Instance;
        var networkDt = dtMgr.Network;

        var isModeRestart = networkDt.IsAccountValid == false || networkDt.IsNewVersion;
        var isMoveScene = dtMgr.Quest.IsUpdateQuestId;

        if (isModeRestart || isMoveScene)
        {
            HideRewardBtn(true);
            _headerFadeCtl.Hide(true);
            _footerFadeCtl.Hide(true);
            _rootTabViewCtl.Hide(true);
            _spGrpFadeCtl.Hide(true);
        }

        if (isModeRestart == false)
        {
            var moveAct = new Action(() =>
            {
                if (isMoveScene)
                {
                    DOVirtual.DelayedCall(0.5f, () => { UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene"); });
                }
                else
                {
                    accessCtl.GameCtl.Init();
                    Init();
                    onComplete?.Invoke();
                }
            });

            // When interstitials are enabled and the ad counter reports a threshold, the move
            // waits for the ad to close; the counter is cleared as soon as the ad is requested,
            // not when it closes.
            if (AdsManager.Instance.Inters.Enable && dtMgr.Ads.AddIntersCnt())
            {
                ShowIntersAds(() =>
                {
                    moveAct.Invoke();
                });
                dtMgr.Ads.ClearIntersCnt();
            }
            else
            {
                moveAct.Invoke();
            }
        }
        else
        {
            DOVirtual.DelayedCall(0.5f, () => { UnityEngine.SceneManagement.SceneManager.LoadScene("ErrorScene"); });
        }
    }

    /// <summary>
    /// Enters the treasure stage once, only while no dialog stage is running and the treasure stage
    /// is valid. It hides the HUD and any death dialog, pauses with the TREASURE_STAGE key, and
    /// starts the stage after a priority fade-in.
    /// </summary>
    public void StartTreasureStage()
    {
        if (_isDialogStage) { return; }

        if (!GameAccessControl.Instance.TreasureStageCtl.IsValid) { return; }

        _isDialogStage = true;
        _isTreasure = true;

        HideRewardBtn(true);
        _headerFadeCtl.Hide(true);
        _footerFadeCtl.Hide(true);
        _rootTabViewCtl.Hide(true);
        _spGrpFadeCtl.Hide(true);

        if (_deathDialogCtl.Visible)
        {
            _deathDialogCtl.Hide(true);
        }

        PauseVisible(false, true);

        GameAccessControl.Instance.GameCtl.Pause(PauseId.TREASURE_STAGE, false);

        GameAccessControl.Instance.FadeViewCtl.PriorityRun(FadeViewStatus.IN, true, null, () =>
        {
            GameAccessControl.Instance.TreasureStageCtl.StartStage();
        });
    }

    /// <summary>
    /// Leaves the treasure stage and restores the HUD. If a die timer is pending, the special group
    /// stays hidden, the game resumes at once and the death result is replayed after the fade ends;
    /// otherwise the game resumes and the game BGM plays after the fade.
    /// </summary>
    public void EndTreasureStage()
    {
        var dtMgr = DataManager.Instance;

        _isDialogStage = false;
        _isTreasure = false;

        ShowRewardBtn(false, true);
        _headerFadeCtl.Show(true);
        _footerFadeCtl.Show(true);

        if(!dtMgr.DieTime.Enable)
        {
            _spGrpFadeCtl.Show(true);
        }

        if(dtMgr.DieTime.Enable)
        {
            GameAccessControl.Instance.FadeViewCtl.PriorityEnd(null, () =>
            {
                OnResultGame(GameEndType.DIE);
            });
            GameAccessControl.Instance.GameCtl.Resume(PauseId.TREASURE_STAGE, true);
        }
        else
        {
            GameAccessControl.Instance.FadeViewCtl.PriorityEnd(null, () =>
            {
                GameAccessControl.Instance.GameCtl.Resume(PauseId.TREASURE_STAGE, true);
                Singleton<SoundManager>.Instance.PlayBgm(BgmType.Game);
            });
        }
    }

    /// <summary>
    /// If the death dialog is visible, this only marks the reborn, starts its heal and saves;
    /// OnDeathDialogClose calls back in later because _isReborn is set. Otherwise it hides the HUD,
    /// pauses with REBORN_STAGE and starts the reborn stage after a priority fade-in.
    /// </summary>
    public void StartRebornStage()
    {
        if (_isDialogStage) { return; }

        if(_deathDialogCtl.Visible)
        {
            _isReborn = true;

            _deathDialogCtl.OnHealStart();

            DataManager.Instance.Save();
        }
        else
        {
            _isDialogStage = true;

            _headerFadeCtl.Hide(true);
            _footerFadeCtl.Hide(true);
            _rootTabViewCtl.Hide(true);
            _spGrpFadeCtl.Hide(true);
            HideRewardBtn(true);

            PauseVisible(false, true);

            GameAccessControl.Instance.GameCtl.Pause(PauseId.REBORN_STAGE, true);

            GameAccessControl.Instance.FadeViewCtl.PriorityRun(FadeViewStatus.IN, true, null, () =>
            {
                GameAccessControl.Instance.RebornStageCtl.StartStage();
            });
        }
    }

    /// <summary>
    /// Clears the priority fade and resumes before NextStage; InitView then reseeds the gauges
    /// without animation once the stage has been reinitialized in place.
    /// </summary>
    public void EndRebornStage()
    {
        _isDialogStage = false;

        GameAccessControl.Instance.FadeViewCtl.PriorityClear();
        GameAccessControl.Instance.GameCtl.Resume(PauseId.REBORN_STAGE, true);

        NextStage(()=> 
        {
            InitView();
        });
    }

    /// <summary>
    /// Refreshes the rest-reward and video-reward buttons and repositions the reward group. A debug
    /// string records the result of each check.
    /// </summary>
    protected void ShowRewardBtn(bool isVideoUpdate, bool isAnim)
    {
        var dtMgr = DataManager.Instance;

        if (dtMgr.Game.IsCloseReward)
        {
            _restRewardBtnCtl.Show(isAnim);
        }

        var adsMgr = AdsManager.Instance;
        var now = DateTime.UtcNow;
        var nextenable = true;
        var showratebtn = false;
        var str = "動画: ";

        // While a reward boost is still running, the button stays up with the last ad id unless
        // that id was GEM.
        if (dtMgr.RewardAdsTime.Enable && dtMgr.RewardAdsTime.HasSecLeft())
        {
            if (dtMgr.Ads.LastRewardAdsId == RewardAdsId.GEM)
            {
                nextenable = false;
            }

            str += ",実行中:" + nextenable;
        }
        else
        {
            // Seconds since the last video offer or reward, derived from the elapsed ticks.
            var ts = now - dtMgr.Ads.LastRewardDate;
            var sec = Utils.GetNsecToSec(ts.Ticks);

            str += ", 前回広告:" + sec + "sec経過";
            
            // Otherwise every check must pass: video enabled and ready, no boost running, best
            // serial at least 4 or a reborn done, no cheat date, and either still inside the show
            // window or past the margin.
            nextenable = nextenable && (adsMgr.Video.Enable && adsMgr.Video.IsReady);
            str += ", 広告有効:" + nextenable;

            nextenable = nextenable && ((dtMgr.RewardAdsTime.Enable && (dtMgr.RewardAdsTime.HasSecLeft() == false)) || (dtMgr.RewardAdsTime.Enable == false));
            str += ", AdsTime:" + nextenable;

            nextenable = nextenable && (4 <= dtMgr.Quest.SerialBest || 0 < dtMgr.Game.RebornCnt);
            str += ", 到達ステ:" + nextenable;

            nextenable = nextenable && (dtMgr.Network.IsCheatDate == false);
            str += ", チート:" + nextenable;

            var showStay = (sec <= AdsData.REWARD_BTN_SHOW_SEC);
            var showInter = (AdsData.REWARD_BTN_MARGIN_SEC <= sec);

            nextenable = nextenable && (showStay || showInter);
            str += ", (表示中:" + showStay;
            str += ", 経過:" + showInter + ")";

            // Being past the margin means a new offer can be rolled. Only a caller passing
            // isVideoUpdate true may roll one, and in this class that is OnResultGame; any other
            // caller drops the button in that case.
            showratebtn = showInter;

            if (false == isVideoUpdate && showratebtn)
            {
                nextenable = false;
                showratebtn = false;
                str += ", アプデ許可:" + isVideoUpdate;
            }
        }

        if(nextenable)
        {
            var adsId = dtMgr.Ads.LastRewardAdsId;

            if (showratebtn)
            {
                // Picks the offer from the UTC half-hour of the day modulo 6: 0 gives GEM, 1 GOLD,
                // 2 EXP, and 3 to 5 a random GOLD or EXP. At 14:47 that is 887 minutes, slot 29,
                // and 29 mod 6 = 5, so the choice is random.
                var lastDate = now;
                var t = lastDate.Hour * 60 + lastDate.Minute;
                var tNum = Mathf.FloorToInt((float)t / 30.0f);

                switch (tNum % 6)
                {
                    case 0:
                        adsId = RewardAdsId.GEM;
                        break;
                    case 1:
                        adsId = RewardAdsId.GOLD;
                        break;
                    case 2:
                        adsId = RewardAdsId.EXP;
                        break;
                    default:
                        adsId = (Utils.GetRandomBool()) ? RewardAdsId.GOLD : RewardAdsId.EXP;
                        break;
                }

                // Saving the roll time and id restarts the show window, so the same offer stays up
                // until the margin passes again.
                dtMgr.RewardAdsTime.Enable = false;
                dtMgr.Ads.LastRewardDate = DateTime.UtcNow;
                dtMgr.Ads.LastRewardAdsId = adsId;
                dtMgr.Save();
            }
            str += ", adsId:" + adsId;

            _videoRewardBtnCtl.UpdateView(adsId);
            
            // Fades the button in only if it is not already fully shown, so repeated refreshes
            // don't restart the fade.
            if(_videoRewardBtnCtl.Fade.Status != FadeStatus.IN)
            {
                //フェード表示
                _videoRewardBtnCtl.Fade.Show(true);
            }
        }

        Debug.Log(str);

        _rewardGrpCtl.UpdatePosition(isAnim);
    }

    /// <summary>
    /// Hides both reward buttons and moves the group to fit.
    /// </summary>
    protected void HideRewardBtn(bool isAnim)
    {
        _restRewardBtnCtl.Hide(isAnim);
        _videoRewardBtnCtl.Fade.Hide(isAnim);

        _rewardGrpCtl.UpdatePosition(isAnim);
    }

    /// <summary>
    /// Toggles the settings pause. It flips IsSettingPause, pauses or resumes the game under the
    /// PAUSE key, fades the overlay, and pauses or resumes every object in _pauseList.
    /// </summary>
    public void OnTogglePause()
    {
        var dtMgr = DataManager.Instance;
        var gameCtl = GameAccessControl.Instance.GameCtl;

        if (dtMgr.Game.IsSettingPause)
        {
            //ポーズ解除
            dtMgr.Game.IsSettingPause = false;
            gameCtl.Resume(PauseId.PAUSE, false);
            PauseVisible(false, true);

            for(var n = 0; n < _pauseList.Count; ++n)
            {
                _pauseList[n].Resume();
            }
        }
        else
        {
            //ポーズ
            dtMgr.Game.IsSettingPause = true;
            gameCtl.Pause(PauseId.PAUSE, false);
            PauseVisible(true, true);

            for (var n = 0; n < _pauseList.Count; ++n)
            {
                _pauseList[n].Pause();
            }
        }
    }

    public void OnRootTabClose()
    {
        _rootTabViewCtl.Hide(true);
    }

    /// <summary>
    /// Only sellable items get a confirmation showing rarity, name, level and sell price.
    /// onComplete gets true only when the player says yes and Sell succeeds. When the item can't be
    /// sold, only a log is written and onComplete is not called.
    /// </summary>
    public void OnSell<T>(OwnData<T> ownDt, Action<bool> onComplete) where T : IEquipData
    {
        var dtMgr = DataManager.Instance;

        if (ownDt.IsSell)
        {
            var data = ownDt.Target;

            string msg = string.Format("{0}「{1}」\nを売却してもいいですか？\n",
                                                    data.GetRareString(true),
                                                    data.GetNameString(true) + " " + data.GetLvString(10, true));

            msg += string.Format(ClassEx.Color("\n売却金額 ", Constants.CLR_TITLE) + ClassEx.Color("{0}", Constants.CLR_ERR), dtMgr.GoldAmount.GetAmountString(data.SellGold, true));

            ShowMsgDialog(msg, (isYes) =>
            {
                if (isYes)
                {
                    if (ownDt.Sell())
                    {
                        onComplete(true);
                    }
                    else
                    {
                        onComplete(false);
                    }
                }
                else
                {
                    onComplete(false);
                }
            },
            "はい", "いいえ");
        }
        else
        {
            Debug.Log("装備中なので売れません。");
        }
    }


    /// <summary>
    /// Saves network data only when the close date actually changed.
    /// </summary>
    public void OnUpdateCloseUtcDate()
    {
        var networkDt = DataManager.Instance.Network;

        //クローズ更新
        if (networkDt.UpdateCloseUtcDate())
        {
            networkDt.Save();
        }
    }

    /// <summary>
    /// Flips quest repeat and redraws the quest panel to show the new state.
    /// </summary>
    public void OnToggleRepeat()
    {
        var questControlDt = DataManager.Instance.Quest;

        questControlDt.IsQuestRepeat = !questControlDt.IsQuestRepeat;

        _questInfoGrpCtl.UpdateView();
    }

    /// <summary>
    /// The rest reward scales with time away, capped at one hour: gold = floor(GetGoldByGem(10) ×
    /// min(CloseSec/3600, 1)). At 1800 seconds with 5000 gold per 10 gems that is 2500. The close
    /// time is cleared only when the amount is above 0, but the button is always hidden.
    /// </summary>
    public void OnRewardGold()
    {
        var dtMgr = DataManager.Instance;

        var paramSec = (60f * 60f);

        var adsSec = dtMgr.Game.CloseSec;
        var adsPer = Mathf.Clamp(adsSec / paramSec, 0.0f, 1.0f);

        var exp = Math.Floor(dtMgr.Game.GetGoldByGem(10) * adsPer);
        if(0 < exp)
        {
            var reward = RewardEntity.CreateGold(exp);
            dtMgr.ReceiveReward(reward);

            dtMgr.Game.ClearCloseSec();
        }

        _restRewardBtnCtl.Hide(true);
        _rewardGrpCtl.UpdatePosition(true);
    }

    /// <summary>
    /// Does nothing outside the tutorial stage. From tutorial id 2 onward the tutorial counts as
    /// done, and the footer and special group are shown. Otherwise the next gesture (id + 1) is
    /// shown after 0.5 seconds, unless one is already running.
    /// </summary>
    protected void NextTutorial()
    {
        var dtMgr = DataManager.Instance;
        var gameDt = dtMgr.Game;

        if (dtMgr.Quest.GetIsTutorialStage() == false) { return; }

        if (2 <= gameDt.TutorialId)
        {
            if (_footerFadeCtl.Visible == false)
            {
                _footerFadeCtl.Show(true);
            }
            if (_spGrpFadeCtl.Visible == false)
            {
                _spGrpFadeCtl.Show(true);
            }
            return;
        }

        DOVirtual.DelayedCall(0.5f, () =>
        {
            if (_gestureCtl.Status != TutorialStatus.RUNNING)
            {
                var nextId = (TutorialId)(gameDt.TutorialId + 1);
                _gestureCtl.Show(nextId);
            }
        });
    }

    /// <summary>
    /// Pauses the game with the PURCHASE key and covers the screen until the purchase callback,
    /// whether or not it succeeded.
    /// </summary>
    public void StartPurchase(string storeId)
    {
        GameAccessControl.Instance.GameCtl.Pause(PauseId.PURCHASE, false);

        _coverCtl.Show();

        _purchaseCtl.StartPurchase(storeId, (isSuccess) =>
        {
            _coverCtl.Hide();

            GameAccessControl.Instance.GameCtl.Resume(PauseId.PURCHASE, false);
        });
    }

    /// <summary>
    /// Restore follows the same pause-and-cover steps as a purchase.
    /// </summary>
    public void RestorePurchase()
    {
        GameAccessControl.Instance.GameCtl.Pause(PauseId.PURCHASE, false);

        _coverCtl.Show();

        _purchaseCtl.RestorePurchase((isSuccess) =>
        {
            _coverCtl.Hide();

            GameAccessControl.Instance.GameCtl.Resume(PauseId.PURCHASE, false);
        });
    }

    #endregion

    #region コールバック

    /// <summary>
    /// Advances the tutorial from attacks. A running gesture whose id is already recorded is
    /// ignored. TAP completes on any attack, while LONG_TAP needs an attack in the attack area.
    /// Completing stores the gesture id and queues the next step.
    /// </summary>
    protected void OnAttackGame(AttackEntity et)
    {
        var gameDt = DataManager.Instance.Game;

        if (_gestureCtl.Status == TutorialStatus.RUNNING)
        {
            if ((int)_gestureCtl.Id <= gameDt.TutorialId) { return; }

            switch (_gestureCtl.Id)
            {
                case TutorialId.TAP:
                    _gestureCtl.Complete(true, () =>
                    {
                        NextTutorial();
                    });
                    Singleton<SoundManager>.Instance.PlaySound(SoundType.Tutorial);
                    gameDt.TutorialId = (int)_gestureCtl.Id;
                    break;
                case TutorialId.LONG_TAP:
                    if (et.IsAttackArea)
                    {
                        _gestureCtl.Complete(true, () =>
                        {
                            NextTutorial();
                        });
                        Singleton<SoundManager>.Instance.PlaySound(SoundType.Tutorial);
                        gameDt.TutorialId = (int)_gestureCtl.Id;
                    }
                    break;
            }
        }
        else
        {
            // With no gesture running this still calls NextTutorial, which returns at once outside
            // the tutorial stage.
            NextTutorial();
        }
    }

    /// <summary>
    /// ゲームの実行時の処理
    /// </summary>
    protected void OnStartGame()
    {
        if (_isDialogStage) { return; }

        var dtMgr = DataManager.Instance;
        var gameDt = dtMgr.Game;

        var netMgr = Singleton<NetworkManager>.Instance;

        if (_headerFadeCtl.Visible == false)
        {
            _headerFadeCtl.Show(true);
        }

        // During the tutorial the footer stays hidden and NextTutorial runs after 0.5 seconds; it
        // reveals the footer once the tutorial is done.
        if (dtMgr.Quest.GetIsTutorialStage())
        {
            DOVirtual.DelayedCall(0.5f, () =>
            {
                NextTutorial();
            });
        }
        else
        {
            if (_footerFadeCtl.Visible == false)
            {
                _footerFadeCtl.Show(true);
            }
            if (_spGrpFadeCtl.Visible == false)
            {
                _spGrpFadeCtl.Show(true);
            }

            ShowRewardBtn(false, true);
        }

        // お宝発見
        if (GameAccessControl.Instance.TreasureStageCtl.IsValid)
        {
            if (_isDialogStage == false)
            {
                StartTreasureStage();
            }
        }
        else
        {
            /* ログインボーナスを取れるなら */
            if (dtMgr.Quest.GetIsTutorialStage() == false && _bonusDialogCtl.Visible == false &&
                (dtMgr.Game.IsDailyLogin() || dtMgr.Game.IsFirstLogin()))
            {
                GameAccessControl.Instance.GameCtl.Pause(PauseId.DAILY, false);
                _bonusDialogCtl.Show((List<RewardEntity> rewardList) =>
                {
                    GameAccessControl.Instance.GameCtl.Resume(PauseId.DAILY, false);

                    if (rewardList != null)
                    {
                        for (int n = 0; n < rewardList.Count; n++)
                        {
                            dtMgr.ReceiveReward(rewardList[n]);
                        }
                        dtMgr.Save();
                    }
                });
            }
            else if (netMgr.IsNotice)
            {
                // お知らせを受け取れるなら
                // お知らせ情報のクリアと報酬を反映する
                netMgr.CompleteNotice((gem, msg) =>
                {
                    if (0 < gem)
                    {
                        msg += string.Format("\n[GEM: {0}]", gem);
                    }

                    // ダイアログでおしらせを表示
                    OSManager.Instance.ShowMessage(string.Empty, msg, "OK", (OSManager.DialogResult dialogResult) => {

                        dtMgr.ReceiveReward(RewardEntity.CreateGem(gem));
                        dtMgr.Save();
                    });
                });
            }
        }

        var adsMgr = AdsManager.Instance;
        // Video ads are pre-cached only on a local-area connection, such as Wi-Fi, not on a
        // carrier network.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            adsMgr.Video.PreCache();
        }

        GameAccessControl.Instance.FadeViewCtl.Run(FadeViewStatus.OUT, true, ()=>
        {
            var sndMgr = Singleton<SoundManager>.Instance;
            if (sndMgr.IsPlayBgm(BgmType.Game) == false)
            {
                Singleton<SoundManager>.Instance.PlayBgm(BgmType.Game);
            }

            // The start dialog is shown only after the fade-out and only when the quest id
            // changed.
            if (dtMgr.Quest.IsUpdateQuestId)
            {
                ShowStartDialog();
            }
              
        });
    }

    /// <summary>
    /// ゲームの終了時の処理
    /// </summary>
    protected void OnResultGame(GameEndType type)
    {
        // Cancels any running tutorial gesture. On death it hides the special group, shows the
        // header and footer, and either shows the death dialog or, with IsUpgrade, skips it and
        // closes after 2 seconds. Every result then syncs the server and may roll a new video
        // offer.
        var dtMgr = DataManager.Instance;

        if (_gestureCtl.Status == TutorialStatus.RUNNING)
        {
            _gestureCtl.Complete(false, null);
        }

        if (type == GameEndType.DIE)
        {
            _spGrpFadeCtl.Hide(true);

            if (_headerFadeCtl.Status != FadeStatus.IN)
            {
                _headerFadeCtl.Show(true);
            }

            if (_footerFadeCtl.Status != FadeStatus.IN)
            {
                _footerFadeCtl.Show(true);
            }
            if (dtMgr.Game.IsUpgrade)
            {
                DOVirtual.DelayedCall(2, () =>
                {
                    OnDeathDialogClose();
                });
            }
            else
            {
                _deathDialogCtl.Show(true, (isFlg) =>
                {
                    OnDeathDialogClose();
                });
            }
        }

        UpdateServerData();

        PostServerLeaderboardsData();

        ShowRewardBtn(true, true);
    }

    /// <summary>
    /// Continues after the death dialog. A pending reborn starts the reborn stage, and _isReborn is
    /// cleared only after that call. Otherwise, outside a treasure stage, it heals if upgraded,
    /// fades in and moves to the next stage. During a treasure stage nothing happens here, because
    /// EndTreasureStage replays the result.
    /// </summary>
    protected void OnDeathDialogClose()
    {
        var dtMgr = DataManager.Instance;

        if (_isReborn)
        {
            StartRebornStage();
            _isReborn = false;
        }
        else
        {
            if (_isTreasure == false)
            {
                if (dtMgr.Game.IsUpgrade)
                {
                    _deathDialogCtl.OnHealStart();
                }

                GameAccessControl.Instance.FadeViewCtl.Run(FadeViewStatus.IN, true, null, () =>
                {
                    NextStage();
                });
                DataManager.Instance.Save();
            }
        }
    }

    protected void OnUpdatePlayer(Data dt)
    {

    }

    protected void OnCloseTreasureStage(GamePopupControl ctl)
    {
        EndTreasureStage();
    }

    protected void OnCloseRebornStage(GamePopupControl ctl)
    {
        EndRebornStage();
    }

    /// <summary>
    /// During any dialog stage, touches go to the treasure stage control, and the game gets none.
    /// </summary>
    public void OnTouchDown()
    {
        if (_isDialogStage)
        {
            GameAccessControl.Instance.TreasureStageCtl.OnTouchDown();
        }
        else
        {
            GameAccessControl.Instance.GameCtl.OnTouchesBegan();
        }
    }

    public void OnTouchUp()
    {
        if (_isDialogStage)
        {
        }
        else
        {
            GameAccessControl.Instance.GameCtl.OnTouchesEnded();
        }
    }

    /// <summary>
    /// Asks whether to watch a video for the given offer and logs the choice under a key such as
    /// IsWatchGold. The reward itself comes later through OnVideoAdsReward, and onClose runs only
    /// when the player declines.
    /// </summary>
    public void OnVideoAds(RewardAdsId adsId, Action onClose)
    {
        var dtMgr = DataManager.Instance;

        if (adsId == RewardAdsId.NONE) { return; }

        var catAnaStr = "AdsReward";
        var keyAnaStr = "IsWatch";

        var str = string.Empty;

        switch (adsId)
        {
            case RewardAdsId.GEM:
                str = "動画視聴で " + ClassEx.Color("GEM 10個", Constants.CLR_UPDATE) + " をゲットできます！\n視聴しますか？";
                keyAnaStr += "Gem";
                break;
            case RewardAdsId.GOLD:
                str = "動画視聴で一定時間 " + ClassEx.Color("獲得GOLDが2倍", Constants.CLR_UPDATE) + " になります！\n視聴しますか？";
                keyAnaStr += "Gold";
                break;
            case RewardAdsId.EXP:
                str = "動画視聴で一定時間 " + ClassEx.Color("獲得EXPが2倍", Constants.CLR_UPDATE) + " になります！\n視聴しますか？";
                keyAnaStr += "Exp";
                break;
        }
        str += ClassEx.Color("\n(最後まで視聴でプレゼント)", Constants.CLR_SUB);

        ShowMsgDialog(str, (isYes) =>
        {
            if (isYes)
            {
                ShowVideoAds( ()=> { });
                AdsManager.Instance.Analytics.SendEvent(catAnaStr, keyAnaStr, true);
            }
            else
            {
                onClose?.Invoke();
                AdsManager.Instance.Analytics.SendEvent(catAnaStr, keyAnaStr, false);
            }
        },
        "する", "しない");
    }

    /// <summary>
    /// While the settings pause is on, opening the root tab reapplies the pause and overlay.
    /// Closing it lifts them only when no treasure or reborn stage is in progress, so those stages
    /// keep their own pause.
    /// </summary>
    protected void OnUpdateVisileRoot(UITabViewControl ctl)
    {
        if(ctl.Visible)
        {
            if(DataManager.Instance.Game.IsSettingPause)
            {
                GameAccessControl.Instance.GameCtl.Pause(PauseId.PAUSE, false);
                PauseVisible(true, true);
            }
        }
        else
        {
            if (DataManager.Instance.Game.IsSettingPause && (_isTreasure == false) && (_isReborn == false))
            {
                GameAccessControl.Instance.GameCtl.Resume(PauseId.PAUSE, false);
                PauseVisible(false, true);
            }
        }
    }

    protected void OnUpdateSpecialOwn(Data ctl)
    {
        UpdateSp();
    }

    protected void OnCompletePurchase(NetworkPurchaseData dt)
    {
    }

    protected void OnUpdatePosCamera(float y, float duration)
    {
        // Moves the content opposite to the camera at 32 units per camera unit; y = 2.5 moves it
        // to -80 over the given duration.
        _contentViewTf.DOAnchorPosY(-y * 32.0f, duration);
    }

    /// <summary>
    /// Pauses the game under COVER_PAUSE and pauses _pauseList, shows a cover that resumes both
    /// after 2 seconds, and opens the OS rating dialog; its answer is ignored.
    /// </summary>
    protected void ShowRate()
    {
        GameAccessControl.Instance.GameCtl.Pause(PauseId.COVER_PAUSE, false);
        for (var i = 0; i < _pauseList.Count; ++i)
        {
            _pauseList[i].Pause();
        }

        _coverCtl.ShowPause(2.0f, true, () =>
        {
            GameAccessControl.Instance.GameCtl.Resume(PauseId.COVER_PAUSE, false);

            for (var idx = 0; idx < _pauseList.Count; ++idx)
            {
                _pauseList[idx].Resume();
            }
        });

        OSManager.Instance.ShowRateDialog("遊んで頂きありがとうございます！よろしければ、このアプリのレビューを書いて頂けますでしょうか。",
            "評価する",
            "後で評価する",
            "いいえ、結構です",
            (OSManager.DialogResult result) =>
            {

            });
    }

    /// <summary>
    /// Pauses the BGM and covers the screen, then shows the interstitial after 1 second; the close
    /// callback restores both before continuing with onClosed.
    /// </summary>
    protected void ShowIntersAds(Action onClosed)
    {
        Singleton<SoundManager>.Instance.PauseBgm();
        _coverCtl.Show();

        DOVirtual.DelayedCall(1.0f, () =>
        {
            if (AdsManager.Instance.Inters.Show(() =>
            {
                Singleton<SoundManager>.Instance.ResumeBgm();
                _coverCtl.Hide();
                onClosed.Invoke();
            })) { }
        });
    }

    public void OnTestShowVideoAds()
    {
        ShowVideoAds(() =>
        {
        });
    }

    /// <summary>
    /// Pauses the game under the ADS key, pauses a visible death dialog, stops the BGM and covers
    /// the screen. The ad's close callback undoes each of these before calling onClosed.
    /// </summary>
    protected void ShowVideoAds(Action onClosed)
    {
        GameAccessControl.Instance.GameCtl.Pause(PauseId.ADS, false);

        if (_deathDialogCtl.Visible)
        {
            _deathDialogCtl.Pause();
        }

        Singleton<SoundManager>.Instance.PauseBgm();
        _coverCtl.Show();

        AdsManager.Instance.Video.Show(() =>
        {
            Singleton<SoundManager>.Instance.ResumeBgm();
            _coverCtl.Hide();

            GameAccessControl.Instance.GameCtl.Resume(PauseId.ADS, false);

            if (_deathDialogCtl.Visible)
            {
                _deathDialogCtl.Resume();
            }

            onClosed.Invoke();
        });
    }

    /// <summary>
    /// ビデオの視聴完了時
    /// </summary>
    protected void OnVideoAdsReward(bool isSuccess)
    {
        var dtMgr = DataManager.Instance;

        if (isSuccess)
        {
            // Gems are granted only for GEM or NONE offers; GOLD and EXP offers instead start the
            // boost timer enabled below, which ShowRewardBtn treats as running while HasSecLeft.
            if ((dtMgr.Ads.LastRewardAdsId == RewardAdsId.GEM) || (dtMgr.Ads.LastRewardAdsId == RewardAdsId.NONE))
            {
                dtMgr.ReceiveReward(RewardEntity.CreateGem(10));
            }

            dtMgr.Ads.LastRewardDate = DateTime.UtcNow;
            dtMgr.RewardAdsTime.Enable = true;
            dtMgr.RewardAdsTime.Clear();
            dtMgr.Save();

            Debug.Log("動画リワードの報酬を受け取りました。");
            OSManager.Instance.ShowMessage(string.Empty, "動画視聴の報酬を受け取りました。", "OK", null);
        }
        else
        {
            OSManager.Instance.ShowMessage(string.Empty, "動画に失敗しました。時間をあけてから再度お試しください。", "OK", null);
        }
    }

    #endregion
}
