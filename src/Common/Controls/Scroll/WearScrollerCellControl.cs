/*
 * Fills one scroll-list cell for a head, body or accessory wear item and routes its buttons to the
 * game UI. UpdateView finds the concrete owned type with type tests and hands it to the generic
 * UpdateView<T>. That method writes the texts, sprite, level-up cost and equip background, then
 * applies the limit layout using the owning list's over-limit flag. UpdateLimitView also hides the
 * level-up button for items without levels. The handlers repeat the same three-way type test, so
 * data of any other type leaves them without effect.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class WearScrollerCellControl : EquipScrollerCellControl
{
	public override void UpdateView ()
	{
		base.UpdateView();
		DataManager dm = DataManager.Instance;
		PlayerData p = dm.Player;

		if (_dt is OwnData<HeadWearData>) {
			// The explicit casts let the generic method receive the exact owned type.
			this.UpdateView<HeadWearData>((OwnData<HeadWearData>)_dt);
		}
		else if (_dt is OwnData<BodyWearData>) {
			this.UpdateView<BodyWearData>((OwnData<BodyWearData>)_dt);
		}
		else if (_dt is OwnData<AccWearData>) {
			this.UpdateView<AccWearData>((OwnData<AccWearData>)_dt);
		}
	}

	protected void UpdateView<T>(OwnData<T> dt) where T : IEquipData
	{
		// All three wear kinds are read through the common WearData type. The kind is then chosen
		// by type tests.
		WearData wData = dt.Target as WearData;
		
		string imgDirName = string.Empty;

		// コレクション枚数を取得
		DataManager dm = DataManager.Instance;
		string collectCountStr = string.Empty;
		// Each branch picks the sprite folder name and looks up the collection entry. If no entry
		// exists, the count text becomes " (-1)".
		if (wData is HeadWearData) {
			imgDirName = "head";

			CollectionData<HeadWearData> collect = dm.CollectionHead.GetById(wData.Id);
			collectCountStr = " (" + (collect != null ? collect.Count : -1) + ")";
		}
		else if (wData is BodyWearData) {
			imgDirName = "body";

			CollectionData<BodyWearData> collect = dm.CollectionBody.GetById(wData.Id);
			collectCountStr = " (" + (collect != null ? collect.Count : -1) + ")";
		}
		else if (wData is AccWearData) {
			imgDirName = "acc";
			
			CollectionData<AccWearData> collect = dm.CollectionAcc.GetById(wData.Id);
			collectCountStr = " (" + (collect != null ? collect.Count : -1) + ")";
		}
		
		// 名前
		_nameTxt.text = wData.GetNameString(true, dt.IsEquip);
		// Items whose level type is NONE show only the name, with no level text.
		if(wData.LevelType != EquipLevelType.NONE) {
			_nameTxt.text += " " + wData.GetLvString(_nameTxt.fontSize);
		}

		_infoTxt.text = wData.GetStatusString(true);
		_rareTxt.text = wData.GetRareString(true);
		_sellTxt.Text.text = dm.GoldAmount.GetAmountString(wData.SellGold);

		// 画像
		string showImgPath = string.Format("Textures/Players/wear_{0}_{1:000}", 
		                                   imgDirName, wData.Id);
		// For example, body id 12 gives "Textures/Players/wear_body_012". The cached path prevents
		// reloading the same sprite.
		if (_showImgPath != showImgPath) {
			Utils.UI.LoadAsyncDotImage(_showImg, showImgPath, wData.Bounds, null);
			_showImgPath = showImgPath;
		}

		// ボタン系
		_lvupBtn.Enable = dt.Target.IsLevelup();
		_lvupBtn.UpdateView();
		_equipImg.enabled = dt.IsEquip;

		// The cost comes from the next level's TargetGold. Without a next level, the button is
		// disabled and "-" is shown.
		if(wData.IsNext){
			WearData nextWearDt = wData.Next as WearData;
			_lvupBtn.Enable = wData.IsLevelup();
			_amountTxt.Text.text = dm.GoldAmount.GetAmountString(nextWearDt.TargetGold);
			_amountTxt.IsError = !_lvupBtn.Enable;
		} else {
			_lvupBtn.Enable = false;
			_amountTxt.Text.text = "-";
			_amountTxt.IsError = false;
		}

		if (dt.IsEquip) {
			ShowEquip(false);
		}
		else {
			HideEquip(false);
		}

		// The over-limit flag comes from the item's own parent list rather than from a DataManager
		// lookup.
		UpdateLimitView(dt.Parent.IsLimitOver, dt.IsSell);
	}

	public override void UpdateLimitView (bool isLimit, bool isSell)
	{
		// In limit mode the base has already hidden the level-up button, so only the normal mode
		// needs more work.
		base.UpdateLimitView (isLimit, isSell);

		if (isLimit) {
		}
		else {
			// レベル無しの装備はレベルアップボタンを表示しない
			if (_dt is OwnData<HeadWearData>) {
				// This runs after the base made the level-up button visible, and hides it again
				// for items that cannot level.
				if(((OwnData<HeadWearData>)_dt).Target.LevelType == EquipLevelType.NONE) {
					_lvupBtn.SetVisible(false);
				}
			}
			else if (_dt is OwnData<BodyWearData>) {
				if(((OwnData<BodyWearData>)_dt).Target.LevelType == EquipLevelType.NONE) {
					_lvupBtn.SetVisible(false);
				}
			}
			else if (_dt is OwnData<AccWearData>) {
				if(((OwnData<AccWearData>)_dt).Target.LevelType == EquipLevelType.NONE) {
					_lvupBtn.SetVisible(false);
				}
			}
		}
	}

	public override void OnEquip ()
	{
		if (_dt == null) {
			return;
		}
		if (_dt is OwnData<HeadWearData>) {
			OwnData<HeadWearData> ownDt = _dt as OwnData<HeadWearData>;
			// The owning list decides whether equip can be toggled. When it refuses, the button
			// shakes. Otherwise the dialog opens, and the cell redraws after it closes, whatever
			// the answer.
			if ( ! ownDt.Parent.CanToggleEquip(ownDt.Target)) {
				// 外すことはできない
				_equipBtnCtl.RunShake();
				return;
			}
			GameAccessControl.Instance.UICtl.ShowEquipDialog(ownDt, (isYes) => {
				UpdateView();
			});
		}
		else if (_dt is OwnData<BodyWearData>) {
			OwnData<BodyWearData> ownDt = _dt as OwnData<BodyWearData>;
			if ( ! ownDt.Parent.CanToggleEquip(ownDt.Target)) {
				// 外すことはできない
				_equipBtnCtl.RunShake();
				return;
			}
			GameAccessControl.Instance.UICtl.ShowEquipDialog(ownDt, (isYes) => {
				UpdateView();
			});
		}
		else if (_dt is OwnData<AccWearData>) {
			OwnData<AccWearData> ownDt = _dt as OwnData<AccWearData>;
			if ( ! ownDt.Parent.CanToggleEquip(ownDt.Target)) {
				// 外すことはできない
				_equipBtnCtl.RunShake();
				return;
			}
			GameAccessControl.Instance.UICtl.ShowEquipDialog(ownDt, (isYes) => {
				UpdateView();
			});
		}
	}

	public override void OnLevelup ()
	{
		if (_dt == null) {
			return;
		}
		GameAccessControl gac = GameAccessControl.Instance;
		GameUIControl uiCtl = gac.UICtl;
		IntValue lvVal = null;
		bool isReleaseCompose = false;
		if (_dt is OwnData<HeadWearData>) {
			OwnData<HeadWearData> ownDt = (OwnData<HeadWearData>) _dt;
			// Each kind has its own UI level-up call, taking the item's list index and returning a
			// bool. The level is captured here for the compose check below.
			isReleaseCompose = uiCtl.OnLevelupHead(ownDt.Idx);
			lvVal = ownDt.Target.Level;
		}
		else if (_dt is OwnData<BodyWearData>) {
			OwnData<BodyWearData> ownDt = (OwnData<BodyWearData>) _dt;
			isReleaseCompose = uiCtl.OnLevelupBody(ownDt.Idx);
			lvVal = ownDt.Target.Level;
		}
		else if (_dt is OwnData<AccWearData>) {
			OwnData<AccWearData> ownDt = (OwnData<AccWearData>) _dt;
			isReleaseCompose = uiCtl.OnLevelupAcc(ownDt.Idx);
			lvVal = ownDt.Target.Level;
		}

		// A false result from the UI call shakes the level-up button.
		if (! isReleaseCompose) {
			_lvupBtn.RunShake();
		}

		// 表示更新
		SetData(_dt);

		// 合成解放
		ReleaseCompose(lvVal);
	}

	public override void OnDetail ()
	{
		if (_dt == null) {
			return;
		}
		GameAccessControl gac = GameAccessControl.Instance;
		GameUIControl uiCtl = gac.UICtl;
		// Unlike the weapon cell, the detail dialog here has no close callback, so nothing is
		// refreshed when it closes.
		uiCtl.ShowDetailDialog(_dt);
	}

	public override void OnSell ()
	{
		if (_dt == null) {
			return;
		}
		DataManager dm = DataManager.Instance;

		// Each wear kind is paired with its own owned list from DataManager before going through
		// the shared sell path.
		if (_dt is OwnData<HeadWearData>) {
			OwnControlData<HeadWearData> ownCtl = dm.OwnHead;
			OwnData<HeadWearData> ownDt = (OwnData<HeadWearData>) _dt;
			this.OnSell<HeadWearData>(ownCtl, ownDt);
		}
		else if (_dt is OwnData<BodyWearData>) {
			OwnControlData<BodyWearData> ownCtl = dm.OwnBody;
			OwnData<BodyWearData> ownDt = (OwnData<BodyWearData>)_dt;
			this.OnSell<BodyWearData>(ownCtl, ownDt);
		}
		else if (_dt is OwnData<AccWearData>) {
			OwnControlData<AccWearData> ownCtl = dm.OwnAcc;
			OwnData<AccWearData> ownDt = (OwnData<AccWearData>)_dt;
			this.OnSell<AccWearData>(ownCtl, ownDt);
		}
	}
}
