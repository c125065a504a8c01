using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

/// <summary>
/// RequireComponent keeps a CanvasGroup on this object, which UpdateView fetches to hide the whole
/// button and turn its taps on or off.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class SpecialBtnControl : UIButtonControl
{
	protected enum SpecialBtnStatus {
		NONE,
		FRAME,
		ENABLE,
	}
	[SerializeField]
	protected RectTransform _maskTf;
	[SerializeField]
	protected UITextControl _infoTxt;
	[SerializeField]
	protected UITextControl _timeTxt;
	[SerializeField]
	protected Image _spImg;
	[SerializeField]
	protected Image _spDisImg;

	[Space(10)]
	[SerializeField]
	protected CanvasGroup _enableGrp;
	[SerializeField]
	protected CanvasGroup _disenableGrp;
	[SerializeField]
	protected Image _titleBgImg;
	[SerializeField]
	protected Image _frameImg;
	[SerializeField]
	protected Image _barImg;

	/// <summary>
	/// Rate from the previous UpdateSpRate call, so the bar only fades when the rate crosses into
	/// or out of the 0.01 to 0.99 band.
	/// </summary>
	private float _lastBarRate = 0f;

	/// <summary>
	/// Kept so FadeTime can kill a running text slide before it starts the next one.
	/// </summary>
	protected Tween _infoTxtTw;
	protected Tween _timeTxtTw;

	protected SpecialData _specialDt;
	public bool _visible = true;

	/// <summary>
	/// Status seen on the previous Update; when it differs from the current status, the one-time
	/// transition tweens play. It starts at INIT, so data that is already INIT plays no transition
	/// on its first frame.
	/// </summary>
	protected SpecialStatus _lastStatus = SpecialStatus.INIT;

	public bool Visible {
		get { return _visible; }
		set { _visible = value;
			UpdateView();
		}
	}
	public SpecialData SpecialDt {
		get { return _specialDt; }
		set {
			// Null over null, or new data with the same Id as the current data, returns early, so
			// the sprites are not reloaded. Other changes rebuild the view and snap the frame,
			// without animation, to the new data's status.
			if ((_specialDt == null) && (value == null)) {
				return;
			}

			if ((_specialDt != null) && (value != null)) {
				if (_specialDt.Id == value.Id) {
					return;
				}
			}
			
			_specialDt = value;
			UpdateView();

			if (_specialDt != null) {
				UpdateMask(_specialDt.Status, false);
			}
		}
	}

	protected override void Start ()
	{
		base.Start();
		// Snaps the texts to their resting position and syncs _lastStatus, so Update does not
		// animate the status the button starts with.
		FadeTime(false, false);
		if (_specialDt != null) {
			_lastStatus = _specialDt.Status;
			UpdateMask(_lastStatus, false);
		}

		// The bar starts hidden and only fades in when UpdateSpRate sees the rate enter the
		// visible band.
		_barImg.Alpha(0);

		if (_specialDt == null) {
			_spImg.sprite = null;
			_spDisImg.sprite = null;
		}
	}

	/// <summary>
	/// Releases the sprites made by Utils.UI.LoadImage in UpdateView.
	/// </summary>
	protected void OnDestroy() {
		_spImg.DestroySprite();
		_spDisImg.DestroySprite();
	}
	
	public override void UpdateView ()
	{
		// Hidden gives alpha 0 and no taps. Visible with data shows the enabled group and reloads
		// both sprites. Visible without data shows the disabled group but still blocks taps.
		CanvasGroup cg = GetComponent<CanvasGroup>();
		if (Visible) {
			cg.alpha = 1f;
			cg.blocksRaycasts = true;

			if (_specialDt != null) {
				_enableGrp.alpha = 1;
				_disenableGrp.alpha = 0;

				// 画像
				_spImg.DestroySprite();
				// Example: Id 3 loads "Textures/UI/ui_btn_sp_03" here and
				// "Textures/UI/ui_btn_sp_03_d" below. The old sprite is destroyed before each
				// load.
				string showImgPath = string.Format("Textures/UI/ui_btn_sp_{0:00}", 
				                                   _specialDt.Id);
				Texture2D showTex = Resources.Load<Texture2D>(showImgPath);
				Utils.UI.LoadImage(_spImg, showTex, new Rect(0, 0, 100, 100));


				// 画像
				_spDisImg.DestroySprite();
				showImgPath = string.Format("Textures/UI/ui_btn_sp_{0:00}_d", 
				                                   _specialDt.Id);
				showTex = Resources.Load<Texture2D>(showImgPath);
				Utils.UI.LoadImage(_spDisImg, showTex, new Rect(0, 0, 100, 100));
			}
			else {
				_enableGrp.alpha = 0;
				_disenableGrp.alpha = 1;

				cg.blocksRaycasts = false;
			}
		}
		else {
			cg.alpha = 0f;
			cg.blocksRaycasts = false;
		}
	}

	protected virtual void Update ()
	{
		if(_specialDt == null) {
			return;
		}
		// 効果名
		_infoTxt.Text.text = string.Format("{0}", _specialDt.Name);
		
		// Each status feeds its own progress rate. Transition tweens run only on the frame the
		// status changes.
		switch(_specialDt.Status) {
		case SpecialStatus.RUN:
			UpdateSpRate(_specialDt.RunTimeLeftRate);
			if(_lastStatus != SpecialStatus.RUN) {
				UpdateMask(_specialDt.Status, true);
				UpdateSpImg(_specialDt.Status, true);
				UpdateTxt(_specialDt.Status, true);
				FadeTime(true, true);
			}
			break;
		case SpecialStatus.RECOVERY:
			UpdateSpRate(_specialDt.RecoveryTimeRate);
			if(_lastStatus != SpecialStatus.RECOVERY) {
				UpdateMask(_specialDt.Status, true);
				UpdateSpImg(_specialDt.Status, true);
				UpdateTxt(_specialDt.Status, true);
				FadeTime(true, true);
			}
			break;
		case SpecialStatus.INIT:
			if(_lastStatus != SpecialStatus.INIT) {
				// Entering INIT fills the progress to 1 and slides the texts back to rest.
				UpdateSpRate(1);
				UpdateMask(_specialDt.Status, true);
				UpdateSpImg(_specialDt.Status, true);
				UpdateTxt(_specialDt.Status, true);
				FadeTime(false, true);
			}
			break;
		}
		// Runs every frame after the switch, so the RUN countdown text keeps updating. _lastStatus
		// is set last so the next frame compares against this one.
		UpdateTxt(_specialDt.Status, true);
		UpdateTitleBg(_specialDt.Status, true);
		
		_lastStatus = _specialDt.Status;
	}
	public virtual void OnRun() {
		if(_specialDt == null) {
			return;
		}

		// The special starts only while the game state is PLAY and the data is tappable and in
		// INIT; any other tap plays RunShake instead.
		if (GameAccessControl.Instance.GameCtl.State == GameState.PLAY) {
			if (_specialDt.IsTap && _specialDt.Status == SpecialStatus.INIT) {
				_specialDt.Run();
			} else {
				RunShake();
			}
		} else {
			RunShake();
		}
	}
	/// <summary>
	/// Sets the fill to the rate and rotates the bar by -360 times the rate, so 0.25 gives -90
	/// degrees. The rate moving from 1.0 to 0.98 fades the bar in over 0.2 s; dropping below 0.01
	/// fades it out.
	/// </summary>
	protected virtual void UpdateSpRate(float rate) {
		_spImg.fillAmount = rate;
		if (_barImg != null) {
			_barImg.rectTransform.localRotation = Quaternion.Euler(0, 0, -360f * rate);
			bool enableCurr = 0.01f <= rate && rate <= 0.99f;
			bool lastCurr = 0.01f <= _lastBarRate && _lastBarRate <= 0.99f;
			if (enableCurr) {
				if (! lastCurr) {
					_barImg.DOKill();
					_barImg.DOFade(1f, 0.2f);
				}
			}
			else {
				if (lastCurr) {
					_barImg.DOKill();
					_barImg.DOFade(0f, 0.2f);
				}
			}
			_lastBarRate = rate;
		}
	}
	protected virtual void FadeTime(bool isIn, bool isAnim) {
		if (_timeTxt == null) {
			return;
		}
		// Both text tweens are killed first so an older slide cannot overwrite the new target.
		if (_infoTxtTw != null) {
			_infoTxtTw.Kill(false);
			_infoTxtTw = null;
		}
		if (_timeTxtTw != null) {
			_timeTxtTw.Kill(false);
			_timeTxtTw = null;
		}
		
		float duration = 0.2f;
		// Sliding in moves the info text to y 4 and the time text to y -4; sliding out returns
		// both to 0, over 0.2 s or at once.
		if (isIn) {
			if(isAnim){
				_infoTxtTw = _infoTxt.Text.rectTransform.DOAnchorPosY(4, duration);
				_timeTxtTw = _timeTxt.Text.rectTransform.DOAnchorPosY(-4, duration);
			} else {
				_infoTxt.Text.rectTransform.AnchoredPositionY(4);
				_timeTxt.Text.rectTransform.AnchoredPositionY(-4);
			}
		}
		else {
			if(isAnim){
				_infoTxtTw = _infoTxt.Text.rectTransform.DOAnchorPosY(0, duration);
				_timeTxtTw = _timeTxt.Text.rectTransform.DOAnchorPosY(0, duration);
			} else {
				_infoTxt.Text.rectTransform.AnchoredPositionY(0);
				_timeTxt.Text.rectTransform.AnchoredPositionY(0);
			}
		}
	}

	protected virtual void UpdateTxt(SpecialStatus status, bool isAnim) {
		if (_timeTxt == null) {
			return;
		}
		switch (status) {
		case SpecialStatus.INIT:
			_infoTxt.Enable = true;
			_timeTxt.Enable = true;
			_timeTxt.Text.text = string.Empty;
			break;
		case SpecialStatus.RUN:
			_infoTxt.Enable = true;
			_timeTxt.Enable = true;
			// One decimal place: 3.14 seconds left shows "3.1".
			_timeTxt.Text.text = _specialDt.RunTimeLeft.ToString("0.0");
			break;
		case SpecialStatus.RECOVERY:
			_infoTxt.Enable = false;
			_timeTxt.Enable = false;
			// The remaining recovery time is cut to whole seconds by the long cast before
			// formatting.
			_timeTxt.Text.text = TimeData.GetMinSecString((long)_specialDt.RecoveryTimeLeft);
			break;
		}
	}
	/// <summary>
	/// INIT and RUN take the data color with saturation raised by 0.2 and value lowered by 0.2,
	/// both clamped: s 0.9 becomes 1, v 0.1 becomes 0. RECOVERY uses dark grey. Alpha is always
	/// 0.7.
	/// </summary>
	protected virtual void UpdateTitleBg(SpecialStatus status, bool isAnim) {
		Color fromClr = Color.white;
		switch(status) {
		case SpecialStatus.INIT:
			float h,s,v;
			Color.RGBToHSV(_specialDt.Color, out h, out s, out v);
			s = Mathf.Clamp(s + 0.2f, 0, 1);
			v = Mathf.Clamp(v - 0.2f, 0, 1);
			fromClr = Color.HSVToRGB(h, s, v);
			break;
		case SpecialStatus.RUN:
			float h2,s2,v2;
			Color.RGBToHSV(_specialDt.Color, out h2, out s2, out v2);
			s2 = Mathf.Clamp(s2 + 0.2f, 0, 1);
			v2 = Mathf.Clamp(v2 - 0.2f, 0, 1);
			fromClr = Color.HSVToRGB(h2, s2, v2);
			break;
		case SpecialStatus.RECOVERY:
			fromClr = new Color(0.2f, 0.2f, 0.2f);
			break;
		}
		fromClr.a = 0.7f;
		
		// Called every frame from Update, so the earlier color tween is killed before a new one
		// starts.
		_titleBgImg.DOKill();
		if(isAnim){
			_titleBgImg.DOColor(fromClr, 0.2f);
		} else {
			_titleBgImg.color = fromClr;
		}
	}
	protected virtual void UpdateMask(SpecialStatus status, bool isAnim) {
		if (_frameImg == null) {
			return;
		}
		// The frame grows to 54 by 54 during RUN and stays 48 by 48 for INIT and RECOVERY.
		Vector2 frameValue = new Vector2(48, 48);
		Vector2 frameValueH = new Vector2(54, 54);
		
		Vector2 fromVal = frameValue;
		float fromAlpha = 0f;
		switch(status) {
		case SpecialStatus.INIT:
			fromVal = frameValue;
			fromAlpha = 0f;
			break;
		case SpecialStatus.RUN:
			fromVal = frameValueH;
			fromAlpha = 1f;
			break;
		case SpecialStatus.RECOVERY:
			fromVal = frameValue;
			fromAlpha = 1f;
			break;
		}
		
		_frameImg.rectTransform.DOKill();
		if(isAnim){
			_frameImg.rectTransform.DOSizeDelta(fromVal, 0.2f);
		} else {
			_frameImg.rectTransform.sizeDelta = fromVal;
		}
	}
	protected virtual void UpdateSpImg(SpecialStatus status, bool isAnim) {
		CanvasGroup spImgCanvas = _spImg.GetComponent<CanvasGroup>();
		
		float fromAlpha = 0f;
		// Alpha 1 is chosen for INIT and RUN, and 0 for RECOVERY.
		switch(status) {
		case SpecialStatus.INIT:
			fromAlpha = 1f;
			break;
		case SpecialStatus.RUN:
			fromAlpha = 1f;
			break;
		case SpecialStatus.RECOVERY:
			fromAlpha = 0f;
			break;
		}
	}
}
