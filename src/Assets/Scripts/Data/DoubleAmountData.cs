using UnityEngine;

public class DoubleAmountData : GenericAmountData<double> {

  /// <summary>
  /// These initializers run before the base constructor, which already assigns the amounts through
  /// the overridden setters. Moving them into the constructor body would leave the fields null at
  /// that point.
  /// </summary>
  protected DoubleValue _amount = DoubleValue.Create(0d);
	protected DoubleValue _purAmount = DoubleValue.Create(0d);
	protected DoubleValue _totalAmount = DoubleValue.Create(0d);
	protected DoubleValue _totalPurAmount = DoubleValue.Create(0d);

  /// <summary>
  /// コンストラクタ
  /// </summary>
  /// <param name="id"></param>
  public DoubleAmountData(int id) : base(id) {
    // The base constructor leaves both caps at 0, which would make Add clamp every amount to 0.
    _amountMax = double.MaxValue;
    _totalAmountMax = double.MaxValue;
  }
  /// <summary>
  /// 所持数
  /// </summary>
  public override double Amount {
    get { return _amount.Value; }
    protected set { _amount.Value = value; }
  }
	/// <summary>
	/// うち課金所持数
	/// </summary>
	public override double PurchaseAmount {
		get { return _purAmount.Value; }
		protected set { _purAmount.Value = value; }
	}
	/// <summary>
	/// 総取得数
	/// </summary>
	public override double TotalAmount {
		get { return _totalAmount.Value; }
		protected set { _totalAmount.Value = value; }
	}
	/// <summary>
	/// 総課金取得数
	/// </summary>
	public override double TotalPurchaseAmount {
		get { return _totalPurAmount.Value; }
		protected set { _totalPurAmount.Value = value; }
	}
  /// <summary>
  /// 増加
  /// </summary>
  /// <param name="amount"></param>
  public override void Add(double amount, bool isPurchase = false) {
    base.Add(amount, isPurchase);
    // Fires on every Add, even when clamping left the amount unchanged; Use fires only on success.
    OnUpdate(this);
  }
  /// <summary>
  /// 使用
  /// </summary>
  /// <param name="amount"></param>
  /// <returns></returns>
  public override bool Use(double amount) {
    bool isUse = base.Use(amount);
    if (isUse) OnUpdate(this);
    return isUse;
  }
  #region OverrideMethod
  /// <summary>
  /// 足し算処理
  /// </summary>
  /// <returns></returns>
  protected override double CalcAdd(double a, double b) { return a + b; }
  /// <summary>
  /// 引き算処理
  /// </summary>
  /// <returns></returns>
  protected override double CalcSub(double a, double b) { return a - b; }
  /// <summary>
  /// 小さい方を取得
  /// </summary>
  /// <param name="a"></param>
  /// <param name="b"></param>
  /// <returns></returns>
  protected override double CalcMin(double a, double b) {
    // Ties return b. With NaN the comparison is false, so b is returned here and a in CalcMax.
    if (a < b) return a;
    return b;
  }
  /// <summary>
  /// 大きい方を取得
  /// </summary>
  /// <param name="a"></param>
  /// <param name="b"></param>
  /// <returns></returns>
  protected override double CalcMax(double a, double b) {
    if (a < b) return b;
    return a;
  }
  /// <summary>
  /// aがbより小さいか
  /// </summary>
  /// <param name="a"></param>
  /// <param name="b"></param>
  /// <returns></returns>
  protected override bool IsLessThan(double a, double b) {
    return a < b;
  }
  #endregion
}
