/*
 * Fills an equipment comparison dialog for a weapon, head, body or accessory item and sends the
 * equip choice back to the game UI. UpdateView checks the runtime type of the given owned-item
 * data, keeps it in _dt, and picks the two items to compare and a texture path pattern. The
 * generic UpdateView<T> writes names, levels, rarity, images and the button label, then passes the
 * compare entity to UpdateCompareView, which builds aligned text columns and lays them out from
 * the arrow column outward. OnEquip reads the stored _dt again, so UpdateView must have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// UIEquipDialogViewControl クラス.
/// </summary>
public class UIEquipDialogViewControl : UIDialogViewControl {
	[SerializeField]
	protected Image _weapon1Img;

	[SerializeField]
	protected Image _weapon2Img;

	[SerializeField]
	protected Text _name1Txt;

	[SerializeField]
	protected Text _name2Txt;


	[SerializeField]
	protected Text _titleTxt;

	[SerializeField]
	protected Text _val1Txt;

	[SerializeField]
	protected Text _val2Txt;

	[SerializeField]
	protected Text _rare1Txt;

	[SerializeField]
	protected Text _rare2Txt;

	[SerializeField]
	protected Text _arrowTxt;

	[SerializeField]
	protected Text _compareTxt;

	[SerializeField]
	protected Text _equipBtnTxt;

	/// <summary>
	/// Item shown by the last UpdateView call. OnEquip dispatches on its runtime type; while it is
	/// null, OnEquip reaches no equip handler but still closes the dialog.
	/// </summary>
	protected Data _dt;

	public void UpdateView( Data dt ) {
		DataManager dtMan = DataManager.Instance;
		PlayerData player = dtMan.Player;
		_dt = dt;

		// Weapons compare the player's current weapon with the offered one, and both images are
		// turned 45 degrees clockwise and drawn at double size.
		if ( _dt is OwnData<WeaponData> ) {
			OwnData<WeaponData> dt1 = (OwnData<WeaponData>)dt;
			this.UpdateView<WeaponData>( player.Weapon, dt1.Target, "Textures/Weapon/weapon_{0:000}" );
			_weapon1Img.rectTransform.rotation = Quaternion.Euler( new Vector3( 0.0f, 0.0f, -45.0f ) );
			_weapon1Img.rectTransform.localScale = new Vector3( 2.0f, 2.0f, 1.0f );
			_weapon2Img.rectTransform.rotation = Quaternion.Euler( new Vector3( 0.0f, 0.0f, -45.0f ) );
			_weapon2Img.rectTransform.localScale = new Vector3( 2.0f, 2.0f, 1.0f );
		} else if ( _dt is OwnData<HeadWearData> ) {
			HeadWearData def = dtMan.OwnHead.Default.Target;
			OwnData<HeadWearData> dt1 = (OwnData<HeadWearData>)dt;
			// When the offered head item is already equipped, the right side shows the default
			// head item, so the dialog previews taking it off.
			if ( dt1.IsEquip ) {
				this.UpdateView<HeadWearData>( (HeadWearData)player.Head, def, "Textures/Players/wear_head_{0:000}" );
			} else {
				this.UpdateView<HeadWearData>( (HeadWearData)player.Head, dt1.Target, "Textures/Players/wear_head_{0:000}" );
			}
		} else if ( _dt is OwnData<BodyWearData> ) {
			BodyWearData def = dtMan.OwnBody.Default.Target;
			OwnData<BodyWearData> dt1 = (OwnData<BodyWearData>)dt;
			if ( dt1.IsEquip ) {
				this.UpdateView<BodyWearData>( (BodyWearData)player.Body, def, "Textures/Players/wear_body_{0:000}" );
			} else {
				this.UpdateView<BodyWearData>( (BodyWearData)player.Body, dt1.Target, "Textures/Players/wear_body_{0:000}" );
			}
		} else if ( _dt is OwnData<AccWearData> ) {
			AccWearData def = dtMan.OwnAcc.Default.Target;
			OwnData<AccWearData> dt1 = (OwnData<AccWearData>)dt;
			// For accessories the left side is the offered item when it is equipped and the
			// default otherwise. Head and body instead put the player's current item on the left
			// in both cases.
			if ( dt1.IsEquip ) {
				this.UpdateView<AccWearData>( dt1.Target, def, "Textures/Players/wear_acc_{0:000}" );
			} else {
				this.UpdateView<AccWearData>( def, dt1.Target, "Textures/Players/wear_acc_{0:000}" );
			}
		}
	}

	protected void UpdateView<T>( T myTargetDt, T targetDt, string fmtStr )
		where T: StatusData, IEquipData {
		WeaponData w1 = myTargetDt as WeaponData;
		WeaponData w2 = targetDt as WeaponData;
		// An Id above zero counts as a real item. This flag only changes how the left name is
		// formatted; the right name is formatted as not equipped.
		bool isEquip = 0 < myTargetDt.Id;
		_name1Txt.text = string.Empty;
		_name1Txt.text += myTargetDt.GetNameString( true, isEquip );
		if ( myTargetDt.LevelType != EquipLevelType.NONE ) {
			_name1Txt.text += " "+myTargetDt.GetLvString(_name1Txt.fontSize, true, true);
		}
		// Only weapons have a type line, shrunk with GetSizeString at size 8 and placed under the
		// name.
		if ( w1 != null ) {
			_name1Txt.text += "\n"+ Utils.GetSizeString(w1.GetTypeString(true, true, "{0}"), 8);
		}
		_rare1Txt.text = myTargetDt.GetRareString( true );
		_name2Txt.text = string.Empty;
		_name2Txt.text += targetDt.GetNameString( true, false );
		if ( targetDt.LevelType != EquipLevelType.NONE ) {
			_name2Txt.text += " "+targetDt.GetLvString(_name2Txt.fontSize, true, true);
		}
		if ( w2 != null ) {
			_name2Txt.text += "\n"+ Utils.GetSizeString(w2.GetTypeString(true, true, "{0}"), 8);
		}
		_rare2Txt.text = targetDt.GetRareString( true );
		// Both images use the same pattern with the Id padded to three digits, e.g. Id 7 with the
		// weapon pattern loads Textures/Weapon/weapon_007.
		string resPath = string.Format( fmtStr, myTargetDt.Id );
		Texture2D tex = Resources.Load<Texture2D>( resPath );
		Utils.UI.LoadDotImage( _weapon1Img, tex, myTargetDt.Bounds );
		resPath = string.Format( fmtStr, targetDt.Id );
		tex = Resources.Load<Texture2D>( resPath );
		Utils.UI.LoadDotImage( _weapon2Img, tex, targetDt.Bounds );
		// A target with Id 0 or less is the default item, so the button shows the remove label
		// instead of the equip label.
		if ( 0 < targetDt.Id ) {
			_equipBtnTxt.text = "装備";
		} else {
			_equipBtnTxt.text = "はずす";
		}

		UpdateCompareView( myTargetDt.GetCompareStatusEntity( targetDt, true ) );
	}

	protected void UpdateCompareView( StatusCompareEntity et ) {
		string sp = "\n";
		string totalTitleStr = string.Empty;
		string total1Str = string.Empty;
		string total2Str = string.Empty;
		string arrowStr = string.Empty;
		string compareStr = string.Empty;
		// Each part adds one line to every column, so the five texts keep the same line count and
		// line up row by row. The compare value is colored by its sign.
		for ( int i = 0; i < et.List.Count; i++) {
			StatusComparePartEntity part = et.List[i];
			Color col = Constants.CLR_STD;
			if ( part.Type == SignType.MINUS ) {
				col = Constants.CLR_SIGN_MINUS;
			} else if ( part.Type == SignType.PLUS ) {
				col = Constants.CLR_SIGN_PLUS;
			}
			totalTitleStr += part.Title + sp;
			total1Str += part.Value1 + sp;
			total2Str += part.Value2 + sp;
			arrowStr += "→" + sp;
			compareStr += Utils.GetColorString(part.Compare, col) + sp;
		}
		_titleTxt.text = totalTitleStr;
		_val1Txt.text = total1Str;
		_val2Txt.text = total2Str;
		_arrowTxt.text = arrowStr;
		_compareTxt.text = compareStr;
		// Widths are set to the preferred text width before the positions below, because they all
		// read sizeDelta.x.
		UpdateTextSize( _titleTxt );
		UpdateTextSize( _val1Txt );
		UpdateTextSize( _val2Txt );
		UpdateTextSize( _arrowTxt );
		UpdateTextSize( _compareTxt );
		Vector2 pos = Vector2.zero;
		pos = _val1Txt.rectTransform.anchoredPosition;
		// Columns are placed outward from the arrow column, which is not moved. For example, an
		// arrow at x 100 with width 20 puts the first value at 100 - 10 - 12 = 78 and the second
		// value at 100 + 10 + 12 = 112.
		pos.x = _arrowTxt.rectTransform.anchoredPosition.x - _arrowTxt.rectTransform.sizeDelta.x * 0.5f - 12.0f;
		_val1Txt.rectTransform.anchoredPosition = pos;
		pos = _titleTxt.rectTransform.anchoredPosition;
		// Uses the first value's new position, so this must follow the line above; the gap is 25 -
		// 10 = 15 units beyond that column's width.
		pos.x = _val1Txt.rectTransform.anchoredPosition.x - _val1Txt.rectTransform.sizeDelta.x - 25.0f + 10.0f;
		_titleTxt.rectTransform.anchoredPosition = pos;
		pos = _val2Txt.rectTransform.anchoredPosition;
		pos.x = _arrowTxt.rectTransform.anchoredPosition.x + _arrowTxt.rectTransform.sizeDelta.x * 0.5f + 12.0f;
		_val2Txt.rectTransform.anchoredPosition = pos;
		pos = _compareTxt.rectTransform.anchoredPosition;
		// The compare column follows the second value's width plus 5 units.
		pos.x = _val2Txt.rectTransform.anchoredPosition.x + _val2Txt.rectTransform.sizeDelta.x + 5.0f;
		_compareTxt.rectTransform.anchoredPosition = pos;
	}

	protected void UpdateTextSize( Text text ) {
		Vector2 size = text.rectTransform.sizeDelta;
		size.x = text.preferredWidth;
		text.rectTransform.sizeDelta = size;
	}

	/// <summary>
	/// Passes the owned item's Idx to the UICtl handler for its type, then sets _isCloseFlg before
	/// calling Hide.
	/// </summary>
	public void OnEquip() {
		if ( _dt is OwnData<WeaponData> ) {
			OwnData<WeaponData> dt = (OwnData<WeaponData>)_dt;
			GameAccessControl.Instance.UICtl.OnEquipWeapon( dt.Idx );
		} else if ( _dt is OwnData<HeadWearData> ) {
			OwnData<HeadWearData> dt = (OwnData<HeadWearData>)_dt;
			GameAccessControl.Instance.UICtl.OnEquipHead( dt.Idx );
		} else if ( _dt is OwnData<BodyWearData> ) {
			OwnData<BodyWearData> dt = (OwnData<BodyWearData>)_dt;
			GameAccessControl.Instance.UICtl.OnEquipBody( dt.Idx );
		} else if ( _dt is OwnData<AccWearData> ) {
			OwnData<AccWearData> dt = (OwnData<AccWearData>)_dt;
			GameAccessControl.Instance.UICtl.OnEquipAcc( dt.Idx );
		}
		_isCloseFlg = true;
		Hide( true );
	}
}
