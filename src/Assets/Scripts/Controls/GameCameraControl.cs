using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The stage camera: raised while the menu is open, jolted on a critical hit.
/// </summary>
[DefaultExecutionOrder(-90)]
public class GameCameraControl : MonoBehaviour
{
    #region Field

    /// <summary>
    /// Camera offset (units) while the menu is open: down, so the stage shows above the menu.
    /// </summary>
    protected const float POS_Y_UP = -4f;

    protected const float MOVE_DURATION = 0.3f;

    protected float _defPosY;

    protected Tween _moveTw;

    protected Tween _criticalTw;

    #endregion

    /// <summary>
    /// Raised when the camera moves: (offset y from the default, duration).
    /// </summary>
    public Action<float, float> OnUpdatePos = (y, duration) => { };

    #region System

    protected void Awake()
    {
        _defPosY = transform.localPosition.y;
    }

    protected void OnDestroy()
    {
        if (_moveTw != null)
        {
            _moveTw.Kill();
            _moveTw = null;
        }

        if (_criticalTw != null)
        {
            _criticalTw.Kill();
            _criticalTw = null;
        }
    }

    #endregion

    #region Method

    public void RunUpPos(bool isAnim)
    {
        MovePos(POS_Y_UP, isAnim);
    }

    public void RunDefPos(bool isAnim)
    {
        MovePos(0f, isAnim);
    }

    /// <summary>
    /// A short jolt of the camera.
    /// </summary>
    public void AnimCritical()
    {
        if (_criticalTw != null)
        {
            _criticalTw.Kill(true);
        }

        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOLocalMoveY(0.25f, 0.04f).SetRelative());
        seq.Append(transform.DOLocalMoveY(-0.4f, 0.06f).SetRelative());
        seq.Append(transform.DOLocalMoveY(0.15f, 0.05f).SetRelative());
        _criticalTw = seq;
    }

    protected void MovePos(float y, bool isAnim)
    {
        if (_moveTw != null)
        {
            _moveTw.Kill();
            _moveTw = null;
        }

        float duration = isAnim ? MOVE_DURATION : 0f;
        if (isAnim)
        {
            _moveTw = transform.DOLocalMoveY(_defPosY + y, duration).SetEase(Ease.OutQuad);
        }
        else
        {
            Vector3 pos = transform.localPosition;
            pos.y = _defPosY + y;
            transform.localPosition = pos;
        }

        OnUpdatePos(y, duration);
    }

    #endregion
}
