/*
 * Shows a marker image only on the selected root tab. Selecting puts the marker at y 0 and shows
 * it; unselecting lowers it to y -4, hides it and calls the base ClearInfo and UpdateInfoView.
 */
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(-1)]
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class RootTabButtonControl : TabButtonControl {
	#region - Fields -

	[SerializeField]
	protected Image _tabImg = null;

	#endregion // Fields

	// # MonoBehaviour methods.
	protected override void Awake() {
		base.Awake();

		_tabImg.enabled = false;
	}

	// # Public methods.
	public override void SelectTab(bool isAnim) {
		var  pos = _tabImg.rectTransform.anchoredPosition3D;
		pos.y = 0;

		_tabImg.rectTransform.anchoredPosition3D = pos;

		_tabImg.enabled = true;
	}

	public override void UnselectTab(bool isAnim) {
		var  pos = _tabImg.rectTransform.anchoredPosition3D;
		pos.y = -4;

		_tabImg.rectTransform.anchoredPosition3D = pos;
		_tabImg.enabled = false;

		this.ClearInfo();
		this.UpdateInfoView();
	}
}
