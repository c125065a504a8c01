using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIFadeViewControl : MonoBehaviour, IPauseControl
{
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

    protected Vector3 _topViewPos = Vector3.zero;
    protected Vector3 _bottomViewPos = Vector3.zero;

    protected void Awake()
    {
        _topViewPos = _topViewImg.rectTransform.position;
        _bottomViewPos = _bottomViewImg.rectTransform.position;

        // Set image filter mode.
        var topTex = _topViewImg.sprite.texture;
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
            var seq = DOTween.Sequence();
            seq.Append(_topTf.DOLocalMoveY(POS_Y_OPEN, 0.5f)
                         .SetEase(Ease.Linear));
            seq.Append(_topTf.DOLocalMoveY(POS_Y_OUT, 0.2f)
                         .SetEase(Ease.Linear));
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
        var movePosY = -POS_Y_IN - 64f;

        if (isAnim)
        {
            var seq = DOTween.Sequence();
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

        _status = FadeViewStatus.RESULT;
    }

    #region Run

    protected bool _isPriority;
    protected bool _isPause;
    protected FadeViewStatus _runStatus = FadeViewStatus.OUT;
    protected Action _heldStart;
    protected Action _heldComplete;
    protected Action _pausedComplete;

    /// <summary>
    /// Runs the fade to a status: onStart at once, onComplete when it is reached.
    /// While a priority run is active it is held back until PriorityEnd.
    /// </summary>
    public void Run(FadeViewStatus st, bool isAnim, Action onStart = null, Action onComplete = null)
    {
        _runStatus = st;
        if (_isPriority)
        {
            _heldStart += onStart;
            _heldComplete += onComplete;
            return;
        }
        RunFade(st, isAnim, onStart, onComplete);
    }

    /// <summary>
    /// Runs the fade ahead of plain runs, which wait until PriorityEnd.
    /// </summary>
    public void PriorityRun(FadeViewStatus st, bool isAnim, Action onStart = null, Action onComplete = null)
    {
        _isPriority = true;
        RunFade(st, isAnim, onStart, onComplete);
    }

    /// <summary>
    /// Ends the priority runs: fades back to the status of the last plain run, with the held callbacks first.
    /// </summary>
    public void PriorityEnd(Action onStart = null, Action onComplete = null)
    {
        Action start = _heldStart + onStart;
        Action complete = _heldComplete + onComplete;
        PriorityClear();
        RunFade(_runStatus, true, start, complete);
    }

    /// <summary>
    /// Ends the priority runs where the fade stands, dropping the held runs.
    /// </summary>
    public void PriorityClear()
    {
        _isPriority = false;
        _heldStart = null;
        _heldComplete = null;
    }

    /// <summary>
    /// Holds the completion of the running fade until Resume.
    /// </summary>
    public void Pause()
    {
        _isPause = true;
    }

    public void Resume()
    {
        _isPause = false;
        Action complete = _pausedComplete;
        _pausedComplete = null;
        if (complete != null)
        {
            complete();
        }
    }

    protected void RunFade(FadeViewStatus st, bool isAnim, Action onStart, Action onComplete)
    {
        if (onStart != null)
        {
            onStart();
        }

        Action callback = () =>
        {
            if (_isPause)
            {
                _pausedComplete += onComplete;
            }
            else if (onComplete != null)
            {
                onComplete();
            }
        };

        switch (st)
        {
            case FadeViewStatus.IN:
                FadeIn(isAnim, callback);
                break;
            case FadeViewStatus.RESULT:
                FadeScenario(isAnim, callback);
                break;
            default:
                FadeOut(isAnim, callback);
                _status = st;
                break;
        }
    }

    #endregion
}
