/*
 * Holds an information type and a pending-clear flag.
 */
using UnityEngine;

/// <summary>
/// 情報
/// </summary>
public class Information {

  public InformationType Type = InformationType.NONE;
  public bool IsClear = false;

  public Information() { }

  public static Information Create() {
    Information data = new Information();
    return data;

  }

  /// <summary>
  /// Resets Type to NONE only when IsClear is set, then drops the flag, and returns true only if
  /// Type actually changed.
  /// </summary>
  public virtual bool Clear() {

    bool isClear = false; 
    if (IsClear) {
      if(Type != InformationType.NONE) {
        Type = InformationType.NONE;
        isClear = true;
      }
      IsClear = false;
    }
    return isClear;

  }
}
