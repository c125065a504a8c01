/*
 * Drives a level-progress bar through UpdateValue rather than UpdateView. When the level rises
 * during an animated update, the bar first fills to max; when that animation completes, the bar
 * resets to zero without animation before the base completion runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LvProgressValueControl : UIProgressValueControl {
	#region - Fields -

	protected bool _isLvUp = false;

	#endregion // Fields

	public override void UpdateView(bool isAnim) {}

	public void UpdateValue(double val, double lv, bool isAnim = true) {
		if (_value == val && _showValue == lv) {
			return;
		}

		_lastShowValue = _showValue;
		_lastValue = _value;

		if (!isAnim) {
			_value = val;
			_showValue = lv;
			_isLvUp = false;
			UpdateBar(false);
			return;
		} else if (_isLvUp) {
			return;
		} else if (_showValue < lv) {
			_value = this._valueMax;
			_showValue = lv;
			_isLvUp = true;
			UpdateBar(true);
		} else {
			_value = val;
			_showValue = lv;
			UpdateBar(true);
		}
	}

	protected override void OnUpdateRate(float rate) {}

	protected override void OnCompleteRate() {
		if (_isLvUp) {
			var  sq = DOTween.Sequence();
			sq.AppendInterval(SPEED_MIN);
			sq.AppendCallback(
				() => {
					if (_isLvUp) {
						this._value = 0;
						this.UpdateBar(false);
						_isLvUp = false;
						base.OnCompleteRate();
					}
				}
			);
		} else {
			base.OnCompleteRate();
		}
	}
}
