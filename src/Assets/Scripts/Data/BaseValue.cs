using UnityEngine;
using System;

/// <summary>
/// パラメータの元になる
/// </summary>
public abstract class BaseValue<T> where T : struct, IEquatable<T>, IComparable<T> {
  
  /// <summary>
  /// 値の保護
  /// </summary>
  protected DataProtector _protector = new DataProtector();

  /// <summary>
  /// 能力値
  /// </summary>
  T _value = default(T);
  /// <summary>
  /// 操作後の値
  /// </summary>
  T _opValue = default(T);
  /// <summary>
  /// 種別表示用の名称
  /// </summary>
  public string Title = string.Empty;
  /// <summary>
  /// 上限下限を超えないようにするかどうか
  /// </summary>
  bool _isLimit = true;
  /// <summary>
  /// パラメータ({0}と%を変数を1つずつ使う)
  /// </summary>
  public string ValueFormatString = "{0}";
  /// <summary>
  /// パーセント({0}を変数を1つ使う)
  /// </summary>
  public string PercentFormatString = "{0}%";
  /// <summary>
  /// 操作後のパラメータ({0}を変数を1つ使う)
  /// </summary>
  public string OpFormatString = "({0})";
  /// <summary>
  /// 表示用処理
  /// </summary>
  public Func<T, string> OnValueFormat = null;

  /// <summary>
  /// パーセント
  /// </summary>
  int _percent = 0;
  /// <summary>
  /// 操作後のパーセント
  /// </summary>
  int _opPercent = 0;

  /// <summary>
  /// 値の上限（HPの最大値など）
  /// </summary>
  T _max = default(T);
  /// <summary>
  /// 値の下限（HPの最小値など）
  /// </summary>
  T _min = default(T);

  /// <summary>
  /// コンストラクタ
  /// </summary>
  protected BaseValue() {
    Percent = 0;
  }
  /// <summary>
  /// 値
  /// </summary>
  public virtual T Value {
    get {
      return _value;
    }
    set {
      _value = value;
    }
  }
  /// <summary>
  /// 値（処理をスルー）
  /// </summary>
  public virtual T RowValue {
    get {
      return _value;
    }
  }
  /// <summary>
  /// アップデートによる値
  /// </summary>
  public virtual T OpValue {
    get {
      return _opValue;
    }
    set {
      _opValue = value;
    }
  }
  /// <summary>
  /// % (他のパラメータに働く場合)
  /// </summary>
  public virtual int Percent {
    get { 
      return _protector.Mask(_percent); 
    }
    set { _percent = _protector.Mask(value); }
  }
  /// <summary>
  /// アップデートによる値
  /// </summary>
  public virtual int OpPercent {
    get { 
      return _opPercent; 
    }
    set { _opPercent = value; }
  }
  /// <summary>
  /// 上限値
  /// </summary>
  public virtual T Max {
    get {
      return _max;
    }
    set {
      _max = value;
    }
  }
  /// <summary>
  /// 下限値
  /// </summary>
  public virtual T Min {
    get {
      return _min;
    }
    set {
      _min = value;
    }
  }
  /// <summary>
  /// 上限下限を超えないようにするかどうか
  /// </summary>
  public bool IsLimit {
    get {
      return _isLimit;
    }
    set {
      _isLimit = value;
    }
  }
  /// <summary>
  /// 能力変更で最大値に達したかどうか
  /// </summary>
  public abstract bool IsMax { get; }
  /// <summary>
  /// 能力変更を行ったかどうか（行っていたら相殺できる）
  /// </summary>
  public abstract bool IsSet { get; }
  /// <summary>
  /// 指定の値が上限 >= v >= 下限の範囲ならTrue
  /// </summary>
  /// <param name="value"></param>
  /// <returns></returns>
  public abstract bool IsInclude(T value);
  /// <summary>
  /// 値とパーセントが初期値ならTrue
  /// </summary>
  /// <returns></returns>
  public bool IsDefault() {
    if (!Value.Equals(default(T))) return false;
    if (!Percent.Equals(0)) return false;
    return true;
  }
  /// <summary>
  /// 能力を全て下限に設定する
  /// </summary>
  public virtual void Clear() {
    Value = default(T);
    OpValue = default(T);
    Percent = 0;
    OpPercent = 0;
  }
  /// <summary>
  /// 値の文字列表示
  /// </summary>
  /// <param name="isRich"></param>
  /// <param name="isTitle"></param>
  /// <returns></returns>
  public virtual string GetValueString(bool isRich = true, bool isTitle = false) {
    string str = isTitle ? GetTitleString(isRich) + ClassEx.Size(" ", 2)  : string.Empty;

    // パラメータの表示を作る
    string val = string.Empty;
    bool isOpVal = !OpValue.Equals(default(T));
    bool isSetVal = !Value.Equals(default(T));
    if(OnValueFormat == null) {
      val += ValueFormatString.Format(Value);
    }else {
      val += string.Format(ValueFormatString, OnValueFormat(Value));
    }

    if (IsMax) {
      val = val.Color(Constants.CLR_UPDATE);
    } else if (isOpVal) {
      val = val.SignColor(OpValue);
    }

    if (!Percent.Equals(0)) {
      bool isOpPercent = !OpPercent.Equals(0);
      string percent = string.Empty;
      // 値がある時のみ記号を付ける
      if (isSetVal) {
        // プラスのとき、記号を付ける
        if (0 < Percent) percent += "+";
      } else {
        // 値がない時はパーセントのみ表示する
        val = string.Empty;
      }
      percent += PercentFormatString.Format(Percent);
      
      if (isOpPercent) {
        percent = percent.SignColor(OpPercent);
      }
      // 追加
      val += percent;
    }

    return str + val;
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
	/// 値のコピー
	/// </summary>
	/// <param name="val"></param>
	public virtual void Set(BaseValue<T> val) {
		Value = val.Value;
		OpValue = val.OpValue;
		Percent = val.Percent;
		OpPercent = val.OpPercent;
	}
}
