/*
 * Animates an HP bar with a back bar behind it: the bar that moves first uses the base speed, the
 * trailing bar uses _backSpeed, and the back bar is tinted by the direction of the change.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpProgressValueControl : UIProgressValueControl {
	#region - Fields -

	[SerializeField]
	private RectTransform _backTf = null;
	[SerializeField, Range(0.1f, 5f)]
	protected float _backSpeed = 2f;

	[SerializeField]
	protected Color _plusBackColor = Color.white;
	[SerializeField]
	protected Color _minusBackColor = Color.white;

	#endregion // Fields


	protected override void UpdateBar(bool isAnim) {
		// Nothing happens unless the value or the max changed since the last call; when only the
		// max changed, both bars move at the base speed.
		if (_lastValue != _value || _lastValueMax != _valueMax) {
			if (_lastValue < _value) {
				UpdatePartBar(_backTf, _speed, isAnim);
				UpdatePartBar(_barTf, _backSpeed, isAnim);
				var  img = _backTf.GetComponent<Image>();
				img.color = _plusBackColor;
			} else if (_value < _lastValue) {
				UpdatePartBar(_barTf, _speed, isAnim);
				UpdatePartBar(_backTf, _backSpeed, isAnim);
				var  img = _backTf.GetComponent<Image>();
				img.color = _minusBackColor;
			} else {
				UpdatePartBar(_barTf, _speed, isAnim);
				UpdatePartBar(_backTf, _speed, isAnim);
			}

			_lastValue = _value;
			_lastValueMax = _valueMax;
		}
	}
}
