/*
 * A container view that owns a list of child views and shows one at a time, chosen by their tab
 * buttons or by ChangeTab. Awake initialises every child, hides them all and hides the container.
 * Show brings back the last selected tab, and ChangeTab on a hidden container records the index
 * and then shows it. Each Show refreshes the header's UITabGroupControl, and OnUpdateVisible fires
 * after every Show and Hide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITabViewControl : UIViewControl
{
	[SerializeField]
	protected List<UIViewControl> _viewList = new List<UIViewControl>();
	public List<UIViewControl> ViewList { get { return this._viewList; } }

	[HideInInspector]
	public UIHeaderControl Header;

	protected UITabGroupControl _tabGrp;


	/// <summary>
	/// −1 means no tab is selected; LastView then falls back to the first view, or returns null
	/// when the list is empty.
	/// </summary>
	protected int _lastIdx = -1;
	public UIViewControl LastView
	{
		get { return 0 < this._viewList.Count ? this._viewList[ 0 <= this._lastIdx ? this._lastIdx : 0 ] : null; }
	}


	protected override void Awake()
	{
		var render = this.GetComponent<RectTransform>();
		var pos = render.anchoredPosition;
		// Only X is reset to 0; Y keeps its value from the scene.
		pos.x = 0.0f;
		render.anchoredPosition = pos;

		this.Init();

		this.Header = this.GetComponentInChildren<UIHeaderControl>();
		// The tab group must be on the same object as the header found among the children.
		this._tabGrp = this.Header.GetComponent<UITabGroupControl>();

		for( int i=0; i<this._viewList.Count; i++ ) {
			var ctl = this._viewList[ i ];
			ctl.Init();

			if( ctl.BtnCtl != null ) {
				ctl.BtnCtl.OnSelected += this.OnSelected;
			}
			this.UnselectView( i, false );
		}

		this.Hide( false );
	}
	protected virtual void OnDestroy()
	{
		for( int i=0; i<this._viewList.Count; i++ ) {
			var ctl = this._viewList[ i ];
			if( ctl.BtnCtl != null ) {
				ctl.BtnCtl.OnSelected -= this.OnSelected;
			}
		}
	}

	protected virtual void Start()
	{
	}

	public override void Show( bool isAnim )
	{
		base.Show( isAnim );

		int idx = this._lastIdx;
		if( idx < 0 ) { 
			idx = 0;
		}

		this._tabGrp.UpdateView();
		// Runs without animation; because _lastIdx already equals idx, ChangeTab hides that view
		// and then shows it again.
		ChangeTab( idx, false );

		this.OnUpdateVisible( this );
	}

	public override void Hide( bool isAnim )
	{
		base.Hide( isAnim );

		this.OnUpdateVisible( this );
	}

	public virtual void ChangeTab( int idx )
	{
		this.ChangeTab( idx, true );
	}
	public virtual void ChangeTab( int idx, bool isAnim )
	{
		// Show calls back into ChangeTab after base.Show marks the container visible, so this
		// branch only records the index.
		if( this._isVisible == false ) {
			this.UnselectView( this._lastIdx, isAnim );
			this._lastIdx = idx;
			this.Show( isAnim );

		} else {
			this.UnselectView( this._lastIdx, isAnim );
			if( 0 <= idx && idx < this._viewList.Count ) {
				this._lastIdx = idx;
				this.SelectView( this._lastIdx, isAnim );

			} else {
				// An out-of-range index leaves no view shown.
				this._lastIdx = -1;
			}
		}
	}


	protected virtual void SelectView( int idx, bool isAnim )
	{
		this.Header.ClearText();

		if( 0 <= idx && idx < this._viewList.Count ) {
			this._viewList[ idx ].Show( isAnim );
		}
	}
	protected virtual void UnselectView( int idx, bool isAnim )
	{
		if( 0 <= idx && idx < this._viewList.Count ) {
			this._viewList[ idx ].Hide( isAnim );
		}
	}


	/// <summary>
	/// Starts as an empty handler, so invoking it needs no null check.
	/// </summary>
	public System.Action<UITabViewControl> OnUpdateVisible = ( UITabViewControl obj ) => {};
	protected virtual void OnSelected( TabButtonControl ctl )
	{
		int idx = this._viewList.IndexOf( ctl.ViewCtl );
		this.ChangeTab( idx );

		Debug.Log( $"タブ{idx}に変更されました。" );
	}
}
