/*
 * Drives two panels, top and bottom, that slide vertically to cover the screen, open it, or sit in
 * a scenario layout. Each fade call tweens the two panel transforms along local Y with DOTween, or
 * snaps them there when isAnim is false. It then records the new state in _status, which FadeIn
 * reads to add an extra step after FadeScenario. Awake must run before any fade call, because the
 * panel images are pinned back to the world positions it captures.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class UIFadeViewControl : MonoBehaviour
{
    /// <summary>
    /// Local Y targets for the top panel; the bottom panel uses the same values negated, so the two
    /// panels stay mirrored about zero.
    /// </summary>
    protected const float POS_Y_IN = 240f;
    protected const float POS_Y_OPEN = 272f;
    protected const float POS_Y_SCENARIO = 352f;
    protected const float POS_Y_OUT = 720f;

    [SerializeField]
    protected RectTransform _topTf;

    [SerializeField]
    protected RectTransform _bottomTf;

    [SerializeField]
    protected Image _topViewImg;

    [SerializeField]
    protected Image _bottomViewImg;

    protected FadeViewStatus _status;

    /// <summary>
    /// World positions of the two images, captured in Awake and reapplied while the panels move, so
    /// the images do not travel with them.
    /// </summary>
    protected Vector3 _topViewPos = Vector3.zero;
    protected Vector3 _bottomViewPos = Vector3.zero;

    protected void Awake()
    {
        _topViewPos = _topViewImg.rectTransform.position;
        _bottomViewPos = _bottomViewImg.rectTransform.position;

        // Set image filter mode.
        var topTex = _topViewImg.sprite.texture;
        // Point filtering is set on the texture itself, and a new sprite is built over the full
        // texture with a centred pivot at 200 pixels per unit.
        topTex.filterMode = FilterMode.Point;
        var topSprite = Sprite.Create(topTex, new Rect(0, 0, topTex.width, topTex.height), new Vector2(0.5f, 0.5f), 200f);
        _topViewImg.sprite = topSprite;

        var bottomTex = _bottomViewImg.sprite.texture;
        bottomTex.filterMode = FilterMode.Point;
        var bottomSprite = Sprite.Create(bottomTex, new Rect(0, 0, bottomTex.width, bottomTex.height), new Vector2(0.5f, 0.5f), 200f);
        _bottomViewImg.sprite = bottomSprite;
    }

    protected void Start()
    {
    }

    /// <summary>
    /// Fades the out.
    /// </summary>
    /// <param name="isAnim">If set to <c>true</c> is animation.</param>
    /// <param name="callback">Callback.</param>
    public void FadeOut(bool isAnim = true, Action callback = null)
    {
        if (isAnim)
        {
            // The top and bottom sequences start together and run in parallel, each lasting 0.7
            // seconds: 0.5 to the open position, then 0.2 to the off-screen one.
            var seq = DOTween.Sequence();
            seq.Append(_topTf.DOLocalMoveY(POS_Y_OPEN, 0.5f)
                         .SetEase(Ease.Linear));
            seq.Append(_topTf.DOLocalMoveY(POS_Y_OUT, 0.2f)
                         .SetEase(Ease.Linear));
            // Every tween frame, the image is put back at its saved world position while its
            // RectTransform moves.
            seq.OnUpdate(() =>
            {
                _topViewImg.rectTransform.position = _topViewPos;
            });

            seq = DOTween.Sequence();
            seq.Append(_bottomTf.DOLocalMoveY(-POS_Y_OPEN, 0.5f)
                                .SetEase(Ease.Linear));
            seq.Append(_bottomTf.DOLocalMoveY(-POS_Y_OUT, 0.2f)
                                .SetEase(Ease.Linear));
            seq.OnUpdate(() =>
            {
                _bottomViewImg.rectTransform.position = _bottomViewPos;
            });
            // Only the bottom sequence carries the callback, so it fires once, when the bottom
            // panel's 0.7 seconds end.
            seq.OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }
        else
        {
            _topTf.localPosition = new Vector3(0f, POS_Y_OUT, 0f);
            _bottomTf.localPosition = new Vector3(0f, -POS_Y_OUT, 0f);
            _topViewImg.rectTransform.position = _topViewPos;
            _bottomViewImg.rectTransform.position = _bottomViewPos;

            if (callback != null)
            {
                callback();
            }
        }

        // The status is set at once, so it reads OUT while the animation is still playing.
        _status = FadeViewStatus.OUT;
    }

    /// <summary>
    /// Fades the in.
    /// </summary>
    /// <param name="isAnim">If set to <c>true</c> is animation.</param>
    /// <param name="callback">Callback.</param>
    public void FadeIn(bool isAnim = true, Action callback = null)
    {
        if (isAnim)
        {
            // After FadeScenario the top panel sits at 352, so it first moves to 272 in 0.2
            // seconds, then to 240 in 0.5 seconds; from any other state only the 0.5 second step
            // runs.
            var isCheckPos = (_status == FadeViewStatus.RESULT);

            var seq = DOTween.Sequence();
            if (isCheckPos)
            {
                seq.Append(_topTf.DOLocalMoveY(POS_Y_OPEN, 0.2f)
                             .SetEase(Ease.Linear));
            }
            seq.Append(_topTf.DOLocalMoveY(POS_Y_IN, 0.5f)
                         .SetEase(Ease.Linear));
            seq.OnUpdate(() =>
            {
                _topViewImg.rectTransform.position = _topViewPos;
            });

            seq = DOTween.Sequence();
            if (isCheckPos)
            {
                seq.Append(_bottomTf.DOLocalMoveY(-POS_Y_OPEN, 0.2f)
                                    .SetEase(Ease.Linear));
            }
            seq.Append(_bottomTf.DOLocalMoveY(-POS_Y_IN, 0.5f)
                                .SetEase(Ease.Linear));
            seq.OnUpdate(() =>
            {
                _bottomViewImg.rectTransform.position = _bottomViewPos;
            });
            seq.OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }
        else
        {
            _topTf.localPosition = new Vector3(0f, POS_Y_IN, 0f);
            _bottomTf.localPosition = new Vector3(0f, -POS_Y_IN, 0f);
            _topViewImg.rectTransform.position = _topViewPos;
            _bottomViewImg.rectTransform.position = _bottomViewPos;

            // Without animation, the callback runs synchronously, before the status is updated.
            if (callback != null)
            {
                callback();
            }
        }

        _status = FadeViewStatus.IN;
    }

    /// <summary>
    /// Fades the scenario.
    /// </summary>
    /// <param name="isAnim">If set to <c>true</c> is animation.</param>
    /// <param name="callback">Callback.</param>
    public void FadeScenario(bool isAnim = true, Action callback = null)
    {
        // The bottom panel target is -240 - 64 = -304, so it is not a mirror of the top panel's
        // 352.
        var movePosY = -POS_Y_IN - 64f;

        if (isAnim)
        {
            var seq = DOTween.Sequence();
            // Both panels wait 0.5 seconds, then move for 0.2 seconds; unlike the other fades, the
            // images are not pinned back here.
            seq.AppendInterval(0.5f);
            seq.Append(_topTf.DOLocalMoveY(POS_Y_SCENARIO, 0.2f)
                             .SetEase(Ease.Linear));

            seq = DOTween.Sequence();
            seq.AppendInterval(0.5f);
            seq.Append(_bottomTf.DOLocalMoveY(movePosY, 0.2f)
                                .SetEase(Ease.Linear));
            seq.OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }
        else
        {
            _topTf.localPosition = new Vector3(0f, POS_Y_SCENARIO, 0f);
            _bottomTf.localPosition = new Vector3(0f, movePosY, 0f);

            if (callback != null)
            {
                callback();
            }
        }

        // RESULT is what FadeIn checks to add its extra step to the open position.
        _status = FadeViewStatus.RESULT;
    }
}
