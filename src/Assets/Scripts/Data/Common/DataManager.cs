/*
 * Holds all persistent game state as one lazily created singleton. The constructor builds each
 * data part, registers most of them with the Security container under fixed numeric ids, seeds a
 * starting weapon and body wear, and registers sounds and ads. The getter then loads id 0 and
 * falls back to id 1. Load checks Security's hash before any part loads, and Save writes every
 * part with Security last. ReceiveReward, subscribed to RewardEntity.OnReward, applies each reward
 * to the matching part and mostly saves at once; the static Data.FileId holds the id while Load
 * runs and is reset to 0 afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// データマネージャ
/// </summary>
public class DataManager {
	/// <summary>
	/// データマネージャ初期化確認フラグ
	/// </summary>
	public static bool IsInit = false;
	#region SingletonInstance
	static DataManager _instance;
	/// <summary>
	/// インスタンス
	/// </summary>
	public static DataManager Instance {
		get {
			// Lazy creation on first access. IsInit is raised right after construction and before
			// any load, so code running during Load already sees it as true.
			if (_instance == null) {
				_instance = new DataManager();
				IsInit = true;
				// Try id 0 first and id 1 only if that fails. The message shows only when the
				// fallback succeeds. If both fail, each Load returns before touching any part, so
				// the instance keeps the defaults set in the constructor, such as the seeded
				// weapon and body wear.
				if (!_instance.Load(0)) {
					if (_instance.Load(1))
						OSManager.Instance.ShowMessage(string.Empty, "データが破損していたため、バックアップを復元しました。データが巻き戻っている可能性がありますがご了承ください。");
				}
			}
			return _instance;
		}
	}

	#endregion SingletonInstance

	/// <summary>
	/// 不正値使用回数
	/// </summary>
	protected int _cheatCnt = 0;

	/// <summary>
	/// データマネージャー
	/// </summary>
	protected DataManager() {
		// 報酬受取時イベント
		RewardEntity.OnReward += ReceiveReward;

		// Security must exist before the registration block below, which adds the other parts to
		// it.
		Security = SecurityControlData.Create();

		Game = new GameData();
		Ads = new AdsData();
		Network = new NetworkData();
		Skill = SkillControlData.Create();
		Player = new PlayerData();
		Quest = QuestControlData.Create();
		Treasure = TreasureControlData.Create();

		// The Unit string and OnAmountString formatter decide how amounts are shown; both
		// currencies format through Utils.GetScoreString with the same flag.
		GoldAmount = new DoubleAmountData(1);
		GoldAmount.Unit = "G";
		GoldAmount.OnAmountString = (double amount) => {
			return Utils.GetScoreString(amount, true);
		};
		GemAmount = new IntAmountData(2);
		GemAmount.Unit = "GEM";
		GemAmount.OnAmountString = (int amount) => {
			return Utils.GetScoreString(amount, true);
		};

		ShopUse = ShopControlData.Create(ShopType.USE);
		ShopBuy = ShopControlData.Create(ShopType.PURCHASE);

		CollectionWeapon = CollectionControlData<WeaponData>.Create(CollectionId.WEAPON);
		CollectionHead = CollectionControlData<HeadWearData>.Create(CollectionId.HEAD);
		CollectionBody = CollectionControlData<BodyWearData>.Create(CollectionId.BODY);
		CollectionAcc = CollectionControlData<AccWearData>.Create(CollectionId.ACC);

		OwnSpecial = SpecialOwnControlData.CreateSpecial(OwnControlId.SPECIAL, 0, 0);
		OwnWeapon = OwnControlData<WeaponData>.Create(OwnControlId.WEAPON, 1, 1);
		// Each owned-item list is capped through LimitCount at 20 and linked to its matching
		// collection. Head, body and accessory lists also get an all-zero item as Default, but the
		// weapon list gets no Default here.
		OwnWeapon.LimitCount = 20;
		OwnWeapon.Collection = CollectionWeapon;
		OwnHead = OwnControlData<HeadWearData>.Create(OwnControlId.HEAD, 0, 1);
		OwnHead.LimitCount = 20;
		OwnHead.Default = OwnData<HeadWearData>.Create(HeadWearData.Create(0, 0, 0));
		OwnHead.Collection = CollectionHead;
		OwnBody = OwnControlData<BodyWearData>.Create(OwnControlId.BODY, 0, 1);
		OwnBody.LimitCount = 20;
		OwnBody.Default = OwnData<BodyWearData>.Create(BodyWearData.Create(0, 0, 0));
		OwnBody.Collection = CollectionBody;
		OwnAcc = OwnControlData<AccWearData>.Create(OwnControlId.ACC, 0, 1);
		OwnAcc.LimitCount = 20;
		OwnAcc.Default = OwnData<AccWearData>.Create(AccWearData.Create(0, 0, 0));
		OwnAcc.Collection = CollectionAcc;

		Achievement = AchievementControlData.Create();
		Leaderboard = LeaderboardControlData.Create();

		PlayTime = TimeData.Create(TimeId.PLAY, 0);
		DieTime = TimeData.Create(TimeId.DIE, 60);
		// DieTime and RewardAdsTime start disabled; only PlayTime runs from construction.
		DieTime.Enable = false;
		RewardAdsTime = TimeData.Create(TimeId.REWARD_ADS, (long)AdsData.REWARD_RUN_SEC);
		RewardAdsTime.Enable = false;
		// Whenever the reward-ads timer updates, the player's ad bonus is recomputed through
		// Player.UpdateAds and the new gold and exp bonuses are logged.
		RewardAdsTime.OnUpdate += (Data obj) => {
			Player.UpdateAds();
			Debug.Log("RewardAdsTimeが更新されました！"
				+ "\nG: " + Player.Status.AdditionalGold.GetValueString()
				+ "EXP: " + Player.Status.AdditionalExp.GetValueString());
		};

		InfoSetting = new InfoData();
		// NEW is only the pre-load value; a successful Load replaces it with NONE or HOWTO
		// depending on Game.IsHowto.
		InfoSetting.Info.Type = InformationType.NEW;

		// Treasure, ShopUse, ShopBuy and InfoSetting are not registered here, and Load and Save do
		// not touch them either.
		Security.Add(1, Game);
		Security.Add(2, Ads);
		Security.Add(3, Network);
		Security.Add(4, Skill);
		Security.Add(5, Player);
		Security.Add(6, Quest);
		Security.Add(7, GoldAmount);
		Security.Add(8, GemAmount);
		Security.Add(11, CollectionWeapon);
		Security.Add(12, CollectionHead);
		Security.Add(13, CollectionBody);
		Security.Add(14, CollectionAcc);
		Security.Add(21, OwnSpecial);
		Security.Add(22, OwnWeapon);
		Security.Add(23, OwnHead);
		Security.Add(24, OwnBody);
		Security.Add(25, OwnAcc);
		Security.Add(31, Achievement);
		Security.Add(32, Leaderboard);
		Security.Add(33, PlayTime);
		Security.Add(34, DieTime);
		Security.Add(35, RewardAdsTime);

		// Seeds weapon 1 and body wear 1. UpdateIdx runs before ToggleEquip(0) so that the first
		// entry is equipped by index. Because this runs before any Load, these seeds are what
		// remain when loading fails.
		OwnWeapon.Add(OwnData<WeaponData>.Create(WeaponData.Create(1, 1, 0)), true, false);
		OwnWeapon.UpdateIdx();
		OwnWeapon.ToggleEquip(0);
		OwnBody.Add(OwnData<BodyWearData>.Create(BodyWearData.Create(1, 1, 0)), true, false);
		OwnBody.UpdateIdx();
		OwnBody.ToggleEquip(0);

		// Sound and ads setup runs at the end of construction, which is before the getter calls
		// Load.
		Init();
	}

	#region Data

	/// <summary>
	/// セキュリティデータ
	/// </summary>
	/// <value>セキュリティデータ</value>
	public SecurityControlData Security {
		// Every part has a protected setter, so outside code can read and mutate a part but only
		// DataManager or a subclass can replace it.
		get;
		protected set;
	}
	/// <summary>
	/// ゲームデータ
	/// </summary>
	/// <value>ゲームデータ</value>
	public GameData Game {
		get;
		protected set;
	}
	/// <summary>
	/// 広告関連データ
	/// </summary>
	/// <value>広告関連データ</value>
	public AdsData Ads {
		get;
		protected set;
	}
	/// <summary>
	/// ネットワークデータ
	/// </summary>
	/// <value>ネットワークデータ</value>
	public NetworkData Network {
		get;
		protected set;
	}
	/// <summary>
	/// スキル群操作データ
	/// </summary>
	/// <value>スキル群操作データ</value>
	public SkillControlData Skill {
		get;
		protected set;
	}
	/// <summary>
	/// プレイヤーデータ
	/// </summary>
	/// <value>プレイヤーデータ</value>
	public PlayerData Player {
		get;
		protected set;
	}
	/// <summary>
	/// クエスト群操作データ
	/// </summary>
	/// <value>クエスト群操作データ</value>
	public QuestControlData Quest {
		get;
		protected set;
	}
	/// <summary>
	/// 開始ステージ群操作データ
	/// </summary>
	/// <value>開始ステージ群操作データ</value>
	public TreasureControlData Treasure {
		get;
		protected set;
	}
	/// <summary>
	/// 金データ
	/// </summary>
	/// <value>金データ</value>
	public DoubleAmountData GoldAmount {
		get;
		protected set;
	}
	/// <summary>
	/// ジェムデータ
	/// </summary>
	/// <value>ジェムデータ</value>
	public IntAmountData GemAmount {
		get;
		protected set;
	}
	/// <summary>
	/// ショップ(使用)群操作データ
	/// </summary>
	/// <value>ショップ(使用)群操作データ</value>
	public ShopControlData ShopUse {
		get;
		protected set;
	}
	/// <summary>
	/// ショップ(購入)群操作データ
	/// </summary>
	/// <value>ショップ(購入)群操作データ</value>
	public ShopControlData ShopBuy {
		get;
		protected set;
	}
	/// <summary>
	/// 武器コレクション操作データ
	/// </summary>
	/// <value>武器コレクション操作データ</value>
	public CollectionControlData<WeaponData> CollectionWeapon {
		get;
		protected set;
	}
	/// <summary>
	/// 頭コレクション操作データ
	/// </summary>
	/// <value>頭コレクション操作データ</value>
	public CollectionControlData<HeadWearData> CollectionHead {
		get;
		protected set;
	}
	/// <summary>
	/// 体コレクション操作データ
	/// </summary>
	/// <value>体コレクション操作データ</value>
	public CollectionControlData<BodyWearData> CollectionBody {
		get;
		protected set;
	}
	/// <summary>
	/// 装飾品コレクション操作データ
	/// </summary>
	/// <value>装飾品コレクション操作データ</value>
	public CollectionControlData<AccWearData> CollectionAcc {
		get;
		protected set;
	}
	/// <summary>
	/// 特殊所持操作データ
	/// </summary>
	/// <value>特殊所持操作データ</value>
	public SpecialOwnControlData OwnSpecial {
		get;
		protected set;
	}
	/// <summary>
	/// 武器所持操作データ
	/// </summary>
	/// <value>武器所持操作データ</value>
	public OwnControlData<WeaponData> OwnWeapon {
		get;
		protected set;
	}
	/// <summary>
	/// 頭所持操作データ
	/// </summary>
	/// <value>頭所持操作データ</value>
	public OwnControlData<HeadWearData> OwnHead {
		get;
		protected set;
	}
	/// <summary>
	/// 体所持操作データ
	/// </summary>
	/// <value>体所持操作データ</value>
	public OwnControlData<BodyWearData> OwnBody {
		get;
		protected set;
	}
	/// <summary>
	/// 装飾品所持操作データ
	/// </summary>
	/// <value>装飾品所持操作データ</value>
	public OwnControlData<AccWearData> OwnAcc {
		get;
		protected set;
	}
	/// <summary>
	/// 実績群操作データ
	/// </summary>
	/// <value>実績群操作データ</value>
	public AchievementControlData Achievement {
		get;
		protected set;
	}
	/// <summary>
	/// リーダーボード群操作データ
	/// </summary>
	/// <value>リーダーボード群操作データ</value>
	public LeaderboardControlData Leaderboard {
		get;
		protected set;
	}
	/// <summary>
	/// プレイ時間
	/// </summary>
	/// <value>プレイ時間</value>
	public TimeData PlayTime {
		get;
		protected set;
	}
	/// <summary>
	/// 死亡回避時間
	/// </summary>
	/// <value>死亡回避時間</value>
	public TimeData DieTime {
		get;
		protected set;
	}
	/// <summary>
	/// リワードADS報酬時間
	/// </summary>
	/// <value>リワードADS報酬時間</value>
	public TimeData RewardAdsTime {
		get;
		protected set;
	}
	/// <summary>
	/// アプリ設定
	/// </summary>
	/// <value>アプリ設定</value>
	public InfoData InfoSetting {
		get;
		protected set;
	}

	#endregion Data

	/// <summary>
	/// 初期化
	/// </summary>
	protected void Init() {
		// The resource folders are set before any entity is created, and the sound manager is
		// cleared first, so the registrations below form its whole set.
		BgmEntity.ResourcesPath = "Sounds/Bgm/";
		SoundEntity.ResourcesPath = "Sounds/Sounds/";
		SoundManager soundMan = SoundManager.Instance;
		soundMan.Clear();
		soundMan.AddBgm(BgmEntity.Create(BgmType.Game, "game_bgm", 0.7f));
		soundMan.AddBgm(BgmEntity.Create(BgmType.Mode, "mode_bgm", 0.8f));
		soundMan.AddBgm(BgmEntity.Create(BgmType.Scenario, "scenario_bgm", 0.8f));
		// The Treasure BGM reuses a game BGM file, just as Reborn and PlayerEquip below use files
		// named with the mode prefix.
		soundMan.AddBgm(BgmEntity.Create(BgmType.Treasure, "game_bgm_training", 0.8f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Select, "sound_click", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Cancel, "sound_close", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Msg, "cmm_msg", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Beep, "sound_beep", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Buy, "mode_buy", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Stamp, "game_stamp", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Tutorial, "game_tutorial", 1.0f));

		soundMan.AddSound(SoundEntity.Create(SoundType.Levelup, "game_levelup", 0.7f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Die, "game_die", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Reborn, "mode_equip", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.PlayerAttack, "game_player_attack", 0.7f));
		soundMan.AddSound(SoundEntity.Create(SoundType.PlayerAttackPico, "game_player_attack_pico", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.PlayerDamage, "game_player_damage", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.PlayerEquip, "mode_wear", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.BlockDie, "game_block_die", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.EnemyDie, "game_enemy_die", 1.0f));

		soundMan.AddSound(SoundEntity.Create(SoundType.Result1, "result_1", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Result2, "result_2", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Result3, "result_3", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Result4, "result_4", 1.0f));
		soundMan.AddSound(SoundEntity.Create(SoundType.Result5, "result_5", 1.0f));

		// Ads are initialised last, after all sounds are in place.
		AdsManager.Instance.Init();
	}

	/// <summary>
	/// テスト
	/// </summary>
	protected void Test() {
		// 武器
		OwnSpecial.Auto.IsEquip = true;
		// Adds 34 weapons across seven id ranges, on top of the one seeded in the constructor,
		// then reindexes and equips entry 0 the same way the constructor does.
		for (int i = 1; i <= 12; ++i)
			OwnWeapon.Add(OwnData<WeaponData>.Create(WeaponData.Create(i, 1, 0)), true, false);

		for (int i = 51; i <= 55; ++i)
			OwnWeapon.Add(OwnData<WeaponData>.Create(WeaponData.Create(i, 1, 0)), true, false);

		for (int i = 101; i <= 104; ++i)
			OwnWeapon.Add(OwnData<WeaponData>.Create(WeaponData.Create(i, 1, 0)), true, false);

		for (int i = 151; i <= 153; ++i)
			OwnWeapon.Add(OwnData<WeaponData>.Create(WeaponData.Create(i, 1, 0)), true, false);

		for (int i = 201; i <= 203; ++i)
			OwnWeapon.Add(OwnData<WeaponData>.Create(WeaponData.Create(i, 1, 0)), true, false);

		for (int i = 301; i <= 303; ++i)
			OwnWeapon.Add(OwnData<WeaponData>.Create(WeaponData.Create(i, 1, 0)), true, false);

		for (int i = 401; i <= 404; ++i)
			OwnWeapon.Add(OwnData<WeaponData>.Create(WeaponData.Create(i, 1, 0)), true, false);

		OwnWeapon.UpdateIdx();
		OwnWeapon.ToggleEquip(0);
	}


	~DataManager() {
		// Removes the handler the constructor added to the static OnReward event.
		RewardEntity.OnReward -= ReceiveReward;
	}

	#region Reset

	/// <summary>
	/// 転生時データリセット
	/// </summary>
	public void RebornData() {
		// Resets only the game, skills, quests, every owned-item list and the player, with Player
		// last. Currencies, collections, achievements, leaderboards, timers, ads and network data
		// carry over unchanged.
		Game.Reborn();
		Skill.Reborn();
		Quest.Reborn();
		OwnSpecial.Reborn();
		OwnWeapon.Reborn();
		OwnHead.Reborn();
		OwnBody.Reborn();
		OwnAcc.Reborn();
		Player.Reborn();
	}

	#endregion Reset

	#region Event

	/// <summary>
	/// 報酬受取完了イベント
	/// </summary>
	public Action<RewardEntity> OnReceiveReward = (RewardEntity et) => { };

	/// <summary>
	/// 報酬受取時処理
	/// </summary>
	/// <param name="et">報酬エンティティ</param>
	public void ReceiveReward(RewardEntity et) {
		// Each handled type applies the reward and then fires OnReceiveReward. Unknown types fall
		// to default and fire nothing.
		switch (et.Type) {
		case RewardType.GOLD: {
			DoubleAmountRewardEntity arEt = et as DoubleAmountRewardEntity;
			// Gold and gem rewards change the amount but do not call Save, unlike the treasure and
			// equipment cases.
			GoldAmount.Add(arEt.Amount, arEt.IsPurchase);
			OnReceiveReward(et);
			break;
		}
		case RewardType.GEM: {
			IntAmountRewardEntity arEt = et as IntAmountRewardEntity;
			GemAmount.Add(arEt.Amount, arEt.IsPurchase);
			OnReceiveReward(et);
			break;
		}
		case RewardType.TREASURE: {
			IntAmountRewardEntity arEt = et as IntAmountRewardEntity;
			// Three tiers by Amount. Ten or more lets an index drawn from a four-entry list set
			// TreasureUpCnt to 2, 3 or 4 for indices 1 to 3, and 1 otherwise. Five to nine uses a
			// two-entry list, where index 1 gives 1 and anything else gives 0. Below five always
			// gives 0. Example: Amount 12 with a drawn index of 2 adds 12 to TreasureCnt and sets
			// TreasureUpCnt to 3.
			if (10 <= arEt.Amount) {
				List<int> idxList = new List<int> { 30, 35, 25, 10 };
				switch (Utils.GetRandomIdx(idxList)) {
				case 1:
					Game.TreasureCnt.Value += arEt.Amount;
					Game.TreasureUpCnt.Value = 2;
					break;
				case 2:
					Game.TreasureCnt.Value += arEt.Amount;
					Game.TreasureUpCnt.Value = 3;
					break;
				case 3:
					Game.TreasureCnt.Value += arEt.Amount;
					Game.TreasureUpCnt.Value = 4;
					break;
				default:
					Game.TreasureCnt.Value += arEt.Amount;
					Game.TreasureUpCnt.Value = 1;
					break;
				}
			} else if (5 <= arEt.Amount) {
				List<int> idxList = new List<int> { 80, 20 };
				switch (Utils.GetRandomIdx(idxList)) {
				case 1:
					Game.TreasureCnt.Value += arEt.Amount;
					Game.TreasureUpCnt.Value = 1;
					break;
				default:
					Game.TreasureCnt.Value += arEt.Amount;
					Game.TreasureUpCnt.Value = 0;
					break;
				}
			} else {
				// In every branch TreasureCnt grows by Amount, while TreasureUpCnt is overwritten
				// rather than added to.
				Game.TreasureCnt.Value += arEt.Amount;
				Game.TreasureUpCnt.Value = 0;
			}
			// The grant is saved before the treasure stage starts. The null checks let a reward
			// received with no GameAccessControl or UI controller still be counted and saved.
			Save();
			if (GameAccessControl.Instance != null) {
				if (GameAccessControl.Instance.UICtl != null)
					GameAccessControl.Instance.UICtl.StartTreasureStage();
			}
			OnReceiveReward(et);
			break;
		}
		case RewardType.WEAPON: {
			// Equipment rewards cast Data to the matching item type. They are added with a third
			// argument of true, whereas the constructor's seeds pass false.
			EquipRewardEntity arEt = et as EquipRewardEntity;
			OwnData<WeaponData> newOwn = OwnData<WeaponData>.Create((WeaponData)arEt.Data);
			OwnWeapon.Add(newOwn, true, true);
			Save();
			OnReceiveReward(et);
			break;
		}
		case RewardType.WEAR_HEAD: {
			EquipRewardEntity arEt = et as EquipRewardEntity;
			OwnData<HeadWearData> newOwn = OwnData<HeadWearData>.Create((HeadWearData)arEt.Data);
			OwnHead.Add(newOwn, true, true);
			Save();
			OnReceiveReward(et);
			break;
		}
		case RewardType.WEAR_BODY: {
			EquipRewardEntity arEt = et as EquipRewardEntity;
			OwnData<BodyWearData> newOwn = OwnData<BodyWearData>.Create((BodyWearData)arEt.Data);
			OwnBody.Add(newOwn, true, true);
			Save();
			OnReceiveReward(et);
			break;
		}
		case RewardType.WEAR_ACC: {
			EquipRewardEntity arEt = et as EquipRewardEntity;
			OwnData<AccWearData> newOwn = OwnData<AccWearData>.Create((AccWearData)arEt.Data);
			OwnAcc.Add(newOwn, true, true);
			Save();
			OnReceiveReward(et);
			break;
		}
		default:
			break;
		}
	}

	#endregion Event

	#region Save

	/// <summary>
	/// 読み込み
	/// </summary>
	/// <param name="dataId">データID</param>
	/// <returns>読み込み可否フラグ</returns>
	public bool Load(int dataId) {
		// Data.FileId holds the requested id while loading. Player.UpdateLoadedData runs even
		// before the hash check.
		Data.FileId = dataId;
		// プレイヤーデータの更新データを読み込む
		Player.UpdateLoadedData();
		// セキュリティチェック
		Security.Load();
		// On a failed hash check none of the parts below load, _cheatCnt grows, FileId goes back
		// to 0, and false is returned.
		if (Security.CheckHash) {
			Debug.Log("□□□□□データは正常です。");
		} else {
			Debug.Log("■■■■■不正データがある可能性があります。");
			++_cheatCnt;
			OSManager.Instance.ShowMessage(string.Empty, "不正なデータを検出したため、データの読み込みを中止しました。");
			Data.FileId = 0;
			return false;
		}
		// Network loads before the cheat count is added below, so the stored count is increased
		// rather than replaced.
		Game.Load();
		Ads.Load();
		Network.Load();
		Quest.Load();
		Skill.Load();
		GemAmount.Load();
		GoldAmount.Load();
		CollectionWeapon.Load();
		CollectionHead.Load();
		CollectionBody.Load();
		CollectionAcc.Load();
		OwnSpecial.Load();
		OwnWeapon.Load();
		OwnHead.Load();
		OwnBody.Load();
		OwnAcc.Load();
		Achievement.Load();
		Leaderboard.Load();
		PlayTime.Load();
		DieTime.Load();
		RewardAdsTime.Load();
		// Player loads after every other part and is followed by the play-time reset of its last
		// timestamp.
		Player.Load();
		PlayTime.UpdateLastTime();
		InfoSetting.Info.Type = Game.IsHowto ? InformationType.NONE : InformationType.HOWTO;
		// Failed attempts are carried into the loaded data. Example: Load(0) fails, leaving
		// _cheatCnt at 1; Load(1) then succeeds, adds 1 to Network.CheatCnt and clears _cheatCnt.
		Network.CheatCnt += _cheatCnt;
		_cheatCnt = 0;
		// If Security's file does not exist yet, everything is written at once. Save sets FileId
		// to 0 first, so those writes run with FileId 0 whatever id was loaded.
		bool existence = ES2.Exists(Security.GetFileName());
		if (!existence) { Save(); }
		Debug.LogFormat("DataManager({0}): データを読み込みました。", Data.FileId);
		Data.FileId = 0;
		return true;
	}
	/// <summary>
	/// 保存
	/// </summary>
	public void Save() {
		// Saving always runs with FileId 0, whatever id was last loaded.
		Data.FileId = 0;
		Game.Save();
		Ads.Save();
		Network.Save();
		Quest.Save();
		Skill.Save();
		GemAmount.Save();
		GoldAmount.Save();
		CollectionWeapon.Save();
		CollectionHead.Save();
		CollectionBody.Save();
		CollectionAcc.Save();
		OwnSpecial.Save();
		OwnWeapon.Save();
		OwnHead.Save();
		OwnBody.Save();
		OwnAcc.Save();
		Achievement.Save();
		Leaderboard.Save();
		PlayTime.Save();
		DieTime.Save();
		RewardAdsTime.Save();
		Player.Save();
		// Security saves only after every part has saved.
		Security.Save();
		Debug.Log("DataManager: データを保存しました。");
	}
	/// <summary>
	/// バックアップ
	/// </summary>
	public void Backup() {
		// Directories 0 and 1 under persistentDataPath are the source and target. The getter's
		// fallback also uses id 1.
		string fromPath = System.IO.Path.Combine(Application.persistentDataPath, string.Format("{0}", 0));
		string toPath = System.IO.Path.Combine(Application.persistentDataPath, string.Format("{0}", 1));
		// The target is deleted recursively and recreated, so no old files survive. Only the
		// top-level files of the source are copied, not subdirectories, and Save is not called
		// first, so the copy is whatever is on disk now.
		if (System.IO.Directory.Exists(toPath)) {
			System.IO.Directory.Delete(toPath, true);
		}
		System.IO.Directory.CreateDirectory(toPath);
		foreach (string path in System.IO.Directory.GetFiles(fromPath)) {
			System.IO.File.Copy(path, System.IO.Path.Combine(toPath, System.IO.Path.GetFileName(path)));
		}
		Debug.Log("DataManager: データをバックアップしました。");
	}

	#endregion Save

	#region Debug

	/// <summary>
	/// デバッグ
	/// </summary>
	public static bool IsDebug = false;
	#endregion Debug
}
