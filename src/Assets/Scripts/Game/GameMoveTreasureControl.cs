/*
 * A treasure that floats on a balloon. It starts off the ground with the intact balloon sprite.
 * When RunCollide sees targetPosX reach 15 units left of its collision point, AnimShow flies it
 * away along chained bezier legs, then reports death and removes itself. If it takes enough damage
 * first, AnimDrop moves it to the ground, shows the broken balloon briefly and then none. Movement
 * tweens are kept in _tw, and any running one is killed before a new one starts.
 */
using DG.Tweening;
using UnityEngine;

public class GameMoveTreasureControl : GameTreasureControl
{
    #region //Define

    protected enum BalloonStatus
    {
        NONE = 0,
        INIT,
        BREAK,
    }

    #endregion //Define

    #region //Field

    [SerializeField]
    protected SpriteRenderer _balloon1Rdr;
    [SerializeField]
    protected SpriteRenderer _balloon2Rdr;


    protected bool _isCollide;
    protected Tween _tw;

    #endregion //Field
    
    /// <summary>
    /// The treasure type is always STD. The level, direction flag and reward are passed through to
    /// Init.
    /// </summary>
    public static GameMoveTreasureControl CreateMoveTreasure(int level, bool isUp, RewardEntity rewardEt = null)
    {
        GameObject obj = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("Prefabs/GameMoveTreasurePrefab"));
        GameMoveTreasureControl ctrl = obj.GetComponent<GameMoveTreasureControl>();
        ctrl.Init(TreasureType.STD, level, isUp, rewardEt);
        return ctrl;
    }

    protected override bool Init(TreasureType type, int level, bool isUp, RewardEntity rewardEt)
    {
        // A false result from the base Init is returned as it is, before the ground flag and
        // balloon are set.
        if (!base.Init(type, level, isUp, rewardEt))
        {
            return false;
        }
        
        IsGround = false;
        UpdateBalloonView(BalloonStatus.INIT);

        return true;
    }

    protected override void OnDestroy()
    {
        if (_tw != null)
        {
            _tw.Kill();
            _tw = null;
        }

        base.OnDestroy();
    }

    #region //IPauseControl

    public override void Pause()
    {
        base.Pause();
        if (_tw != null)
        {
            _tw.Pause();
        }
    }

    /// <summary>
    /// Resume undoes Pause in reverse order: its own tween first, then the base.
    /// </summary>
    public override void Resume()
    {
        if (_tw != null)
        {
            _tw.Play();
        }
        base.Resume();
    }

    #endregion //IPauseControl
    
    #region //Method

    public override DamageEntity RunDamage(AttackEntity et, bool isForceDefense = false)
    {
        var dmgEt = base.RunDamage(et, isForceDefense);
        if (dmgEt == null)
        {
            return null;
        }
        
        // The treasure drops only while still airborne and once hp is more than 5 below max. With
        // HpMax 100, Hp must fall below 95, so small hits leave it floating. Setting IsGround also
        // blocks any later fly-away in RunCollide.
        if (!IsGround)
        {
            if (Hp < HpMax - 5)
            {
                AnimDrop();
                IsGround = true;
            }
        }
        return dmgEt;
    }

    public override void RunCollide(float targetPosX)
    {
        float x = GetCollisionPosition().x - 15;
        // This fires at most once, because _isCollide latches, and a grounded treasure never flies
        // away.
        if ((x <= targetPosX) && (!_isCollide && !IsGround))
        {
            AnimShow();
            _isCollide = true;
        }
    }

    protected void AnimShow()
    {
        if (_tw != null)
        {
            _tw.Kill();
            _tw = null;
        }

        var seq = DOTween.Sequence();
        // Seven relative legs are chained in one sequence. The first six alternate the sign of
        // their last point's y, and the last leg uses a larger endpoint. SetRelative makes each
        // leg start where the previous one ended.
        seq.Append(ShortcutExtensionsEx.DOLocalBezier(transform, new Vector2(0.25f, 0), new Vector2(-0.25f, 0), new Vector2(0.5f, 1), 2).SetRelative().SetEase(Ease.Linear));
        seq.Append(ShortcutExtensionsEx.DOLocalBezier(transform, new Vector2(0.25f, 0), new Vector2(-0.25f, 0), new Vector2(0.5f, -1), 2).SetRelative().SetEase(Ease.Linear));
        seq.Append(ShortcutExtensionsEx.DOLocalBezier(transform, new Vector2(0.25f, 0), new Vector2(-0.25f, 0), new Vector2(0.5f, 1), 2).SetRelative().SetEase(Ease.Linear));
        seq.Append(ShortcutExtensionsEx.DOLocalBezier(transform, new Vector2(0.25f, 0), new Vector2(-0.25f, 0), new Vector2(0.5f, -1), 2).SetRelative().SetEase(Ease.Linear));
        seq.Append(ShortcutExtensionsEx.DOLocalBezier(transform, new Vector2(0.25f, 0), new Vector2(-0.25f, 0), new Vector2(0.5f, 1), 2).SetRelative().SetEase(Ease.Linear));
        seq.Append(ShortcutExtensionsEx.DOLocalBezier(transform, new Vector2(0.25f, 0), new Vector2(-0.25f, 0), new Vector2(0.5f, -1), 2).SetRelative().SetEase(Ease.Linear));
        seq.Append(ShortcutExtensionsEx.DOLocalBezier(transform, new Vector2(0.5f, 0), new Vector2(0, 0), new Vector2(1, 10), 5).SetRelative().SetEase(Ease.Linear));
        // Copies the animated position into BasePosition every update, so collision x and bounds
        // follow the treasure in flight.
        seq.OnUpdate(() => 
        {
            BasePosition = transform.localPosition;
        });
        // Flying away counts as a death for OnDie listeners before the object is removed.
        seq.OnComplete(() => 
        {
            OnDie(this);
            Remove();
        });
        _tw = seq;
    }

    protected void AnimDrop()
    {
        if (_tw != null)
        {
            _tw.Kill();
            _tw = null;
        }

        // Keeps x, sets the target y to 0 and moves there in 0.1 s. The broken balloon then shows
        // for 0.15 s before both balloon sprites are hidden.
        BasePosition = new Vector2(BasePosition.x, 0);
        _tw = transform.DOLocalMove(BasePosition, 0.1f);

        UpdateBalloonView(BalloonStatus.BREAK);
        
        var seq2 = DOTween.Sequence();
        seq2.AppendInterval(0.15f);
        seq2.AppendCallback(() =>
        {
            UpdateBalloonView(BalloonStatus.NONE);
        });
    }

    protected void UpdateBalloonView(BalloonStatus status)
    {
        // Both renderers are cleared first, so each status shows at most one balloon and NONE
        // shows neither.
        _balloon1Rdr.enabled = false;
        _balloon2Rdr.enabled = false;

        switch (status)
        {
            case BalloonStatus.INIT:
                _balloon1Rdr.enabled = true;
                break;
            case BalloonStatus.BREAK:
                _balloon2Rdr.enabled = true;
                break;
        }
    }

    #endregion //Method
}
