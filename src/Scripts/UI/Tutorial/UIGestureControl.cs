/*
 * Plays a looping tutorial hint that shows a tap or a long press, then an optional OK mark and a
 * fade-out, with all animation driven by DOTween. Start resets Id and Status and caches the
 * components that Clear and the fades use, so Show must not run before Start. Show fades the panel
 * in and, for TAP or LONG_TAP, starts an endless sequence that reruns ShowTap or ShowLongTap every
 * 3 seconds. Each of those restarts the finger tweens and calls ShowWave, and ShowLongTap also
 * calls ShowCollect. Complete can play ShowOk, fades out after 0.8 seconds, and only then sets
 * Status to ENDED and invokes its callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// UIGestureControl.
/// チュートリアル操作説明UI.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UIGestureControl : MonoBehaviour
{
    #region Field
    /// <summary> 操作説明テキスト. </summary>
    [SerializeField]
    protected Text _gestureTxt;

    /// <summary> 操作説明. </summary>
    [SerializeField]
    protected RectTransform _gestureTf;

    /// <summary> 波紋. </summary>
    [SerializeField]
    protected RectTransform _waveTf;

    /// <summary> OKマスク. </summary>
    [SerializeField]
    protected RectTransform _okMaskTf;

    /// <summary> OK. </summary>
    [SerializeField]
    protected RectTransform _okTf;

    /// <summary> トランスフォーム. </summary>
    protected RectTransform _tf;

    /// <summary> グループ. </summary>
    protected CanvasGroup _grp;

    /// <summary> トゥイーン. </summary>
    protected Tween _tw;

    /// <summary> トゥイーン. </summary>
    protected Tween _gestureTw;

    /// <summary> トゥイーン. </summary>
    protected Tween _gestureImgTw;

    /// <summary> トゥイーン. </summary>
    protected Tween _waveTw;

    /// <summary> トゥイーン. </summary>
    protected Tween _waveImgTw;

    /// <summary> OKの初期ポジション. </summary>
    protected Vector3 _okMaskDefPos = Vector3.zero;
    #endregion    // Field



    #region Property
    /// <summary> ID. </summary>
    public TutorialId Id { get; protected set; }

    /// <summary> 状態. </summary>
    public TutorialStatus Status { get; protected set; }
    #endregion	// Property



    #region UnityMethod
    /// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
    {
        this.Id = TutorialId.NONE;
        this.Status = TutorialStatus.INIT;

        // These cached references are used by Clear, Fadein and Fadeout.
        this._tf = this.GetComponent<RectTransform>();
        this._grp = this.GetComponent<CanvasGroup>();
        // ShowOk moves the OK mask and measures its start point from this saved editor position.
        this._okMaskDefPos = this._okMaskTf.localPosition;

        this.Clear();
    }
    #endregion	// UnityMethod



    #region Method
    /// <summary>
	/// 初期化.
	/// </summary>
	protected void Clear()
    {
        // Hides the panel, the OK mask and the ripple, and completes and kills the looping hint;
        // the finger and ripple tweens are left running.
        this._grp.alpha = 0f;
        this._gestureTxt.text = string.Empty;

        if (this._tw != null)
        {
            this._tw.Kill(true);
            this._tw = null;
        }

        CanvasGroup okMaskGrp = this._okMaskTf.GetComponent<CanvasGroup>();
        okMaskGrp.alpha = 0f;

        Image waveImgTf = this._waveTf.GetComponent<Image>();
        Color col = waveImgTf.color;
        col.a = 0f;
        waveImgTf.color = col;
    }

    /// <summary>
	/// 開始.
	/// </summary>
	public void Show(TutorialId id)
    {
        this.Id = id;
        this.Status = TutorialStatus.RUNNING;

        // Fadein calls Clear first, which kills any loop from an earlier Show before this call
        // assigns _tw. Ids other than TAP and LONG_TAP only fade in, with no hint loop.
        this.Fadein();

        switch(id)
        {
            // The callback fires at the start of each 3-second iteration, and SetLoops(-1) repeats
            // until Clear kills the loop. ShowTap's tweens last 0.95 s, which leaves about 2 s
            // idle per cycle.
            case TutorialId.TAP:
                Sequence seq = DOTween.Sequence();
                seq.SetLoops(-1);
                seq.AppendCallback(this.ShowTap);
                seq.AppendInterval(3f);

                this._tw = seq;
                break;

            // ShowLongTap's tweens last 2.45 s, so they finish within each 3-second cycle before
            // the next call restarts them.
            case TutorialId.LONG_TAP:
                Sequence seq2 = DOTween.Sequence();
                seq2.SetLoops(-1);
                seq2.AppendCallback(this.ShowLongTap);
                seq2.AppendInterval(3f);

                this._tw = seq2;
                break;
        }
    }

    /// <summary>
	/// 終了.
	/// </summary>
	public void Complete(bool isComplete, System.Action onComplete = null)
    {
        if(isComplete)
        {
            this.ShowOk();
        }

        // Status stays RUNNING through the 0.8 s delay plus the 0.5 s fade, about 1.3 s in all.
        // The hint loop also keeps running until Fadeout's Clear kills it. The delay covers
        // ShowOk's 0.4 s slide and pop.
        DOVirtual.DelayedCall(0.8f,
        () =>
        {
            this.Fadeout(
                () =>
                {
                    this.Status = TutorialStatus.ENDED;

                    if(onComplete != null)
                    {
                        onComplete();
                    }
                });
        });  
    }

    /// <summary>
	/// フェードイン.
	/// </summary>
	protected void Fadein(System.Action onComplete = null)
    {
        this.Clear();

        // Clear has already set alpha to 0. The panel then shrinks from 1.2 to 1 while alpha rises
        // to 1, both over 0.5 s.
        this._tf.localScale = new Vector3(1.2f, 1.2f, 1f);
        this._tf.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
        this._grp.DOFade(1f, 0.5f).OnComplete(()=>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    /// <summary>
	/// フェードアウト.
	/// </summary>
	protected void Fadeout(System.Action onComplete = null)
    {
        // Reverses Fadein, growing to 1.2 while fading out over 0.5 s. Clear runs only when the
        // fade ends, so the OK mark and the loop stay until then; the scale is reset by the next
        // Fadein.
        this._tf.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f);
        this._grp.DOFade(0f, 0.5f).OnComplete(() =>
        {
            this.Clear();

            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    /// <summary>
	/// 長押し操作説明.
	/// </summary>
	protected void ShowLongTap()
    {
        // Each call resets the finger to scale 1.1 and alpha 0.6, so every loop iteration starts
        // from the same pose.
        RectTransform tf = this._gestureTf.GetComponent<RectTransform>();
        tf.localScale = new Vector3(1.1f, 1.1f, 1f);

        Image imgTf = this._gestureTf.GetComponent<Image>();
        Color col = imgTf.color;
        col.a = 0.6f;
        imgTf.color = col;

        this._gestureTxt.text = "長押しタップ";

        // アニメーション.
        if (this._gestureTw != null)
        {
            // Completing and killing the previous iteration's tweens keeps them from fighting the
            // new ones over the same transform and image.
            this._gestureTw.Kill(true);
        }

        if (this._gestureImgTw != null)
        {
            this._gestureImgTw.Kill(true);
        }

        Sequence seq;

        //  指が離れるときに時間かかるようにする.
        seq = DOTween.Sequence();

        // The press shrinks the finger to 0.9 in 0.15 s. After that, ShowCollect starts the ring
        // while the finger shakes.
        seq.Append
        (
            tf.DOScale(new Vector3(0.9f, 0.9f, 1f), 0.15f)
                .SetEase(Ease.OutQuad)
        );

        //指が震えるエフェクト.
        seq.AppendCallback
        (
            this.ShowCollect
        );

        // The relative shake moves net to zero: the three groups add 0.3, 0 and -0.3 on both x and
        // y, so the finger ends where it began. They take 14 steps of 0.1 s plus two of 0.05 s,
        // 1.5 s in all, which matches ShowCollect's 1.5 s ring.
        seq.Append
        (
            tf.DOLocalMove(new Vector3( 0.3f, 0.3f, 0f), 0.05f)
                .SetRelative ()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(-0.6f, -0.6f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(0.6f, 0.6f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(0f, -0.6f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(0f, 0.6f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(-0.6f, 0f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(0.6f, 0f, 0f), 0.1f)
                .SetRelative()
        );

        seq.Append
        (
            tf.DOLocalMove(new Vector3(-0.6f, -0.6f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(0.6f, 0.6f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(0f, -0.6f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(0f, 0.6f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(-0.6f, 0f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(0.6f, 0f, 0f), 0.1f)
                .SetRelative()
        );

        seq.Append
        (
            tf.DOLocalMove(new Vector3(-0.6f, -0.6f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(0.6f, 0.6f, 0f), 0.1f)
                .SetRelative()
        );
        seq.Append
        (
            tf.DOLocalMove(new Vector3(-0.3f, -0.3f, 0f), 0.05f)
                .SetRelative()
        );

        // On release, ShowWave plays the ripple while the finger eases back to 1.1 over 0.8 s; the
        // whole sequence lasts 0.15 + 1.5 + 0.8 = 2.45 s.
        seq.AppendCallback
        (
            this.ShowWave
        );

        seq.Append
        (
            tf.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.8f)
        );

        this._gestureTw = seq;


        seq = DOTween.Sequence();

        // The image fade runs alongside over the same 2.45 s: 0.15 s up to 0.9, a 1.5 s hold that
        // matches the shake, then 0.8 s back to 0.6.
        seq.Append
        (
            imgTf.DOFade(0.9f, 0.15f)
                .SetEase(Ease.OutQuad)
        );

        seq.AppendInterval(1.5f);

        // フェードアウト.
        seq.Append
        (
            imgTf.DOFade(0.6f, 0.8f)
        );

        this._gestureImgTw = seq;
    }

    /// <summary>
	/// タップ操作説明.
	/// </summary>
	protected void ShowTap()
    {
        // This is the same reset as ShowLongTap, but at scale 1.2 and with no shake.
        RectTransform tf = this._gestureTf.GetComponent<RectTransform>();
        tf.localScale = new Vector3(1.2f, 1.2f, 1f);

        Image imgTf = this._gestureTf.GetComponent<Image>();
        Color col = imgTf.color;
        col.a = 0.6f;
        imgTf.color = col;

        this._gestureTxt.text = "タップ";

        // アニメーション.
        if (this._gestureTw != null)
        {
            this._gestureTw.Kill(true);
        }

        if (this._gestureImgTw != null)
        {
            this._gestureImgTw.Kill(true);
        }

        Sequence seq;

        // 指が離れるときに時間かかるようにする.
        seq = DOTween.Sequence();

        // The finger presses to 0.9 in 0.15 s, triggers the ripple, then returns to 1.2 over 0.8
        // s; the image fade below uses the same 0.15 + 0.8 = 0.95 s timing.
        seq.Append
        (
            tf.DOScale(new Vector3(0.9f, 0.9f, 1f), 0.15f)
                .SetEase(Ease.OutQuad)
        );

        seq.AppendCallback
        (
            this.ShowWave
        );

        seq.Append
        (
            tf.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.8f)
        );

        this._gestureTw = seq;


        seq = DOTween.Sequence();

        seq.Append
        (
            imgTf.DOFade(0.9f, 0.15f)
                .SetEase(Ease.OutQuad)
        );

        seq.Append
        (
            imgTf.DOFade(0.6f, 0.8f)
        );

        this._gestureImgTw = seq;
    }

    /// <summary>
	/// 指の震え表示.
	/// </summary>
	protected void ShowCollect()
    {
        // The ring starts at half size and invisible, then over 1.5 s shrinks to zero while fading
        // to 0.4.
        RectTransform tf = this._waveTf.GetComponent<RectTransform>();
        tf.localScale = new Vector3(0.5f, 0.5f, 0f);

        Image img = this._waveTf.GetComponent<Image>();
        Color col = img.color;
        col.a = 0f;
        img.color = col;

        // アニメーション.
        if (this._waveTw != null)
        {
            this._waveTw.Kill(true);
        }

        if (this._waveImgTw != null)
        {
            this._waveImgTw.Kill(true);
        }

        Sequence seq;

        seq = DOTween.Sequence();

        // The fade starts from a callback, so it begins when the sequence plays rather than when
        // it is built.
        seq.AppendCallback(() => {
            img.DOFade(0.4f, 1.5f);

            this._waveImgTw = seq;
        });

        seq.Append
        (
            tf.DOScale(new Vector3(0f,0f, 1f), 1.5f)
                .SetEase(Ease.OutQuad)
        );



        this._waveTw = seq;
    }

    /// <summary>
	/// 波紋表示.
	/// </summary>
	protected void ShowWave()
    {
        // The ripple starts at zero size and invisible. It grows to 0.3 in 0.1 s while fading to
        // 0.5, then widens to full size over 0.8 s.
        RectTransform tf = this._waveTf.GetComponent<RectTransform>();
        tf.localScale = new Vector3(0f, 0f, 0f);

        Image img = this._waveTf.GetComponent<Image>();
        Color col = img.color;
        col.a = 0f;
        img.color = col;

        // アニメーション.
        if (this._waveTw != null)
        {
            this._waveTw.Kill(true);
        }

        if (this._waveImgTw != null)
        {
            this._waveImgTw.Kill(true);
        }

        Sequence seq;

        seq = DOTween.Sequence();

        seq.AppendCallback(() => {
            img.DOFade(0.5f, 0.1f);

            this._waveImgTw = seq;
        });

        seq.Append
        (
            tf.DOScale(new Vector3(0.3f, 0.3f, 1f), 0.1f)
                .SetEase(Ease.OutQuad)
        );

        // The fade-out waits 0.3 s from this point, so alpha reaches 0 at 0.1 + 0.3 + 0.7 = 1.1 s,
        // about 0.2 s after the scale ends at 0.9 s.
        seq.AppendCallback(() => {
            img.DOFade(0f, 0.7f)
                .SetDelay(0.3f);

            this._waveImgTw = seq;
        });

        seq.Append
        (
            tf.DOScale(new Vector3(1f, 1f, 1f), 0.8f)
                .SetEase(Ease.OutQuad)
        );

        this._waveTw = seq;
    }

    /// <summary>
	/// OK表示.
	/// </summary>
	protected void ShowOk()
    {
        // The mask is placed at its saved position minus 40 on x, and the OK mark at x 40. Each
        // then slides 40 the opposite way over 0.4 s, ending with the mask at its saved position
        // and the mark at x 0.
        Vector3 pos = new Vector3(40f, 0f, 0f);

        CanvasGroup okGrp = this._okMaskTf.GetComponent<CanvasGroup>();
        okGrp.alpha = 1f;
        
        this._okMaskTf.localPosition = this._okMaskDefPos - pos;
        this._okTf.localPosition = pos;

        this._okMaskTf.DOLocalMoveX(pos.x, 0.4f).SetRelative();
        this._okTf.DOLocalMoveX(-pos.x, 0.4f).SetRelative();


        // The pop scales to 1.1 over 0.15 s, holds 0.15 s, then returns to 1 over 0.1 s, 0.4 s in
        // all, the same length as the slide.
        Sequence seq = DOTween.Sequence();

        seq.Append
        (
            this._okMaskTf.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.15f)
        );

        seq.AppendInterval(0.15f);

        seq.Append
        (
            this._okMaskTf.DOScale(new Vector3(1f, 1f, 1f), 0.1f)
        );
    }
    #endregion
}
