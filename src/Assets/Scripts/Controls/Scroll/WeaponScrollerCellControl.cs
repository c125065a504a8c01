/*
 * Fills one scroll-list cell for an owned weapon and routes that cell's buttons to the game UI.
 * UpdateView runs the base refresh, then writes the weapon's texts, sprite, level-up cost and
 * equip background. It ends by calling UpdateLimitView with the owned-weapon list's over-limit
 * flag, which swaps between the level-up button and an info label. Each handler casts the cell
 * data to owned weapon data, calls the shared UI control, and re-applies SetData where the cell
 * must redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponScrollerCellControl : EquipScrollerCellControl
{
	[SerializeField]
	protected CanvasGroup _infoBtnGrp;
	[SerializeField]
	protected UITextControl _infoBtnTxt;

	protected override void Awake()
	{
		base.Awake();
		if (_infoBtnGrp != null) {
			// Moves the info group 30 units left, the same offset the base Awake gives the sell
			// button.
			_infoBtnGrp.GetComponent<RectTransform>().AnchoredPositionX(-30f);
		}
	}
	
	public override void UpdateView ()
	{
		base.UpdateView();
		// When the data is not owned weapon data, the cast yields null and the weapon-specific
		// drawing is skipped.
		OwnData<WeaponData> ownDt = _dt as OwnData<WeaponData>;
		if (ownDt == null) {
			return;
		}
		if (ownDt.Target == null) {
			return;
		}
		DataManager dm = DataManager.Instance;
		PlayerData p = dm.Player;
		WeaponData t = ownDt.Target;
	
		OwnControlData<WeaponData> ownCtl = dm.OwnWeapon;

		Image img = _lvupBtn.GetComponent<Image>();

		// 画像
		string showImgPath = string.Format("Textures/Weapon/weapon_{0:000}", t.Id);
		// The path is cached, so a sprite loads only when the weapon id changes; for example, id 7
		// gives "Textures/Weapon/weapon_007". The -45 degree tilt is applied once the asynchronous
		// load finishes.
		if (_showImgPath != showImgPath) {
			Utils.UI.LoadAsyncDotImage(_showImg, showImgPath, t.Bounds, () => {
				_showImg.rectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, -45f));
			});
			_showImgPath = showImgPath;
		}

		CollectionData<WeaponData> collect = dm.CollectionWeapon.GetById(t.Id);
		_nameTxt.text = t.GetNameString(true, ownDt.IsEquip) + 
			" " + t.GetLvString(_nameTxt.fontSize);
		_infoTxt.text = t.GetTypeString(true) + "\n";
		_infoTxt.text += t.GetStatusString(true);
		_rareTxt.text = t.GetRareString(true);
		_sellTxt.Text.text = dm.GoldAmount.GetAmountString(t.SellGold);
		
		if (_favTxt != null) {
			_favTxt.text = ownDt.IsFavorite ? "★" : "☆";
		}

		_equipImg.enabled = ownDt.IsEquip;

		// Weapons of the COUNT level type level up by clearing stages, so they show the info label
		// instead of a gold cost.
		if (t.LevelType != EquipLevelType.COUNT) {
			if (t.IsNext) {
				WeaponData nextWeaponDt = t.Next as WeaponData;
				// The cost shown is the next level's TargetGold, and it is drawn in error style
				// whenever level-up is not allowed.
				_lvupBtn.Enable = t.IsLevelup();
				_amountTxt.Text.text = dm.GoldAmount.GetAmountString(nextWeaponDt.TargetGold);
				_amountTxt.IsError = !_lvupBtn.Enable;
			}
			else {
				_lvupBtn.Enable = false;
				_amountTxt.Text.text = "-";
				_amountTxt.IsError = false;
			}
		}
		else {
			// ステージクリアでレベルアップ
			_infoBtnTxt.Text.text = "レベルアップ\n(ステージクリア)";
			// Resizes the info group so it fits the two-line text.
			_infoBtnGrp.GetComponent<RectTransform>().FitChildrenText();
		}
		_lvupBtn.UpdateView();

		if (ownDt.IsEquip) {
			ShowEquip(false);
		}
		else {
			HideEquip(false);
		}

		// This must run last, because it sets the final visibility of the buttons the steps above
		// filled in.
		UpdateLimitView(ownCtl.IsLimitOver, ownDt.IsSell);
	}

	public override void UpdateLimitView (bool isLimit, bool isSell)
	{
		base.UpdateLimitView (isLimit, isSell);
		OwnData<WeaponData> ownDt = _dt as OwnData<WeaponData>;
		if (ownDt == null) {
			return;
		}
		if (ownDt.Target == null) {
			return;
		}
		DataManager dm = DataManager.Instance;
		PlayerData p = dm.Player;
		WeaponData t = ownDt.Target;
		OwnControlData<WeaponData> ownCtl = dm.OwnWeapon;

		// The base call has already hidden the level-up and equip buttons and shown the sell
		// button in limit mode. Here only the info group is hidden.
		if (isLimit) {
			_infoBtnGrp.alpha = 0;
		}
		else {
			if (t.LevelType != EquipLevelType.COUNT) {
				_infoBtnGrp.alpha = 0;
			}
			else {
				// ステージクリアでレベルアップ
				_lvupBtn.SetVisible(false);
				// Only the alpha changes, so the info group is hidden or shown without any layout
				// change.
				_infoBtnGrp.alpha = 1;
			}
		}
	}

// --------------------------------------------------------------------------------
// プロトコル

	public override void OnEquip ()
	{
		if (_dt == null) {
			return;
		}
		OwnData<WeaponData> ownDt = _dt as OwnData<WeaponData>;
		// An equipped weapon cannot be unequipped from here, so the button shakes instead of
		// opening the equip dialog.
		if (ownDt.IsEquip) {
			// 外すことはできない
			_equipBtnCtl.RunShake();
			return;
		}
		GameAccessControl.Instance.UICtl.ShowEquipDialog(ownDt);
	}

	public override void OnLevelup ()
	{
		if (_dt == null) {
			return;
		}
		OwnData<WeaponData> ownDt = _dt as OwnData<WeaponData>;
		GameAccessControl gac = GameAccessControl.Instance;
		GameUIControl uiCtl = gac.UICtl;
		// The level-up goes through the weapon's list index. SetData then redraws the cell, and
		// ReleaseCompose checks the resulting level against its maximum.
		uiCtl.OnLevelupWeapon(ownDt.Idx);

		// 表示更新
		SetData(_dt);

		// 合成解放
		ReleaseCompose(ownDt.Target.Level);
	}

	public override void OnDetail ()
	{
		if (_dt == null) {
			return;
		}
		OwnData<WeaponData> ownDt = _dt as OwnData<WeaponData>;
		GameAccessControl gac = GameAccessControl.Instance;
		GameUIControl uiCtl = gac.UICtl;
		// The parent scroller is refreshed after the dialog closes, whatever the answer.
		uiCtl.ShowDetailDialog(ownDt, (isYes) => {
			ParentCtl.UpdateView();
		});
	}

	public override void OnSell ()
	{
		if (_dt == null) {
			return;
		}
		OwnData<WeaponData> ownDt = _dt as OwnData<WeaponData>;
		DataManager dm = DataManager.Instance;
		OwnControlData<WeaponData> ownCrl = dm.OwnWeapon;
		this.OnSell(ownCrl, ownDt);
	}

	public override void OnToggleFavorite ()
	{
		if (_dt == null) {
			return;
		}
		OwnData<WeaponData> ownDt = _dt as OwnData<WeaponData>;
		// The flag flips in place, and SetData redraws the star.
		ownDt.IsFavorite = ! ownDt.IsFavorite;
		SetData(ownDt);
	}

}
