/*
 * Shows the quest result: time and remaining HP count up, then stars fill in, a result sound
 * plays, and the dialog hides itself. RunPlay builds two DOTween sequences that run side by side
 * and keeps them in _twList. Pause, Resume, ClearTween and OnDestroy all act on that list. Each
 * new RunPlay first kills the previous tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;

/// <summary>
/// UIResultDialogViewControl クラス.
/// </summary>
public class UIResultDialogViewControl : UIDialogViewControl, IPauseControl {
	[SerializeField]
	protected Text _titleTxt;

	[SerializeField]
	protected Text _starTxt;

	[SerializeField]
	protected Text _scoreTitleTxt;

	[SerializeField]
	protected Text _scoreValueTxt;

	[SerializeField]
	protected Text _scoreStarTxt;

	protected List<Tween> _twList = new List<Tween>();

	protected override void Start() {
		base.Start();
		RectTransform rt = this.GetComponent<RectTransform>();
		rt.anchoredPosition = new Vector2( 0, 0 );
	}

	protected override void OnDestroy () {
		ClearTween();
		base.OnDestroy();
	}

	protected void ClearTween() {
		while( 0 < _twList.Count ) {
			// Kill(false) stops each tween without jumping it to its end, so completion callbacks
			// such as the auto hide do not run.
			_twList[0].Kill( false );
			_twList.RemoveAt( 0 );
		}
	}
	
	public void Pause() {
		for ( int i = 0; i < _twList.Count; i++ ) {
			_twList[i].Pause();
		}
	}

	public void Resume() {
		for ( int i = 0; i < _twList.Count; i++ ) {
			_twList[i].Play();
		}
	}

	public override void Show( bool isAnim, Action<bool> onClose = null ) {
		base.Show( isAnim, onClose );
	}

	public void RunPlay( float time, float hpRate, Action<bool> onClose = null ) {
		ClearTween();
		QuestDetailData dt = DataManager.Instance.Quest.SelectedDetail();
		string timeTitleStr = "TIME";
		string hpTitleStr = "HP";
		// hpRate is a fraction, so 0.75 becomes 75 for the percent display.
		double hpPer = hpRate * (float)100;
		int clearStarCnt = 1;
		int timeStarCnt = (int)dt.GetStarByTime( time );
		int hpStarCnt = (int)dt.GetStarByHpRate( hpRate );
		// One star for clearing plus the time and HP stars. For example, 2 time stars and 1 HP
		// star give 4, which also picks Result4 below.
		int starCnt = clearStarCnt + timeStarCnt + hpStarCnt;
		_starTxt.text = "QP".Color(Constants.CLR_TITLE) + "<size=2> </size>" + GetStarString( 0, 5 );
		_scoreTitleTxt.text = string.Empty;
		_scoreValueTxt.text = string.Empty;
		_scoreStarTxt.text = string.Empty;
		Show( true, onClose );
		Sequence sq = DOTween.Sequence();
		// The first sequence counts the time up over 0.5 seconds, then adds the HP row and counts
		// it up over another 0.5 seconds.
		sq.Append( DOVirtual.Float( 0, 1, 0.5f, (float rate)=> {
			_scoreTitleTxt.text = timeTitleStr;
			_scoreValueTxt.text = string.Format( "{0:0}SEC", time * rate );
		}));
		sq.Append( DOVirtual.Float( 0, 1, 0.5f, (float rate)=> {
			_scoreTitleTxt.text = timeTitleStr + "\n" + hpTitleStr;
			_scoreValueTxt.text = string.Format( "{0:0}SEC\n{1:0}%", time, hpPer * rate );
		}));
		_twList.Add( sq );
		bool isSound = false;
		sq = DOTween.Sequence();
		// The second sequence counts stars at 0.2 seconds each, so 4 stars take 0.8 seconds. It
		// then waits 2 seconds and hides the dialog.
		sq.Append( DOVirtual.Float( 0, starCnt, 0.2f * starCnt, (float value)=> {
			int cnt = (int)value;
			_starTxt.text = "QP".Color(Constants.CLR_TITLE) + GetStarString( cnt, 5 ).Color( cnt < 5 ? Constants.CLR_STD : Constants.CLR_MAX );
			int tmpCnt = 0;
			string tmpStr = string.Empty;
			// Row stars are what remains of cnt after the earlier groups. With 2 time stars, 1 HP
			// star and cnt 2, the time row shows 1 and the HP row gets min(1, -1), so it shows
			// none, since counts below 1 fill nothing.
			tmpCnt = Mathf.Min( timeStarCnt, cnt - clearStarCnt );
			tmpStr += GetStarString( tmpCnt, 2 ).Color( tmpCnt < 2 ? Constants.CLR_STD : Constants.CLR_MAX );
			tmpCnt = Mathf.Min( hpStarCnt, cnt - ( clearStarCnt + timeStarCnt ) );
			tmpStr += "\n"+ GetStarString( tmpCnt, 2 ).Color( tmpCnt < 2 ? Constants.CLR_STD : Constants.CLR_MAX );
			_scoreStarTxt.text = tmpStr;
			// The sound is picked from the final star total and played once, on the first update.
			// Totals outside 2 to 5 use Result1.
			if ( !isSound ) {
				SoundType type = SoundType.Result1;
				switch( starCnt ) {
				case 2: type = SoundType.Result2; break;
				case 3: type = SoundType.Result3; break;
				case 4: type = SoundType.Result4; break;
				case 5: type = SoundType.Result5; break;
				}

				SoundManager.Instance.PlaySound( type );
				isSound = true;
			}
		}).SetEase( Ease.Linear ));
		sq.AppendInterval( 2 );
		sq.OnComplete(()=> {
			Hide( true );
		});
		_twList.Add( sq );
	}

	/// <summary>
	/// Returns max characters: filled stars for positions up to cnt and empty stars after, e.g. cnt
	/// 2 with max 5 gives ★★☆☆☆.
	/// </summary>
	public string GetStarString(int cnt, int max) {
		string ret = string.Empty;
		for ( int i = 1; i <= max; i++ ) {
			if ( i <= cnt ) {
				ret += "★";
			} else {
				ret += "☆";
			}
		}
		return ret;
	}
}
