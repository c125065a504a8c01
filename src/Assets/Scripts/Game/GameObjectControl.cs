/*
 * Base class for hp-bearing field objects. It adds a base position and size for bounds and
 * collision, membership in TowerRelation lists, and gold and exp rewards that double on overkill.
 * On damage, RunDamage pushes the object 8 dots sideways and tweens it back. When hp runs out,
 * OnDie fires at once and removal is scheduled 0.2 s later. _damageTw holds whichever of these
 * tweens is current, so pause, resume and destroy all reach it.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class GameObjectControl : GameHpControl
{
    #region //Field

    protected Vector2 _basePosition = Vector2.zero;
    protected Vector2 _size = Vector2.zero;
    protected int _relationUpdateCnt = 0;
    /// <summary>
    /// These are the relations joined through AddRel. Remove detaches the object from each one.
    /// </summary>
    protected List<TowerRelation> _relationList = new List<TowerRelation>();
    private bool _isGround = true;

    protected double _gold;
    protected double _exp;

    protected Tween _damageTw;
    
    #endregion //Field

    /// <summary>
    /// Defaults to an empty delegate, so it can be invoked without a null check.
    /// </summary>
    public System.Action<GameObjectControl> OnDie = (GameObjectControl obj) => { };

    #region //Property

    public Vector2 BasePosition
    {
        get { return _basePosition; }
        set { _basePosition = value; }
    }

    public Vector2 Size
    {
        get { return _size; }
    }
    
    public int RelationUpdateCnt
    {
        get { return _relationUpdateCnt; }
    }

    public List<TowerRelation> RelationList
    {
        get { return _relationList; }
    }

    public bool IsGround
    {
        get { return _isGround; }
        set { _isGround = value; }
    }

    public double Gold
    {
        // Reads return the stored value times the overkill rate, so gold 50 reads as 100 when
        // IsOverkill is true. Writes store the raw value.
        get { return _gold * GetOverkillRate(); }
        set { _gold = value; }
    }

    public double Exp
    {
        get { return _exp * GetOverkillRate(); }
        set { _exp = value; }
    }

    #endregion //Property
    
    protected virtual void OnDestroy()
    {
        if (_damageTw != null)
        {
            _damageTw.Kill();
            _damageTw = null;
        }
        
        ClassEx.DestroySprites(this);
    }

    #region //IPauseControl

    public override void Pause()
    {
        base.Pause();
        if (_damageTw != null)
        {
            _damageTw.Pause();
        }
    }

    public override void Resume()
    {
        if (_damageTw != null)
        {
            _damageTw.Play();
        }
        base.Resume();
    }

    #endregion //IPauseControl

    #region //Method

    public void Remove()
    {
        UnityEngine.Object.Destroy(gameObject);

        // Unity defers Destroy to the end of the frame, so this cleanup still runs. Null entries,
        // which AddRel allows, are dropped by index because there is no relation to notify.
        while (0 < _relationList.Count)
        {
            TowerRelation rel = _relationList[0];
            if (rel != null)
            {
                rel.RemoveObject(this);
                _relationList.Remove(rel);
            }
            else
            {
                _relationList.RemoveAt(0);
            }
        }
    }

    public Rect GetLocalBounds()
    {
        var pos = BasePosition;

        // Bounds come from BasePosition, not the transform, so knockback offsets do not move them.
        var rect = new Rect(pos, Size);
        return rect;
    }

    public void ClearRelationUpdateCnt()
    {
        _relationUpdateCnt = 0;
    }

    public void AddRelationUpdateCnt()
    {
        _relationUpdateCnt++;
    }

    public GameObjectControl AddRel(TowerRelation rel)
    {
        _relationList.Add(rel);
        if (rel != null)
        {
            rel.AddObject(this);
        }

        return this;
    }

    protected double GetOverkillRate()
    {
        return IsOverkill ? 2f : 1f;
    }

    public override Vector2 GetCollisionPosition()
    {
        // x comes from the base position and y from the live transform, plus the collision offset.
        return new Vector2(_basePosition.x, this.transform.localPosition.y) + _collisionOffsetPosition;
    }

    public override DamageEntity RunDamage(AttackEntity et, bool isForceDefense = false)
    {
        var dmgEt = base.RunDamage(et, isForceDefense);
        if (dmgEt == null)
        {
            return null;
        }
        UpdateView();

        if (_damageTw != null)
        {
            // Kill(true) jumps the previous tween to its end before the new knockback starts.
            _damageTw.Kill(true);
        }
        transform.localPosition = _basePosition + Utils.DotToUnit(8, 0);
        _damageTw = transform.DOLocalMove(_basePosition, 0.1f);

        if (!IsLive)
        {
            // Death is checked after the knockback is set up, so the killing hit still shows.
            RunDie();
        }
        return dmgEt;
    }

    public virtual void RunDie()
    {
        OnRemove(0.2f);
        OnDie(this);
    }

    /// <summary>
    /// Removal waits on a sequence stored in _damageTw, so pausing also delays removal. Any running
    /// knockback is completed first.
    /// </summary>
    protected virtual void OnRemove(float delay)
    {
        var seq = DOTween.Sequence();
        seq.AppendInterval(delay);
        seq.AppendCallback(() =>
        {
            Remove();
        });
        if (_damageTw != null)
        {
            _damageTw.Kill(true);
        }
        _damageTw = seq;
    }

    /// <summary>
    /// Does nothing here. The moving treasure overrides it to trigger its fly-away.
    /// </summary>
    public virtual void RunCollide(float targetPosX)
    {
        
    }

    public virtual void UpdateView()
    {

    }

    #endregion //Method
}
