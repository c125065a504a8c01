/*
 * Sets the colour of a Text component by state: BaseColor when enabled, and when disabled
 * ErrorColor if IsError is set, otherwise DisabledColor.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( Text ) )]
public class UITextControl : MonoBehaviour
{
	public Color BaseColor = Color.white;
	public Color DisabledColor = new Color( 1.0f, 1.0f, 1.0f, 0.5f );
	public Color ErrorColor = Constants.CLR_ERR;


	private Text _txt;
	public Text Text
	{
		get { 
			if( this._txt == null ) {
				this._txt = this.GetComponent<Text>();
			}
			return this._txt;
		}
	}

	protected bool _enable = true;
	public bool Enable
	{
		get { return this._enable; }
		set { 
			this._enable = value;
			if( this._enable ) {
				this.Text.color = this.BaseColor;
			} else {
				if( this.IsError ) {
					this.Text.color = this.ErrorColor;
				} else {
					this.Text.color = this.DisabledColor;
				}
			}
		}
	}


	protected bool _isErr = false;
	public bool IsError
	{
		get { return this._isErr; }
		set { 
			this._isErr = value;
			// Running the Enable setter again reapplies the colour; the error colour shows only
			// while the text is disabled.
			this.Enable = this.Enable;
		}
	}

	
}
