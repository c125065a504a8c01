/*
 * Base view that is shown and hidden through the alpha and raycast blocking of its CanvasGroup,
 * not by deactivating the GameObject, with Visible tracking the last call. Init only activates the
 * GameObject.
 */
using UnityEngine;

[RequireComponent( typeof( CanvasGroup ) )]
public class UIViewControl : MonoBehaviour
{
	[SerializeField]
	public TabButtonControl BtnCtl;

	[HideInInspector]
	public UITabViewControl ParentTab;

	private CanvasGroup _innerGrp;
	protected CanvasGroup _grp
	{
		get {
			if( this._innerGrp == null ) {
				this._innerGrp = this.GetComponent<CanvasGroup>();
			}
			return this._innerGrp;
		}
	}

	protected bool _isVisible = false;
	public bool Visible
	{
		get { return this._isVisible; }
	}


	protected virtual void Awake()
	{
		// GetComponentInParent also checks this object, so a UITabViewControl finds itself here.
		this.ParentTab = this.GetComponentInParent<UITabViewControl>();
	}

	public virtual void Init()
	{
		this.gameObject.SetActive( true );
	}

	public virtual void Show( bool isAnim )
	{
		this._grp.alpha = 1.0f;
		this._grp.blocksRaycasts = true;
		this._isVisible = true;
	}
	public virtual void Hide( bool isAnim )
	{
		this._grp.alpha = 0.0f;
		this._grp.blocksRaycasts = false;
		this._isVisible = false;
	}
}
