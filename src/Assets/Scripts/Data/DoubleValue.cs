using UnityEngine;
using System;

/// <summary>
/// パラメータの元になる
/// </summary>
public class DoubleValue : BaseValue<double> {

  protected DoubleValue() {
    Min = double.MinValue;
    Max = double.MaxValue;
  }
  /// <summary>
  /// 値
  /// </summary>
  public override double Value {
    get {
      if (IsLimit) return Math.Min(Math.Max(_protector.Mask(base.Value), Min), Max);
      return _protector.Mask(base.Value);
    }
    set {
      base.Value = _protector.Mask(value);
    }
  }
  /// <summary>
  /// 値（処理をスルー）
  /// </summary>
  public override double RowValue {
    get {
      return _protector.Mask(base.Value);
    }
  }
  /// <summary>
  /// 下限値
  /// </summary>
  public override double Min {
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
  public override double Max {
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
    get { return Max <= Value; }
  }
  /// <summary>
  /// 能力変更を行ったかどうか
  /// </summary>
  public override bool IsSet {
    get { return Value != 0 || Percent != 0; }
  }

  public static DoubleValue Create(double value = 0, string title = "") {
    return new DoubleValue() { Value = value, Title = title };
  }

  /// <summary>
  /// 指定の値が上限 >= v >= 下限の範囲ならTrue
  /// </summary>
  /// <param name="value"></param>
  /// <returns></returns>
  public override bool IsInclude(double value) {
    return Min <= value && value <= Max;
  }

  #region Override
  /// <summary>
  /// 値追加
  /// </summary>
  /// <param name="val"></param>
  public virtual void Add(DoubleValue val) {
    Value += val.Value;
    Percent += val.Percent;
  }
  /// <summary>
  /// 値減少
  /// </summary>
  /// <param name="val"></param>
  public virtual void Sub(DoubleValue val) {
    Value -= val.Value;
    Percent -= val.Percent;
  }
  #endregion

}
