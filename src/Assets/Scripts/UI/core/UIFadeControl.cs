/*
 * Slides a RectTransform between two serialized anchored positions, _posIn for shown and _posOut
 * for hidden. Start applies the serialized _status instantly. Later Show and Hide calls move at a
 * fixed speed and record the new status at once, not when the move ends.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// UIのフェードを制御するクラス.
/// </summary>
public class UIFadeControl : MonoBehaviour
{
	// ★編集側で指定できるように.
	[SerializeField] protected Vector2 _posIn = Vector2.zero;
	public Vector2 PositionIn
	{
		get
		{
			return _posIn;
		}
		set
		{
			_posIn = value;
		}
	}
	[SerializeField] protected Vector2 _posOut = Vector2.zero;
	public Vector2 PositionOut
	{
		get
		{
			return _posOut;
		}
		set
		{
			_posOut = value;
		}
	}

	public bool Visible { get; protected set; }
	[SerializeField] protected FadeStatus _status;

	private RectTransform _tf;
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

	/// <summary>
	/// The running slide, kept so a new Show or Hide can stop it first.
	/// </summary>
	protected Tween _tw;

	public FadeStatus Status {
		get
		{ 
			return _status;
		}
	}

	protected virtual void Awake()
	{
		this.Visible = true;
	}

	protected virtual void Start()
	{
		if (_status == FadeStatus.IN)
		{
			this.Show(false);
		}
		else if(_status == FadeStatus.OUT)
		{
			this.Hide(false);
		}
	}

	/// <summary>
	/// Calls the pending onComplete before killing the tween, so a caller's callback still runs
	/// when its slide is cut short.
	/// </summary>
	protected virtual void ClearTween()
	{
		if (_tw != null)
		{
			if(_tw.onComplete != null)
			{
				_tw.onComplete();
			}
			_tw.Kill(false);
			_tw = null;
		}
	}

	public virtual void Show(bool isAnim, System.Action onComplete = null)
	{
		var tf = GetComponent<RectTransform>();
		Vector2 endVec = _posIn;
		ClearTween();
		if (isAnim)
		{
			float dist = Vector2.Distance(tf.anchoredPosition, endVec);	// 移動距離を算出.
			// The time grows with the distance at 1280 units per second; for example, 640 units
			// takes 0.5 s, and zero distance gives an instant tween.
			float sec = dist / 1280f;									// 移動に必要な秒数を取得(1280区間を何秒で移動したいかを指定する為).
			_tw = tf.DOAnchorPos(endVec, sec).OnComplete(() =>
			{
				if (onComplete != null) { onComplete(); }
			});
		}
		else
		{
			// Without animation the callback runs synchronously, before Visible and _status are
			// updated.
			tf.anchoredPosition = endVec;
			if (onComplete != null) { onComplete(); }
		}
		this.Visible = true;
		_status = FadeStatus.IN;
	}

	public virtual void Hide(bool isAnim = true, System.Action onComplete = null)
	{
		var tf = this.GetComponent<RectTransform>();
		Vector2 endVec = _posOut;
		ClearTween();
		if (isAnim)
		{
			float dist = Vector2.Distance(tf.anchoredPosition, endVec);	// 移動距離を算出.
			float sec = dist / 1280f;									// 移動に必要な秒数を取得(1280区間を何秒で移動したいかを指定する為).
			_tw = tf.DOAnchorPos(endVec, sec).OnComplete(() =>
			{
				if (onComplete != null) { onComplete(); }
			});
		}
		else
		{
			tf.anchoredPosition = endVec;
			if (onComplete != null) { onComplete(); }
		}
		// Visible and _status change right away, while an animated slide is still moving.
		this.Visible = false;
		_status = FadeStatus.OUT;
	}
}
