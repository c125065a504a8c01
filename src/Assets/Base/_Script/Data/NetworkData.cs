/*
 * Holds the account, server status, notice, reference dates and purchase history kept on the
 * device, and stores them in an ES2 file. Load reads each field by its key constant and passes the
 * field's current value as the fallback, then rebuilds PurchaseList from a stored count. Save
 * writes the same keys, writes each purchase through the shared writer and then refreshes the
 * file's hash through DataManager's Security. AddPurchase only changes the in-memory list, so a
 * new entry is kept only after the next Save.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// ネットワーク通信データ.
/// </summary>
public class NetworkData : Data, ISave {

	/* キー */
	protected const string KEY_ACCOUNT = "Account";
	protected const string KEY_PASS = "Pass";
	protected const string KEY_VERSION = "Version";
	protected const string KEY_NAME = "Name";
	protected const string KEY_STATUS = "Status";
	protected const string KEY_NOTICE_STATUS = "NoticeStatus";
	protected const string KEY_NOTICE_GEM = "NoticeGem";
	protected const string KEY_NOTICE_MSG = "NoticeMsg";
	protected const string KEY_CHEAT_CNT = "CheatCnt";
	protected const string KEY_UTC_DATE = "UtcDate";
	protected const string KEY_CLOSE_UTC_DATE = "CloseUtcDate";
	protected const string KEY_PURCHASE_LIST_COUNT = "PurListCount";

	/*
	 * 年空識別子.
	 */
	public string Account = string.Empty;
	/*
	 * パスワード.
	 */
	public string Pass = string.Empty;
	/*
	 * セッションID.
	 */
	public string SessionId = string.Empty;
	/*
	 * 最新バージョン.
	 */
	public string Version = string.Empty;
	/*
	 * ニックネーム.
	 */
	public string Name = string.Empty;
	/*
	 * ステータス.
	 */
	public NetworkStatus Status;
	/*
	 * おしらせステータス.
	 */
	public int NoticeStatus;
	/*
	 * おしらせ付与.
	 */
	public int NoticeGem;
	/*
	 * おしらせメッセージ.
	 */
	public string NoticeMsg = string.Empty;
	/*
	 * 基準日付.
	 */
	public bool IsCheatDate;
	/*
	 * 購入履歴リスト.
	 */
	public List<NetworkPurchaseData> PurchaseList { get; protected set; }

	/*
	 * コンストラクタ.
	 */
	public NetworkData() {
		_classId = "Network";
		_baseFileName = "network.dat";

		//---------------------------------------
		CheatCnt = 0;
		// new DateTime() is DateTime.MinValue, which IsUtcDate treats as "no reference date yet"
		// and which any real date passed to UpdateUtcDate will replace.
		UtcDate = new DateTime();
		CloseUtcDate = new DateTime();

		//---------------------------------------
		PurchaseList = new List<NetworkPurchaseData>();
	}

	/* アカウント取得済み. */
	public bool IsAccount {
		get {
			// Both parts must be non-empty, so an account with an ID but no password still counts
			// as missing.
			return 0 < Account.Length && 0 < Pass.Length;
		}
	}
	/* アカウントが有効化. */
	public bool IsAccountValid {
		get {
			// Only status DELETE makes the account invalid; INIT and ACTIVE both pass.
			return Status != NetworkStatus.DELETE;
		}
	}
	/* 新バージョン. */
	public bool IsNewVersion {
		get {
			// An empty Version means no server version is known, so no update is reported.
			// Otherwise the check is containment: with Version "1.2.0" and an app version of
			// "1.2.0", IndexOf returns 0 and the result is false; with an app version of "1.1.0"
			// it returns -1 and the result is true.
			if(0 < Version.Length) {
				return Version.IndexOf(Application.version) < 0;
			}
			return false;
		}
	}

	/*
	 * チート操作カウント.
	 */
	public int CheatCnt { get; set; }

	/*
	 * 基準日付.
	 */
	public DateTime UtcDate { get; protected set; }
	/*
	 * 基準日付の保持.
	 */
	public bool IsUtcDate { get { return 0 < UtcDate.CompareTo(new DateTime()); } }

	/*
	 * 閉じている日付.
	 */
	public DateTime CloseUtcDate { get; protected set; }


	//---------------------------------------------
	// 購入.
	//---------------------------------------------
	/// <summary>課金の購入情報を追加.</summary>
	/// <param name="shopId">課金ショップコード.</param>
	/// <param name="receipt">レシート.</param>
	public void AddPurchase(ShopId shopId, string receipt)
	{
		DataManager dm = DataManager.Instance;
		// An unknown shopId returns without adding anything, so no entry is created without a
		// matching store ID.
		ShopData sd = dm.ShopBuy.Get(shopId);
		if(sd == null) return;

		//---------------------------------------
		NetworkPurchaseData d = NetworkPurchaseData.Create();
		d.ShopId = shopId;
		d.ItemId = sd.StoreId;
		d.Receipt = receipt;
		// Inserting at index 0 keeps the newest purchase first; Save renumbers Idx from this
		// order.
		PurchaseList.Insert(0, d);
	}


	/// <summary>
	/// ステータスをセットする.
	/// </summary>
	public void SetStatus(int status) {
		// Maps the raw server or file value: 0 gives INIT, 9 gives DELETE, and every other value,
		// including negative ones, gives ACTIVE.
		switch(status) {
		case 0: Status = NetworkStatus.INIT; break;
		case 9: Status = NetworkStatus.DELETE; break;
		default: Status = NetworkStatus.ACTIVE; break;
		}
	}

	/*
	 * 基準日付の更新.
	 */
	public bool UpdateUtcDate(DateTime date) {
		// The date only moves forward: if UtcDate is 10:00, passing 09:00 leaves it unchanged and
		// returns false, while passing 11:00 stores it and returns true.
		if(UtcDate < date) {
			UtcDate = date;
			return true;
		}
		return false;
	}

	/*
	 * 終了日付の更新.
	 */
	public bool UpdateCloseUtcDate() {
		// Uses the device clock, so if the clock is set back the stored close date stays at the
		// later value and false is returned.
		DateTime d = DateTime.UtcNow;
		if(CloseUtcDate < d) {
			CloseUtcDate = d;
			return true;
		}
		return false;
	}

	/*
	 * アカウント情報を取得.
	 */
	public string GetAccountString() {
		string space = ClassEx.Size(" ", 6);
		string text = string.Empty;
		// An empty Account gives an empty string. Otherwise the first 16 characters are shown as
		// four groups of four after a colored "ID " label, so Account must have at least 16
		// characters or Substring throws.
		if(0 < Account.Length) {
			text = Account;
			text = string.Format(
				ClassEx.Color("ID ", Constants.CLR_TITLE) + "{0}" + space + "{1}" + space + "{2}" + space + "{3}",
				text.Substring(0, 4),
				text.Substring(4, 4),
				text.Substring(8, 4),
				text.Substring(12, 4)
			);
		}
		return text;
	}

	/**
	 * ファイルIDを取得する.
	 */
	protected string GetFileId() {
		return Data.GetDataFileWithParam(GetFileName(), "YOUR_FILE_KEY");
	}

	/*
	 * ロード.
	 */
	public void Load() {
		// With no file on disk, every field keeps the value it had before the call.
		if(ES2.Exists(GetFileName())) {
			using(ES2Reader reader = ES2Reader.Create(GetFileId())) {
				Account = this.GetVars<string>(reader, KEY_ACCOUNT, Account);
				Pass = this.GetVars<string>(reader, KEY_PASS, Pass);

				Version = this.GetVars<string>(reader, KEY_VERSION, Version);
				Name = this.GetVars<string>(reader, KEY_NAME, Name);

				// The stored int goes through SetStatus, so any stored value other than 0 or 9
				// loads as ACTIVE.
				SetStatus(this.GetVars<int>(reader, KEY_STATUS, (int)Status));
				NoticeStatus = this.GetVars<int>(reader, KEY_NOTICE_STATUS, NoticeStatus);
				NoticeGem = this.GetVars<int>(reader, KEY_NOTICE_GEM, NoticeGem);
				NoticeMsg = this.GetVars<string>(reader, KEY_NOTICE_MSG, NoticeMsg);

				CheatCnt = this.GetVars<int>(reader, KEY_CHEAT_CNT, CheatCnt);
				UtcDate = this.GetVars<DateTime>(reader, KEY_UTC_DATE, UtcDate);
				CloseUtcDate = this.GetVars<DateTime>(reader, KEY_CLOSE_UTC_DATE, CloseUtcDate);

				//----------------------------------
				int count = this.GetVars<int>(reader, KEY_PURCHASE_LIST_COUNT, 0);
				PurchaseList.Clear();
				for(int i=0; i<count; i++) {
					NetworkPurchaseData a = NetworkPurchaseData.Create();
					// Idx must be set before RelationLoad, because RelationLoad builds the entry's
					// _classId from it.
					a.Idx = i;
					a.RelationLoad(reader);
					PurchaseList.Add(a);
				}

				if(DataManager.IsDebug) Debug.Log("NetworkData: データを読み込みました。");
			}
		}
	}

	/*
	 * セーブ.
	 */
	public void Save() {
		using(ES2Writer writer = ES2Writer.Create(GetFileId())) {
			this.SetVars<string>(writer, KEY_ACCOUNT, Account);
			this.SetVars<string>(writer, KEY_PASS, Pass);

			this.SetVars<string>(writer, KEY_VERSION, Version);
			this.SetVars<string>(writer, KEY_NAME, Name);

			this.SetVars<int>(writer, KEY_STATUS, (int)Status);
			this.SetVars<int>(writer, KEY_NOTICE_STATUS, NoticeStatus);
			this.SetVars<int>(writer, KEY_NOTICE_GEM, NoticeGem);
			this.SetVars<string>(writer, KEY_NOTICE_MSG, NoticeMsg);

			this.SetVars<int>(writer, KEY_CHEAT_CNT, CheatCnt);
			this.SetVars<DateTime>(writer, KEY_UTC_DATE, UtcDate);
			this.SetVars<DateTime>(writer, KEY_CLOSE_UTC_DATE, CloseUtcDate);

			//----------------------------------
			this.SetVars<int>(writer, KEY_PURCHASE_LIST_COUNT, PurchaseList.Count);
			// Idx is reassigned to the list position so that the saved entries run from 0 to
			// Count-1, matching the indices Load assigns when it reads them back.
			for(int i=0; i<PurchaseList.Count; i++) {
				PurchaseList[i].Idx = i;
				PurchaseList[i].RelationSave(writer);
			}

			writer.Save();
			if(DataManager.IsDebug) Debug.Log("NetworkData: データを保存しました。");
		}

		// セーブデータのハッシュ値の設定.
		DataManager dm = DataManager.Instance;
		// This runs after the writer block has ended, so the hash is updated only once the file
		// has been written.
		dm.Security.GetByFile(this).UpdateHash();
	}
}
