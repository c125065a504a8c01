/*
 * Tracks a saved count for one id, generic over numeric T. Subclasses supply the arithmetic and
 * comparisons through CalcAdd, CalcSub, CalcMin, CalcMax and IsLessThan. Add raises the current
 * and lifetime counts, each capped, and also the purchased counts when flagged. Use checks CanUse
 * first, then subtracts, flooring the purchased portion at default(T). Load and Save move the four
 * counts through ES2 under tags prefixed "Amount_<Id>"; Save then refreshes a hash through
 * DataManager's Security. LastChangeAmount holds the signed last change and is never saved.
 */
using UnityEngine;
using System;

public abstract class GenericAmountData<T> : Data, ISave where T : struct {

	/// <summary>キー名</summary>
  protected const string KEY_AMOUNT = "Amount";
	/// <summary>キー名</summary>
	protected const string KEY_PURCHASE_AMOUNT = "PurchaseAmount";
	/// <summary>キー名</summary>
	protected const string KEY_TOTAL_AMOUNT = "TotalAmount";
	/// <summary>キー名</summary>
	protected const string KEY_TOTAL_PURCHASE_AMOUNT = "TotalPurchaseAmount";

	/// <summary>所持数下限</summary>
	protected T _amountMin;
	/// <summary>所持数上限</summary>
	protected T _amountMax;
	/// <summary>取得総数上限</summary>
	protected T _totalAmountMax;
	/// <summary>足し算処理</summary>
	protected abstract T CalcAdd(T a, T b);
	/// <summary>引き算処理</summary>
	protected abstract T CalcSub(T a, T b);
	/// <summary>小さい方を返す処理</summary>
	protected abstract T CalcMin(T a, T b);
	/// <summary>大きい方を返す処理</summary>
	protected abstract T CalcMax(T a, T b);
	/// <summary>判定</summary>
	protected abstract bool IsLessThan(T a, T b);
	/// <summary>
	/// 表示用の数値変換処理
	/// </summary>
	public Func<T, string> OnAmountString = null;
	/// <summary>
	/// 表示用単位
	/// </summary>
	public string Unit = string.Empty;
	/// <summary>
	/// 表示用フォーマット({0}:数, {1}:単位)
	/// </summary>
	public string AmountFormat = "{0}{1}";

  /// <summary>
  /// コンストラクタ
  /// </summary>
  public GenericAmountData(int id) {
    Id = id;
    // Load and Save replace this with "Amount_<Id>" before touching the file, so Id 7 writes tags
    // such as "Amount_7_Amount".
    _classId = KEY_AMOUNT.Format();
    // GetFileName adds the FileId folder: FileId 0 and Id 7 give "0/amount_7.dat".
    _baseFileName = "amount_{0}.dat".Format(Id);
		// These setters are virtual. C# runs a subclass's field initializers before this base
		// constructor, so overrides backed by subclass fields already have those fields.
		Amount = default(T);
		TotalAmount = default(T);
		TotalPurchaseAmount = default(T);
		LastChangeAmount = default(T);
		PurchaseAmount = default(T);
		// The caps start at default(T), and a subclass must raise _amountMax and _totalAmountMax
		// after base(). Otherwise a cap of 0 makes Add(5) leave Amount at 0.
		_amountMin = default(T);
		_amountMax = default(T);
		_totalAmountMax = default(T);
	}
  /// <summary>
  /// ID
  /// </summary>
  public int Id { get; protected set; }
  /// <summary>
  /// 所持数
  /// </summary>
  public virtual T Amount { get; protected set; }
	/// <summary>
	/// うち課金所持数
	/// </summary>
	public virtual T PurchaseAmount { get; protected set; }
  /// <summary>
  /// 直前の増減数
  /// </summary>
  public T LastChangeAmount { get; protected set; }
  /// <summary>
  /// 総取得数
  /// </summary>
  public virtual T TotalAmount { get; protected set; }
	/// <summary>
	/// 総課金取得数
	/// </summary>
	public virtual T TotalPurchaseAmount { get; protected set; }
  /// <summary>
  /// 使用することができるか
  /// </summary>
  /// <param name="amount"></param>
  /// <returns></returns>
  public bool CanUse(T amount) {
		// With Amount 10 and _amountMin 0, Use(10) is allowed (0 is not less than 0) and Use(11)
		// is refused.
		if (IsLessThan(CalcSub(Amount, amount), _amountMin)) {
			return false;
    }
    return true;
  }
  /// <summary>
  /// 増加
  /// </summary>
  /// <param name="amount"></param>
  public virtual void Add(T amount, bool isPurchase = false) {
		// Amount and TotalAmount are capped independently, each by its own maximum.
		Amount = CalcMin(CalcAdd(Amount, amount), _amountMax);
    TotalAmount = CalcMin(CalcAdd(TotalAmount, amount), _totalAmountMax);
		if(isPurchase) {
			PurchaseAmount = CalcMin(CalcAdd(PurchaseAmount, amount), _amountMax);
			TotalPurchaseAmount = CalcMin(CalcAdd(TotalPurchaseAmount, amount), _totalAmountMax);
		}
		// Records the requested amount, not the change after capping: at the cap, Add(5) still
		// records 5.
		LastChangeAmount = amount;
	}
  /// <summary>
  /// 使用
  /// </summary>
  /// <param name="amount"></param>
  /// <returns></returns>
  public virtual bool Use(T amount) {
		bool isUse = CanUse(amount);
    if (isUse) {
			Amount = CalcSub(Amount, amount);
			// The purchased portion drops by the full amount and is floored at zero: 3 minus 5
			// gives 0. Use never changes the total counts.
			PurchaseAmount = CalcMax(CalcSub(PurchaseAmount, amount), default(T));
			// Stored as default(T) minus amount, so a use of 5 records -5.
			LastChangeAmount = CalcSub(default(T), amount);
    }
    return isUse;
  }
  /// <summary>
  /// 表示用文字列
  /// </summary>
  /// <returns></returns>
  public virtual string GetAmountString(bool isUnit = true) {
    return GetAmountString(Amount, isUnit);
  }
  /// <summary>
  /// 表示用文字列
  /// </summary>
  /// <returns></returns>
  public virtual string GetAmountString(T amount, bool isUnit = true) {
		// Without a formatter, the raw amount fills {0}; with one, its string does.
		if(OnAmountString == null) {
    	return AmountFormat.Format(amount, isUnit ? Unit : string.Empty);
		}else {
	    return string.Format(AmountFormat, OnAmountString(amount), isUnit ? Unit : string.Empty);
		}
  }
  //*********************
  // Save & Load
  //*********************
  /// <summary>
  /// ファイルID取得
  /// </summary>
  /// <returns></returns>
  protected string GetFileId() {
    // Joins the per-id path with the ES2 parameter string built by GetDataFileWithParam.
    return GetDataFileWithParam(GetFileName(), "YOUR_SAVE_PASSWORD");
  }
  // データ読み込み
  public void Load() {
    _classId = "Amount_{0}".Format(Id);

    // Existence is checked on the plain name, but the file is opened with the parameterized name.
    // A missing file keeps the current values.
    if (ES2.Exists(GetFileName())) {
      using (ES2Reader reader = ES2Reader.Create(GetFileId())) {

        // Each tag falls back to the current value when it is absent from the file.
        Amount = GetVars<T>(reader, KEY_AMOUNT, Amount);
				PurchaseAmount = GetVars<T>(reader, KEY_PURCHASE_AMOUNT, PurchaseAmount);
				TotalAmount = GetVars<T>(reader, KEY_TOTAL_AMOUNT, TotalAmount);
				TotalPurchaseAmount = GetVars<T>(reader, KEY_TOTAL_PURCHASE_AMOUNT, TotalPurchaseAmount);

				if (DataManager.IsDebug) Debug.Log("AmountData: データを読み込みました。");
      }
    }
  }

  // データ保存
  public void Save() {
    _classId = "Amount_{0}".Format(Id);

    using (ES2Writer writer = ES2Writer.Create(GetFileId())) {
      SetVars<T>(writer, KEY_AMOUNT, Amount);
			SetVars<T>(writer, KEY_PURCHASE_AMOUNT, PurchaseAmount);
			SetVars<T>(writer, KEY_TOTAL_AMOUNT, TotalAmount);
			SetVars<T>(writer, KEY_TOTAL_PURCHASE_AMOUNT, TotalPurchaseAmount);
			writer.Save();

			if (DataManager.IsDebug) Debug.Log("AmountData: データを保存しました。");
    }

		// Runs after the using block has disposed the writer, updating the Security entry that
		// matches this object.
		DataManager.Instance.Security.GetByFile(this).UpdateHash();
  }
}
