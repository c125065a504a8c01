/*
 * Base class for a player area effect with start, stop and view hooks. While started and not
 * paused, Update passes the frame time to OnUpdateChargeEff, which subclasses override. Pause and
 * Resume only toggle IsPaused, so the hook simply stops being called.
 */
using DG.Tweening;
using UnityEngine;

public class GamePlayerAreaControl : MonoBehaviour, IPauseControl
{
    #region //Field

    protected bool _isStart = false;
    protected float _distance = 0;
    
    #endregion //Field

    #region //IPauseControl

    public bool IsPaused { get; protected set; }
    
    protected virtual void Awake()
    {
        IsPaused = false;
    }

    protected virtual void OnDestroy()
    {
        ClassEx.DestroySprites(this);
    }

    public virtual void Pause()
    {
        IsPaused = true;
    }

    public virtual void Resume()
    {
        IsPaused = false;
    }

    protected virtual void Update()
    {
        // A paused frame is skipped entirely, and its time is never passed to the hook later.
        if (IsPaused)
        {
            return;
        }

        float dt = Time.deltaTime;
        if (_isStart)
        {
            OnUpdateChargeEff(dt);
        }
    }

    #endregion //IPauseControl

    public void Remove()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    #region //Method

    public virtual void RunStart()
    {
        _isStart = true;
    }

    public virtual void RunComplete()
    {
        
    }
    public virtual void RunStop()
    {
        _isStart = false;
    }

    public virtual void UpdateView(float distance, ChargeRateEntity rateEt)
    {
        // Only the distance is stored here. rateEt is left for overrides.
        _distance = distance;
    }

    protected virtual void OnUpdateChargeEff(float time)
    {
    }

    #endregion //Method
}
