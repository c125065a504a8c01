/*
 * Special-move button for the auto special: a tap flips the data's Enable flag instead of firing a
 * move. While the flag is off, the title background is dimmed and the gauge is forced to zero.
 * Start sets the initial gauge and Update rewrites the on/off status text every frame. On an
 * animated change to RECOVERY, the gauge is pinned full while _isSpRate is false, and a delayed
 * fade sequence turns the flag back on so that later UpdateSpRate calls pass the real rate again.
 * Each override returns early when the bound data is not AutoSpecialData.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

//##################################################
/// <summary>
/// 必殺技ボタンの制御クラス(エレメント)
/// </summary>
public class AutoSpecialBtnControl : SpecialBtnControl
{

    //--------------------------------------------------------
    // インスペクタ設定
    //--------------------------------------------------------

    /// <summary> ステータステキスト </summary>
    [SerializeField]
    protected UITextControl _statusTxt;

    //--------------------------------------------------------
    // メンバ定義
    //--------------------------------------------------------

    /// <summary> 前回のアニメーション(ローディング) </summary>
    protected Tween _lastRunTw = null;
    /// <summary> 前回のアニメーション(初期化) </summary>
    protected Tween _lastInitTw = null;

    /// <summary> 前回のアニメーション(ローディング)(SP) </summary>
    protected Tween _lastSpRunTw = null;
    /// <summary> 前回のアニメーション(初期化)(SP) </summary>
    protected Tween _lastSpInitTw = null;
    /// <summary> SPレート反映フラグ</summary>
    protected bool _isSpRate = true;

    //--------------------------------------------------------
    // GameObjectコールバック定義
    //--------------------------------------------------------

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Start()
    {
        base.Start();

        SpecialDt = DataManager.Instance.OwnSpecial.Auto;

        // The non-animated call only runs UpdateSpRate(1f), so the gauge starts full if the auto
        // data is enabled and empty if not.
        UpdateSpImg(SpecialDt.Status, false);
    }

    /// <summary>
    /// 表示の更新
    /// </summary>
    public override void UpdateView()
    {
        base.UpdateView();
    }
    /// <summary>
    /// 更新
    /// </summary>
    protected override void Update()
    {
        base.Update();
        var dt = _specialDt as AutoSpecialData;
        if (dt == null) {
            return;
        }

        // Refreshed every frame so the label follows Enable however it changes.
        _statusTxt.Text.text = string.Format("{0}", dt.Enable ? "オン" : "オフ");
    }

    //--------------------------------------------------------
    // イベント定義
    //--------------------------------------------------------

    /// <summary>
    /// ボタン実行時処理
    /// </summary>
    public override void OnRun()
    {
        // ボタンの有効フラグ
        var dt = _specialDt as AutoSpecialData;
        if (dt == null) {
            return;
        }
        // A tap only toggles auto mode, after which the title background is redrawn with animation
        // for the new state.
        dt.Enable = !dt.Enable;

        UpdateTitleBg(dt.Status, true);
    }

    //--------------------------------------------------------
    // 更新処理定義
    //--------------------------------------------------------

    /// <summary>
    /// 必殺技ゲージの更新
    /// </summary>
    protected override void UpdateSpRate(float rate)
    {
        var dt = _specialDt as AutoSpecialData;
        if (dt == null) {
            return;
        }

        // While enabled, the rate passes through unless _isSpRate is false, in which case the last
        // shown value stays; while disabled, the gauge is always drawn at 0.
        if (dt.Enable) {
            if (_isSpRate) {
                base.UpdateSpRate(rate);
            }
        }
        else {
            base.UpdateSpRate(0f);
        }
    }

    /// <summary>
    /// ボタン背景の表示を更新
    /// </summary>
    protected override void UpdateTitleBg(SpecialStatus status, bool isAnim)
    {
        base.UpdateTitleBg(status, isAnim);

        var dt = _specialDt as AutoSpecialData;
        if (dt == null) {
            return;
        }

        // When disabled, whatever base drew is replaced by grey at 0.7 alpha; when enabled, base's
        // result is left as it is.
        if (!dt.Enable) {
            Color clr = new Color(0.3f, 0.3f, 0.3f);
            clr.a = 0.7f;
            // Kills the tweens on the image, including any the base call just started, so none of
            // them can overwrite the dimmed colour.
            _titleBgImg.DOKill();

            if (isAnim) {
                _titleBgImg.DOColor(clr, 0.2f);
            }
            else {
                _titleBgImg.color = clr;
            }
        }
    }
    /// <summary>
    /// 必殺技ボタンの表示更新
    /// </summary>
    protected override void UpdateSpImg(SpecialStatus status, bool isAnim)
    {
        CanvasGroup spCtl = _spImg.GetComponent<CanvasGroup>();

        if (isAnim) {
            if (status == SpecialStatus.RECOVERY) {
                if (_lastSpRunTw != null) {
                    _lastSpRunTw.Kill();
                }

                // Clearing _isSpRate makes the override ignore incoming rates, and calling base
                // directly shows a full gauge even when auto is disabled.
                _isSpRate = false;
                base.UpdateSpRate(1f);
                spCtl.alpha = 1f;
                _barImg.DOKill();
                _barImg.Alpha(0f);

                // Timeline: a 1 second hold at full, a 0.2 second fade out, rate updates resume,
                // then a 0.2 second fade in, 1.4 seconds in all.
                Sequence seq = DOTween.Sequence();
                seq.SetDelay(1f);
                seq.Append(spCtl.DOFade(0f, 0.2f));
                seq.AppendCallback(() => {
                    _isSpRate = true;
                });
                seq.Append(spCtl.DOFade(1f, 0.2f));
                // Stored so that a later animated status change can kill it first.
                _lastSpRunTw = seq;
            }
            else {
                if (_lastSpInitTw != null) {
                    _lastSpInitTw.Kill();
                }

                // Non-recovery statuses stop any pending recovery sequence and hide the bar image.
                if (_lastSpRunTw != null) {
                    _lastSpRunTw.Kill();
                }

                _barImg.DOKill();
                _barImg.Alpha(0f);
            }
        }
        else {
            // Non-animated updates go through the override, so a disabled button shows an empty
            // gauge.
            UpdateSpRate(1f);
        }
    }
}
