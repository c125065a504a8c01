/*
 * A circular variant of the player area control that draws an outer circle sized from the base's
 * _distance, an inner fill once charge passes full, an expanding ripple and a one-shot flash on
 * completion. Start hides all four sprites, and UpdateView and RunComplete turn them on as needed.
 * On each OnUpdateChargeEff tick the ripple grows at a speed set by player agility and wraps to
 * zero on reaching the outer circle. The flash tween is kept in _tw, separate from the base's
 * tweens, so this class's Pause, Resume and OnDestroy handle it too. Create instantiates the
 * Resources prefab.
 */
using UnityEngine;
using DG.Tweening;

// プレイヤーの円形エリアコントロール.
public class GamePlayerCircleAreaControl : GamePlayerAreaControl {
	//==============================================================================
	// 派生できるオーバーライド.
	//==============================================================================

	protected void Start() {
		// All sprites start hidden, so nothing shows until UpdateView or RunComplete enables them.
		this._areaTf.GetComponent<SpriteRenderer>().enabled = false;
		this._area2Tf.GetComponent<SpriteRenderer>().enabled = false;
		this._areaEffTf.GetComponent<SpriteRenderer>().enabled = false;
		this._areaEffCompTf.GetComponent<SpriteRenderer>().enabled = false;
	}
	
	protected override void OnDestroy() {
		if( this._tw != null ) {
			this._tw.Kill();
			this._tw = null;
		}
		base.OnDestroy();
	}
	
	// IPauseの継承.
	public override void Pause() {
		base.Pause();
		if( this._tw != null ) {
			this._tw.Pause();
		}
	}
	public override void Resume() {
		if( this._tw != null ) {
			this._tw.Play();
		}
		base.Resume();
	}

	// 開始時.
	public override void RunStart() {
		base.RunStart();
		// Resets the ripple so it grows from the center on every start.
		this._areaEffTf.localScale = new Vector3( 0.0f, 0.0f, 1.0f );
	}
	// 完了時.
	public override void RunComplete() {
		base.RunComplete();
		{
			var c = this._areaEffCompTf.GetComponent<SpriteRenderer>();
			var col = c.color;
			// Alpha is zeroed before enabling so the flash never shows a frame at full opacity.
			col.a = 0.0f;
			c.enabled = true;
			c.color = col;
			// Matches the flash to the current outer circle size.
			this._areaEffCompTf.localScale = this._areaTf.localScale;
			Sequence seq = DOTween.Sequence();
			// Fades in to about 0.78 alpha in 0.05 s, then out over 0.3 s, playing once.
			seq.Append( c.DOFade( 0xC8/(float)0xFF, 0.05f ) );
			seq.Append( c.DOFade( 0, 0.3f ) );
			// Kept so Pause, Resume and OnDestroy can reach the flash.
			this._tw = seq;
		}
	}
	// 停止時.
	public override void RunStop() {
		this._areaTf.GetComponent<SpriteRenderer>().enabled = false;
		this._areaEffTf.GetComponent<SpriteRenderer>().enabled = false;
		this._areaEffCompTf.GetComponent<SpriteRenderer>().enabled = false;
		base.RunStop();
	}

	// 表示を更新.
	public override void UpdateView( float distance, ChargeRateEntity rateEt ) {
		base.UpdateView( distance, rateEt );
		// Uses _distance as left by the base call; dividing by 4 means a distance of 8 gives scale
		// 2, and a distance of zero or less hides the circle.
		float dist = this._distance / 4.0f;
		bool vis = 0.0f < this._distance;
		this._areaTf.localScale = new Vector3( dist, dist, 1.0f );
		this._areaTf.GetComponent<Renderer>().enabled = vis;
		this._areaEffTf.GetComponent<Renderer>().enabled = vis;
		// 最大チャージ.
		if( 1.0f < rateEt.Rate ) {
			// 充填表現.
			float dist2 = this._distance / 4.0f * Mathf.Clamp( rateEt.Rate - 1.0f, 0.0f, 1.0f );
			// The fill is the clamped overcharge times the outer size, e.g. Rate 1.5 with distance
			// 8 gives 8/4×0.5 = 1, which is half the circle; Rate 2 or more fills it.
			this._area2Tf.GetComponent<Renderer>().enabled = true;
			this._area2Tf.localScale = new Vector3( dist2, dist2, 1.0f );
		} else {
			// 最大でないなら非表示.
			this._area2Tf.GetComponent<Renderer>().enabled = false;
		}
	}
	protected override void OnUpdateChargeEff( float time ) {
		base.OnUpdateChargeEff( time );
		DataManager inst = DataManager.Instance;
		PlayerData player = inst.Player;
		// サイズ更新.
		float scale = this._areaEffTf.localScale.x;
		// Growth per unit of time runs from 1 at agility 0 to 4 at agility 255; e.g. agility 51
		// gives 1 + 3×0.2 = 1.6.
		scale += (1.0f + 3.0f * (player.Status.Agility.Value / 255.0f)) * time;
		// Once the ripple reaches the outer circle it restarts from zero, making a repeating
		// pulse.
		if( this._areaTf.localScale.x <= scale ) {
			// ループ表現.
			scale = 0.0f;
		}
		this._areaEffTf.localScale = new Vector3( scale, scale, scale );
	}
	//==============================================================================
	// 外部参照系.
	//==============================================================================
	
	// 生成.
	public static new GamePlayerCircleAreaControl Create() {
		// Loads the prefab, instantiates it and returns the component on its root object.
		var obj = Instantiate( Resources.Load( "Prefabs/GamePlayerCircleAreaPrefab" ) ) as GameObject;
		var ctl = obj.GetComponent<GamePlayerCircleAreaControl>();
		return( ctl );
	}


	//==============================================================================
	// インスペクタで設定する項目.
	//==============================================================================

	[SerializeField]
	protected Transform _areaTf = null;
	[SerializeField]
	protected Transform _area2Tf = null;
	[SerializeField]
	protected Transform _areaEffTf = null;
	[SerializeField]
	protected Transform _areaEffCompTf = null;


	/// <summary>
	/// The completion flash sequence, which is null until RunComplete runs.
	/// </summary>
	private Tween _tw = null;
}
