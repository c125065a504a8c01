/*
 * Shows a progress value as text on top of UIProgressControl. The text moves from the previously
 * shown value to the new one at the rate passed to OnUpdateRate, and OnCompleteRate sets the exact
 * final value. A non-empty ShowString replaces the numeric text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProgressValueControl : UIProgressControl
{
	[SerializeField]
	protected Text _titleTxt;
	[SerializeField]
	protected Text _valueTxt;
	/// <summary>
	/// {0} receives the current value and {1} the maximum, both passed through
	/// Utils.GetScoreString.
	/// </summary>
	public string Format = "{0:0}";
	public string ShowString = string.Empty;
	public bool IsLeft;

	protected double _showValue = 0.0;
	public double ShowValue
	{
		get { return this._showValue; }
	}
	protected double _lastValue = 0.0;
	protected double _lastValueMax = 0.0;

	protected double _lastShowValue = 0.0;

	protected override void Awake()
	{
		base.Awake();
	}


	public virtual void UpdateValue( double val, bool isAnim = true )
	{
		// The old shown value is saved before it is overwritten, because GetValueString uses it as
		// the start of the animation.
		this._lastShowValue = this._showValue;

		this._lastValue = this._value;
		this._value = val;

		this._showValue = val;

		this.UpdateView(isAnim);
	}
	public void UpdateValueMax( double valMax, bool isAnim = true )
	{
		this._valueMax = valMax;

		this.UpdateView(isAnim);
	}


	protected string GetValueString( float rate )
	{
		// Example: a last value of 100, a new value of 200 and a rate of 0.5 give 150; with IsLeft
		// and a maximum of 500 the text shows 350.
		double val = this._lastShowValue + ( this._showValue - this._lastShowValue ) * rate;
		if( this.IsLeft ) {
			val = this._valueMax - val;
		}
		return string.Format( this.Format, Utils.GetScoreString( val, true ), Utils.GetScoreString( this._valueMax, true ) );
	}

	protected override void OnUpdateRate( float rate )
	{
		base.OnUpdateRate( rate );

		if( this.ShowString.Length <= 0 ) {
			this._valueTxt.text = this.GetValueString( rate );
		} else {
			this._valueTxt.text = this.ShowString;
		}
	}
	protected override void OnCompleteRate()
	{
		if( this.ShowString.Length <= 0 ) {
			this._valueTxt.text = this.GetValueString( 1.0f );
		} else {
			this._valueTxt.text = this.ShowString;
		}
	}
}
