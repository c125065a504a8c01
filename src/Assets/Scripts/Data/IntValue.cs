using UnityEngine;

/// <summary>
/// パラメータの元になる
/// </summary>
public class IntValue : BaseValue<int> {

  /// <summary>
  /// Protected; instances come from Create. The full int range makes the clamp have no effect until
  /// Min or Max is narrowed.
  /// </summary>
  protected IntValue() {
    Min = int.MinValue;
    Max = int.MaxValue;
  }
  /// <summary>
  /// 値
  /// </summary>
  public override int Value {
    get {
      // Writes are stored unclamped. Clamping applies on each read only when IsLimit is set, and
      // RowValue skips it.
      if (IsLimit) return Mathf.Clamp(_protector.Mask(base.Value), Min, Max);
      return _protector.Mask(base.Value);
    }
    set {
      base.Value = _protector.Mask(value);
    }
  }
  /// <summary>
  /// 値（処理をスルー）
  /// </summary>
  public override int RowValue {
    get {
      return _protector.Mask(base.Value);
    }
  }
  /// <summary>
  /// 下限値
  /// </summary>
  public override int Min {
    get {
      return _protector.Mask(base.Min);
    }
    set {
      base.Min = _protector.Mask(value);
    }
  }
  /// <summary>
  /// 上限値
  /// </summary>
  public override int Max {
    get {
      return _protector.Mask(base.Max);
    }
    set {
      base.Max = _protector.Mask(value);
    }
  }
  /// <summary>
  /// 能力変更で最大値に達したかどうか
  /// </summary>
  public override bool IsMax {
    // With the default Max of int.MaxValue, this holds only when Value is int.MaxValue.
    get { return Max <= Value; }
  }
  /// <summary>
  /// 能力変更を行ったかどうか
  /// </summary>
  public override bool IsSet {
    get { return Value != 0 || Percent != 0; }
  }

  public static IntValue Create(int value, string title = "") {
    return new IntValue() { Value = value, Title = title };
  }

  /// <summary>
  /// 指定の値が上限 >= v >= 下限の範囲ならTrue
  /// </summary>
  /// <param name="value"></param>
  /// <returns></returns>
  public override bool IsInclude(int value) {
    return Min <= value && value <= Max;
  }

  #region Override
  /// <summary>
  /// 値追加
  /// </summary>
  /// <param name="val"></param>
  public virtual void Add(IntValue val) {
    // Reads clamped operands when IsLimit is set, and stores the unclamped sum.
    Value += val.Value;
    Percent += val.Percent;
  }
  /// <summary>
  /// 値減少
  /// </summary>
  /// <param name="val"></param>
  public virtual void Sub(IntValue val) {
    Value -= val.Value;
    Percent -= val.Percent;
  }
  #endregion

}
