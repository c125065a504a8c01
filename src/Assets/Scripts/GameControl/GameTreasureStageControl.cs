/*
 * Runs a bonus stage where the player walks right along a row of treasures and breaks them one at
 * a time, and saves how many are left after each one breaks. Start hooks the player's OnAttack
 * event and clears the stage. StartStage reads the saved counts, builds and lays out the
 * treasures, and sends the player walking to the first one. OnTouchDown triggers an attack, which
 * reaches OnAttackPlayer through that event. Each broken treasure lowers the saved counts and
 * saves them. When none are left, EndStage waits, fades out, hides the popup and raises OnClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class GameTreasureStageControl : GamePopupControl {
	[SerializeField] protected Transform _stageTf;
	[SerializeField] protected GamePlayerControl _playerCtl;
	[SerializeField] protected GameBgControl _bgCtl;

	private List<GameTreasureControl> _treCtlList = new List<GameTreasureControl>();

	/// <summary>
	/// True when any standard or ACC treasure remains in saved data; StartStage needs this, because
	/// it reads _treCtlList[0] right after building the list.
	/// </summary>
	public bool IsValid{ get{
		var dm = DataManager.Instance;
		if( 0 < dm.Game.TreasureCnt.Value ) return true;
		if( 0 < dm.Game.TreasureAccCnt.Value ) return true;
		return false;
	} }

	/// <summary>
	/// Starts hidden with touch input off and the popup moved to x = 0; input is only switched on
	/// by the fade callback in StartStage.
	/// </summary>
	protected override void Awake() {
		Visible = true;
		SetVisible( false );
		ControlEnable = false;
		var tfPos = transform.localPosition;
		tfPos.x = 0;
		transform.localPosition = tfPos;
	}

	// Use this for initialization
	protected override void Start () {
		_playerCtl.OnAttack += OnAttackPlayer;
		UpdateSortingLayer( transform, LAYER, -1 );

		// The empty InitStage call gives the player a starting pose and removes any leftover
		// treasures before a real run.
		_playerCtl.SpEnable = false;
		InitStage( 0, 0, 0 );
	}
	protected void OnDestroy() {
		_playerCtl.OnAttack -= OnAttackPlayer;
	}
	
	// Update is called once per frame
	protected override void Update () {
		float dt = Time.deltaTime;
		_playerCtl.UpdateView( dt );

		var pos = _stageTf.localPosition;
		// The stage stays at -5 until the player passes x = 4.5, then scrolls with the player:
		// player x 2 gives max(-2.5, -5) = -5, player x 6 gives -6.5.
		pos.x = Mathf.Min( -_playerCtl.transform.localPosition.x - 0.5f, -5.0f );
		_stageTf.localPosition = pos;

		var scroll = Vector2.zero;
		// The background scrolls by the negated stage offset, so it moves with the camera.
		scroll.x = -_stageTf.localPosition.x;
		_bgCtl.UpdateView( scroll );
	}

	protected void InitStage( int treasureCnt, int treasureAccCnt, int upCnt ) {
		var dm = DataManager.Instance;

		var pos = new Vector3( -4, 0, 0 );

		_playerCtl.Init();
		_playerCtl.ContainerTf.localPosition = pos;
		_playerCtl.WalkPositionX = pos.x;

		while( 0 < _treCtlList.Count ) {
			_treCtlList[0].Remove();
			_treCtlList.RemoveAt( 0 );
		}

		// Every treasure is created at the current quest treasure level.
		int treasureLevel = dm.Quest.TreasureLevel.Value;
		var lvList = new List<TreasureCreateEntity>();
		for( int i = 0; i < treasureCnt; i++ ) {
			// The first upCnt standard entries are flagged IsUp before shuffling, so an upCnt
			// above treasureCnt flags all of them.
			lvList.Add( TreasureCreateEntity.Create( treasureLevel, TreasureType.STD, (i < upCnt) ? true : false ) );
		}
		for( int i = 0; i < treasureAccCnt; i++ ) {
			lvList.Add( TreasureCreateEntity.Create( treasureLevel, TreasureType.ACC, false ) );
		}
		lvList.Shuffle();
		// Treasures sit 2 units apart from x = 5, so 3 standard and 1 ACC give x = 5, 7, 9, 11
		// after being reordered by Shuffle.
		for( int i = 0; i < lvList.Count; i++ ) {
			CreateTreasure( new Vector3( 5 + i * 2f, 0 ), lvList[ i ].Level, lvList[ i ].IsUp, lvList[ i ].Type );
		}
	}

	public void StartStage() {
		var dm = DataManager.Instance;

		var ac = GameAccessControl.Instance;
		ac.FadeViewCtl.PriorityRun( FadeViewStatus.DIALOG, true, null, ()=>{
			ControlEnable = true;
		} );

		InitStage( dm.Game.TreasureCnt.Value, dm.Game.TreasureAccCnt.Value, dm.Game.TreasureUpCnt.Value );

		SetVisible( true );

		// The player walks toward the first treasure in list order, which is also the one
		// OnAttackPlayer hits.
		_playerCtl.WalkPositionX = _treCtlList[0].transform.localPosition.x;
		_playerCtl.RunWalk();

		Singleton<SoundManager>.Instance.PlayBgm( BgmType.Treasure );
	}

	/// <summary>
	/// Input is turned off at once. The 2.6 s interval runs before the fade, and the close happens
	/// only in the fade's completion callback.
	/// </summary>
	protected void EndStage() {
		ControlEnable = false;

		_playerCtl.RunGlad();

		var dt = DOTween.Sequence();
		dt.AppendInterval( 2.6f );
		dt.AppendCallback( ()=>{
			var ac = GameAccessControl.Instance;
			ac.FadeViewCtl.PriorityRun( FadeViewStatus.IN, true, null, ()=>{
				Singleton<SoundManager>.Instance.StopBgm();
				SetVisible( false );
				OnClose.Invoke( this );
			} );
		} );
	}

	/// <summary>
	/// Each treasure is parented to the moving stage so that it scrolls with it. It is added to the
	/// end of _treCtlList, which keeps the list in left-to-right order.
	/// </summary>
	protected void CreateTreasure( Vector3 pos, int level, bool isUp, TreasureType type ) {
		GameTreasureControl ctl = null;
		ctl = GameTreasureControl.Create( type, level, isUp, null );
		ctl.transform.SetParent( _stageTf );
		ctl.BasePosition = pos;
		ctl.transform.localPosition = pos;

		_treCtlList.Add( ctl );
		UpdateSortingLayer( ctl.transform, LAYER, 4 );
		UpdateSortingLayer( ctl.TreasureGroupTf, "Fade", -1 );
	}

	/// <summary>
	/// Ignores the passed entity and always hits the front treasure with a new area attack built at
	/// the player's position with DistanceNow 1.8.
	/// </summary>
	protected void OnAttackPlayer( AttackEntity et ) {
		if( _treCtlList.Count <= 0 ) return;

		var dm = DataManager.Instance;

		GameTreasureControl ctl = _treCtlList[0];
		var plPos = _playerCtl.transform.localPosition;
		var treasurePos = ctl.transform.localPosition;
		var attackEt = AttackEntity.Create( 1, WeaponType.AREA, plPos, 1.8f, 999, AttackDirection.RIGHT );
		attackEt.DistanceNow = 1.8f;
		attackEt.IsAttackArea = true;
		ctl.RunDamage( attackEt );

		// A broken treasure is dropped from the list before its counts are changed, so the next
		// one becomes the target.
		if( !ctl.IsLive ) {
			_treCtlList.RemoveAt( 0 );

			// Any type other than ACC counts as standard; each count is clamped at 0 so it can't
			// go negative.
			switch( ctl.Type ) {
			default:
				dm.Game.TreasureCnt.Value = Math.Max( dm.Game.TreasureCnt.Value - 1, 0 );
				break;
			case TreasureType.ACC:
				dm.Game.TreasureAccCnt.Value = Math.Max( dm.Game.TreasureAccCnt.Value - 1, 0 );
				break;
			}
			if( ctl.IsUp ) {
				dm.Game.TreasureUpCnt.Value = Math.Max( dm.Game.TreasureUpCnt.Value - 1, 0 );
			}
			// Saving after every break keeps the remaining counts across a quit in the middle of
			// the stage.
			dm.Save();
			Debug.LogFormat( "宝箱は残り {0}個、 ACC{1}個", dm.Game.TreasureCnt.Value, dm.Game.TreasureAccCnt.Value );

			if( 0 < _treCtlList.Count ) {
				_playerCtl.WalkPositionX = _treCtlList[0].transform.localPosition.x;
			} else {
				EndStage();
			}
		}
	}


	/// <summary>
	/// Ignored until the opening fade ends and after EndStage has started.
	/// </summary>
	public void OnTouchDown() {
		if( !ControlEnable ) return;

		_playerCtl.RunAttack();
	}

	/// <summary>
	/// Holds one planned treasure so that the list can be shuffled before any objects are made.
	/// </summary>
	protected class TreasureCreateEntity {
		public int Level = 0;
		public bool IsUp = false;
		public TreasureType Type = TreasureType.STD;

		public static TreasureCreateEntity Create( int lv, TreasureType type, bool isUp ) {
			return new TreasureCreateEntity(){ Level = lv, Type = type, IsUp = isUp };
		}
	}
}
