/*
 * Stores a flag plus a display title, keeping the flag only as a masked int and rendering the
 * title as text when the flag is on.
 */
using UnityEngine;

public class BoolValue {

  int _value = 0;
  protected DataProtector _protector = new DataProtector();
  public string Title = string.Empty;

  protected BoolValue() { }
  /// <summary>
  /// 値
  /// </summary>
  public bool Value {
    get {
      // The stored field is passed through Mask again and any nonzero result counts as true, so
      // _value should only be written through this setter.
      return _protector.Mask(_value) != 0;
    }
    set {
      int val = value ? 1 : 0;
      _value = _protector.Mask(val);
    }
  }
  /// <summary>
  /// セット状態
  /// </summary>
  public bool IsSet {
    get { return Value; }
  }

  public static BoolValue Create(bool value, string title = "") {
    return new BoolValue() { Value = value, Title = title };
  }
  #region Override
  /// <summary>
  /// 値のコピー
  /// </summary>
  /// <param name="val"></param>
  public virtual void Set(BoolValue val) {
    Value = val.Value;
    Title = val.Title;
  }
  /// <summary>
  /// タイトル文の表示を設定
  /// </summary>
  /// <param name="isRich"></param>
  /// <returns></returns>
  public virtual string GetTitleString(bool isRich) {
    string titleStr = Title;
    if (isRich) titleStr = Utils.GetColorString(titleStr, Constants.CLR_TITLE);
    return titleStr;
  }
  /// <summary>
  /// 情報取得
  /// </summary>
  /// <returns></returns>
  public virtual string GetValueString(bool isRich) {
    string str = string.Empty;
    // A false value yields an empty string, so callers can append the result unconditionally.
    if (Value) str += GetTitleString(isRich);
    return str;
  }
  #endregion

}
