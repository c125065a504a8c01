/*
 * Adds press feedback to a Button: it grows to 1.1 scale on pointer down, then on release plays a
 * click sound, or shakes and beeps when the button can't be pressed. Enable keeps
 * Button.interactable and all child UITextControl states together. Start records the resting
 * position that the shake returns to, so RunShake should run after Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

[RequireComponent(typeof(Button)), RequireComponent(typeof(CanvasGroup))]
public class UIButtonControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	protected bool _enable = true;
	/// <summary>
	/// Setting this pushes the value to every UITextControl below, so their look follows the
	/// button.
	/// </summary>
	public bool Enable
	{
		get
		{
			return _enable;
		}
		set
		{
			_enable = value;
			Button.interactable = _enable;

			// テキストにも伝える.
			var texts = GetComponentsInChildren<UITextControl>();
			for(int i = 0; i < texts.Length; i++)
			{
				texts[i].Enable = _enable;
			}
		}
	}

	private Button _button;
	protected Button Button
	{
		get
		{
			if(_button == null)
			{
				_button = GetComponent<Button>();
			}
			return _button;
		}
	}

	protected RectTransform _tf;
	public RectTransform RectTransform
	{
		get
		{
			if(_tf == null)
			{
				_tf = GetComponent<RectTransform>();
			}
			return _tf;
		}
	}

	// クリック時に鳴らす効果音タイプ.
	public SoundType ClickSoundType = SoundType.Select;

	/// <summary>
	/// Raised on every pointer down, before interactability is checked.
	/// </summary>
	public System.Action<UIButtonControl> OnWillClick = delegate { };
	/// <summary>
	/// Raised on every pointer up, whether or not the button could be pressed.
	/// </summary>
	public System.Action<UIButtonControl> OnClicked = delegate { };

	Tween _tw = null;
	protected Vector3 _basePos = Vector3.zero;

	protected virtual void Start()
	{
		var tf = GetComponent<RectTransform>();
		_basePos = tf.anchoredPosition3D;
	}
	void Update()
	{
	}

	public void SetVisible(bool visible)
	{
		var grp = GetComponent<CanvasGroup>();
		if (visible)
		{
			grp.alpha = 1f;
			grp.blocksRaycasts = true;
		}
		else
		{
			grp.alpha = 0f;
			grp.blocksRaycasts = false;
		}
	}
	public virtual void UpdateView()
	{
		// 子の文字サイズに応じてボタンの幅も調整.
		this.RectTransform.FitChildrenText();
	}

	/// <summary>
	/// Kills any running shake and snaps x back to the base first, so shakes never stack. The x
	/// offsets are +5, −5, +5, then base, lasting 0.05, 0.1, 0.1 and 0.05 s, 0.3 s in all.
	/// </summary>
	public void RunShake()
	{
		var tf = GetComponent<RectTransform>();
		float defaultX = _basePos.x;
		float shakeX = defaultX + 5f;
		float revertX = defaultX - 5f;
		if(_tw != null)
		{
			_tw.Kill(false);
			_tw = null;
		}
		var pos = tf.anchoredPosition3D;
		pos.x = defaultX;
		tf.anchoredPosition3D = pos;
		var seq = DOTween.Sequence();
		seq.Append(tf.DOAnchorPosX(shakeX, 50f * 0.001f).SetEase(Ease.InOutQuad));
		seq.Append(tf.DOAnchorPosX(revertX, 100f * 0.001f).SetEase(Ease.InOutQuad));
		seq.Append(tf.DOAnchorPosX(shakeX, 100f * 0.001f).SetEase(Ease.InOutQuad));
		seq.Append(tf.DOAnchorPosX(defaultX, 50f * 0.001f).SetEase(Ease.InOutQuad));
		_tw = seq;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		OnWillClick(this);
		
		if (Button.interactable)
		{
			var tf = GetComponent<RectTransform>();
			tf.localScale = new Vector3(1.1f, 1.1f, 1f);
		}
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		var tf = GetComponent<RectTransform>();

		// Only the interactable path resets the scale; the shake path leaves scale as it is.
		if (Button.interactable)
		{
			tf.localScale = new Vector3(1f, 1f, 1f);
			Singleton<SoundManager>.Instance.PlaySound(ClickSoundType);
		}
		else
		{
			this.RunShake();
			Singleton<SoundManager>.Instance.PlaySound(SoundType.Beep);
		}

		OnClicked(this);
	}
}
