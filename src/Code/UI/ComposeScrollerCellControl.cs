/*
 * Draws one candidate in the compose list: its name, level, status, rarity, the max-level gain it
 * would give the base item, its sprite and its selection state. The parent ComposeScrollerControl
 * supplies the base item and the selection. UpdateView dispatches on the concrete OwnData type to
 * the weapon overload or to the generic wear overload. OnSelect toggles this item's index in the
 * parent, which rebuilds the parent's view, and then re-binds this cell.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ComposeScrollerCellControl : ScrollerCellControl 
{
	[SerializeField]
	protected Text _nameTxt = null, _infoTxt = null, _rareTxt = null, _amountTxt = null;
	
	[SerializeField]
	protected Image _showImg = null;
	
	[SerializeField]
	protected UIButtonControl _selectBtn = null;
	
	[SerializeField]
	protected Image _selectImg = null;
	[SerializeField]
	public Image _selectBgImg = null;
	
	protected Image _img;	
	protected override void Awake()
	{
		_img = this.GetComponent<Image>();
	
		base.Awake();
	}
	
	public override void UpdateView()
	{
		base.UpdateView();
		
		DataManager dMng = DataManager.Instance;
		PlayerData dt = dMng.Player;
		
		ComposeScrollerControl ctl = ParentCtl as ComposeScrollerControl;
		
		// BaseData is cast with `as` to the same OwnData type as this cell's data, so a different
		// type yields a null baseDt.
		Data baseDt = ctl.BaseData;
		
		if( _dt is OwnData<WeaponData> )
		{
			UpdateView( (OwnData<WeaponData>)_dt, baseDt as OwnData<WeaponData> );
		}
		else if( _dt is OwnData<HeadWearData> )
		{
			UpdateView<HeadWearData>( (OwnData<HeadWearData>)_dt, baseDt as OwnData<HeadWearData> );
		}
		else if( _dt is OwnData<BodyWearData> )
		{
			UpdateView<BodyWearData>( (OwnData<BodyWearData>)_dt, baseDt as OwnData<BodyWearData> );
		}
		else if( _dt is OwnData<AccWearData> )
		{
			UpdateView<AccWearData>( (OwnData<AccWearData>)_dt, baseDt as OwnData<AccWearData> );
		}
	}
	protected void UpdateView( OwnData<WeaponData> dt, OwnData<WeaponData> baseDt )
	{
		ComposeScrollerControl ctl = (ComposeScrollerControl)ParentCtl;
		
		WeaponData useDt = dt.Target as WeaponData;
		_nameTxt.text = useDt.GetNameString( true, dt.IsEquip );
		
		if( useDt.LevelType != EquipLevelType.NONE )
		{
			_nameTxt.text += " " + useDt.GetLvString( _nameTxt.fontSize, true, true );
		}
		_infoTxt.text = useDt.GetStatusString();
		_rareTxt.text = useDt.GetRareString();
		
		// The shown gain comes from the candidate's GetComposeLevel against the base item's
		// target, e.g. "+最大LV3".
		string lvStr = string.Format( "+最大LV{0}", useDt.GetComposeLevel( baseDt.Target ) );
		_amountTxt.text = lvStr;
		
		// A candidate with the same item Id as the base item is drawn in CLR_UPDATE.
		if( dt.Target.Id == baseDt.Target.Id )
		{
			_amountTxt.color = Constants.CLR_UPDATE;
		}
		else
		{
			_amountTxt.color = Constants.CLR_STD;
		}
		
		string path = string.Format( "Textures/Weapon/weapon_{0:000}", useDt.Id );
		Texture2D tex = Resources.Load<Texture2D>( path );
		Utils.UI.LoadDotImage( _showImg, tex, useDt.Bounds );
		
		// The weapon sprite is tilted 45 degrees clockwise and its scale is reset to 1.
		_showImg.rectTransform.rotation = Quaternion.Euler( new Vector3( 0, 0, -45 ) );
		_showImg.rectTransform.localScale = new Vector3( 1, 1, 1 );

		_selectImg.enabled = ctl.IsSelected( dt.Idx );
		_selectBgImg.enabled = _selectImg.enabled;
		// A selected item keeps its button enabled so it can be deselected. An unselected item is
		// enabled only if it is not equipped, fewer than the maximum are selected and the base
		// item is below its compose level limit.
		_selectBtn.Enable = _selectImg.enabled == true || ( dt.IsEquip == false && ctl.IsSelectedLimit == false && ctl.IsLvLimit == false );
	}
	protected void UpdateView<T>( OwnData<T> dt, OwnData<T> baseDt ) where T : IEquipData
	{
		ComposeScrollerControl ctl = (ComposeScrollerControl)ParentCtl;
		// The cast goes through object because T is only constrained to IEquipData; a Target that
		// is not a WearData gives null.
		WearData useDt = (object)dt.Target as WearData;
		
		string type = string.Empty;
		
		Vector3 pos = _showImg.rectTransform.localPosition;
		// type picks the texture name, e.g. a body item with Id 7 loads
		// Textures/Players/wear_body_007.
		if( ( useDt ) is HeadWearData )
		{
			type = "head";
			pos.y = -5;
		}
		else if( ( useDt ) is BodyWearData )
		{
			type = "body";
			pos.y = 16;
		}
		else if( ( useDt ) is AccWearData )
		{
			type = "acc";
			pos.y = 0;
		}
		
		_nameTxt.text = useDt.GetNameString( true, dt.IsEquip );
		
		if( useDt.LevelType != EquipLevelType.NONE )
		{
			_nameTxt.text += " " + useDt.GetLvString( _nameTxt.fontSize, true, true );
		}
		_infoTxt.text = useDt.GetStatusString();
		_rareTxt.text = useDt.GetRareString();
		
		string lvStr = string.Format( "+最大LV{0}", useDt.GetComposeLevel( (IEquipData)baseDt.Target ) );
		_amountTxt.text = lvStr;
		
		if( dt.Target.Id == baseDt.Target.Id )
		{
			_amountTxt.color = Constants.CLR_UPDATE;
		}
		else
		{
			_amountTxt.color = Constants.CLR_STD;
		}
		
		string path = string.Format( "Textures/Players/wear_{0}_{1:000}", type, useDt.Id );
		Texture2D tex = Resources.Load<Texture2D>( path );
		// Wear sprites are sized to 32x32 before the image is loaded.
		_showImg.rectTransform.sizeDelta = new Vector2( 32, 32 );
		Utils.UI.LoadDotImage( _showImg, tex, useDt.Bounds );
		
		_selectImg.enabled = ctl.IsSelected( dt.Idx );
		_selectBgImg.enabled = _selectImg.enabled;
		_selectBtn.Enable = _selectImg.enabled == true || ( dt.IsEquip == false && ctl.IsSelectedLimit == false && ctl.IsLvLimit == false );
	}

	public void OnSelect()
	{
		if( _dt == null ) return;
		
		ComposeScrollerControl ctl = (ComposeScrollerControl)ParentCtl;
		
		if( _dt is OwnData<WeaponData> )
		{
			OwnData<WeaponData> data = _dt as OwnData<WeaponData>;
			
			ctl.ToggleSelect( data.Idx );
		}
		else if( _dt is OwnData<HeadWearData> )
		{
			OwnData<HeadWearData> data = _dt as OwnData<HeadWearData>;
			
			ctl.ToggleSelect( data.Idx );
		}
		else if( _dt is OwnData<BodyWearData> )
		{
			OwnData<BodyWearData> data = _dt as OwnData<BodyWearData>;
			
			ctl.ToggleSelect( data.Idx );
		}
		else if( _dt is OwnData<AccWearData> )
		{
			OwnData<AccWearData> data = _dt as OwnData<AccWearData>;
			
			ctl.ToggleSelect( data.Idx );
		}
		
		// Re-binding refreshes this cell with its new selection state.
		SetData( _dt );
	}
}
