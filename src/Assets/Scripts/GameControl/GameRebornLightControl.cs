/*
 * Runs a looping rising light: each cycle resets to the start position, fades in to 0.4 alpha over
 * 1 s, waits _delay, then rises 4 units over 5 s. The loop begins in Awake, and callers use Pause
 * and Resume to hold it.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
public class GameRebornLightControl : MonoBehaviour 
{
    [SerializeField]
    protected float _delay;
    
    protected Vector3 _basePos = Vector3.zero;
    
    protected Tween _tw;
    
    private void Awake()
    {
        // Recorded once, so every loop starts from the position the object had at Awake.
        _basePos = transform.localPosition;
        
        Vector3 pos = _basePos;
        pos.y += 4f;
        
        // With no end to the loops, this tween runs until it is paused or killed.
        Sequence seq = DOTween.Sequence();
        seq.SetLoops(-1);
        seq.AppendCallback(InitLight);
        seq.AppendInterval(_delay);
        seq.Append(transform.DOLocalMoveY(pos.y, 5f).SetEase(Ease.Linear));
        
        _tw = seq;
    }
    

    protected void OnDestroy()
    {
        ClassEx.DestroySprites(this);
    }
    
    protected void InitLight()
    {
        transform.localPosition = _basePos;
        
        SpriteRenderer render = GetComponent<SpriteRenderer>();
        Color col = render.color;
        col.a = 0f;
        render.color = col;
        // The fade runs on its own, outside the sequence, so pausing the sequence does not stop
        // one that has already begun.
        render.DOFade(0.4f, 1f).SetEase(Ease.Linear);
    }
    
    public void Resume()
    {
        if(_tw != null)
        	_tw.Play();
    }
    
    public void Pause()
    {
        if(_tw != null)
        	_tw.Pause();
    }
}
