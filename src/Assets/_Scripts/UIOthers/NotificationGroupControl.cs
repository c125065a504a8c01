/*
 * Stacks reward notifications in a column under this object. Each new item is placed 50 units
 * below the last one, slides in, and after three seconds slides out. When an item finishes
 * leaving, it is removed and destroyed, and the group slides so that the new first item sits at
 * the starting spot. Rewards from DataManager are received between Start and OnDestroy.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationGroupControl : MonoBehaviour {
	#region - Fields -

	protected Tween	_tw = null;
	protected List<NotificationControl> _list
		= new List<NotificationControl>();

	protected Vector2 _basePos = Vector2.zero;

	#endregion // Fields

	// # MonoBehaviour methods.
	private void Start() {
		// エンティティ受信.
		DataManager.Instance.OnReceiveReward 
			+= OnReceiveReward;

		var  rt = this.GetComponent<RectTransform>();
		_basePos = rt.anchoredPosition;
	}

	public void OnDestroy() {
		// エンティティ受信.
		DataManager.Instance.OnReceiveReward 
			-= OnReceiveReward;

		if (_tw != null) {
			_tw.Kill();
			_tw = null;
		}
	}

	private void Update() {}


	// # Public methods.
	public void Add(RewardEntity et) {
		if (et.Type == RewardType.TREASURE) {
			return; // 宝箱は通知対象外
		}
		InitNotification(RewardNotificationControl.Create(et));
	}

	public void Add(NotificationType type, Data dt) {
		InitNotification(RewardNotificationControl.Create(type, dt));
	}

	// # Protected methods.
	protected void InitNotification(NotificationControl ctl) {
		var  ctlRt = ctl.GetComponent<RectTransform>();
		var  pos = Vector2.zero;

		// 座標決定.
		if (0 < _list.Count) {
			var  lastRt = _list[_list.Count - 1].GetComponent<RectTransform>();
			// Position comes from the last item, so with items at y 0 and -50 the next one goes to
			// -100.
			pos.y = lastRt.anchoredPosition.y - 50f;
		}

		// 生成.
		ctlRt.SetParent(this.transform);
		ctlRt.anchoredPosition = pos;

		// Fadeout時のイベントハンドラ.
		ctl.OnCompleteFadeout += OnCompleteFadeout;

		// Fadein.
		ctl.Fadein();

		var  sq = DOTween.Sequence();
		sq.AppendInterval(3f);
		sq.AppendCallback(
			() => {
				ctl.Fadeout();
			}
		);

		_list.Add(ctl);
	}

	protected void OnCompleteFadeout(NotificationControl ctl) {
		ctl.OnCompleteFadeout -= OnCompleteFadeout;
		_list.Remove(ctl);
		Object.Destroy(ctl.gameObject);

		var  rt = this.GetComponent<RectTransform>();
		var  pos = _basePos;

		// 下へ下がる.
		if (0 < _list.Count) {
			var  ctlRt = _list[0].GetComponent<RectTransform>();
			// If the next item is already leaving, the shift is skipped and left to that item's
			// own fade-out completion.
			if (_list[0].Status == NotificationStatus.FADEOUT) {
				return;
			}

			if (_tw != null) {
				_tw.Kill();
				_tw = null;
			}
			// Moving the group by minus the first item's local y brings that item to the base
			// spot; for example, a first item at -50 puts the group at base y + 50.
			pos.y -= ctlRt.anchoredPosition.y;
			_tw = rt.DOAnchorPosY(pos.y, 0.2f);
		} else {
			if (_tw != null) {
				_tw.Kill();
				_tw = null;
			}
			rt.anchoredPosition = pos;
		}
	}

    protected void OnReceiveReward(RewardEntity et) {
		Add(et);
	}
}
