/*
 * A tab group that keeps the selected tab button in a forward container at y −4 and the others in
 * a back container at y −10. It lays out the visible buttons from left to right and shows a pause
 * or start icon based on the game's pause setting. OnPause and OnClose pass the request on to the
 * UI controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISubTabGroupControl : UITabGroupControl
{
	[SerializeField, Space(10)]
	protected RectTransform _forwardTabsTf;
	[SerializeField]
	protected RectTransform _backTabsTf;

	[SerializeField]
	protected Image _pauseImg;
	[SerializeField]
	protected Image _startImg;

	protected override void Awake()
	{
		base.Awake();

		// By this point base.Awake has found Parent and subscribed to the buttons; here every
		// button is moved to the back container first, and then the first tab is selected.
		if( this.Parent != null ) {
			var list = this.Parent.ViewList;
			for( int i=0; i<list.Count; i++ ) {
				var view = list[ i ];
				view.BtnCtl.transform.SetParent( this._backTabsTf );

				if( i == 0 ) {
					this.SelectTab( i, false );
				} else {
					this.UnselectTab( i, false );
				}
			}
			this.UpdateView();
		}
	}

	protected override void SelectTab( int idx, bool isAnim )
	{
		var list = this.Parent.ViewList;
		if( 0 <= idx && idx < list.Count ) {
			var view = list[ idx ];
			var tf = view.BtnCtl.GetComponent<RectTransform>();

			var pos = tf.localPosition;
			pos.y = -4;
			tf.localPosition = pos;

			view.BtnCtl.SelectTab( isAnim );
			// Reparenting sets the selected button apart from the rest; without a forward
			// container it stays in the back one.
			if( this._forwardTabsTf != null ) {
				tf.SetParent( this._forwardTabsTf );
			}
		}

		this.UpdatePauseView();
	}
	protected override void UnselectTab( int idx, bool isAnim )
	{
		var list = this.Parent.ViewList;
		if( 0 <= idx && idx < list.Count ) {
			var view = list[ idx ];
			var tf = view.BtnCtl.GetComponent<RectTransform>();

			var pos = tf.localPosition;
			pos.y = -10;
			tf.localPosition = pos;

			view.BtnCtl.UnselectTab( isAnim );
			if( this._backTabsTf != null ) {
				tf.SetParent( this._backTabsTf );
			}
		}
	}

	public override void UpdateView()
	{
		var list = this.Parent.ViewList;
		var posX = 0.0f;
		// Only visible buttons take a slot, 60 units apart: if the middle one of three is hidden,
		// the other two sit at 0 and 60.
		for( int i=0; i<list.Count; i++ ) {
			var btn = list[ i ].BtnCtl;
			btn.UpdateView();

			if( btn.Visible ) {
				btn.RectTransform.AnchoredPositionX( posX );
				posX += 60;
			}
		}

		this.UpdatePauseView();
	}

	protected virtual void UpdatePauseView()
	{
		var dm = DataManager.Instance;
		// While paused the start icon is shown, otherwise the pause icon.
		if( dm.Game.IsSettingPause ) {
			this._startImg.enabled = true;
			this._pauseImg.enabled = false;
		} else {
			this._startImg.enabled = false;
			this._pauseImg.enabled = true;
		}
	}


	public void OnPause()
	{
		GameAccessControl.Instance.UICtl.OnTogglePause();
		// The icon is refreshed after the toggle so it shows the new pause state.
		this.UpdatePauseView();
	}
	public void OnClose()
	{
		GameAccessControl.Instance.UICtl.OnRootTabClose();
	}
}
