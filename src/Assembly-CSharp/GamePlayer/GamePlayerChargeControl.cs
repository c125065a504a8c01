/*
 * Drives the charge visual: a background sprite whose scale follows the charge rate, and a
 * spinning transform that keeps spawning orbs. RunStart, RunComplete and RunStop each call EndAnim
 * to kill the tweens of the previous phase before adding their own. As a result, _twList only ever
 * holds the current phase's loops. Pause and Resume forward to those tweens and to every
 * GameOrbControl under _orbsTf. The area rate and color are read when an orb is spawned, so
 * changing them only affects orbs created afterwards.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;

// プレイヤーのチャージコントロール.
public class GamePlayerChargeControl : MonoBehaviour, IPauseControl {
	// 表示設定.
	public bool Visible {
		get {
			return this._visible;
		}
		// _bgTf must be assigned before this setter runs, since it toggles that object's
		// SpriteRenderer.
		set {
			this._visible = value;
			this._bgTf.GetComponent<SpriteRenderer>().enabled = this._visible;
		}
	}
	public Color Color {
		get {
			return this._color;
		}
		// The stored color is also handed to each new orb in OnAddOrb, while orbs already spawned
		// keep the color they were given.
		set {
			this._color = value;
			this._bgTf.GetComponent<SpriteRenderer>().color = this._color;
		}
	}

	//==============================================================================
	// 派生できるオーバーライド.
	//==============================================================================

	protected void OnDestroy() {
		this.EndAnim();
		this.DestroySprites();
	}

	/// <summary>
	/// Kills and removes tweens from the front until the list is empty, so callers can start new
	/// tweens on a clean list.
	/// </summary>
	protected void EndAnim() {
		while( 0 < this._twList.Count ) {
			this._twList[0].Kill();
			this._twList.RemoveAt( 0 );
		}
	}

	// 動作の変更.
	public void SetAreaRate( float rate ) {
		// Clamps to the 0 to 1 range, e.g. 1.5 becomes 1 and -0.2 becomes 0.
		this._areaRate = Mathf.Min( Mathf.Max( rate, 0.0f ), 1.0f );
	}

	// IPauseの継承.
	public virtual void Pause() {
		for( int i = 0; i < this._twList.Count; i++ ) {
			this._twList[i].Pause();
		}
		// Orbs are looked up fresh on each call, so ones spawned since the last pause are
		// included.
		GameOrbControl[] orbs = this._orbsTf.GetComponentsInChildren<GameOrbControl>();
		for( int i = 0; i < orbs.Length; i++ ) {
			orbs[i].Pause();
		}
	}
	public virtual void Resume() {
		for( int i = 0; i < this._twList.Count; i++ ) {
			this._twList[i].Play();
		}
		GameOrbControl[] orbs = this._orbsTf.GetComponentsInChildren<GameOrbControl>();
		for( int i = 0; i < orbs.Length; i++ ) {
			orbs[i].Resume();
		}
	}

	//==============================================================================
	// 外部参照系.
	//==============================================================================

	// 開始時.
	public void RunStart() {
		this.EndAnim();
		this.Visible = true;
		{
			Sequence seq = DOTween.Sequence();
			// -1 loops forever; a callback followed by a 0.05 s wait spawns about 20 orbs per
			// second.
			seq.SetLoops( -1 );
			seq.AppendCallback( this.OnAddOrb );
			seq.AppendInterval( 0.05f );
			this._twList.Add( seq );
		}
		{
			// A relative 120° turn per second, looped, gives a continuous spin, and the orbs
			// parented here turn with it.
			var tw = this._orbsTf.DORotate( new Vector3( 0.0f, 0.0f, 120.0f ), 1.0f ).
						SetRelative().SetLoops( -1 );
			this._twList.Add( tw );
		}
	}
	// 完了時.
	public void RunComplete() {
		this.EndAnim();
		{
			Sequence seq = DOTween.Sequence();
			seq.SetLoops( -1 );
			// Pulses the background to 1.1 and back to 1.0, taking 0.8 s per cycle.
			seq.Append( this._bgTf.DOScale( new Vector3( 1.1f, 1.1f, 1.0f ), 0.4f ) );
			seq.Append( this._bgTf.DOScale( new Vector3( 1.0f, 1.0f, 1.0f ), 0.4f ) );
			this._twList.Add( seq );
		}
	}
	// 停止時.
	public void RunStop() {
		// Tweens are killed first so the spawn loop stops along with the visuals.
		this.EndAnim();
		this.Visible = false;
	}

	// 表示を更新.
	public void UpdateView( float chargeRate ) {
		// The rate is used directly as the scale, e.g. 0.5 draws the background at half size.
		this._bgTf.localScale = new Vector3( chargeRate, chargeRate, 1.0f );
	}
	
	//==============================================================================
	// プライベート.
	//==============================================================================

	
	protected void OnAddOrb() {
		var obj = GameOrbControl.Create();
		// Parenting under _orbsTf makes the orb follow the spin and be reached by Pause and
		// Resume.
		obj.transform.SetParent( this._orbsTf );
		// 回転面積に合わせる.
		obj.RunPlay( this._areaRate, this._color );
	}


	//==============================================================================
	// インスペクタで設定する項目.
	//==============================================================================

	[SerializeField]
	protected Transform _orbsTf = null;
	[SerializeField]
	protected Transform _bgTf = null;

	//==============================================================================
	// プロパティ.
	//==============================================================================

	protected float _areaRate = 0.0f;

	protected List<GameOrbControl> _orbCtlList = new List<GameOrbControl>();
	/// <summary>
	/// All running tweens owned by this component; EndAnim is the one place that empties it.
	/// </summary>
	protected List<Tween> _twList = new List<Tween>();

	protected bool _visible = true;
	protected Color _color = Color.white;
}
