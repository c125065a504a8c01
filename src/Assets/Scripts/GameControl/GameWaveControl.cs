/*
 * Draws a growing skill shockwave tied to one AttackEntity. Init links the entity and the wave
 * both ways. RunPlay tweens the sprite scale out to the attack's maximum distance, then marks the
 * entity ended and destroys itself. Pause, Resume and OnDestroy control or kill that tween.
 */
using UnityEngine;
using DG.Tweening;

// スキルの衝撃波
public class GameWaveControl : MonoBehaviour, IPauseControl {
	[SerializeField] protected Transform _waveTf;

	protected AttackEntity _attackEt;
	protected Tween _tw = null;
	/// <summary>
	/// The texture radius per unit of scale; GetDistance multiplies by it, so scale 1.5 gives a
	/// distance of 6.
	/// </summary>
	protected float _texScaleRate = 4;
	protected float _waveScale = 0.1f;
	protected bool _visible = true;
	public AttackEntity AttackEt{ get{ return _attackEt; } }
	public float WaveScale{ get{ return _waveScale; }
		set{
			_waveScale = value;
			_waveTf.localScale = new Vector3( _waveScale, _waveScale, 1 );
		}
	}
	public bool Visible{ get{ return _visible; }
		set{
			_visible = value;
			var sp = _waveTf.GetComponent<SpriteRenderer>();
			var color = sp.color;
			color.a = (_visible == true) ? 1 : 0;
			sp.color = color;
		}
	}

    protected virtual bool Init( AttackEntity et ) {
		_attackEt = et;
		_attackEt.WaveCtl = this;

        return true;
    }
    protected virtual void OnDestroy() {
        if( _tw != null ) {
            _tw.Kill();
            _tw = null;
        }
		ClassEx.DestroySprites( this );
    }

	public virtual void Pause() {
		if( _tw != null ) {
			_tw.Pause();
		}
	}

	public virtual void Resume() {
		if( _tw != null ) {
			_tw.Play();
		}
	}

	public virtual void UpdateView() {
	}
	public virtual float GetDistance() {
		return _texScaleRate * WaveScale;
	}

	public virtual void RunPlay() {
		WaveScale = 0.1f;

        // With DistanceMax 6, the scale goes to 6 / 4 = 1.5 over 6 / 30 = 0.2 s, and GetDistance
        // then reports 6. Values below 1 are raised to 1.
        float addRate = Mathf.Max( _attackEt.DistanceMax, 1.0f );
        float radiusTotal = addRate / _texScaleRate;
        float scaleTotal = addRate / 30f;
		_tw = DOTween.Sequence()
            .Append( DOVirtual.Float( _waveScale, radiusTotal, scaleTotal, (v)=>{ WaveScale = v; } ) )
            .AppendInterval( 0.05f )
			.AppendCallback( OnRunPlayEnd );
	}
    /// <summary>
    /// Runs 0.05 s after the growth ends; it sets IsEnd before destroying the object.
    /// </summary>
    protected virtual void OnRunPlayEnd() {
		_attackEt.IsEnd = true;
        Destroy( gameObject );
	}
}
