/*
 * Base class for a tab header. In Awake it finds the owning UITabViewControl, initialises each
 * view's tab button, copies the colours onto it and subscribes to its events; OnDestroy
 * unsubscribes. When a button is selected, the group selects that tab and unselects all the
 * others. When a button reports an update, the group calls UpdateView, which subclasses fill in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITabGroupControl : UIFadeControl
{
	[SerializeField, Space(10)]
	protected UITabViewControl Parent;

	[Space(10)]
	public Color UnselectColor = new Color( 0.9f, 0.9f, 0.9f );
	public Color SelectColor = Color.white;


	protected override void Awake()
	{
		base.Awake();


		if( this.Parent == null ) {
			// GetComponentInParent also checks this object itself.
			this.Parent = this.GetComponentInParent<UITabViewControl>();
		}
		if( this.Parent != null ) {
			var list = this.Parent.ViewList;
			for( int i=0; i<list.Count; i++ ) {
				var view = list[ i ];
				view.BtnCtl.Init();
				view.BtnCtl.OnUpdate += this.OnUpdateBtn;
				view.BtnCtl.OnSelected += this.OnSelectedBtn;
				view.BtnCtl.SelectColor = this.SelectColor;
				view.BtnCtl.UnselectColor = this.UnselectColor;
			}
		}
	}
	protected virtual void OnDestroy()
	{
		if( this.Parent != null ) {
			var list = this.Parent.ViewList;
			for( int i=0; i<list.Count; i++ ) {
				var view = list[ i ];
				view.BtnCtl.OnUpdate -= this.OnUpdateBtn;
				view.BtnCtl.OnSelected -= this.OnSelectedBtn;
			}
		}
	}

	/// <summary>
	/// Requires Parent to be non-null.
	/// </summary>
	public void UnselectTabAll( bool isAnim )
	{
		var list = this.Parent.ViewList;
		for( int i=0; i<list.Count; i++ ) {
			this.UnselectTab( i, isAnim );
		}
	}


	protected virtual void SelectTab( int idx, bool isAnim )
	{
		var list = this.Parent.ViewList;
		if( 0 <= idx && idx < list.Count ) {
			var view = list[ idx ];
			view.BtnCtl.SelectTab( isAnim );
		}
	}
	protected virtual void UnselectTab( int idx, bool isAnim )
	{
		var list = this.Parent.ViewList;
		if( 0 <= idx && idx < list.Count ) {
			var view = list[ idx ];
			view.BtnCtl.UnselectTab( isAnim );
		}
	}

	public virtual void UpdateView()
	{
	}

	protected void OnUpdateBtn( TabButtonControl ctl )
	{
		this.UpdateView();
	}
	protected void OnSelectedBtn( TabButtonControl ctl )
	{
		var list = this.Parent.ViewList;
		// If the button's view is not in the list, IndexOf returns −1 and every tab is unselected.
		var idx = list.IndexOf( ctl.ViewCtl );
		for( int i=0; i<list.Count; i++ ) {
			if( idx == i ) {
				this.SelectTab( i, true );
			} else {
				this.UnselectTab( i, true );
			}
		}
	}
}
