/*
 * Drives one player character: each frame it walks the container toward a target X, builds up
 * charge time, and auto-heals, with stats read from DataManager.Instance.Player. The owner calls
 * UpdateView(time) every frame. An attack runs RunCharge, then the charge builds in UpdateView,
 * then RunAttack, AnimAttack, OnRunAttack at the hit time, and OnRunAttackEnd, which restores
 * control and may chain NextAttack. Every animation is a DOTween tween kept in a field, so Pause,
 * Resume and ClearTween can reach it, and each animation swaps the part texture lists. Owned
 * specials report through OnUpdateSpecialStatus, which sets flags read by the attack, range, dodge
 * and revival code; Awake subscribes the handlers and OnDestroy removes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 1P、2P設定
/// </summary>
public enum PlayerPriority {
	/// <summary>
	/// Only MAIN makes OnLevelupPlayerData spawn the level-up effect; Priority defaults to SUB.
	/// </summary>
	MAIN,
	SUB,
	NONE,
}

/// <summary>
/// ゲームプレイヤー制御
/// </summary>
public class GamePlayerControl : GameHpControl {

	// アニメ有りの状態
	public enum AnimState : int {
		// 待機
		KEEP = 0,
		// 喜
		GLAD,
		// 攻撃
		ATTACK,
		// 防御
		GUARD,
		// 歩行
		WALK,
		// ダメージ
		DAMAGE,
		// 戻る
		BACK,
		// タイムアップ
		TIMEUP,
		// 敗北
		DIE,
		// 装着中
		WEAR,
	};

	/// <summary>
	/// Walking, the attack lunge and the knockback all move this transform. Collision rects read
	/// its local position, and area and level-up effects are parented to it.
	/// </summary>
	[SerializeField]
	protected Transform _containerTf;

	/// <summary>
	/// Each animation swaps its texture list. Its OnUpdate event starts the equip flash in
	/// OnUpdateResPart.
	/// </summary>
	[SerializeField]
	protected GameResourcePartControl _headResPartCtl;

	[SerializeField]
	protected GameResourcePartControl _bodyResPartCtl;

	[SerializeField]
	protected GameResourcePartControl _bodyfgResPartCtl;

	/// <summary>
	/// Only the OnUpdate event of this part is used here. OnUpdateResPart then tints the part's own
	/// transform.
	/// </summary>
	[SerializeField]
	protected GameResourcePartControl _weaponResPartCtl;

	/// <summary>
	/// Every animation positions and rotates this. Its local x feeds GetAttackDistance and
	/// GetHammerCenterPositionX.
	/// </summary>
	[Space( 10 )]
	[SerializeField]
	public GameHammerControl _weaponCtl;

	/// <summary>
	/// UpdateCharge drives this gauge: RunStart when charging begins, UpdateView with the rate
	/// while charging, RunComplete once charged, and RunStop otherwise.
	/// </summary>
	[SerializeField]
	protected GamePlayerChargeControl _chargeCtl;

	/// <summary>
	/// UpdateArea replaces this on every weapon update. It stays null for weapon types other than
	/// AREA and HORIZON, so each use checks for null.
	/// </summary>
	[SerializeField]
	protected GamePlayerAreaControl _areaCtl;

	/// <summary>
	/// StartShadow and StopShadow activate and deactivate this. UpdateShadow refreshes it on
	/// animation frames, but only while the shadow flag is set.
	/// </summary>
	[Space( 10 )]
	[SerializeField]
	protected GameShadowPlayerControl _shadowCtl;

	/// <summary>
	/// Shown only when the guard special is active and the base damage result is flagged as
	/// defended.
	/// </summary>
	[SerializeField]
	protected GameGuardControl _guardCtl;

	/// <summary>
	/// コンテナ
	/// </summary>
	public Transform ContainerTf { get { return _containerTf; } }

	/// <summary>
	/// 位置補正値
	/// </summary>
	private Vector2 _offsetPosDef = Vector2.zero;
	protected Vector2 _offsetPos = Vector2.zero;
	public Vector2 OffsetPos { get { return _offsetPos; } }

	/// <summary>
	/// 歩行速度
	/// </summary>
	protected float _walkSpeed = 0f;

	/// <summary>
	/// 歩行有効
	/// </summary>
	protected bool _walkEnable = false;

	/// <summary>
	/// 移動
	/// </summary>
	protected void SetWalkEnable( bool enable ) {
		// Disabling goes through UpdateWalk(false). If the player was walking, that switches to
		// the ready animation and zeroes _walkSpeed, so the next walk accelerates from rest.
		_walkEnable = enable;
		if ( !_walkEnable ) {
			UpdateWalk( false );
		}
	}

	/// <summary>
	/// スペシャル状態
	/// </summary>
	protected bool _isSpAuto = false;
	/// <summary>
	/// OnUpdateSpecialStatus sets these flags from special notifications. The SpEnable setter
	/// clears all five at once.
	/// </summary>
	protected bool _isSpShadow = false;
	protected bool _isSpCritical = false;
	protected bool _isSpArea = false;
	protected bool _isSpGuard = false;

	/// <summary>
	/// 射程スペシャル
	/// </summary>
	protected SpecialData _areaSpDt = null;

	/// <summary>
	/// アニメカウント
	/// </summary>
	private int _animKeepId = 0;

	/// <summary>
	/// スペシャル有効
	/// </summary>
	protected bool _spEnable = true;
	/// <summary>
	/// Setting false clears every special flag, and OnUpdateSpecialStatus ignores notifications
	/// while it is false. Setting true restores nothing; flags return only on later notifications
	/// or on the re-fire in Init.
	/// </summary>
	public bool SpEnable {
		get { return _spEnable; }
		set {
			_spEnable = value;
			if ( !_spEnable ) {
				_isSpAuto = false;
				_isSpShadow = false;
				_isSpCritical = false;
				_isSpArea = false;
				_isSpGuard = false;
			}
		}
	}

	/// <summary>
	/// 操作有効
	/// </summary>
	protected bool _controlEnable = true;
	public bool ControlEnable { get { return _controlEnable; } }

	/// <summary>
	/// オート攻撃が可能か
	/// </summary>
	protected bool _isSpAutoEnale = false;
	/// <summary>
	/// Turning this off while auto is active calls ClearCharge, so a charge in progress is dropped
	/// and defense is re-enabled. NextAttack does nothing in auto mode while this is false.
	/// </summary>
	public bool IsSpAutoEnale {
		get { return _isSpAutoEnale; }
		set {
			_isSpAutoEnale = value;
			if ( _isSpAuto && !_isSpAutoEnale ) {
				ClearCharge();
			}
		}
	}

	/// <summary>
	/// X座標歩行位置
	/// </summary>
	protected float _walkPositionX = 0f;
	/// <summary>
	/// The target X that UpdateView walks the container toward. It also caps the attack lunge in
	/// AnimAttack and gates auto attacks through walkDiffX in NextAttack.
	/// </summary>
	public float WalkPositionX {
		get { return _walkPositionX; }
		set { _walkPositionX = value; }
	}

	/// <summary>
	/// サイズ
	/// </summary>
	protected Vector2 _size = new Vector2( 1, 1 );
	/// <summary>
	/// Collision rects extend leftward from the container X by Size.x. For example, at x = 5 with
	/// width 1, the rect spans x 4 to 5.
	/// </summary>
	public Vector2 Size { get { return _size; } }

	// 攻撃状態
	protected enum PlayerState : int {
		/// <summary>
		/// RunAttack sets ATTACK, and while it holds, OnUpdateWeapon defers. RunReady in
		/// OnRunAttackEnd moves it to READY, and RunKeep and RunBack set KEEP.
		/// </summary>
		NONE,
		KEEP,
		READY,
		ATTACK,
	}

	// 歩行状態
	protected enum WalkState : int {
		// 停止中
		STOP,
		// 歩行中
		WALKING,
		// アニメ無し歩行中
		WALKING_WITHOUT_ANIM,
	}

	/// <summary>
	/// 1P、2P設定
	/// </summary>
	public PlayerPriority Priority = PlayerPriority.SUB;

	/// <summary>
	/// 点滅
	/// </summary>
	protected bool _isBlink = true;

	/// <summary>
	/// 装着時の色
	/// </summary>
	public static Color CLR_EQUIP = new Color( 1f, 245f / 255f, 180f / 255f );
	/// <summary>
	/// The armor revival uses CLR_REVIVAL and the heal special uses CLR_HEAL. Each is pushed to the
	/// shader's _Color, with _ColorRate controlling the blend.
	/// </summary>
	public static Color CLR_REVIVAL = new Color( 1f, 245f / 255f, 114f / 255f );
	public static Color CLR_HEAL = new Color( 122f / 255f, 195f / 255f, 163f / 255f );

	/// <summary>
	/// Sets HpMax and Defense from status and subscribes to player, part and special events before
	/// Init, so Init's re-fire of special updates reaches handlers that are already attached.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		HpMax = playerDt.Status.Hp.Value;
		Defense = playerDt.Status.Defense.Value;
		playerDt.OnUpdate += OnUpdatePlayerData;
		playerDt.OnLevelup += OnLevelupPlayerData;

		_headResPartCtl.OnUpdate += OnUpdateResPart;
		_bodyfgResPartCtl.OnUpdate += OnUpdateResPart;
		_bodyResPartCtl.OnUpdate += OnUpdateResPart;
		_weaponResPartCtl.OnUpdate += OnUpdateResPart;

		var ownList = manager.OwnSpecial.List;
		for( int i = 0; i < ownList.Count; ++i ) {
			var dt = ownList[i];
			dt.Target.OnUpdate += OnUpdateSpecialStatus;
			// The event is invoked once with its own target, so the special's current state
			// applies now rather than on its next change.
			dt.Target.OnUpdate( dt.Target );
		}

		{
			var dt = manager.OwnSpecial.Auto;
			dt.OnUpdate += OnUpdateSpecialStatus;
			dt.OnUpdate( dt );
		}

		// One slot per resource index 0 to 3 as mapped in OnUpdateResPart, which indexes the list
		// directly, so the slots must exist first.
		for( int i = 0; i < 4; ++i ) {
			_equipTwList.Add( null );
		}

		// 装着カラーリセット
		UpdateMaterialColor( _headResPartCtl.transform, CLR_EQUIP, 0f );
		UpdateMaterialColor( _bodyResPartCtl.transform, CLR_EQUIP, 0f );
		UpdateMaterialColor( _bodyfgResPartCtl.transform, CLR_EQUIP, 0f );
		UpdateMaterialColor( _weaponCtl.transform, CLR_EQUIP, 0f );

		Init();
	}

	/// <summary>
	/// 開始
	/// </summary>
	protected void Start() {
		// 通知が飛んでこないので

		UpdateWeapon();
		RunKeep();
		UpdateHead();
	}

	/// <summary>
	/// Tweenを停止
	/// </summary>
	protected void ClearTween() {
		// 実行中のアニメ
		if ( _animTw != null ) {
			// Kill() without completion means pending callbacks such as OnRunAttackEnd never run,
			// so _controlEnable is not restored here; Init resets it.
			_animTw.Kill();
			_animTw = null;
		}

		// 実行中の移動アニメ
		if ( _moveTw != null ) {
			_moveTw.Kill();
			_moveTw = null;
		}

		// 実行中の武器アニメ
		if ( _weaponTw != null ) {
			_weaponTw.Kill();
			_weaponTw = null;
		}

		// 実行中の復活アニメ
		if ( _revivalTw != null ) {
			_revivalTw.Kill();
			_revivalTw = null;
		}

		// 実行中の攻撃アニメ
		while ( 0 < _attackTwList.Count ) {
			// Pause and Resume iterate these lists, so killed tweens are removed. This is the only
			// place _innerAttackTwList shrinks.
			_attackTwList[0].Kill();
			_attackTwList.RemoveAt( 0 );
		}

		// 実行中の追加攻撃アニメ
		while ( 0 < _innerAttackTwList.Count ) {
			_innerAttackTwList[0].Kill();
			_innerAttackTwList.RemoveAt( 0 );
		}

		// 装着中のアニメ
		for( int i = 0; i < _equipTwList.Count; ++i ) {
			// Slots go back to null rather than being removed, so the list keeps four entries for
			// OnUpdateResPart.
			_equipTwList[i].Kill();
			_equipTwList[i] = null;
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	protected void OnDestroy() {
		// Tweens are killed first, so no scheduled callback reaches this component after the
		// events below are detached.
		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		ClearTween();

		playerDt.OnUpdate -= OnUpdatePlayerData;
		playerDt.OnLevelup -= OnLevelupPlayerData;

		_headResPartCtl.OnUpdate -= OnUpdateResPart;
		_bodyfgResPartCtl.OnUpdate -= OnUpdateResPart;
		_bodyResPartCtl.OnUpdate -= OnUpdateResPart;
		_weaponResPartCtl.OnUpdate -= OnUpdateResPart;

		var ownList = manager.OwnSpecial.List;
		for( int i = 0; i < ownList.Count; ++i ) {
			var dt = ownList[i];
			dt.Target.OnUpdate -= OnUpdateSpecialStatus;
		}

		{
			var dt = manager.OwnSpecial.Auto;
			dt.OnUpdate -= OnUpdateSpecialStatus;
		}

		this.DestroySprites();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		// データ
		var manager = DataManager.Instance;
		var playerDt = manager.Player;

		// Tween
		ClearTween();

		// ダメージ初期化
		SetDefenseEnable( true );

		// リアクションリスト
		_attackEtList.Clear();

		// A positive LastHp carries over; zero or less means full HP from status.
		Hp = 0d < playerDt.LastHp ?
			playerDt.LastHp : playerDt.Status.Hp.Value;

		_isLive = true;

		if ( _chargeCtl != null ) {
			_chargeCtl.Visible = false;
		}

		// Resets charge, walk and attack state without the RunKeep or RunReady side effects, so
		// the current animation keeps running until the next Run call.
		_chargeState = ChargeState.NONE;
		_isWalk = false;

		_state = PlayerState.NONE;
		_isRoll = false;
		_isCharge = false;
		_isChargeKeep = false;
		_chargeTime = 0;

		_walkSpeed = 0f;
		_walkEnable = false;
		_controlEnable = true;

		_walkPositionX = 0f;

		// Re-fires every owned special so the flags are derived again after the reset. The Auto
		// special is not re-fired here, and nothing applies while _spEnable is false.
		for( int i = 0; i < manager.OwnSpecial.List.Count; ++i ) {
			var ownDt = manager.OwnSpecial.List[i];
			ownDt.Target.OnUpdate( ownDt.Target );
		}
	}


	/// <summary>
	/// Per-frame step, in this order: walk, accumulate charge, refresh charge visuals, try an auto
	/// attack, regenerate HP. It does nothing while dead or paused.
	/// </summary>
	public void UpdateView( float time ) {
		if ( !IsLive ) { return; }
		if ( IsPaused ) { return; }

		// データ
		var manager = DataManager.Instance;
		var playerDt = manager.Player;

		// 歩行処理
		float walkSpeed = (float)playerDt.Status.WalkSpeed.Value;

		if ( _walkEnable ) {

			// Movement and walk-state changes happen only while the container is off target. On
			// the frame it lands exactly on target, UpdateWalk(false) switches to the ready
			// animation.
			if ( ContainerTf.localPosition.x != _walkPositionX ) {
				// The speed multiplier comes from a percent bonus. For example, Percent 50 gives
				// 1.5, -95 gives 0.05 which clamps to 0.1, and 250 gives 3.5 which clamps to 3.
				float walkRate = Mathf.Clamp( ( ( 100 + playerDt.Status.WalkSpeed.Percent ) * 0.01f ), 0.1f, 3f );
				walkSpeed *= walkRate;

				// 加速処理
				float changeSpeed = 24f * time * walkRate;
				if ( _walkSpeed < walkSpeed ) {
					_walkSpeed = Mathf.Min( _walkSpeed + changeSpeed, walkSpeed );
				}
				else if ( walkSpeed < _walkSpeed ) {
					_walkSpeed = Mathf.Max( _walkSpeed - changeSpeed, walkSpeed );
				}

				// 速度
				float speed = time * _walkSpeed;

				// Min and Max stop the step from overshooting _walkPositionX. Y is taken from
				// this.transform, not from the container.
				if ( ContainerTf.localPosition.x <= _walkPositionX ) {
					ContainerTf.localPosition = new Vector2(
						Mathf.Min( ( ContainerTf.localPosition.x + speed ), _walkPositionX ),
						this.transform.localPosition.y
					);
				}
				else {
					ContainerTf.localPosition = new Vector2(
						Mathf.Max( ( ContainerTf.localPosition.x - speed ), _walkPositionX ),
						this.transform.localPosition.y
					);
				}

				// isWalk is true only while moving right. Moving left toward a smaller target
				// keeps the ready animation.
				UpdateWalk( ContainerTf.localPosition.x < _walkPositionX );
			}
		}

		// チャージ中
		if ( _isCharge ) {
			// チャージ
			_chargeTime += time;
		}

		// チャージ状態取得
		ChargeRateEntity rateEt = GetChargeRate( GetChargeTime() );

		// チャージ状態更新
		UpdateCharge( rateEt );

		// 攻撃
		NextAttack();

		// 自動回復
		if ( _isLive ) {
			// Regeneration is 200 × Heal/255 per second. For example, Heal 255 over 0.5 s adds
			// 100, capped at HpMax.
			Hp = System.Math.Min( Hp + ( 200 * ( (double)playerDt.Status.Heal.Value / 255d ) * (double)time ), HpMax );
		}
	}


	/// <summary>
	/// マテリアルカラー更新
	/// </summary>
	protected void UpdateMaterialColor( Transform tf, Color clr, float rate ) {
		// Only a SpriteRenderer on tf itself is tinted, not those on its children.
		var rdr = tf.GetComponent<SpriteRenderer>();
		if ( rdr != null ) {
			UpdateMaterialColor( rdr, clr, rate );
		}
	}

	protected void UpdateMaterialColor( SpriteRenderer rdr, Color clr, float rate ) {
		var material = rdr.material;
		// Reading Renderer.material gives this renderer its own material instance. HasProperty
		// skips shaders that lack the property.
		if ( material.HasProperty( "_Color" ) ) {
			material.SetColor( "_Color", clr );
		}
		if ( material.HasProperty( "_ColorRate" ) ) {
			material.SetFloat( "_ColorRate", rate );
		}
	}

	/// <summary>
	/// The base pauses first; then every held tween, the charge gauge and the area effect are
	/// paused.
	/// </summary>
	public override void Pause() {
		base.Pause();

		// 実行中のアニメ
		if ( _animTw != null ) {
			_animTw.Pause();
		}

		// 実行中の移動アニメ
		if ( _moveTw != null ) {
			_moveTw.Pause();
		}

		// 実行中の復活アニメ
		if ( _revivalTw != null ) {
			_revivalTw.Pause();
		}

		// 実行中の攻撃アニメ
		for( int i = 0; i < _attackTwList.Count; ++i ) {
			_attackTwList[i].Pause();
		}

		// 実行中の追加攻撃アニメ
		for( int i = 0; i < _innerAttackTwList.Count; ++i ) {
			_innerAttackTwList[i].Pause();
		}

		// 装着中のアニメ
		for( int i = 0; i < _equipTwList.Count; ++i ) {
			_equipTwList[i].Pause();
		}

		// チャージ
		_chargeCtl.Pause();

		// エリア
		if ( _areaCtl != null ) {
			_areaCtl.Pause();
		}
	}

	/// <summary>
	/// Mirrors Pause in reverse: tweens and child controls resume first, then the base.
	/// </summary>
	public override void Resume() {
		// 実行中のアニメ
		if ( _animTw != null ) {
			_animTw.Play();
		}

		// 実行中の移動アニメ
		if ( _moveTw != null ) {
			_moveTw.Play();
		}

		// 実行中の復活アニメ
		if ( _revivalTw != null ) {
			_revivalTw.Play();
		}

		// 実行中の攻撃アニメ
		for( int i = 0; i < _attackTwList.Count; ++i ) {
			_attackTwList[i].Play();
		}

		// 実行中の追加攻撃アニメ
		for( int i = 0; i < _innerAttackTwList.Count; ++i ) {
			_innerAttackTwList[i].Play();
		}

		// 装着中のアニメ
		for( int i = 0; i < _equipTwList.Count; ++i ) {
			_equipTwList[i].Play();
		}

		// チャージ
		_chargeCtl.Resume();

		// エリア
		if ( _areaCtl != null ) {
			_areaCtl.Resume();
		}

		base.Resume();
	}


	/// <summary>
	/// ローカル座標から衝突判定取得
	/// </summary>
	public Rect GetLocalBounds() {
		// Same rect as GetCollisionRect: width Size.x to the left of the container X, bottom at
		// the container Y.
		Vector2 position = ContainerTf.localPosition;
		position.x -= Size.x;
		Rect rect = new Rect( position, Size );
		return rect;
	}

	/// <summary>
	/// 防御補正計算結果取得
	/// </summary>
	public override double GetGuardDamage( double damage ) {
		var manager = DataManager.Instance;
		var playerDt = manager.Player;

		// Damage kept runs from 50% at Guard 0 down to 10% at Guard 255. For example, 37 damage
		// with Guard 255 gives 3.7, rounded up to 4, so positive damage never drops to 0.
		float rate = 1f - ( 0.5f + ( 0.4f * Mathf.Clamp( playerDt.Status.Guard.Value / 255f, 0f, 1f ) ) );
		return System.Math.Ceiling( damage * rate );
	}

	/// <summary>
	/// 武器更新
	/// </summary>
	public void UpdateWeapon() {
		// Reserves the update and tries to apply it. A change made during an attack is deferred
		// until OnRunAttackEnd calls OnUpdateWeapon again.
		_isUpdateWeapon = true;
		OnUpdateWeapon();
	}

	protected void OnUpdateWeapon() {
		// 予約が解除されていたら反映しない
		if ( !_isUpdateWeapon ) { return; }

		// 攻撃中は反映しない
		if ( _state == PlayerState.ATTACK ) { return; }

		// データ
		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		var weaponDt = playerDt.Weapon;

		// 武器更新
		_weaponCtl.UpdateView();

		// チャージ終了
		ClearCharge();

		// チャージカラー更新
		if ( _chargeCtl != null ) {
			_chargeCtl.Color = weaponDt.Color;
		}

		// 範囲エフェクト作成
		UpdateArea( weaponDt.Type );

		// 予約終了
		_isUpdateWeapon = false;
	}

	public void UpdateHead() {
		// データ
		var playerDt = DataManager.Instance.Player;

		_headResPartCtl.UpdateTexList();
		_headResPartCtl.UpdateView();

		// Keeps the shadow copy in step with the new head textures when the shadow special is
		// active.
		UpdateShadow();
	}

	public void UpdateBody() {
		// データ
		var playerDt = DataManager.Instance.Player;

		_bodyResPartCtl.UpdateTexList();
		_bodyResPartCtl.UpdateView();

		_bodyfgResPartCtl.UpdateTexList();
		_bodyfgResPartCtl.UpdateView();

		UpdateShadow();
	}

	/// <summary>
	/// 範囲エフェクト更新取得
	/// </summary>
	public void UpdateArea( WeaponType type ) {
		// 削除
		if ( _areaCtl != null ) {
			// The old effect is removed before a replacement is made. Weapon types outside the
			// switch leave _areaCtl null.
			_areaCtl.Remove();
			_areaCtl = null;
		}

		switch ( type ) {
		case WeaponType.AREA:
			_areaCtl = GamePlayerCircleAreaControl.Create();
			break;

		case WeaponType.HORIZON:
			_areaCtl = GamePlayerHorizonAreaControl.Create();
			break;
		}

		if ( _areaCtl != null ) {
			// Parented at the container origin so the effect follows the walk.
			_areaCtl.transform.SetParent( ContainerTf );
			_areaCtl.transform.localPosition = Vector2.zero;
		}
	}



	/// <summary>
	/// チャージ時間取得
	/// </summary>
	public double GetChargeTime() {

		// Zero when not charging. Otherwise the first 0.2 s count for nothing: holding 0.5 s
		// yields 0.3.
		if ( !_isCharge ) { return 0; }

		double t = Mathf.Max( (float)( _chargeTime - 0.2f ), 0f );
		return t;
	}

	protected void UpdateCharge( ChargeRateEntity rateEt ) {
		ChargeState state = ChargeState.NONE;
		// A rate of 1 or more counts as fully charged; any positive rate counts as charging.
		if ( 1f <= rateEt.ChargeRate ) {
			state = ChargeState.CHARGED;
		}
		else if ( 0f < rateEt.ChargeRate ) {
			state = ChargeState.CHARGING;
		}

		// 攻撃距離
		float distance = GetAttackDistance( rateEt.ChargeRate );

		// Refreshed every frame, even when idle, with the distance for the current rate.
		if ( _areaCtl != null ) {
			_areaCtl.UpdateView( distance, rateEt );
		}

		// The switch compares against _chargeState from the previous call, so start and complete
		// effects fire once per transition. RunStop, though, is called on every idle frame.
		switch ( state ) {
		case ChargeState.CHARGING:

			// 状態変更 => チャージ中
			if ( _chargeState != ChargeState.CHARGING ) {

				if ( _chargeCtl != null ) {
					_chargeCtl.RunStart();
				}

				if ( _areaCtl != null ) {
					_areaCtl.RunStart();
				}
			}

			if ( _chargeCtl != null ) {
				_chargeCtl.UpdateView( rateEt.ChargeRate );
			}
			break;

		case ChargeState.CHARGED:

			// 状態変更 => チャージ済み
			if ( _chargeState != ChargeState.CHARGED ) {

				if ( _chargeCtl != null ) {
					_chargeCtl.RunComplete();
				}

				if ( _areaCtl != null ) {
					_areaCtl.RunComplete();
				}
			}
			break;

		default:
			if ( _chargeCtl != null ) {
				_chargeCtl.RunStop();
			}

			if ( _areaCtl != null ) {
				_areaCtl.RunStop();
			}
			break;
		}

		// 状態更新
		_chargeState = state;
	}


	protected void UpdateWalk( bool isWalk ) {
		// Idempotent: the animation is swapped only on a change. Stopping also zeroes the speed
		// for the next acceleration.
		if ( _isWalk == isWalk ) { return; }

		if ( isWalk ) {
			AnimWalk();
		}
		else {
			AnimReady();
			_walkSpeed = 0f;
		}
		_isWalk = isWalk;
	}


	/// <summary>
	/// 衝突判定取得
	/// </summary>
	public override Vector2 GetCollisionPosition() {
		return (Vector2)ContainerTf.localPosition;
	}

	public override Rect GetCollisionRect() {
		Vector2 pos = GetCollisionPosition();
		pos.x -= Size.x;
		return new Rect( pos, Size );
	}

	/// <summary>
	/// 中央取得
	/// </summary>
	public float GetHammerCenterPositionX() {
		// データ
		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		var weaponDt = playerDt.Weapon;

		float centerX = 
			ContainerTf.localPosition.x + this.transform.localPosition.x + _weaponCtl.transform.localPosition.x +
			weaponDt.HeadCenterDistance;
		return centerX;
	}

	/// <summary>
	/// 歩行アニメ
	/// </summary>
	public void RunWalk() {
		if ( !IsLive ) { return; }

		SetWalkEnable( true );
	}

	/// <summary>
	/// 待機アニメ
	/// </summary>
	public void RunKeep() {
		if ( !IsLive ) { return; }

		_state = PlayerState.KEEP;

		SetWalkEnable( false );

		AnimKeep();
	}

	/// <summary>
	/// 準備アニメ
	/// </summary>
	protected void RunReady() {
		if ( !IsLive ) { return; }

		_state = PlayerState.READY;

		SetWalkEnable( false );

		AnimReady();
	}

	/// <summary>
	/// 後退アニメ
	/// </summary>
	protected void RunBack() {
		if ( !IsLive ) { return; }

		_state = PlayerState.KEEP;

		SetWalkEnable( false );

		AnimBack();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected void InitCharge() {
		_isCharge = false;
		_isChargeKeep = false;
	}

	/// <summary>
	/// チャージ
	/// </summary>
	public void RunCharge() {
		// Does nothing when dead. While control is locked, such as mid-attack, the press is only
		// remembered in _isChargeKeep, and OnRunAttackEnd replays it.
		if ( !IsLive ) { return; }

		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		var weaponDt = playerDt.Weapon;

		if ( _controlEnable ) {
			_chargeTime = 0f;

			// 防御無効
			SetDefenseEnable( false );

			// ROLL and THROW weapons skip charging and attack at once, leaving _isRoll set;
			// RunAttack's InitCharge does not clear it, so NextAttack keeps repeating those
			// attacks.
			switch ( weaponDt.Type ) {

			case WeaponType.ROLL:
			case WeaponType.THROW:
				_isRoll = true;
				RunAttack();
				break;

			default:
				_isCharge = true;
				_isRoll = false;
				break;
			}
		}
		else {
			_isChargeKeep = true;
		}
	}

	/// <summary>
	/// チャージ終了
	/// </summary>
	public void ClearCharge() {
		// Also re-enables defense, which RunCharge and RunAttack had turned off.
		InitCharge();
		_isRoll = false;
		SetDefenseEnable( true );
	}


	private ChargeState _chargeState = ChargeState.NONE;

	/// <summary>
	/// 歩行判定
	/// </summary>
	protected bool _isWalk = false;

	/// <summary>
	/// 無敵判定
	/// </summary>
	protected bool _isInvincible = false;

	/// <summary>
	/// 実行中の状態
	/// </summary>
	protected PlayerState _state = PlayerState.NONE;

	/// <summary>
	/// ローリング判定
	/// </summary>
	protected bool _isRoll = false;

	/// <summary>
	/// チャージ判定
	/// </summary>
	protected bool _isCharge = false;
	protected bool _isChargeKeep = false;

	/// <summary>
	/// チャージカウント
	/// </summary>
	protected double _chargeTime = 0;

	/// <summary>
	/// Charge speed spans these bounds by Agility: 4 at 0, 8 at 255.
	/// </summary>
	private const float kChargeSpeedMin = 4f;
	private const float kChargeSpeedMax = 8f;

	/// <summary>
	/// チャージ速度を取得
	/// </summary>
	protected ChargeRateEntity GetChargeRate( double duration ) {

		// データ
		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		var weaponDt = playerDt.Weapon;

		// 攻撃範囲計算
		float addSpeed = kChargeSpeedMin + ( ( kChargeSpeedMax - kChargeSpeedMin ) * ( playerDt.Status.Agility.Value / 255f ) );

		// 最大範囲
		float max = (float)playerDt.Status.AttackAreaMax.Value;

		// 移動距離
		float rate = (float)duration * addSpeed;

		// チャージ最大回数
		float chargeMax = (float)playerDt.Status.ChargeCnt.Value;

		// 攻撃範囲割合
		float areaRate = Mathf.Min( rate / max, chargeMax );

		// Example: Agility 255 gives speed 8; with AttackAreaMax 4, 0.5 s gives 4 / 4 = 1. Agility
		// 0 gives speed 4, so the same 0.5 s gives 0.5. The result is capped at ChargeCnt, and
		// ChargeRateEntity.Create derives the states and rates read elsewhere from these two
		// values.
		return ChargeRateEntity.Create( areaRate, chargeMax );
	}


	/// <summary>
	/// 攻撃距離計算
	/// </summary>
	protected float GetAttackDistance( float chargeRate ) {
		// データ
		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		var weaponDt = playerDt.Weapon;

		if ( _areaSpDt == null ) {
			// Looked up lazily on the first call and cached for later calls.
			_areaSpDt = manager.OwnSpecial.GetById( 2 );
		}

		// 最小範囲
		float min = Mathf.Max( playerDt.Status.AttackAreaMin.Value, Utils.DotToUnit( 4 ) );

		// 最大範囲
		float max = (float)playerDt.Status.AttackAreaMax.Value;

		// 現在の頭からの距離
		float x = _weaponCtl.transform.localPosition.x;

		// 頭と武器の距離から算出
		float area = Mathf.Max( ( weaponDt.HeadTopDistance - Mathf.Abs( x ) ), min );

		// スペシャル距離
		float specialArea = _isSpArea ? (float)_areaSpDt.Value : 0f;

		// Interpolates from the resting reach to the maximum. Example: HeadTopDistance 3 with
		// weapon x -1 gives 2; with max 6 and rate 0.5 that is 2 + 4 × 0.5 = 4, plus the special
		// value if active. The rate is capped at 1, so extra charge levels do not add reach.
		return area + ( max - area ) * Mathf.Min( chargeRate, 1f ) + specialArea;
	}


	/// <summary>
	/// Returns true when it started a charge or an attack. UpdateView calls it every frame, and
	/// OnRunAttackEnd calls it after each attack.
	/// </summary>
	protected bool NextAttack() {
		// 操作無効になっていたら実行しない
		if ( !_controlEnable ) { return false; }

		// データ
		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		var weaponDt = playerDt.Weapon;

		// 歩行位置差分
		float walkDiffX = _walkPositionX - ContainerTf.localPosition.x;

		if ( _isSpAuto ) {

			// walkDiffX below is positive while the walk target is still to the right.
			if ( !IsSpAutoEnale ) { return false; }

			// ローリング中
			if ( _isRoll ) {
				// THROW weapons may fire up to 4 units short of the target; ROLL waits until the
				// player reaches or passes it.
				if ( weaponDt.Type == WeaponType.THROW && walkDiffX <= 4f ) {
					RunAttack();
					return true;
				}
				else if ( weaponDt.Type == WeaponType.ROLL && walkDiffX <= 0 ) {
					RunAttack();
					return true;
				}
			}
			// チャージ中
			else if ( _isCharge ) {
				ChargeRateEntity rateEt = GetChargeRate( GetChargeTime() );
				// A fully charged weapon fires once within 0.5 of the target. Otherwise charging
				// continues while walking.
				if ( rateEt.State == ChargeState.CHARGED && walkDiffX <= 0.5f ) {
					RunAttack();
					return true;
				}
			}
			else {
				// Auto mode with nothing in progress starts a charge; for ROLL or THROW this also
				// fires immediately through RunCharge.
				RunCharge();
				return true;
			}
		}
		else {
			// Outside auto mode only the roll flag chains attacks; charged weapons wait for a
			// manual RunAttack.
			if ( _isRoll ) {
				RunAttack();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 攻撃アニメ
	/// </summary>
	public AttackEntity RunAttack() {
		if ( !IsLive ) { return null; }

		// 操作無効になっていたら実行しない
		if ( !_controlEnable ) { return null; }

		// データ

		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		var weaponDt = playerDt.Weapon;
		ChargeRateEntity rateEt = GetChargeRate( GetChargeTime() );

		// 会心判定
		double c = 0.005f + ( 0.045f * System.Math.Min( System.Math.Max( ( HpMax - Hp ) / HpMax, 0d ), 1d ) );
		c += playerDt.Status.AttackCritical.Percent * 0.01f;
		int r = Utils.GetRandom( 1000 );
		bool isCritical = r <= System.Math.Ceiling( c * 1000d );
		// 会心スぺ
		if ( _isSpCritical ) {
			// This special's Value is a percent chance rolled separately from 1 to 100, forcing a
			// critical on success.
			var spDt = manager.OwnSpecial.GetById( 1 );
			int rate = (int)spDt.Value;

			int r2 = Utils.GetRandom( 1, 100 );
			if ( r2 <= rate ) {
				isCritical = true;
			}
		}

		// 攻撃補正計算
		double damageRate = rateEt.DamageRate + ( ( playerDt.Status.AttackCharge.Percent * 0.01f ) * rateEt.Rate );

		AttackEntity et = AttackEntity.Create(
			playerDt.Weapon.Id,
			weaponDt.Type,
			new Vector2( ContainerTf.localPosition.x, 0f ),
			GetAttackDistance( rateEt.ChargeRate ),
			playerDt.Status.IsAttackIgnoring.Value ? playerDt.Weapon.Attack.Value : playerDt.Status.Attack.Value,
			AttackDirection.RIGHT
		);

		et.AttackCnt = 1;
		et.DamageRate = damageRate;

		// The hit is treated as an area attack when charge is positive, the reach is at least 1,
		// or the weapon is thrown.
		if ( 0f < rateEt.ChargeRate || 1f <= et.DistanceMax || weaponDt.Type == WeaponType.THROW ) {
			et.IsAttackArea = true;
		}

		if ( isCritical ) { et.IsCritical = true; }
		if ( _isSpCritical ) { et.IsSpecial = true; }

		// Control stays locked until OnRunAttackEnd or the revival callback restores it;
		// NextAttack and RunAttack refuse while locked.
		_controlEnable = false;
		_state = PlayerState.ATTACK;

		// 歩行停止
		SetWalkEnable( false );

		// 初期化
		InitCharge();

		// 防御無効
		SetDefenseEnable( false );

		AnimAttack( et );

		return et;
	}

	/// <summary>
	/// 攻撃完了
	/// </summary>
	protected void OnRunAttack( AttackEntity et ) {
		// データ
		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		var weaponDt = playerDt.Weapon;

		int weaponId = playerDt.Weapon.Id;

		// Multi-hit: a copy with AttackCnt + 1 is scheduled 0.1 s later and recurses until
		// AttackCnt reaches the status value. With 3, hits land at the hit time, +0.1 s and +0.2
		// s, and each one is reported through OnAttack.
		if ( et.AttackCnt < playerDt.Status.AttackCnt.Value ) {
			var et2 = new AttackEntity();
			et2.Copy( et );
			et2.AttackCnt++;
			var s = DOTween.Sequence();
			s.AppendInterval( 0.1f ).AppendCallback( () => {
				OnRunAttack( et2 );
			} );

			_innerAttackTwList.Add( s );
		}

		// 通知
		OnAttack( et );
	}

	/// <summary>
	/// 攻撃終了
	/// </summary>
	protected void OnRunAttackEnd() {
		// データ
		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		var weaponDt = playerDt.Weapon;

		// 防御有効
		SetDefenseEnable( true );

		// 初期位置に戻す
		RunReady();

		// State is now READY, so a weapon update deferred during the attack applies here.
		OnUpdateWeapon(); // 予約更新が残っていたら読み込む

		// 操作有効
		SetWalkEnable( true );
		// Control must be on before the replayed RunCharge below, which otherwise would only set
		// _isChargeKeep again.
		_controlEnable = true;

		// チャージキープ中なら最初から行う
		if ( _isChargeKeep ) {
			// The remembered press is replayed as a fresh charge; a ROLL or THROW weapon attacks
			// at once.
			RunCharge();
			_isChargeKeep = false;
		}

		// Lets auto mode or the roll flag start the next attack without waiting a frame.
		NextAttack();
	}

	/// <summary>
	/// 攻撃リアクション
	/// </summary>
	public System.Action<AttackEntity> OnAttack = ( obj ) => {};

	/// <summary>
	/// ダメージアニメ
	/// </summary>
	public override DamageEntity RunDamage( AttackEntity et, bool isForceDefense = false ) {

		// Invincibility covers the revival sequence below; no damage, sound or animation happens
		// then.
		if ( !IsLive ) { return null; }
		if ( _isInvincible ) { return null; }

		var manager = DataManager.Instance;

		// 防御判定
		// スペルで回避判定
		bool isSpDodging = false;
		// A successful roll on the guard special's Value percent is what goes to the base as the
		// force-defense argument.
		if ( _isSpGuard ) {
			var spDt = manager.OwnSpecial.GetById( 12 );
			int rate = (int)spDt.Value;

			int r = Utils.GetRandom( 1, 100 );
			if ( r <= rate ) {
				isSpDodging = true;
			}
		}

		// A null result from the base stops everything: no sound, no walk stop, no animation.
		DamageEntity dmgEt = base.RunDamage( et, isSpDodging );
		if ( dmgEt == null ) { return null; }

		// SE
		Singleton<SoundManager>.Instance.PlaySound( SoundType.PlayerDamage );

		// 歩行停止
		SetWalkEnable( false );

		// 防御スキル
		if ( _isSpGuard && dmgEt.IsDefense && _guardCtl != null ) {
			_guardCtl.Show();
		}


		// Life is checked after the base applied damage, choosing between the hurt animation and
		// death.
		if ( IsLive ) {
			AnimDamage( dmgEt );
		}
		else {
			RunDie();

			// アーマー判定
			{
				// The revival runs only if this special is equipped and its Run() returns true.
				// Control locks, invincibility starts, and the parts take the revival tint.
				var spDt = DataManager.Instance.OwnSpecial.GetById( 13 );
				if ( ( !_isLive ) &&
					DataManager.Instance.OwnSpecial.IsEquip( spDt ) &&
					spDt.Run() ) {
					_controlEnable = false;
					_isInvincible = true;

					UpdateMaterialColor( _headResPartCtl.transform, CLR_REVIVAL, 0f );
					UpdateMaterialColor( _bodyResPartCtl.transform, CLR_REVIVAL, 0f );
					UpdateMaterialColor( _bodyfgResPartCtl.transform, CLR_REVIVAL, 0f );
					UpdateMaterialColor( _weaponCtl.transform, CLR_REVIVAL, 0f );

					var s = DOTween.Sequence();
					// 合体中
					s.Append( DOVirtual.Float( 0f, 1f, 1.5f, ( float val ) => { UpdateColorRate( val ); } ) );
					s.AppendInterval( 0.5f );
					// 復活
					s.AppendCallback( () => {
						// SE
						Singleton<SoundManager>.Instance.PlaySound( SoundType.Reborn );

						// 歩行開始
						RunKeep();
						// RunKeep and RunWalk return early unless IsLive, so they take effect only
						// if life was restored first, as the id 13 branch of OnUpdateSpecialStatus
						// does.
						RunWalk();
						_controlEnable = true;
					});
					s.Append( DOVirtual.Float( 1f, 0f, 2f, ( float val ) => { UpdateColorRate( val ); } ) );
					// Twenty 0.1 s loops span the same 2 s as the tint-out. The even toggle count
					// ends in the starting state, and the final callback still forces blinking
					// off.
					s.Join( DOVirtual.DelayedCall( 0.10f, () => { SetBlink( !_isBlink ); }, true ).SetLoops( 20 ) );
					// 復活後
					s.AppendCallback( () => {
						SetBlink( false );
						_isInvincible = false;
					});

					// Held so Pause, Resume and ClearTween can reach it.
					_revivalTw = s;
				}
			}
		}

		return dmgEt;
	}

	/// <summary>
	/// ダメージ終了
	/// </summary>
	protected void OnRunDamageEnd() {
		// 待機状態は変えないで良い
		// 歩行再開
		SetWalkEnable( true );
	}


	/// <summary>
	/// 負けアニメ
	/// </summary>
	public void RunDie() {
		// Death clears charge and feeds a default rate entity through UpdateCharge to refresh the
		// gauge and area visuals.
		Hp = 0d;
		_isLive = false;

		ClearCharge();
		UpdateCharge( ChargeRateEntity.Create() );

		AnimDie();
	}

	/// <summary>
	/// 喜びアニメ
	/// </summary>
	public void RunGlad() {
		// Marking not live stops UpdateView and makes RunDamage ignore hits, while Hp is left
		// unchanged.
		_isLive = false;

		ClearCharge();
		UpdateCharge( ChargeRateEntity.Create() );

		AnimGlad();
	}

	/// <summary>
	/// ダウンアニメ
	/// </summary>
	public void RunDown() {
		_isLive = false;

		ClearCharge();
		UpdateCharge( ChargeRateEntity.Create() );

		AnimDown();
	}



	/// <summary>
	/// 歩行アニメ
	/// </summary>
	protected void AnimWalk() {
		// Stops the current body loop and finishes any weapon tween at its end state before
		// switching to texture list 9.
		AnimEnd();
		_animKeepId = 0;

		// 実行中の武器アニメ
		if ( _weaponTw != null ) {
			_weaponTw.Kill( true );
			_weaponTw = null;
		}

		int body = 9;

		_headResPartCtl.UpdateTexList( body );
		_bodyResPartCtl.UpdateTexList( body );
		_bodyfgResPartCtl.UpdateTexList( body );

		{
			GameHammerControl ctl = _weaponCtl;
			ctl.RunReady();
			ctl.SetPosition( Utils.DotToUnit( -10, 4 ), -40f );
		}

		// Loops forever at 0.15 s per frame until the next animation's AnimEnd kills it.
		_animTw = DOTween.Sequence()
			.SetLoops( -1 )
			.AppendCallback( OnAnimWalkUpdate )
			.AppendInterval( 0.15f );
	}

	protected void OnAnimWalkUpdate() {
		// Cycles 1 to 4; the first callback runs at once with id 1. The frames are body 0, 1, 0,
		// 2, with weapon heights 4, 3, 4, 3.
		_animKeepId++;
		if ( 4 < _animKeepId ) { _animKeepId = 1; }

		int body = 0;
		float posy = 0;
		switch ( _animKeepId ) {
		case 2: posy = 3f; body = 1; break;
		case 3: posy = 4f; body = 0; break;
		case 4: posy = 3f; body = 2; break;
		default: posy = 4f; body = 0; break;
		}

		_headResPartCtl.UpdateView( body );
		_bodyResPartCtl.UpdateView( body );
		_bodyfgResPartCtl.UpdateView( body );
		_weaponCtl.SetPosition( Utils.DotToUnit( -10, posy ), -45f );

		UpdateShadow();
	}

	/// <summary>
	/// 待機アニメ
	/// </summary>
	protected void AnimReady() {
		AnimKeep();
		GameHammerControl ctl = _weaponCtl;
		// Re-applies the -45° angle at the weapon's current position.
		ctl.SetPosition( ctl.transform.localPosition, -45f );
	}

	/// <summary>
	/// 攻撃アニメ
	/// </summary>
	protected void AnimAttack( AttackEntity et ) {
		// データ
		var manager = DataManager.Instance;
		var playerDt = manager.Player;
		var weaponDt = playerDt.Weapon;

		AnimEnd();
		_animKeepId = 0;

		// 攻撃アニメ
		while ( 0 < _attackTwList.Count ) {
			_attackTwList[0].Kill();
			_attackTwList.RemoveAt( 0 );
		}

		// 実行中の武器アニメ
		if ( _weaponTw != null ) {
			_weaponTw.Kill( true );
			_weaponTw = null;
		}

		int body = 1;

		_headResPartCtl.UpdateTexList( body );
		_bodyResPartCtl.UpdateTexList( body );
		_bodyfgResPartCtl.UpdateTexList( body );

		// Timing example: Agility 0 gives second 0.3 and hitsecond min(0.24, 0.2) = 0.2; Agility
		// 255 gives 0.05 and 0.04.
		float agility01 = Mathf.Max( Mathf.Min( playerDt.Status.Agility.Value / 255f, 1f ), 0 );
		float second = 0.05f + 0.25f * ( 1f - agility01 );
		float hitsecond = Mathf.Min( second * 0.8f, 0.2f );

		// Three body frames are spread across the swing, each hitsecond/3 apart.
		_animTw = DOTween.Sequence()
			// ボディアニメ
			.SetLoops( 3 )
			.AppendCallback( OnAnimAttackUpdate )
			.AppendInterval( ( hitsecond / 3f ) );

		// 頭アニメ
		{
			GameHammerControl ctl = _weaponCtl;
			ctl.RunAttack();
			ctl.SetPosition( Utils.DotToUnit( -10, 12 ), 30 );

			// The weapon swings linearly to -90° and arrives exactly at the hit time.
			var tw = ctl.transform.DORotateQuaternion( Quaternion.Euler( new Vector3( 0, 0, -90 ) ), hitsecond ).SetEase( Ease.Linear );
			_weaponTw = tw;
		}

		// 移動アニメ

		// 実行中の移動アニメ
		if ( _moveTw != null ) {
			_moveTw.Kill();
			_moveTw = null;
		}

		Vector2 vec = ContainerTf.localPosition;
		// The lunge moves forward by walk speed × hitsecond but never past the target; a target
		// behind makes this step backward.
		vec.x += Mathf.Min( hitsecond * (float)playerDt.Status.WalkSpeed.Value, _walkPositionX - vec.x );
		_moveTw =
			ContainerTf.DOLocalMoveX( vec.x, hitsecond, false )
			.SetEase( Ease.OutSine );

		// 攻撃
		var s = DOTween.Sequence();
		s.AppendInterval( hitsecond );
		// A null entity, as RunAnim(ATTACK) passes, plays the swing without dealing a hit, yet
		// OnRunAttackEnd still runs.
		s.AppendCallback( () => {
			if ( et != null ) {
				OnRunAttack( et );
			}
		});

		// 終了
		s.AppendInterval( ( second - hitsecond ) );
		s.AppendCallback( OnRunAttackEnd );

		_attackTwList.Add( s );

		// The shadow copy fires 0.2 s after the main hit and goes through OnRunAttack, so it gets
		// its own multi-hits.
		if ( _isSpShadow && et != null ) {
			var et2 = new AttackEntity();
			et2.Copy( et );
			et2.IsShadow = true;
			var s2 = DOTween.Sequence();
			s2.AppendInterval( hitsecond + 0.2f );
			s2.AppendCallback( () => {
				OnRunAttack( et2 );
			});

			_innerAttackTwList.Add( s2 );

			Debug.Log( "★シャドウ攻撃しました！ " + ( hitsecond + 0.2f ) );
		}
	}

	protected void OnAnimAttackUpdate() {
		_animKeepId++;
		// Cycles 1 to 3 over body frames 0, 1, 2.
		if ( 3 < _animKeepId ) { _animKeepId = 1; }

		int body = 0;
		switch ( _animKeepId ) {
		case 2: body = 1; break;
		case 3: body = 2; break;
		default: body = 0; break;
		}

		_headResPartCtl.UpdateView( body );
		_bodyResPartCtl.UpdateView( body );
		_bodyfgResPartCtl.UpdateView( body );

		UpdateShadow();
	}

	/// <summary>
	/// ダメージアニメ
	/// </summary>
	protected void AnimDamage( DamageEntity et ) {
		AnimEnd();

		// Damage of 1 or less skips the pose and knockback and resumes walking at once.
		if( 1d < et.Damage ) {
			int body = 0;
			// A defended hit uses texture list 4, otherwise 3.
			if ( et.IsDefense ) {
				body = 4;
			}
			else {
				body = 3;
			}

			_headResPartCtl.UpdateTexList( body );
			_headResPartCtl.UpdateView( 0 );
			_bodyResPartCtl.UpdateTexList( body );
			_bodyResPartCtl.UpdateView( 0 );
			_bodyfgResPartCtl.UpdateTexList( body );
			_bodyfgResPartCtl.UpdateView( 0 );

			UpdateShadow();

			{
				GameHammerControl ctl = _weaponCtl;
				ctl.RunReady();
				ctl.SetPosition( Utils.DotToUnit( -10, 4 ), -45f );
			}

			// 実行中の移動アニメ
			if ( _moveTw != null ) {
				_moveTw.Kill();
				_moveTw = null;
			}

			// 実行中の武器アニメ
			if( _weaponTw != null ) {
				_weaponTw.Kill( true );
				_weaponTw = null;
			}

			// Knockback scales with damage against 20% of HpMax. Example: HpMax 100 and 10 damage
			// gives 0.5, so a push of -2 over 0.2 s; the clamp keeps it between -0.4 and -4.
			float dmgRate = Mathf.Clamp( (float)( et.Damage / ( HpMax * 0.2f ) ), 0.1f, 1f );
			float dmgPow = dmgRate * -4f;

			var tw = DOTween.Sequence();
			tw.Append(
				ContainerTf.DOLocalMoveX( dmgPow, 0.2f, false )
				.SetRelative()
			)
			.AppendCallback( OnRunDamageEnd );

			// Held as the move tween, so a later lunge or a hit cancels it; its end callback
			// restores walking.
			_moveTw = tw;
		}
		else {
			OnRunDamageEnd();
		}
	}

	/// <summary>
	/// 敗北アニメ
	/// </summary>
	protected void AnimDie() {
		// Texture list 5. The weapon drops to rest and tilts to -70° over 0.2 s; there is no
		// looping body tween.
		AnimEnd();
		int body = 5;

		_headResPartCtl.UpdateTexList( body );
		_headResPartCtl.UpdateView( 0 );
		_bodyResPartCtl.UpdateTexList( body );
		_bodyResPartCtl.UpdateView( 0 );
		_bodyfgResPartCtl.UpdateTexList( body );
		_bodyfgResPartCtl.UpdateView( 0 );

		UpdateShadow();

		// 実行中の武器アニメ
		if ( _weaponTw != null ) {
			_weaponTw.Kill( true );
			_weaponTw = null;
		}

		{
			GameHammerControl ctl = _weaponCtl;
			ctl.RunReady();

			_weaponTw = DOTween.Sequence()
				.Append( ctl.transform.DOLocalMove( Utils.DotToUnit( -10, 4 ), 0.2f, false ) )
				.Join( ctl.transform.DOLocalRotate( new Vector3( 0, 0, -70 ), 0.2f ) )
				;
		}
	}

	/// <summary>
	/// 待機アニメ
	/// </summary>
	protected void AnimKeep() {
		// Texture list 6 with a two-frame loop every 0.5 s.
		AnimEnd();
		_animKeepId = 0;

		int body = 6;

		_headResPartCtl.UpdateTexList( body );
		_bodyResPartCtl.UpdateTexList( body );
		_bodyfgResPartCtl.UpdateTexList( body );

		{
			GameHammerControl ctl = _weaponCtl;
			ctl.SetPosition( Utils.DotToUnit( -10, 4 ), -45f );
			ctl.RunReady();
		}

		_animTw = DOTween.Sequence()
			.SetLoops( -1 )
			.AppendCallback( OnAnimKeepUpdate )
			.AppendInterval( 0.5f );
	}

	protected void OnAnimKeepUpdate() {
		_animKeepId++;
		// Alternates frame 0 with weapon height 4 and frame 1 with height 2.
		if ( 2 < _animKeepId ) { _animKeepId = 1; }

		switch ( _animKeepId ) {
		case 1:
			_headResPartCtl.UpdateView( 0 );
			_bodyResPartCtl.UpdateView( 0 );
			_bodyfgResPartCtl.UpdateView( 0 );
			_weaponCtl.SetPosition( Utils.DotToUnit( -10, 4 ), -45f );
			break;
		case 2:
			_headResPartCtl.UpdateView( 1 );
			_bodyResPartCtl.UpdateView( 1 );
			_bodyfgResPartCtl.UpdateView( 1 );
			_weaponCtl.SetPosition( Utils.DotToUnit( -10, 2 ), -45f );
			break;
		}

		UpdateShadow();
	}

	/// <summary>
	/// 後退アニメ
	/// </summary>
	protected void AnimBack() {
		// Texture list 2 with a two-frame loop; the weapon is placed once and does not bob.
		AnimEnd();
		_animKeepId = 0;

		// 実行中の武器アニメ
		if ( _weaponTw != null ) {
			_weaponTw.Kill( true );
			_weaponTw = null;
		}

		_weaponCtl.RunReady();
		_weaponCtl.SetPosition( Utils.DotToUnit( -6, 2 ), -45f );

		int body = 2;

		_headResPartCtl.UpdateTexList( body );
		_bodyResPartCtl.UpdateTexList( body );
		_bodyfgResPartCtl.UpdateTexList( body );

		_animTw = DOTween.Sequence()
			.SetLoops( -1 )
			.AppendCallback( OnAnimBackUpdate )
			.AppendInterval( 0.5f );
	}

	protected void OnAnimBackUpdate() {
		_animKeepId++;
		if ( 2 < _animKeepId ) { _animKeepId = 1; }

		switch ( _animKeepId ) {
		case 1:
			_headResPartCtl.UpdateView( 0 );
			_bodyResPartCtl.UpdateView( 0 );
			_bodyfgResPartCtl.UpdateView( 0 );
			break;
		case 2:
			_headResPartCtl.UpdateView( 1 );
			_bodyResPartCtl.UpdateView( 1 );
			_bodyfgResPartCtl.UpdateView( 1 );
			break;
		}

		UpdateShadow();
	}


	/// <summary>
	/// 喜びアニメ
	/// </summary>
	protected void AnimGlad() {
		// Texture list 7; the weapon bobs between heights 2 and 4 in OnAnimGladUpdate.
		AnimEnd();
		_animKeepId = 0;

		// 実行中の武器アニメ
		if ( _weaponTw != null ) {
			_weaponTw.Kill( true );
			_weaponTw = null;
		}

		int body = 7;

		_headResPartCtl.UpdateTexList( body );
		_bodyResPartCtl.UpdateTexList( body );
		_bodyfgResPartCtl.UpdateTexList( body );

		_weaponCtl.RunReady();

		_animTw = DOTween.Sequence()
			.SetLoops( -1 )
			.AppendCallback( OnAnimGladUpdate )
			.AppendInterval( 0.5f );
	}

	protected void OnAnimGladUpdate() {
		_animKeepId++;
		if ( 2 < _animKeepId ) { _animKeepId = 1; }

		switch ( _animKeepId ) {
		case 1:
			_headResPartCtl.UpdateView( 0 );
			_bodyResPartCtl.UpdateView( 0 );
			_bodyfgResPartCtl.UpdateView( 0 );
			_weaponCtl.SetPosition( Utils.DotToUnit( -10, 2 ), -45f );
			break;
		case 2:
			_headResPartCtl.UpdateView( 1 );
			_bodyResPartCtl.UpdateView( 1 );
			_bodyfgResPartCtl.UpdateView( 1 );
			_weaponCtl.SetPosition( Utils.DotToUnit( -10, 4 ), -45f );
			break;
		}

		UpdateShadow();
	}

	/// <summary>
	/// ダウンアニメ
	/// </summary>
	protected void AnimDown() {
		// Texture list 8. Unlike AnimDie, only the weapon's X moves.
		AnimEnd();
		int body = 8;

		_headResPartCtl.UpdateTexList( body );
		_headResPartCtl.UpdateView( 0 );
		_bodyResPartCtl.UpdateTexList( body );
		_bodyResPartCtl.UpdateView( 0 );
		_bodyfgResPartCtl.UpdateTexList( body );
		_bodyfgResPartCtl.UpdateView( 0 );

		UpdateShadow();

		// 実行中の武器アニメ
		if ( _weaponTw != null ) {
			_weaponTw.Kill( true );
			_weaponTw = null;
		}

		{
			GameHammerControl ctl = _weaponCtl;
			ctl.RunReady();

			_weaponTw = DOTween.Sequence()
				.Append( ctl.transform.DOLocalMoveX( Utils.DotToUnit( -10 ), 0.2f, false ) )
				.Join( ctl.transform.DOLocalRotate( new Vector3( 0, 0, -70 ), 0.2f ) )
				;
		}
	}

	/// <summary>
	/// アニメ終了
	/// </summary>
	protected void AnimEnd() {
		// Only the body loop is killed; move, weapon and attack tweens are left to their callers.
		if ( _animTw != null ) {
			_animTw.Kill();
			_animTw = null;
		}
	}

	/// <summary>
	/// シャドウ開始
	/// </summary>
	protected void StartShadow() {
		_isSpShadow = true;

		if ( _shadowCtl != null ) {
			_shadowCtl.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// シャドウ終了
	/// </summary>
	protected void StopShadow() {
		_isSpShadow = false;

		if ( _shadowCtl != null ) {
			_shadowCtl.gameObject.SetActive( false );
		}
	}


	/// <summary>
	/// 実行中のアニメ
	/// </summary>
	protected Tween _animTw = null;

	/// <summary>
	/// 実行中の移動アニメ
	/// </summary>
	protected Tween _moveTw = null;

	/// <summary>
	/// 実行中の武器アニメ
	/// </summary>
	protected Tween _weaponTw = null;

	/// <summary>
	/// 実行中の復活アニメ
	/// </summary>
	protected Tween _revivalTw = null;

	/// <summary>
	/// 攻撃アニメ
	/// </summary>
	protected List<Tween> _attackTwList = new List<Tween>();
	protected List<Tween> _innerAttackTwList = new List<Tween>();

	/// <summary>
	/// 装着アニメ
	/// </summary>
	protected List<Tween> _equipTwList = new List<Tween>();

	/// <summary>
	/// 作成待ち
	/// </summary>
	protected bool _isUpdateWeapon = false;

	/// <summary>
	/// シャドウ更新
	/// </summary>
	protected void UpdateShadow() {
		// Shadow refresh is skipped entirely while the shadow special is off.
		if ( !_isSpShadow ) { return; }

		if ( _shadowCtl != null ) {
			_shadowCtl.UpdateView();
		}
	}


	/// <summary>
	/// アニメ用のカラー更新
	/// </summary>
	public void UpdateColorRate( float rate ) {
		// Sets _ColorRate on every child SpriteRenderer, unlike UpdateMaterialColor, which touches
		// a single transform.
		var spList = GetComponentsInChildren<SpriteRenderer>();

		for ( int i = 0; i < spList.Length; ++i ) {
			var material = spList[i].material;
			material.SetFloat( "_ColorRate", rate );
		}
	}

	/// <summary>
	/// 点滅
	/// </summary>
	protected void SetBlink( bool isBlink ) {
		// Returns on no change. Otherwise alpha is set to 0.5 or 1 on every child renderer,
		// overwriting any other alpha.
		if ( _isBlink == isBlink ) {
			return;
		}

		_isBlink = isBlink;
		var spList = GetComponentsInChildren<SpriteRenderer>();

		for ( int i = 0; i < spList.Length; ++i ) {
			var clr = spList[i].color;
			clr.a = isBlink ? 0.5f : 1f;
			spList[i].color = clr;
		}
	}


	/// <summary>
	/// スペシャル更新通知
	/// </summary>
	/// <param name="tempDt"></param>
	protected void OnUpdateSpecialStatus( Data tempDt ) {

		// 何もできない状態なら何もしない
		if ( !_spEnable ) { return; }

		// Notifications from anything other than SpecialData are ignored.
		var spDt = tempDt as SpecialData;
		if ( spDt == null ) { return; }

		switch ( spDt.Id ) {
		case 0: // スペル自動

			// Entering auto mode tries an attack at once. Leaving it mid-charge clears the charge.
			if ( spDt.IsRun ) {
				bool isEnter = !_isSpAuto;
				_isSpAuto = true;
				if ( isEnter ) {
					NextAttack();
				}
			}
			else {
				if ( _isSpAuto ) {
					ClearCharge();
				}
				_isSpAuto = false;
			}

			break;

		case 3: // スペル影走り
			if ( spDt.IsRun ) {
				StartShadow();
			}
			else {
				StopShadow();
			}
			break;

		case 1: // クリティカルアップ
			if ( spDt.IsRun ) {
				_isSpCritical = true;
			}
			else {
				_isSpCritical = false;
			}
			break;

		case 2: // ハンマー射程UP
			if ( spDt.IsRun ) {
				_isSpArea = true;
			}
			else {
				_isSpArea = false;
			}
			break;

		case 11: // 超回復
			if ( spDt.IsRun ) {
				// Adds the special's Value to Hp, capped at HpMax, then fades the heal tint from 1
				// to 0 over 1.5 s.
				Hp = System.Math.Min( Hp + spDt.Value, HpMax );
				UpdateMaterialColor( _headResPartCtl.transform, CLR_HEAL, 1f );
				UpdateMaterialColor( _bodyResPartCtl.transform, CLR_HEAL, 1f );
				UpdateMaterialColor( _bodyfgResPartCtl.transform, CLR_HEAL, 1f );
				UpdateMaterialColor( _weaponCtl.transform, CLR_HEAL, 1f );
				DOVirtual.Float( 1f, 0f, 1.5f, ( float val ) => { UpdateColorRate( val ); } );
			}
			break;

		case 12: // 防御スキル
			if ( spDt.IsRun ) {
				_isSpGuard = true;
			}
			else {
				_isSpGuard = false;
			}
			break;

		case 13: // 金属アーマー
			if ( spDt.IsRun ) {
				// Adds Value HP and marks the player live again, which is what lets the revival
				// callback's RunKeep and RunWalk work.
				Hp = System.Math.Min( Hp + spDt.Value, HpMax );
				_isLive = true;
			}
			break;
		}
	}

	/// <summary>
	/// プレイヤー更新
	/// </summary>
	protected void OnUpdatePlayerData( Data dt ) {
		var manager = DataManager.Instance;
		var playerDt = manager.Player;

		// HP更新
		double hpRate = System.Math.Min( Hp / HpMax, 1d );
		HpMax = playerDt.Status.Hp.Value;
		Hp = HpMax * hpRate;

		Defense = playerDt.Status.Defense.Value;
	}

	/// <summary>
	/// レベルアップ
	/// </summary>
	protected void OnLevelupPlayerData( PlayerData dt ) {
		if ( Priority != PlayerPriority.MAIN ) { return; }

		var ctl = GameLevelupScoreControl.Create();
		// Parented to the container so the effect follows the player.
		ctl.transform.SetParent( _containerTf );

		Vector2 offsetPos = new Vector2( -0.5f, 1.75f );
		ctl.RunPlay( offsetPos );
	}

	/// <summary>
	/// リソース登録
	/// </summary>
	protected void OnUpdateResPart( GameResourcePartControl ctl ) {

		var ctlCtl = GameAccessControl.Instance.GameCtl;
		// Equipment changes flash only during PLAY.
		if ( ctlCtl.State != GameState.PLAY ) { return; }

		int idx = -1;

		switch ( ctl.Type ) {
		case GameResourceControl.ResourceType.PLAYER_WEAPON:	idx = 0; break;
		case GameResourceControl.ResourceType.PLAYER_HEAD:		idx = 1; break;
		case GameResourceControl.ResourceType.PLAYER_BODY:		idx = 2; break;
		case GameResourceControl.ResourceType.PLAYER_BODYFG:	idx = 3; break;
		default: return;
		}

		// 装着エフェクト
		if ( _equipTwList[idx] != null ) {
			_equipTwList[idx].Kill( true );
			_equipTwList[idx] = null;
		}

		// Full equip tint, a 0.1 s hold, then a 0.4 s fade to 0.
		UpdateMaterialColor( ctl.transform, CLR_EQUIP, 1f );

		var s = DOTween.Sequence();
		s.AppendInterval( 0.1f );
		s.Append(
			DOVirtual.Float( 1f, 0f, 0.4f, ( float value ) => { UpdateMaterialColor( ctl.transform, CLR_EQUIP, value ); } )
		);

		_equipTwList[idx] = s;
	}

	/// <summary>
	/// アニメ実行
	/// </summary>
	/// <param name="state"></param>
	public void RunAnim( GamePlayerControl.AnimState state ) {
		// Plays visuals only, without touching state or HP. GUARD and DAMAGE use damage 2 so the
		// knockback branch in AnimDamage runs. ATTACK passes no entity but still schedules
		// OnRunAttackEnd. WEAR and any unlisted value do nothing.
		switch ( state ) {
		case GamePlayerControl.AnimState.KEEP:		// 待機
			AnimKeep();
			break;
		case GamePlayerControl.AnimState.GLAD:		// 喜び
			AnimGlad();
			break;
		case GamePlayerControl.AnimState.ATTACK:		// 攻撃
			AnimAttack( null );
			break;
		case GamePlayerControl.AnimState.GUARD:		// 防御
			{
				var dt = DamageEntity.Create();
				dt.Damage = 2;
				dt.IsDefense = true;
				AnimDamage( dt );
			}
			break;
		case GamePlayerControl.AnimState.WALK:		// 歩行
			AnimWalk();
			break;
		case GamePlayerControl.AnimState.DAMAGE:		// ダメージ
			{
				var dt = DamageEntity.Create();
				dt.Damage = 2;
				AnimDamage( dt );
			}
			break;
		case GamePlayerControl.AnimState.BACK:		// 後退
			AnimBack();
			break;
		case GamePlayerControl.AnimState.TIMEUP:		// タイムアップ
			AnimDown();
			break;
		case GamePlayerControl.AnimState.DIE:		// 負け
			AnimDie();
			break;
		}
	}
}
