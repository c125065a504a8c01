/*
 * Builds one notification item from a prefab, for either a reward entity or a notification type
 * with optional data. The static Create overloads only store that input; Start, which Unity runs
 * later, picks the matching view method. Each view method loads an icon asynchronously, sets the
 * rich-text message and then squeezes the text horizontally to fit. The reward views cast the
 * entity to the subtype their reward type uses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardNotificationControl : NotificationControl {
	#region - Fields -

	protected RewardEntity	_rewardEt = null;
	protected NotificationType	_type = NotificationType.NONE;
	protected Data	_typeDt = null;

	#endregion // Fields

	// # Constructor methdos.
	protected static RewardNotificationControl Create() {
		// The component is taken from the new instance, so the prefab must carry a
		// RewardNotificationControl.
		var  obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/UI/NotificationPrefab"));
		var  ctl = obj.GetComponent<RewardNotificationControl>();
		return ctl;
	}

	public static RewardNotificationControl Create(RewardEntity et) {
		var  ctl = RewardNotificationControl.Create();
		ctl._rewardEt = et;
		return ctl;
	}

	public static RewardNotificationControl Create(NotificationType type, Data dt = null) {
		var  ctl = RewardNotificationControl.Create();
		ctl._type = type;
		ctl._typeDt = dt;
		return ctl;
	}

	// # MonoBehaviour methods.
	private void Start() {
		var  rt = this.GetComponent<RectTransform>();
		rt.localScale = new Vector3(1f, 1f, 1f);
		_mainTxt.text = string.Empty;

		// A reward entity takes priority over a type; with neither, the item keeps empty text.
		// Reward types not listed, such as TREASURE, also leave it empty.
		if (_rewardEt != null) {
			switch (_rewardEt.Type) {
			case RewardType.GOLD:
				UpdateGoldView();
				break;
			case RewardType.GEM:
				UpdateGemView();
				break;
			case RewardType.WEAPON:
				UpdateWeaponView();
				break;
			case RewardType.WEAR_HEAD:
				UpdateWearView();
				break;
			case RewardType.WEAR_BODY:
				UpdateWearView();
				break;
			case RewardType.WEAR_ACC:
				UpdateWearView();
				break;
			}
		} else if (_type != NotificationType.NONE) {
			UpdateTypeView();
		}
	}

	// # Eventhandlers.
	protected void OnDestroy() {}

	// # Protected methods.
	protected void UpdateTxt() {
		const float MAX_WIDTH = 120f;
		// The scale is 120 divided by the text's preferred width, capped at 1: text 240 wide gets
		// 0.5, and text 100 wide stays at 1.
		var  scaleMax = Mathf.Min(MAX_WIDTH / _mainTxt.preferredWidth, 1f);
		_mainTxt.rectTransform.ScaleX(scaleMax);
	}

	// ゴールド受け取り時
	protected void UpdateGoldView() {
		var  dataMgr = DataManager.Instance;

		// The cast requires a GOLD reward to be a DoubleAmountRewardEntity; any other subtype
		// throws here.
		var  et = (DoubleAmountRewardEntity)_rewardEt;
		var  img = _itemTf.GetComponent<Image>();

		var  path = string.Format("Textures/UI/ui_gold_{0:00}", 1);
		img.rectTransform.sizeDelta = new Vector2(30f, 30f);
		Utils.UI.LoadAsyncImage(img, path, new Rect(0f, 0f, 100f, 100f), null);

		// The interpolated string escapes its braces, leaving a {0} placeholder that string.Format
		// fills with the formatted amount.
		_mainTxt.text = string.Format($"{{0}}G".Color(Constants.CLR_UPDATE) 
			+ "をゲット！",
			Utils.GetScoreString(et.Amount, true)
		);

		this.UpdateTxt();
	}

	// ジェム受け取り時
	protected void UpdateGemView() {
		var  et = (IntAmountRewardEntity)_rewardEt;
		var  img = _itemTf.GetComponent<Image>();

		var  path = string.Format("Textures/UI/ui_gem_{0:00}", 1);
		img.rectTransform.sizeDelta = new Vector2(30f, 30f);

		Utils.UI.LoadAsyncImage(img, path, new Rect(0f, 0f, 100f, 100f), null);

		// The first line is the entity's info text, smaller and in the sub color; the second line
		// is the amount message.
		_mainTxt.text = $"{et.InfoString.Color(Constants.CLR_SUB)}".Size(8) + "\n";
		_mainTxt.text += string.Format($"{{0}}GEM".Color(Constants.CLR_UPDATE) 
			+ "をゲット！", Utils.GetScoreString(et.Amount, true)
		);

		this.UpdateTxt();
	}

	// 武器受け取り時
	protected void UpdateWeaponView() {
		var  et = (EquipRewardEntity)_rewardEt;
        var  data = (WeaponData)et.Data;
		var  img = _itemTf.GetComponent<Image>();

		// The id takes three digits; for example, 7 gives weapon_007.
		var  path = string.Format("Textures/Weapon/weapon_{0:000}", 
			data.Id
		);

		// The 3x scale-up and the -45 degree tilt run in the load callback, after the image has
		// been set.
		Utils.UI.LoadAsyncDotImage(img, path, data.Bounds,
			() => {
				img.rectTransform.localScale = new Vector3(3f, 3f, 1f);
				img.rectTransform.localRotation = Quaternion.Euler(
					new Vector3(0f, 0f, -45f));
			}
		);

		_mainTxt.text = string.Format($"{{0}}「{{1}}」".Color(Constants.CLR_UPDATE) 
			+ "をゲット！",
			data.GetRareString(true),
			data.GetNameString(true, false)
		);

		this.UpdateTxt();
	}

	// 服受け取り時
	protected void UpdateWearView() {
		var  et = (EquipRewardEntity)_rewardEt;
        var  data = (WearData)et.Data;
		var  img = _itemTf.GetComponent<Image>();

		// The path stays empty for a wear type not listed here.
		var  path = string.Empty;
		switch (data.Type) {
		case WearType.HEAD:
			path = string.Format("Textures/Players/wear_head_{0:000}", 
				data.Id
			);
			break;
		case WearType.BODY:
			path = string.Format("Textures/Players/wear_body_{0:000}", 
				data.Id
			);
			break;
		case WearType.ACC:
			path = string.Format("Textures/Players/wear_acc_{0:000}", 
				data.Id
			);
			break;
		}

		// Unlike weapon icons, wear icons get a fixed 30 by 30 size and no scale or rotation
		// change.
		img.rectTransform.sizeDelta = new Vector2(30f, 30f);
		Utils.UI.LoadAsyncDotImage(img, path, data.Bounds,
			() => {}
		);

		_mainTxt.text = string.Format($"{{0}}「{{1}}」".Color(Constants.CLR_UPDATE) 
			+ "をゲット！",
			data.GetRareString(true),
			data.GetNameString(true, false)
		);

		this.UpdateTxt();

	}

	// データが更新されたときのViewの更新.
	protected void UpdateTypeView() {
		var  dataMgr = DataManager.Instance;
		var  img = _itemTf.GetComponent<Image>();
		var  clr = Constants.CLR_UPDATE;
		var  txt = string.Empty;
		var  path = string.Empty;

		// Each case fills the text and the icon path. SKILL_RELEASE and SPECIAL_RELEASE return
		// early, leaving the item blank, when the data isn't the expected type, and
		// SPECIAL_EQUIP_CNT does the same when OwnSpecial is null.
		switch (_type) {
		// スキル解放.
		case NotificationType.SKILL_RELEASE:
			var  sDt = _typeDt as SkillData;
			if (sDt == null) {
				return;
			}

			txt = $"スキル「{sDt.Name}」".Color(clr) + "が解放されました！";
			// The id is cast to int to fill the two-digit slot of the icon path.
			path  = string.Format("Textures/UI/ui_skill_{0:00}", (int)sDt.Id);
			break;

		// スペシャル解放.
		case NotificationType.SPECIAL_RELEASE:
			var  sDt2 = _typeDt as SpecialData;
			if (sDt2 == null) {
				return;
			}

			txt = $"スペシャル「{sDt2.Name}」".Color(clr) + "が解放されました！";
			path  = string.Format("Textures/UI/ui_sp_{0:00}", (int)sDt2.Id);
			break;

		// スペシャル装備数.
		case NotificationType.SPECIAL_EQUIP_CNT:
			var  spCtl = DataManager.Instance.OwnSpecial;
			if (spCtl == null) {
				return;
			}

			txt = "スペシャルの装備数が" + $"{spCtl.EquipCountMax}".Color(clr) + "になりました！";
			path = string.Format("Textures/UI/ui_sp_{0:00}", 1);
			break;

		// 宝箱レベル.
		case NotificationType.TREASURE_LV:
			txt = $"宝箱LV.{dataMgr.Quest.TreasureLevel.Value}".Color(clr) 
				+ "になりました！";
			path = string.Format("Textures/UI/ui_treasure_{0:00}", 1);
			break;

		// ランキング.
		case NotificationType.LEADERBOARD_RELEASE:
			txt = $"ランキング".Color(clr) + "が解放されました！";
			path = string.Format("Textures/UI/ui_leaderboards");
			break;

		case NotificationType.LEADERBOARD_UPDATE:
			txt = $"ランキング".Color(clr) + "が更新されました！";
			path = string.Format("Textures/UI/ui_leaderboards");
			break;

		// 合成.
		case NotificationType.COMPOSE_RELEASE:
			txt = $"装備の合成".Color(clr) + "が解放されました！\n" 
				+ $"装備詳細から合成できます。".Color(Constants.CLR_SUB).Size(8);
			path = string.Format("Textures/UI/ui_img_compose");
			break;
		}

		// For a type not handled by the switch, the text and path stay empty but the image load
		// still runs.
		_mainTxt.text = txt;
		img.rectTransform.sizeDelta = new Vector2(30f, 30f);
		Utils.UI.LoadAsyncImage(img, path, new Rect(0f, 0f, 100f, 100f), null);

		this.UpdateTxt();
	}
}
