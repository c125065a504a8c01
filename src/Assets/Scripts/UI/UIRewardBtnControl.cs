/*
 * Drives a reward-video button. UpdateView loads the normal and disabled icons for the given
 * RewardAdsId from Resources, builds the title and its tinted background, and shows or hides the
 * CanvasGroup. Each frame, Update reads RewardAdsTime from DataManager. When no reward timer runs,
 * the button blinks during the last five seconds of its display window and fades out after it.
 * When a timer runs, the button shows a countdown with a radial fill and a rotating bar, or hides
 * if its id is GEM. OnRun starts the video through the UI controller and blocks repeat taps until
 * the callback clears _isBusy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public partial class UIRewardBtnControl : UIButtonControl
{
	[SerializeField]
	protected UITextControl _titleTxt;
	[SerializeField]
	protected CanvasGroup _grp;

	[SerializeField, Space(10)]
	protected Image _img;
	[SerializeField]
	protected Image _disImg;

	[SerializeField, Space(10)]
	protected Image _titleBgImg;
	[SerializeField]
	protected Image _frameImg;
	[SerializeField]
	protected Image _barImg;

	[SerializeField]
	protected UIFadeControl _fadeCtl;
	public UIFadeControl Fade { get { return this._fadeCtl; } }

	/// <summary>
	/// NONE means no reward is assigned; UpdateView then hides the button and UpdateBtnAlpha does
	/// nothing.
	/// </summary>
	public RewardAdsId AdsId { get; protected set; }

	/// <summary>
	/// The previous rate passed to UpdateRate, kept so the bar fades only when the rate crosses
	/// into or out of the 0.01–0.99 band.
	/// </summary>
	private float _lastBarRate = 0.0f;


	protected override void Start()
	{
		base.Start();

		this.AdsId = RewardAdsId.NONE;

		this._barImg.Alpha( 0.0f );

		this._img.sprite = null;
		this._disImg.sprite = null;

		this.UpdateView( RewardAdsId.NONE );
	}
	protected virtual void OnDestroy()
	{
		this._img.DestroySprite();
		this._disImg.DestroySprite();

		this.ClearBlinkBtnTw();
	}

	/// <summary>
	/// Set while a video request from OnRun is pending, and cleared by UpdateView or by the
	/// callback of that request.
	/// </summary>
	protected bool _isBusy = false;

	public virtual void UpdateView( RewardAdsId adsId )
	{
		var dm = DataManager.Instance;
		this.AdsId = adsId;
		this._isBusy = false;

		if( this.AdsId != RewardAdsId.NONE ) {

			this._grp.alpha = 1.0f;
			this._grp.blocksRaycasts = true;

			this._img.DestroySprite();
			// The id is formatted as two digits, so id 3 loads ui_btn_reward_03, and its _d
			// variant is used for the disabled image.
			string path = string.Format( "Textures/UI/ui_btn_reward_{0:00}", (int)this.AdsId );
			var img = Resources.Load<Texture2D>( path );
			Utils.UI.LoadImage( this._img, img, new Rect( 0.0f, 0.0f, 100.0f, 100.0f ) );
			this._img.fillAmount = 1.0f;

			this._disImg.DestroySprite();
			path = string.Format( "Textures/UI/ui_btn_reward_{0:00}_d", (int)this.AdsId );
			img = Resources.Load<Texture2D>( path );
			Utils.UI.LoadImage( this._disImg, img, new Rect( 0.0f, 0.0f, 100.0f, 100.0f ) );

			var clr = Color.white;
			var buf = string.Empty;
			bool isSlf = false;
			this.SetAdsData( this.AdsId, ref clr, ref buf, ref isSlf );

			buf = "<color=#FF6988><size=7>AD</size></color>\n" + buf;

			// Raises saturation and lowers value by 0.25 each, clamped to 0–1: s=0.9, v=0.2
			// becomes s=1.0, v=0.0, which is black before the alpha is applied.
			float h, s, v;
			Color.RGBToHSV( clr, out h, out s, out v );
			s = Mathf.Clamp( s + 0.25f, 0.0f, 1.0f );
			v = Mathf.Clamp( v - 0.25f, 0.0f, 1.0f );
			clr = Color.HSVToRGB( h, s, v );
			clr.a = 0.627451f;
			this._titleBgImg.color = clr;

			this._titleTxt.Text.text = buf;

			this.UpdateFrame( dm.RewardAdsTime.HasSecLeft(), false );
			// Runs one Update at once so the alpha, countdown and fade match the timer without
			// waiting a frame.
			this.Update();

		} else {
			this._grp.alpha = 0.0f;
			this._grp.blocksRaycasts = false;
		}
	}

	protected virtual void Update()
	{
		var dm = DataManager.Instance;

		if( !dm.RewardAdsTime.Enable ) {

			// While a video is pending, the alpha and the fade are left as they are.
			if( !this._isBusy ) {
				var now = DateTime.UtcNow;
				var ts = now - dm.Ads.LastRewardDate;
				long sec = Utils.GetNsecToSec( ts.Ticks );

				// Past REWARD_BTN_SHOW_SEC the button hides, in the five seconds before that it
				// blinks, and earlier it stays opaque; with a limit of 60, seconds 55–60 blink and
				// 61 hides.
				if( AdsData.REWARD_BTN_SHOW_SEC < sec) {
					this.ClearBlinkBtnTw();
					this.UpdateBtnAlpha( 1.0f );

					if( this._fadeCtl.Status != FadeStatus.OUT ) {
						this._fadeCtl.Hide( true, null );
					}

				} else if( AdsData.REWARD_BTN_SHOW_SEC - 5.0f <= sec ) {

					// A blink starts only once, because restarting it every frame would reset the
					// loop.
					if( this._blinkBtnTw == null ) {
						this.BlinkBtn();
					}

				} else {
					this.ClearBlinkBtnTw();
					this.UpdateBtnAlpha( 1.0f );
				}
			}

		} else {

			if( this.AdsId == RewardAdsId.GEM ) {

				if( this._fadeCtl.Status != FadeStatus.OUT ) { 
					this._fadeCtl.Hide( true, null );
				}

			} else {

				this.ClearBlinkBtnTw();
				this.UpdateBtnAlpha( 1.0f );

				var clr = Color.white;
				var buf = string.Empty;
				bool isSlf = false;
				this.SetAdsData( this.AdsId, ref clr, ref buf, ref isSlf );
				this._titleTxt.Text.text = string.Format( "{0}\n{1}", buf, TimeData.GetMinSecString( dm.RewardAdsTime.SecLeft() ).Color( new Color( 0.8392157f, 0.8588235f, 0.9019608f ) ) );

				// Fraction of the timer left: 30 of 120 seconds gives 0.25 for both the fill and
				// the bar.
				float rate = (float)dm.RewardAdsTime.SecLeft() / dm.RewardAdsTime.SecLeftLimit;
				this.UpdateRate( rate );
				this.UpdateFrame( dm.RewardAdsTime.HasSecLeft(), false );

				// When the timer runs out, the button hides and the timer is switched off, so the
				// next frame takes the elapsed-time branch.
				if( rate <= 0.0f ) {
					if( this._fadeCtl.Status != FadeStatus.OUT ) { 
						this._fadeCtl.Hide( true, null );
					}
					dm.RewardAdsTime.Enable = false;
				}
			}
		}
	}
	public virtual void OnRun()
	{
		var dm = DataManager.Instance;
		if( this.AdsId == RewardAdsId.NONE ) return;
		// A tap while busy, or while a timer runs, only shakes the button.
		if( this._isBusy ) { 
			this.RunShake();
			return;
		}

		if( dm.RewardAdsTime.Enable == false ) {
			this._isBusy = true;
			// _isBusy is cleared only when the controller invokes this callback.
			GameAccessControl.Instance.UICtl.OnVideoAds( this.AdsId, () => {
				this._isBusy = false;
			} );
		} else {
			this.RunShake();
		}
	}


	protected Tween _blinkBtnTw;
	protected bool _isBlinkBtn = false;
	protected void ClearBlinkBtnTw()
	{
		if( this._blinkBtnTw != null ) {
			this._blinkBtnTw.Kill( true );
			this._blinkBtnTw = null;
		}
	}
	protected void BlinkBtn()
	{
		this.ClearBlinkBtnTw();

		this._isBlinkBtn = false;

		var seq = DOTween.Sequence();
		// Loops forever: every 0.4 s the callback switches the alpha between 0.5 and 1.0.
		seq.SetLoops( -1 );
		seq.AppendCallback( () => {
			this._isBlinkBtn = !this._isBlinkBtn;
			this.UpdateBtnAlpha( this._isBlinkBtn ? 0.5f : 1.0f );
		} );
		seq.AppendInterval( 0.4f );

		this._blinkBtnTw = seq;
	}

	protected void UpdateBtnAlpha( float rate )
	{
		if( this.AdsId == RewardAdsId.NONE ) return;

		this._grp.alpha = rate;
	}

	protected virtual void UpdateRate( float rate )
	{
		this._img.fillAmount = rate;

		if( this._barImg != null ) {
			// The bar turns clockwise with the remaining fraction; a rate of 0.25 rotates it by
			// −90 degrees.
			this._barImg.rectTransform.localRotation = Quaternion.Euler( 0.0f, 0.0f, -360.0f * rate );

			// The bar fades in only when the rate enters 0.01–0.99 and fades out only when it
			// leaves, so a full or empty timer hides it; for example, 1.0 followed by 0.98 fades
			// it in.
			bool isArea = 0.01f <= rate && rate <= 0.99f;
			bool isLastArea = 0.01f <= this._lastBarRate && this._lastBarRate <= 0.99f;
			if( isArea ) { 
				if( isLastArea == false ) {
					this._barImg.DOKill();
					this._barImg.DOFade( 1.0f, 0.2f );
				}
			} else {
				if( isLastArea == true ) {
					this._barImg.DOKill();
					this._barImg.DOFade( 0.0f, 0.2f );
				}
			}
			this._lastBarRate = rate;
		}
	}
	/// <summary>
	/// isRun enlarges the frame from 38.4 to 43.2 units square; DOKill runs first so an earlier
	/// resize cannot override this one.
	/// </summary>
	protected virtual void UpdateFrame( bool isRun, bool isAnim )
	{
		if( this._frameImg == null ) return;

		var minSize = new Vector2( 38.4f, 38.4f );
		var maxSize = new Vector2( 43.2f, 43.2f );

		var size = minSize;
		if( isRun ) { 
			size = maxSize;

		} else {
			size = minSize;
		}

		this._frameImg.rectTransform.DOKill();
		if( isAnim ) {
			this._frameImg.rectTransform.DOSizeDelta( size, 0.2f );
		} else {
			this._frameImg.rectTransform.sizeDelta = size;
		}
	}
}
