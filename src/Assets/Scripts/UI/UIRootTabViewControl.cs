/*
 * Slides the root tab panel between an off-screen Y and an on-screen Y, and moves the special
 * button group and the camera to match. Hide waits to call base.Hide until the slide-out finishes,
 * and it also unselects every root tab.
 */
using UnityEngine;
using DG.Tweening;

public class UIRootTabViewControl : UITabViewControl, IFade
{
	[SerializeField]
	protected UIRootTabGroupControl _rootTabGrpCtl;
	[SerializeField]
	protected UIFadeControl _spBtnGrpCtl;

	protected readonly Vector2 POS_OUT = new Vector2( 0.0f, -310.0f );
	protected readonly Vector2 POS_IN = new Vector2( 0.0f, 40.0f );

	protected override void Awake()
	{
		base.Awake();

		var render = this.GetComponent<RectTransform>();
		this.Hide( false );
	}

	private Tween _tw;
	protected void ClearTween()
	{
		if( this._tw != null ) {
			this._tw.Kill( false );
			this._tw = null;
		}
	}
	public override void Show( bool isAnim )
	{
		var render = this.GetComponent<RectTransform>();
		var pos = POS_IN;

		base.Show( isAnim );
		this.ClearTween();

		if( isAnim ) {
			// The duration grows with distance at 1280 units per second, so the full 350-unit trip
			// takes about 0.27 s and a shorter trip takes less.
			float dt = Vector2.Distance( render.anchoredPosition, pos ) / 1280.0f;
			this._tw = render.DOAnchorPosY( pos.y, dt );
		} else {
			render.anchoredPosition = pos;
		}

		// The special buttons sit higher while the panel is open; showing them again applies the
		// new position if they are already visible.
		var spPos = this._spBtnGrpCtl.PositionIn;
		spPos.y = 252.0f;
		this._spBtnGrpCtl.PositionIn = spPos;
		if( this._spBtnGrpCtl.Visible ) {
			this._spBtnGrpCtl.Show( isAnim, null );
		}

		// Skipped when no GameAccessControl instance exists.
		if( GameAccessControl.Instance != null ) {
			GameAccessControl.Instance.CameraCtl.RunUpPos( isAnim );
		}
	}
	public override void Hide( bool isAnim )
	{
		var render = this.GetComponent<RectTransform>();
		var pos = POS_OUT;

		this.ClearTween();
		if( isAnim ) {
			float dt = Vector2.Distance( render.anchoredPosition, pos ) / 1280.0f;
			// The view stays visible and interactive during the slide; if Show kills this tween
			// first, OnComplete never fires and the view is not hidden.
			this._tw = render.DOAnchorPosY( pos.y, dt ).OnComplete( () => {
				base.Hide( isAnim );
			} );
		} else {
			render.anchoredPosition = pos;
			base.Hide( isAnim );
		}

		var spPos = this._spBtnGrpCtl.PositionIn;
		spPos.y = 40.0f;
		this._spBtnGrpCtl.PositionIn = spPos;
		if( this._spBtnGrpCtl.Visible ) {
			this._spBtnGrpCtl.Show( isAnim, null );
		}

		this._rootTabGrpCtl.UnselectTabAll( isAnim );


		if( GameAccessControl.Instance != null ) {
			GameAccessControl.Instance.CameraCtl.RunDefPos( isAnim );
		}
	}
}
