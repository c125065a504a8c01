/*
 * Tracks a saved elapsed-seconds counter that keeps running in real time against an optional
 * limit, and raises OnUpdate once when that limit runs out. Elapsed time is _sec plus the UTC time
 * since _lastTime. Save folds the live span into _sec and resets _lastTime, and because Load
 * restores the saved _lastTime, time spent while the app was closed also counts. UpdateSchedule
 * arms a DOTween delayed call for the remaining seconds, and Clear and Load re-arm it.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class TimeData : Data, ISave
{
	protected const string KEY_SEC = "Sec";
	protected const string KEY_ENABLE = "Enable";
	protected const string KEY_LAST_TIME = "LastTime";
	protected const string KEY_IS_END = "IsEnd";

//----------------------------

	public TimeId Id { get; protected set; }
	protected long _sec = 0;
	public long SecLeftLimit = 0;
	public bool Enable = true;
	protected DateTime _lastTime;
	protected bool _isEnd = false; // タイムアウト済みか
	protected DG.Tweening.Tween _tw;

//----------------------------
	protected TimeData( TimeId id ) : base()
	{
		_classId = "Time_" + (int)id;
		Id = id;
		_baseFileName = string.Format( "time_{0}.dat", (int)Id ); 
		_sec = 0;
		_lastTime = DateTime.UtcNow;
	}

	public static TimeData Create( TimeId id, long secLeft = 0 )
	{
		TimeData _et = new TimeData( id );
		_et.SecLeftLimit = secLeft;
		return _et;
	}

	// 現在の実時間を取得
	public long Sec()
	{
		DateTime _now = DateTime.UtcNow;
		TimeSpan _td = _now.Subtract( _lastTime );
		long _nowSec = Utils.GetNsecToSec( _td.Ticks );

		return _sec + _nowSec;
	}

	public long SecLeft()
	{
		long _sl = SecLeftLimit - Sec();

		// The result is clamped at zero: a limit of 60 with 75 seconds elapsed returns 0, not -15.
		if( 0 < _sl ) {
			return _sl;
		}
		return 0;
	}

	public void Clear()
	{
		_sec = 0;
		UpdateLastTime();
		_isEnd = false;

		OnUpdate( this );

		UpdateSchedule();
	}

	public bool HasSecLeft()
	{
		long _sl = SecLeft();

		return ( 0 < _sl );
	}

	// 最終時間を再設定
	public void UpdateLastTime()
	{
		_lastTime = DateTime.UtcNow;
	}

	// タイムアウト予約
	protected void UpdateSchedule()
	{
		// Killing the previous call keeps at most one timeout pending. The delay is fixed from
		// SecLeft at the moment of scheduling, and the final true makes it ignore Unity's time
		// scale.
		if( _tw != null ) {
			_tw.Kill();
			_tw = null;
		}

		if( _isEnd ) {
			return;
		}

		_tw = DG.Tweening.DOVirtual.DelayedCall( SecLeft(), delegate() {
			if( !_isEnd ) {
				OnUpdate( this );
				_isEnd = true;
			} }, true );
	}

	// 時間文字列
	public static string GetMinSecString( long sec )
	{
		long _sec = (long)sec;
		// For example, 125 gives "02:05". Minutes are not wrapped into hours, so 3725 gives
		// "62:05".
		int _secOnly = Mathf.CeilToInt( (float)( _sec % 60 ) );
		int _minOnly = Mathf.FloorToInt( (float)( _sec / 60 ) );
		string _str = string.Format( "{0:00}:{1:00}", _minOnly, _secOnly );

		return _str;
	}

	public static string GetHoursString( long sec, bool isSec = true )
	{
		long _sec = (long)sec;
		int _secOnly = Mathf.FloorToInt( (float)( _sec % 60 ) );
		int _minOnly = Mathf.FloorToInt( (float)( _sec % 3600 / 60 ) );
		int _hourOnly = Mathf.FloorToInt( (float)( _sec / 3600 ) );
		// Only hours and minutes are shown, so 3725 gives "01:02".
		string _str = string.Format( "{0:00}:{1:00}", _hourOnly, _minOnly );

		return _str;
	}

	protected string GetFileId()
	{
		return GetDataFileWithParam( GetFileName(), "SAVE_PASSWORD_PLACEHOLDER" );
	}

	public void Load()
	{
		var dataMgr = DataManager.Instance;

		if( ES2.Exists( GetFileName() ) ) {
			using( ES2Reader _rd = ES2Reader.Create( GetFileId() ) ) {
				_sec = GetVars( _rd, KEY_SEC, _sec );
				_lastTime = GetVars( _rd, KEY_LAST_TIME, _lastTime );
				Enable = GetVars( _rd, KEY_ENABLE, Enable );
				_isEnd = GetVars( _rd, KEY_IS_END, _isEnd );
				UpdateSchedule();

				if( DataManager.IsDebug ) {
					Debug.Log( "TimeData: データを読み込みました。" );
				}
			}
		}
	}

	public void Save()
	{
		using( ES2Writer _wr = ES2Writer.Create( GetFileId() ) ) {
			// Folding the elapsed time into _sec before resetting _lastTime leaves Sec() unchanged
			// across the save.
			_sec = Sec();
			UpdateLastTime();

			SetVars( _wr, KEY_SEC, _sec );
			SetVars( _wr, KEY_LAST_TIME, _lastTime );
			SetVars( _wr, KEY_ENABLE, Enable );
			SetVars( _wr, KEY_IS_END, _isEnd );
			_wr.Save();

			if( DataManager.IsDebug ) {
				Debug.Log( "TimeData: データを保存しました。" );
			}
		}

		// hash更新
		DataManager.Instance.Security.GetByFile( this ).UpdateHash();
	}
}
