/*
 * Shows the selected quest's name with a fade-in and fades it out again after two seconds. The
 * fade comes from the required UIFadeControl, which is read in Start, so Show and Hide need Start
 * to have run. The pending hide tween is kept in _twList for Pause, Resume and cleanup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// UIStartDialogViewControl クラス.
/// </summary>
[RequireComponent(typeof(UIFadeControl))]
public class UIStartDialogViewControl : MonoBehaviour, IPauseControl {
	[SerializeField]
	protected Text _titleTxt;

	protected List<Tween> _twList = new List<Tween>();

	public UIFadeControl FadeCtl {
		get;
		protected set;
	}

	protected virtual void Start() {
		FadeCtl = this.GetComponent<UIFadeControl>();
	}

	protected virtual void OnDestroy() {
		ClearTween();
	}

	protected void ClearTween() {
		while( 0 < _twList.Count ) {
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

	public void Show( bool isAnim ) {
		ClearTween();
		QuestData dt = DataManager.Instance.Quest.SelectedQuest();
		_titleTxt.text = dt.Name;
		FadeCtl.Show( isAnim, null );
		Sequence sq = DOTween.Sequence();
		sq.AppendInterval( 2 );
		sq.OnComplete(()=> {
			Hide( true );
		});
		_twList.Add( sq );
	}

	/// <summary>
	/// Clears the tweens first, so a pending auto hide cannot fire after a manual one.
	/// </summary>
	public void Hide( bool isAnim ) {
		ClearTween();
		FadeCtl.Hide( isAnim, null );
	}
}
