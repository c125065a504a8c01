/*
 * Drives one menu tab button that stands for one or more InfoData sets from DataManager, chosen by
 * _dataType. Awake wires a pointer-down trigger to OnSelected, subscribes to each data set's
 * OnUpdate and shows the first state. Each data update refreshes the status badge (_statusCtl) and
 * the tab's visibility, then raises OnUpdate. Init must run before SelectTab or UnselectTab,
 * because only Init fetches _img.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Values come in groups that start at 0, 10 and 20, so ROOT_PLAYER is 1, SKILL is 11 and
/// ACHEVEMENT is 21. The three marker values have no case in Awake, so they register no data.
/// </summary>
public enum TabButtonDataType
{
	__SIMPLE_MENU__ = 0,
	ROOT_PLAYER,
	ROOT_EQUIP,
	ROOT_STATUS,
	ROOT_SETTING,

	__DETAIL_MENU__ = 10,
	SKILL,
	SPECIAL,
	WEAPON,
	HEAD,
	BODY,
	ACC,

	__STATUS_MENU__ = 20,
	ACHEVEMENT,
	LEADERBOARDS,
	HOWTO
}

/// <summary>
/// The order value of -1 is higher than TabStatusControl's -99, so the badge's Awake, which fetches
/// its Image, runs before this Awake calls UpdateInfoView.
/// </summary>
[DefaultExecutionOrder(-1), RequireComponent(typeof(Image)), RequireComponent(typeof(CanvasGroup))]
public class TabButtonControl : MonoBehaviour {

	/// <summary>
	/// Used by the tab's owner; nothing here reads it.
	/// </summary>
	[SerializeField] public UIViewControl ViewCtl;
	[Space(10f),SerializeField] protected TabStatusControl _statusCtl;
	[SerializeField] protected TabButtonDataType _dataType;
	/// <summary>
	/// Optional; when set, its alpha shows the selection (1 when selected, 0.5 when not).
	/// </summary>
	[SerializeField] protected CanvasGroup _contentsGrp;

	/// <summary>
	/// Raised after any registered data set changes, once the badge and visibility are refreshed.
	/// </summary>
	public System.Action<TabButtonControl> OnUpdate = delegate {};
	/// <summary>
	/// Raised on pointer down, before any release, so the owner can switch tabs at once.
	/// </summary>
	public System.Action<TabButtonControl> OnSelected = delegate { };

	public Color UnselectColor = Color.white;
	public Color SelectColor = Color.white;

	private RectTransform _tf;
	public RectTransform RectTransform
	{
		get
		{
			if(_tf == null){ _tf = GetComponent<RectTransform>(); }
			return _tf;
		}
	}
	private CanvasGroup _grp;
	public CanvasGroup CanvasGroup
	{
		get
		{
			if(_grp == null){ _grp = GetComponent<CanvasGroup>(); }
			return _grp;
		}
	}
	private bool _visible = true;
	/// <summary>
	/// Hiding also turns off blocksRaycasts, so a hidden tab can't be pressed.
	/// </summary>
	public bool Visible
	{
		get { return _visible; }
		set
		{
			_visible = value;
			if(_visible)
			{
				CanvasGroup.alpha = 1f;
				CanvasGroup.blocksRaycasts = true;
			}
			else
			{
				CanvasGroup.alpha = 0f;
				CanvasGroup.blocksRaycasts = false;
			}
		}
	}

	protected List<InfoData> _dtList = new List<InfoData>();
	protected Image _img;
	
	protected virtual void Awake()
	{
		// EventTrigger isn't a required component, so it must be on the object or this line
		// throws.
		var trigger = GetComponent<EventTrigger>();
		var endDragEntry = new EventTrigger.Entry();
		endDragEntry.eventID = EventTriggerType.PointerDown;
		endDragEntry.callback.AddListener((eventData) =>
		{
			OnClick();
		});
		trigger.triggers.Add(endDragEntry);

		// データの登録.
		var dataMng = DataManager.Instance;
		// Root tabs collect every data set of their detail tabs; for example ROOT_EQUIP holds the
		// four owned equipment sets. Any other value leaves the list empty.
		switch(_dataType)
		{
		case TabButtonDataType.ROOT_PLAYER:
			_dtList.Add(dataMng.Skill);
			_dtList.Add(dataMng.OwnSpecial);
			break;
		case TabButtonDataType.ROOT_EQUIP:
			_dtList.Add(dataMng.OwnWeapon);
			_dtList.Add(dataMng.OwnHead);
			_dtList.Add(dataMng.OwnBody);
			_dtList.Add(dataMng.OwnAcc);
			break;
		case TabButtonDataType.ROOT_STATUS:
			_dtList.Add(dataMng.Achievement);
			_dtList.Add(dataMng.Leaderboard);
			break;
		case TabButtonDataType.ROOT_SETTING:
			_dtList.Add(dataMng.InfoSetting);
			break;

		case TabButtonDataType.SKILL:
			_dtList.Add(dataMng.Skill);
			break;
		case TabButtonDataType.SPECIAL:
			_dtList.Add(dataMng.OwnSpecial);
			break;
		case TabButtonDataType.WEAPON:
			_dtList.Add(dataMng.OwnWeapon);
			break;
		case TabButtonDataType.HEAD:
			_dtList.Add(dataMng.OwnHead);
			break;
		case TabButtonDataType.BODY:
			_dtList.Add(dataMng.OwnBody);
			break;
		case TabButtonDataType.ACC:
			_dtList.Add(dataMng.OwnAcc);
			break;

		case TabButtonDataType.ACHEVEMENT:
			_dtList.Add(dataMng.Achievement);
			break;
		case TabButtonDataType.LEADERBOARDS:
			_dtList.Add(dataMng.Leaderboard);
			break;
		case TabButtonDataType.HOWTO:
			_dtList.Add(dataMng.InfoSetting);
			break;
		}

		for (int i = 0; i < _dtList.Count; i++)
		{
			var dt = _dtList[i];
			if(dt != null)
			{
				// Null entries are skipped here, so a missing data set just isn't watched.
				dt.OnUpdate += OnUpdateData;
			}
		}

		// Runs once with the data's current state, before any update arrives.
		UpdateInfoView();
		UpdateView();
	}
	protected virtual void OnDestroy()
	{
		var btn = GetComponent<Button>();
		btn.onClick.RemoveListener(OnClick);
		for (int i = 0; i < _dtList.Count; i++)
		{
			var dt = _dtList[i];
			if (dt != null)
			{
				dt.OnUpdate -= OnUpdateData;
			}
		}
	}

	public virtual void Init()
	{
		_img = GetComponent<Image>();
	}

	/// <summary>
	/// Returns true when at least one set is released, and also when the list is empty, so a tab
	/// with no data stays visible.
	/// </summary>
	protected bool IsReleaseData()
	{
		if (0 < _dtList.Count)
		{
			for (int i = 0; i < _dtList.Count; i++)
			{
				if (_dtList[i].IsRelease)
				{
					return true;
				}
			}
			return false;
		}

		return true;
	}
	public void UpdateView()
	{
		Visible = IsReleaseData();
	}

	protected void OnClick()
	{
		OnSelected(this);
	}

	/// <summary>
	/// isAnim is not used here; overrides may use it.
	/// </summary>
	public virtual void SelectTab(bool isAnim)
	{
		_img.color = this.SelectColor;
		if(_contentsGrp != null)
		{
			_contentsGrp.alpha = 1.0f;
		}
	}
	/// <summary>
	/// Clearing the info passes true to each set, then the badge is recomputed from what remains.
	/// </summary>
	public virtual void UnselectTab(bool isAnim)
	{
		_img.color = this.UnselectColor;
		if (_contentsGrp != null)
		{
			_contentsGrp.alpha = 0.5f;
		}
		// 情報のクリア.
		this.ClearInfo();
		this.UpdateInfoView();
	}
	/// <summary>
	/// Shows the badge for the largest Info.Type among the sets, by enum value, starting from NONE.
	/// Show is called only when that type differs from the one the badge already has.
	/// </summary>
	public void UpdateInfoView()
	{
		var infoType = global::InformationType.NONE;
		for(int i = 0; i < _dtList.Count; i++)
		{
			if (infoType < _dtList[i].Info.Type)
			{
				infoType = _dtList[i].Info.Type;
			}
		}

		if (infoType != _statusCtl.InfoType)
		{
			_statusCtl.Show(infoType);
		}
	}
	protected void ClearInfo()
	{
		for (int i = 0; i < _dtList.Count; i++)
		{
			_dtList[i].ClearInfo(true);
		}
	}

	/// <summary>
	/// Shared handler for every subscribed set; the dt argument is ignored and all sets are checked
	/// again.
	/// </summary>
	protected void OnUpdateData(Data dt)
	{
		UpdateInfoView();
		UpdateView();
		OnUpdate(this);
	}
}
