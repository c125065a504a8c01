/*
 * Holds one purchase record and reads or writes its fields through an ES2 reader or writer that
 * the caller creates and disposes, as NetworkData's Load and Save do. Both RelationLoad and
 * RelationSave set _classId from Idx before they use any key, so the caller must assign Idx first.
 * Because the constructor is protected, code outside the class creates instances only through
 * Create.
 */
using UnityEngine;
using System;

/// <summary>
/// ネットワークの課金情報.
/// </summary>
public class NetworkPurchaseData : Data, IRelationSave {

	protected const string KEY_PURCHASE_ID = "PurchaseId";
	protected const string KEY_STATUS = "Status";
	protected const string KEY_TRANSACTION_ID = "TransactionId";
	protected const string KEY_SHOP_ID = "ShopId";
	protected const string KEY_ITEM_ID = "ItemId";
	protected const string KEY_RECEIPT = "Receipt";

	/*
	 * リスト番号.
	 */
	public int Idx;
	/*
	 * 購入ID.
	 */
	public int PurchaseId;
	/*
	 * 購入ステータス.
	 */
	public int Status;
	/*
	 * トランザクションのID.
	 */
	public string TransactionId;
	/*
	 * ショップコード.
	 */
	public ShopId ShopId;
	/*
	 * 課金のアイテムID.
	 */
	public string ItemId;
	/*
	 * 領収証データ.
	 */
	public string Receipt;

	/*
	 * プロトタイプ.
	 */
	protected NetworkPurchaseData() {
		// String fields start empty, not null, so they have a non-null fallback value when
		// RelationLoad finds no stored value.
		TransactionId = String.Empty;
		ItemId = String.Empty;
		Receipt = String.Empty;
	}

	/*
	 * 生成.
	 */
	public static NetworkPurchaseData Create() {
		NetworkPurchaseData data = new NetworkPurchaseData();
		return data;
	}

	/*
	 * ロード.
	 */
	public void RelationLoad(ES2Reader reader)
	{
		// Example: with Idx 2 the class ID is "NetworkPur_2", so each list position gets its own
		// class ID.
		_classId = string.Format("NetworkPur_{0}", Idx);
		PurchaseId = this.GetVars<int>(reader, KEY_PURCHASE_ID, PurchaseId);
		Status = this.GetVars<int>(reader, KEY_STATUS, Status);
		TransactionId = this.GetVars<string>(reader, KEY_TRANSACTION_ID, TransactionId);
		// ShopId is stored as an int and cast back here; the cast does not check that the value is
		// a defined ShopId member.
		ShopId = (ShopId)this.GetVars<int>(reader, KEY_SHOP_ID, (int)ShopId);
		ItemId = this.GetVars<string>(reader, KEY_ITEM_ID, ItemId);
		Receipt = this.GetVars<string>(reader, KEY_RECEIPT, Receipt);
	}

	/*
	 * セーブ.
	 */
	public void RelationSave(ES2Writer writer)
	{
		_classId = string.Format("NetworkPur_{0}", Idx);
		this.SetVars<int>(writer, KEY_PURCHASE_ID, PurchaseId);
		this.SetVars<int>(writer, KEY_STATUS, Status);
		this.SetVars<string>(writer, KEY_TRANSACTION_ID, TransactionId);
		this.SetVars<int>(writer, KEY_SHOP_ID, (int)ShopId);
		this.SetVars<string>(writer, KEY_ITEM_ID, ItemId);
		this.SetVars<string>(writer, KEY_RECEIPT, Receipt);
	}

	/*
	 * テキスト.
	 */
	public override string ToString() {
		return string.Format("[NetworkPurchaseData: id: {0}, status: {1}, tid: {2}, shopId: {3} itemId: {4}]",
			PurchaseId, Status, TransactionId, ShopId, ItemId);
	}
}
