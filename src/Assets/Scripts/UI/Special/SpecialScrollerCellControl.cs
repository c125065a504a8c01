/*
 * Shows one owned special ability (OwnData<SpecialData>) and animates its run/recovery gauge.
 * UpdateView fills the icon, name, timing text, equip mark and level-up cost, then calls
 * UpdateRateView. When the ability leaves or returns to INIT, UpdateRateView fades the gauge group
 * and slides the name. Outside INIT, a looping sequence refreshes the gauge fill every 0.1 s.
 * SetData snaps the gauge without animation when the cell is rebound to other data. ClearTw kills
 * the tweens before new ones start and on destroy. OnEquip and OnLevelup forward own.Idx to the UI
 * controller.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特殊能力: スクローラのCell管理.
/// </summary>
public class SpecialScrollerCellControl : EquipScrollerCellControl
{
    // 変数定義:宣言

    [SerializeField]
    protected CanvasGroup _rateGrp = null;

    /// <summary>
    /// Gauge image whose fillAmount is set by UpdateSpRate.
    /// </summary>
    [SerializeField]
    protected Image _rateImg = null;


    /// <summary>
    /// Gauge visibility at the last UpdateRateView call. The animated path acts only when the new
    /// state differs from it.
    /// </summary>
    protected bool _isRateVisible = false;
    /// <summary>
    /// Infinite loop that refreshes the gauge. The two tweens below fade the gauge group and slide
    /// the name, and ClearTw kills all three.
    /// </summary>
    protected Tween _rateTw = null;
    protected Tween _rateGrpTw = null;
    protected Tween _nameTxtTw = null;


    // 関数定義:公開

    /// <summary>
    /// 起動時に行う初期化処理.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // The gauge starts hidden, which matches _isRateVisible starting false.
        _rateGrp.alpha = 0.0f;
    }

    /// <summary>
    /// 廃棄時に行う処理.
    /// </summary>
    protected virtual void OnDestroy()
    {
        // Kills running tweens so the infinite loop stops touching this cell's components once it
        // is destroyed.
        ClearTw();
    }

    /// <summary>
    /// 表示データの更新.
    /// </summary>
    public override void UpdateView()
    {
        base.UpdateView();

        // Only owned special data with a target is drawn; any other data leaves just the base
        // view.
        OwnData<SpecialData> own = _dt as OwnData<SpecialData>;
        if (own == null)
        {
            return;
        }
        if (own.Target == null)
        {
            return;
        }

        DataManager dm = DataManager.Instance;
        PlayerData player = dm.Player;

        SpecialData dt = own.Target;
        OwnControlData<SpecialData> csa = dm.OwnSpecial;

        // テクスチャ表示.
        string path = string.Format("{0}{1}", "Textures/UI/ui_sp_", dt.Id.ToString("00"));
        // An Id of 5, for example, gives "Textures/UI/ui_sp_05". It is loaded as a dot image at 32
        // by 32, and only when the path changes.
        if (_showImgPath != path)
        {
            // 非同期ロードを使用しないと外部差し込みが出来ない.
            Utils.UI.LoadAsyncDotImage(_showImg, path, new Rect(0f, 0f, 32f, 32f));
            _showImgPath = path;
        }

        _nameTxt.text = dt.GetNameString(true, own.IsEquip);
        _nameTxt.text += " " + dt.GetLvString(_nameTxt.fontSize, true, true);

        // Animated update. It does nothing visible unless the ability has switched between INIT
        // and a non-INIT status since the last call.
        UpdateRateView(true);

        // 説明
        _infoTxt.text = string.Empty;

        // Run time is shown only when it is at least 1 second; a value of 2.5 gives "2.5秒 ".
        // Recovery time is always shown in parentheses.
        if (1f <= dt.RunTimeMax)
        {
            _infoTxt.text += dt.RunTimeMax.ToString("0.0") + "秒 ";
        }
        _infoTxt.text += "(リカバリ" + dt.RecoveryTimeMax.ToString("0.0") + "秒)\n";
        _infoTxt.text += Utils.GetColorString(dt.Explanation, Constants.CLR_EXPL);

        // 装備中
        _equipImg.enabled = own.IsEquip;

        // レベルによってボタンの表示を切り替え.
        if (0 < dt.Level.Value)
        {
            _lvupBtnTxt.text = "レベルアップ";
        }
        else
        {
            _lvupBtnTxt.text = "解放";
        }
        _lvupBtn.UpdateView();

        // レベルアップボタン
        if (dt.IsNext)
        {
            // Same rule as for skills: the cost turns to its error state when the level-up is not
            // possible, and "-" is shown when no next level exists.
            _lvupBtn.Enable = dt.IsLevelup();
            _amountTxt.Text.text = dm.GoldAmount.GetAmountString(dt.Next.TargetGold);
            _amountTxt.IsError = !_lvupBtn.Enable;
        }
        else
        {
            _lvupBtn.Enable = false;
            _amountTxt.Text.text = "-";
            _amountTxt.IsError = false;
        }

        // 表示切り替え.
        if (own.IsEquip)
        {
            ShowEquip(false);
        }
        else
        {
            HideEquip(false);
        }



        // 装備ボタンの有効化
        _equipBtnCtl.Enable = (dt.Status == SpecialStatus.INIT);
    }

    /// <summary>
    /// Kill(false) stops each tween without jumping to its end values. Each field is then nulled so
    /// later calls see no running tween.
    /// </summary>
    protected void ClearTw()
    {
        if (_rateTw != null)
        {
            _rateTw.Kill(false);
            _rateTw = null;
        }

        if (_rateGrpTw != null)
        {
            _rateGrpTw.Kill(false);
            _rateGrpTw = null;
        }
        
        if (_nameTxtTw != null)
        {
            _nameTxtTw.Kill(false);
            _nameTxtTw = null;
        }
    }


    protected void UpdateRateView(bool isAnim)
    {
        OwnData<SpecialData> own = _dt as OwnData<SpecialData>;
        if (own == null)
        {
            return;
        }
        if (own.Target == null)
        {
            return;
        }

        DataManager dm = DataManager.Instance;
        SpecialData dt = own.Target;
        OwnControlData<SpecialData> csa = dm.OwnSpecial;

        // The gauge is shown whenever the ability is running or recovering, that is, whenever its
        // status is not INIT.
        bool isVisible = dt.Status != SpecialStatus.INIT;

        float fadeVal = isVisible ? 1.0f : 0.0f;
        // The name sits at x -68 when the gauge is shown and at -85 when it is hidden.
        float moveVal = isVisible ? -68f : -85f;
        float animTime = 0.2f;

        // Each loop pass runs the callback and then waits 0.1 s. The fill follows RunTimeLeftRate
        // during RUN and RecoveryTimeRate during RECOVERY, and is full with the standard color in
        // INIT.
        System.Action animAction = () =>
        {
            // ループレートアニメ
            _rateTw = DOTween.Sequence()
                .SetLoops(-1)
                .AppendCallback(() =>
                {
                    switch (dt.Status)
                    {
                        case SpecialStatus.RUN:
                            UpdateSpRate(dt.RunTimeLeftRate);
                            _rateImg.color = Color.Lerp(Constants.CLR_WARNING, Color.white, 0.5f);
                            break;
                        case SpecialStatus.RECOVERY:
                            UpdateSpRate(dt.RecoveryTimeRate);
                            _rateImg.color = Color.Lerp(Constants.CLR_SUB, Color.white, 0.5f);
                            break;
                        case SpecialStatus.INIT:
                            UpdateSpRate(1f);
                            _rateImg.color = Constants.CLR_STD;
                            break;
                    }
                })
                .AppendInterval(0.1f);
        };

        if (isAnim)
        {
            // When visibility is unchanged, the running loop is left alone instead of being
            // restarted on every redraw.
            if (isVisible != _isRateVisible)
            {
                ClearTw();

                if (isVisible)
                {
                    // When showing, the name slides at once and the fade starts 0.1 s later. When
                    // hiding, the gauge is reset to full, fades first, and the name follows after
                    // 0.1 s.
                    _rateGrpTw = _rateGrp.DOFade(fadeVal, animTime).SetDelay(0.1f);
                    _nameTxtTw = _nameTxt.rectTransform.DOAnchorPosX(moveVal, animTime);

                    animAction.Invoke();
                }
                else
                {
                    UpdateSpRate(1f);
                    _rateGrpTw = _rateGrp.DOFade(fadeVal, animTime);
                    _nameTxtTw = _nameTxt.rectTransform.DOAnchorPosX(moveVal, animTime).SetDelay(0.1f);
                }
            }
        }
        else
        {
            // Without animation, alpha and name position are set directly, and the loop restarts
            // only when the gauge is visible.
            ClearTw();

            _rateGrp.alpha = fadeVal;
            ClassEx.AnchoredPositionX(_nameTxt.rectTransform, moveVal);

            if (isVisible)
            {
                animAction.Invoke();
            }
        }
        _isRateVisible = isVisible;
    }

    protected void UpdateSpRate(float rate)
    {
        _rateImg.fillAmount = rate;
    }
    
    
    public override void SetData(Data setDt)
    {
        bool isUpdate = false;
        // isUpdate is true only when existing data is replaced by a different object, so the first
        // bind or a rebind to the same item keeps animating normally.
        if (_dt != null && !_dt.Equals(setDt))
        {
            isUpdate = true;
        }

        base.SetData(setDt);

        if (isUpdate)
        {
            // A rebound cell snaps the gauge to the new item's state instead of animating from the
            // previous item's state.
            UpdateRateView(false);
        }
    }

    /// <summary>
    /// 装備
    /// </summary>
    public override void OnEquip()
    {
        // The base handler runs first, before the guard and status checks below.
        base.OnEquip();

        if (_dt == null)
        {
            return;
        }

        OwnData<SpecialData> own = _dt as OwnData<SpecialData>;

        // レベル確認.
        if (0 < own.Target.Level.Value)
        {
            // ステータス確認.
            switch (own.Target.Status)
            {
                // 初期化
                case SpecialStatus.INIT:
                    // データ側で装備確認.
                    if (GameAccessControl.Instance.UICtl.OnEquipSp(own.Idx))
                    {
                        // 表示更新
                        SetData(_dt);
                    }
                    else
                    {
                        // 装着装備（ACC）が足りない.
                        _equipBtnCtl.RunShake();
                    }
                    // Equipping is allowed only for an unlocked ability in INIT. A false result
                    // from OnEquipSp shakes the button instead of redrawing.
                    break;

                // 無効な操作.
                default:
                    // Shakes the button for RUN, RECOVERY or any other non-INIT status.
                    _equipBtnCtl.RunShake();
                    break;
            }
        }
        // 無効な操作.
        else
        {
            // A level 0 (not yet unlocked) ability cannot be equipped.
            _equipBtnCtl.RunShake();
        }
    }

    /// <summary>
    /// スキル解放(更新)
    /// </summary>
    public override void OnLevelup()
    {
        // Runs the base handler, then upgrades by own.Idx and redraws through SetData.
        base.OnLevelup();

        if (_dt == null)
        {
            return;
        }

        OwnData<SpecialData> own = _dt as OwnData<SpecialData>;

        // データ側でアップグレード処理.
        GameAccessControl.Instance.UICtl.OnBuySpecial(own.Idx);

        // 表示更新.
        SetData(_dt);
    }
}
