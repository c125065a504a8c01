/*
 * Slides a notification in from the right and out again with DOTween, recording the current phase
 * in Status so that a group can tell which items are leaving; the end of the fade-out is reported
 * through OnCompleteFadeout.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NotificationControl : MonoBehaviour {
	#region - Fields -

	[SerializeField]
	protected RectTransform _itemTf = null;
	[SerializeField]
	protected Text _mainTxt = null;

	#endregion // Fields

	#region - Events -

	public System.Action<NotificationControl>	OnCompleteFadeout = (ctl) => {};

	#endregion // Events

	#region - Properties -

	public NotificationStatus	Status { get; protected set;}

	#endregion // Properties

	// # Public methods.
	public void Fadein() {
		var  rt = this.GetComponent<RectTransform>();

		// 初期位置設定.
		var  pos = rt.anchoredPosition;
		// The item starts 200 units right of its anchor; the relative moves below total -200, -5
		// and +5, so it ends back at x 0 after a small overshoot.
		pos.x = 200f;
		rt.anchoredPosition = pos;

		var  sq = DOTween.Sequence();
		// 移動.
		sq.Append(rt.DOAnchorPosX(-200f, 0.4f).SetRelative().SetEase(Ease.Linear));
		sq.Append(rt.DOAnchorPosX(-5f, 0.05f).SetRelative().SetEase(Ease.Linear));
		sq.Append(rt.DOAnchorPosX(5f, 0.05f).SetRelative().SetEase(Ease.Linear));

		sq.OnComplete(
			() => {
				this.Status = NotificationStatus.NONE;
			}
		);

		this.Status = NotificationStatus.FADEIN;
	}

	public void Fadeout() {
		var  rt = this.GetComponent<RectTransform>();

		// 移動.
		rt.DOAnchorPosX(200f, 0.4f).SetRelative().OnComplete(
			() => {
				this.OnCompleteFadeout(this);
				this.Status = NotificationStatus.NONE;
			}
		);

		this.Status = NotificationStatus.FADEOUT;
	}
}
