using UnityEngine;

public class IntAmountData : GenericAmountData<int> {

  /// <summary>
  /// These initializers run before the base constructor assigns the amounts through the overridden
  /// setters, so they must stay initializers.
  /// </summary>
  protected IntValue _amount = IntValue.Create(0);
	protected IntValue _purAmount = IntValue.Create(0);
	protected IntValue _totalAmount = IntValue.Create(0);
	protected IntValue _totalPurAmount = IntValue.Create(0);

  /// <summary>
  /// コンストラクタ
  /// </summary>
  /// <param name="id"></param>
  public IntAmountData(int id) : base(id) {
    // Raises the caps the base constructor left at 0; without it Add would clamp every amount to
    // 0.
    _amountMax = int.MaxValue;
    _totalAmountMax = int.MaxValue;
  }
  /// <summary>
  /// 所持数
  /// </summary>
  public override int Amount {
    get { return _amount.Value; }
    protected set { _amount.Value = value; }
  }
	/// <summary>
	/// うち課金所持数
	/// </summary>
	public override int PurchaseAmount {
		get { return _purAmount.Value; }
		protected set { _purAmount.Value = value; }
	}
	/// <summary>
	/// 総取得数
	/// </summary>
	public override int TotalAmount {
		get { return _totalAmount.Value; }
		protected set { _totalAmount.Value = value; }
	}
	/// <summary>
	/// 総課金取得数
	/// </summary>
	public override int TotalPurchaseAmount {
		get { return _totalPurAmount.Value; }
		protected set { _totalPurAmount.Value = value; }
	}
  /// <summary>
  /// 増加
  /// </summary>
  /// <param name="amount"></param>
  public override void Add(int amount, bool isPurchase = false) {
    base.Add(amount, isPurchase);
		// Logs on every Add regardless of DataManager.IsDebug.
		Debug.Log("{0}(うち課金分: {1})".Format(Amount, PurchaseAmount));
    // Fires on every Add, even when the amount was already at the cap; Use fires only on success.
    OnUpdate(this);
  }
  /// <summary>
  /// 使用
  /// </summary>
  /// <param name="amount"></param>
  /// <returns></returns>
  public override bool Use(int amount) {
    bool isUse = base.Use(amount);
    if (isUse) OnUpdate(this);
    return isUse;
  }
  #region OverrideMethod
  /// <summary>
  /// 足し算処理
  /// </summary>
  /// <returns></returns>
  protected override int CalcAdd(int a, int b) { return a + b; }
  /// <summary>
  /// 引き算処理
  /// </summary>
  /// <returns></returns>
  protected override int CalcSub(int a, int b) { return a - b; }
  /// <summary>
  /// 小さい方を取得
  /// </summary>
  /// <param name="a"></param>
  /// <param name="b"></param>
  /// <returns></returns>
  protected override int CalcMin(int a, int b) {
    // Ties return b.
    if (a < b) return a;
    return b;
  }
  /// <summary>
  /// 大きい方を取得
  /// </summary>
  /// <param name="a"></param>
  /// <param name="b"></param>
  /// <returns></returns>
  protected override int CalcMax(int a, int b) {
    if (a < b) return b;
    return a;
  }
  /// <summary>
  /// aがbより小さいか
  /// </summary>
  /// <param name="a"></param>
  /// <param name="b"></param>
  /// <returns></returns>
  protected override bool IsLessThan(int a, int b) {
    return a < b;
  }
  #endregion
}
