/*
 * Base for equipment list cells. It holds the UI references that weapon and wear cells share and
 * switches between the normal layout and the over-limit sell layout. It also drives the equip
 * background animation, provides empty button hooks for subclasses to override, and unlocks
 * composing the first time an item reaches its maximum level. Subclasses call ShowEquip or
 * HideEquip and then UpdateLimitView at the end of their UpdateView.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class EquipScrollerCellControl : ScrollerCellControl
{
	[SerializeField]
	protected Text _nameTxt;
	[SerializeField]
	protected Text _infoTxt;
	[SerializeField]
	protected Text _rareTxt;

	[SerializeField]
	protected Image _showImg;

	[Space(10)]
	[SerializeField]
	protected RectTransform _leftGrpTf;

	[Space(10)]
	[SerializeField]
	protected UIButtonControl _equipBtnCtl;
	[SerializeField]
	protected Image _equipImg;

	[Space(10)]
	[SerializeField]
	protected UIButtonControl _sellBtn;
	[SerializeField]
	protected UITextControl _sellTxt;

	[Space(10)]
	[SerializeField]
	protected Text _favTxt;

	[SerializeField]
	public Image _equipBgImg;

	[Space(10)]
	[SerializeField]
	protected UIButtonControl _lvupBtn;
	[SerializeField]
	protected Text _lvupBtnTxt;
	[SerializeField]
	protected UITextControl _amountTxt;

	protected bool _isShowEquip;
	protected RectTransform _tf;
	protected Tween _tw;
	/// <summary>
	/// Holds the last requested sprite path. Starting empty makes the first real path differ, so
	/// the first sprite load always happens.
	/// </summary>
	protected string _showImgPath = string.Empty;

	protected override void Awake()
	{
		base.Awake();
		_tf = GetComponent<RectTransform>();
		if (_sellBtn != null) {
			_sellBtn.RectTransform.AnchoredPositionX(-30f);
		}
	}

	/// <summary>
	/// In limit mode the left group shifts 26 units left, and the sell button appears, enabled
	/// according to isSell. The level-up and equip buttons are hidden. Otherwise all of this is
	/// reversed. Subclasses call this first and then hide more.
	/// </summary>
	public virtual void UpdateLimitView(bool isLimit, bool isSell)
	{
		if (isLimit) {
			if (_leftGrpTf != null) {
				_leftGrpTf.AnchoredPositionX(-26f);
			}
			if (_sellBtn != null) {
				_sellBtn.SetVisible(true);
				_sellBtn.Enable = isSell;
			}
			_lvupBtn.SetVisible(false);
			_equipBtnCtl.SetVisible(false);
		}
		else {
			if (_leftGrpTf != null) {
				_leftGrpTf.AnchoredPositionX(0);
			}
			if (_sellBtn != null) {
				_sellBtn.SetVisible(false);
			}
			_lvupBtn.SetVisible(true);
			_equipBtnCtl.SetVisible(true);
		}
	}

	/// <summary>
	/// Widens the background to 320 while keeping its height; with animation the widening takes 2
	/// seconds. The flag is set at once, before any animation ends.
	/// </summary>
	protected virtual void ShowEquip(bool isAnim) {
		_equipBgImg.enabled = true;
		Vector2 sSize = new Vector2(320f, _equipBgImg.rectTransform.sizeDelta.y);
		if (isAnim) {
			_equipBgImg.rectTransform.DOSizeDelta(sSize, 2f);
		}
		else {
			_equipBgImg.rectTransform.sizeDelta = sSize;
		}
		_isShowEquip = true;
	}

	/// <summary>
	/// Shrinks the background to width 10. With animation, the image is disabled only on
	/// completion, so the shrink stays visible.
	/// </summary>
	protected virtual void HideEquip(bool isAnim) {
		Vector2 sSize = new Vector2(10f, _equipBgImg.rectTransform.sizeDelta.y);
		if (isAnim) {
			_equipBgImg.rectTransform.DOSizeDelta(sSize, 2f).OnComplete(() => {
				_equipBgImg.enabled = false;
			});
		}
		else {
			_equipBgImg.rectTransform.sizeDelta = sSize;
			_equipBgImg.enabled = false;
		}
		_isShowEquip = false;
	}

	public virtual void OnEquip() {}
	public virtual void OnLevelup() {}
	public virtual void OnDetail() {}
	public virtual void OnSell() {}

	protected void OnSell<T>(OwnControlData<T> ownCtl, OwnData<T> ownDt) where T : IEquipData {
		// Passes the owned item to the UI's sell flow for type T. The callback takes no action in
		// this cell.
		GameAccessControl.Instance.UICtl.OnSell<T>(ownDt, (isSell) => {
			// nop
		});
	}

	public virtual void OnToggleFavorite() {}

	/// <summary>
	/// Unlocks composing only once: later calls return early and show no notification. For example,
	/// Value 10 with Max 10 unlocks it and notifies, while Value 9 returns.
	/// </summary>
	protected void ReleaseCompose(IntValue lvVal){
		DataManager dm = DataManager.Instance;
		if (dm.Game.IsCompose) {
			// 解放済み
			return;
		}
		if (lvVal.Value < lvVal.Max) {
			// 最大レベルにしていない
			return;
		}

		// 解放
		dm.Game.IsCompose = true;
		GameAccessControl.Instance.UICtl.ShowNotification(NotificationType.COMPOSE_RELEASE);
	}
}
