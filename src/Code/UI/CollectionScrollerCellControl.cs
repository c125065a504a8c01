/*
 * Scroll cell for the collection list; for weapon collection data it writes the collected count
 * into the name text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CollectionScrollerCellControl : ScrollerCellControl 
{
	[SerializeField]
	protected Text _nameTxt = null, _lvTxt = null;
	
	[SerializeField]
	protected Image _showImg = null;
	
	protected Image _img;
	
	protected override void Awake()
	{
		base.Awake();
		
		// The Image is present because of RequireComponent on the class.
		_img = this.GetComponent<Image>();
	}
	
	public override void UpdateView()
	{
		base.UpdateView();
		DataManager dMng = DataManager.Instance;
		PlayerData plDt = dMng.Player;
		
		Vector3 pos = _showImg.rectTransform.localPosition;
		string subStr = string.Empty;
		// Only CollectionData<WeaponData> is handled, so other data types leave the cell's texts
		// as they were.
		if( _dt is CollectionData<WeaponData> )
		{
			CollectionData<WeaponData> dt = _dt as CollectionData<WeaponData>;
			
			WeaponData useDt = dt.Target;
			
			pos.y = -5;
			subStr = useDt.GetNameString( true, false ) + " ";
			
			_nameTxt.text = dt.Count.ToString();
		}
	}
}
