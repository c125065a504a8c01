/*
 * Holds a list of child Data items and sums up their state. IsRelease reports whether any child is
 * released, and GetEnabledList drops unreleased BaseLevelData children but keeps children of every
 * other type. ClearInfo clears each InfoData child quietly, then rebuilds this object's own
 * Info.Type from the children and fires a single OnUpdate. LimitCount caps the element count;
 * going over it forces the summed info to ERROR.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// リスト型データ
/// </summary>
public class ControlData<T> : InfoData where T : Data {
  
  /// <summary>
  /// 所持できる要素数の上限
  /// </summary>
  public int LimitCount = 0;

  /// <summary>
  /// コンストラクタ
  /// </summary>
  public ControlData() { 
    // The list is created here, so List is non-null unless a subclass assigns null through the
    // protected setter.
    _List = new List<T>();
  }
  /// <summary>
  /// すべてのリスト
  /// </summary>
  public List<T> List {
    get { return _List; }
    protected set { _List = value; }
  }

  public override bool IsRelease {
    get {
      // Returns on the first released child; an empty list gives false.
      for(int i = 0; i < List.Count; i++) {
        if (List[i].IsRelease) return true;
      }
      return false;
    }
  }
  /// <summary>
  /// 所持数が限界に達しているか
  /// </summary>
  public bool IsLimitOver {
    // The comparison is strict: with LimitCount 3, three items is not over and four is. The
    // default LimitCount of 0 makes any non-empty list over the limit.
    get { return LimitCount < List.Count; }
  }

  /// <summary>
  /// 基底のリスト
  /// </summary>
  protected List<T> _List;
  /// <summary>
  /// 表示するデータのリスト
  /// </summary>
  /// <returns></returns>
  public virtual List<T> GetEnabledList() {
    List<T> list = new List<T>();
    for (int i = 0; i < List.Count; i++) {
      BaseLevelData lv = List[i] as BaseLevelData;
      if (lv != null) {
        if (lv.IsRelease) {
          list.Add(List[i]);
        }
      } else {
        list.Add(List[i]);
      }
    }
    return list;
  }

  /// <summary>
  /// 情報を更新
  /// </summary>
  protected virtual void UpdateInfo() {
    InformationType info = InformationType.NONE;
    for (int i = 0; i < List.Count; i++) {
      InfoData data = List[i] as InfoData;
      if (data == null) continue;

      // Keeps the highest InformationType seen among the children by enum order, and stops
      // scanning once ERROR is reached.
      if (info < data.Info.Type) {
        // データ側の情報がより詳細な情報ならアップデートする
        info = data.Info.Type;
        // エラー情報があれば終了
        if (info == InformationType.ERROR) break;
      }
    }
    // A count over the limit overrides whatever the children reported.
    if(IsLimitOver) info = InformationType.ERROR;
    Info.Type = info;
  }
  /// <summary>
  /// 情報初期化
  /// </summary>
  /// <param name="isUpate"></param>
  /// <returns></returns>
  public override bool ClearInfo(bool isUpate = true) {
    bool isClear = false;

    for (int i = 0; i < List.Count; i++) {
      InfoData data = List[i] as InfoData;
      if(data == null) continue;

      // Passes false so the children don't fire their own OnUpdate; one notification goes out
      // below instead.
      if (data.ClearInfo(false)) isClear = true;
    }
    // If no child had anything to clear, Info and the callback are left untouched and false is
    // returned.
    if (isClear) {
      UpdateInfo();
      if (isUpate) OnUpdate(this);
    }
    return isClear;
  }
}
