using UnityEngine;

/// <summary>
/// 情報を持つデータ
/// </summary>
public class InfoData : Data {

  public InfoData() {
    Info = Information.Create();
  }
  /// <summary>
  /// 情報
  /// </summary>
  public virtual Information Info { get; protected set; }
  /// <summary>
  /// 情報初期化
  /// </summary>
  /// <param name="isUpate"></param>
  /// <returns></returns>
  public virtual bool ClearInfo(bool isUpate = true) {

    // OnUpdate fires only when something was actually cleared and isUpate is true; callers
    // batching several clears pass false.
    bool isClear = Info.Clear();
    if (isClear && isUpate) OnUpdate(this);

    return isClear;
  }
}
