/*
 * Shows a full-screen cover that blocks input. In INDICATOR mode it shows a spinning icon. In
 * PAUSE mode the icon is swapped for a tap-to-start image after a delay, and a tap hides the cover
 * and runs a close callback once. _tw holds the fade and _iconTw the endless spin. Both are killed
 * before new ones start, so tweens don't pile up.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public enum UICoverType
{
	INDICATOR,
	PAUSE,
}

public class UICoverControl : MonoBehaviour
{
	[SerializeField] protected CanvasGroup _grp; // 親となるグループ.
	[SerializeField] protected Image _indicatorImg; // 通信用インジケータの画像.
	[SerializeField] protected Image _startImg; // タップスタート用画像.

	public UICoverType Type { get; protected set; }

	private Tween _tw = null;
	private Tween _iconTw = null;
	protected bool _isTapEnable = false;

	protected System.Action _onClose = null;
	protected bool _visible = false;
	public bool Visible {get{ return _visible; }}

	void Start()
	{
		this.Type = UICoverType.INDICATOR;
		
		this.Hide(false);
	}
	/// <summary>
	/// Always resets to INDICATOR with tapping off, so ShowPause must set PAUSE after calling this.
	/// </summary>
	public void Show(bool isAnim = true)
	{
		this.Type = UICoverType.INDICATOR;
		_isTapEnable = false;
		_indicatorImg.enabled = true;
		_startImg.enabled = false;

		if (_tw != null)
		{
			_tw.Kill(false);
			_tw = null;
		}
		if (_iconTw != null)
		{
			_iconTw.Kill(false);
			_iconTw = null;
		}

		_grp.blocksRaycasts = true;
		if (isAnim)
		{
			_tw = _grp.DOFade(1f, 0.2f);
			_indicatorImg.rectTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
			_indicatorImg.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
		}
		else
		{
			_grp.alpha = 1f;
			_indicatorImg.rectTransform.localScale = new Vector3(1f, 1f, 1f);
		}

		// Relative −360° about z every 5 s, linear and looping forever (−1), until Hide kills it.
		_iconTw = _indicatorImg.rectTransform.DORotate(new Vector3(0f, 0f, -360f), 5f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear).SetLoops(-1);

		_visible = true;
	}
	public void ShowPause(float delay, bool isAnim, System.Action onClose)
	{
		_onClose = onClose;
		this.Show(isAnim);
		this.Type = UICoverType.PAUSE;
		_isTapEnable = false;

		// The final true makes the delay ignore Time.timeScale, so it still ends while the game is
		// paused.
		DOVirtual.DelayedCall(delay, () =>
		{
			_indicatorImg.enabled = false;
			_startImg.enabled = true;
			if(isAnim)
			{
				_startImg.rectTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
				_startImg.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
			}
			else
			{
				_startImg.rectTransform.localScale = new Vector3(1f, 1f, 1f);
			}
			_isTapEnable = true;
		}, true);
	}
	/// <summary>
	/// Turns off raycasts at once, so input passes through during the fade. The spin is stopped
	/// only when the fade ends, so it keeps turning while the cover fades out.
	/// </summary>
	public void Hide(bool isAnim = true)
	{
		if (_tw != null)
		{
			_tw.Kill(false);
			_tw = null;
		}

		_grp.blocksRaycasts = false;
		if (isAnim)
		{
			_tw = _grp.DOFade(0f, 0.2f).OnComplete(() =>
			{
				if (_iconTw != null)
				{
					_iconTw.Kill(false);
					_iconTw = null;
				}
			});
			// Shrinks whichever image the current Type shows.
			switch (this.Type)
			{
			case UICoverType.INDICATOR:
				_indicatorImg.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.2f);
				break;
			case UICoverType.PAUSE:
				_startImg.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.2f);
				break;
			}
		}
		else
		{
			_grp.alpha = 0f;
			if (_iconTw != null)
			{
				_iconTw.Kill(false);
				_iconTw = null;
			}
		}

		_visible = false;
	}

	public void OnTap()
	{
		if(!_isTapEnable){ return; }
		this.Hide(true);

		// The callback is cleared after its call, so it runs once per ShowPause.
		if(_onClose != null)
		{
			_onClose();
			_onClose = null;
		}
		Debug.Log("OnTap");
	}
}
