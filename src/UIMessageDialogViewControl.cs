/*
 * Message dialog that shows a one-button alert, a scrolling list of messages, or a two-button
 * question. It reports the answer through the close callback held by the base dialog. Create
 * builds a new instance from the MessageDialogView prefab in Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIMessageDialogViewControl クラス.
/// </summary>
public class UIMessageDialogViewControl : UIDialogViewControl {
	[SerializeField]
	protected Text _msgTxt;
	[SerializeField]
	protected MsgScrollerControl _msgScrollerCtl;

	[SerializeField]
	protected Text _yesTxt;

	[SerializeField]
	protected Text _noTxt;

	[SerializeField]
	protected UIButtonControl _yesBtn;

	[SerializeField]
	protected UIButtonControl _noBtn;

	/// <summary>
	/// When false, the buttons leave the dialog open and call _onClose directly instead of hiding
	/// it.
	/// </summary>
	public bool IsAutoClose = true;

	public static UIMessageDialogViewControl Create() {
		GameObject prefab = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/MessageDialogView" ));
		UIMessageDialogViewControl ret = prefab.GetComponent<UIMessageDialogViewControl>();
		return ret;
	}

	protected override void Start () {
		_msgTxt.text = string.Empty;
		base.Start();
	}

	public virtual void ShowAlert( string msg, Action<bool> onClose = null, string okStr = "OK" ) {
		Show( true, onClose );
		_msgTxt.text = msg;
		_yesBtn.SetVisible( false );
		_noBtn.SetVisible( true );
		_noTxt.text = okStr;
		// With the yes button hidden, the remaining button is moved to x 0 so it sits in the
		// center.
		Vector3 pos = _noBtn.transform.localPosition;
		pos.x = 0;
		_noBtn.transform.localPosition = pos;
	}

	/// <summary>
	/// _msgTxt serves as a scratch text to measure each message. Its preferred height plus 2 is
	/// stored in the entity before the text is cleared and the list goes to the scroller.
	/// </summary>
	public virtual void ShowAlert( List<MsgEntity> list, Action<bool> onClose = null, string okStr = "OK" ) {
		Show( true, onClose );
		for ( int i = 0; i < list.Count; i++ ) {
			_msgTxt.text = list[i].Msg;
			list[i].Height = _msgTxt.preferredHeight + 2.0f;
		}
		_msgTxt.text = string.Empty;
		_msgScrollerCtl.Show(false);
		_msgScrollerCtl.UpdateView( list );
		_yesBtn.SetVisible( false );
		_noBtn.SetVisible( true );
		_noTxt.text = okStr;
		Vector3 pos = _noBtn.transform.localPosition;
		pos.x = 0;
		_noBtn.transform.localPosition = pos;
	}

	public virtual void ShowDialog( string msg, Action<bool> onClose = null, string yesStr = "YES", string noStr = "NO" ) {
		Show( true, onClose );
		_msgTxt.text = msg;
		_yesBtn.SetVisible( true );
		_yesTxt.text = yesStr;
		_noBtn.SetVisible( true );
		_noTxt.text = noStr;
	}

	public void OnYes() {
		// Only the yes path sets the flag to true; OnNo passes whatever value the flag already
		// has.
		_isCloseFlg = true;
		if ( IsAutoClose ) {
			Hide( true );
		} else {
			if ( _onClose != null ) {
				_onClose( _isCloseFlg );
			}
		}
	}

	public void OnNo() {
		if ( IsAutoClose ) {
			Hide( true );
		} else {
			if ( _onClose != null ) {
				_onClose( _isCloseFlg );
			}
		}
	}
}
