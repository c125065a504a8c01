/*
 * Pairs one equipment target with how many times it was found and an information type. These three
 * values are read and written through an ES2 reader or writer owned by the parent collection.
 */
using UnityEngine;

/// <summary>
/// 発見情報を持っているやつ
/// </summary>
public class CollectionData<T> : InfoData, IRelationSave where T : IEquipData {

  protected const string KEY_TARGET_ID = "TargetId";
  protected const string KEY_COUNT = "Count";
  protected const string KEY_INFO = "Info";

  public CollectionControlData<T> Parent = null;

  public int Idx { get; set; }
  /// <summary>
  /// 発見数
  /// </summary>
  public int Count { get; protected set; }
  /// <summary>
  /// ターゲット
  /// </summary>
  public T Target = default(T);
  /// <summary>
  /// コンストラクタ
  /// </summary>
  protected CollectionData(T target) {
    Idx = -1;
    Count = 0;
    Target = target;
  }

  public static CollectionData<T> Create(T target = default(T)) {
    CollectionData<T> data = new CollectionData<T>(target);
    return data;
  }

  public void AddCount() {
    Count++;
  }

  public void RelationLoad(ES2Reader reader) {
    // Keys are prefixed by the entry position, so with Idx 3 the count is read from Cll_3_Count;
    // the caller must set Idx first.
    _classId = "Cll_{0}".Format(Idx);

    int targetId = GetVars<int>(reader, KEY_TARGET_ID, 0);
    int count = GetVars<int>(reader, KEY_COUNT, 0);
    Info.Type = (InformationType)GetVars<int>(reader, KEY_INFO, (int)Info.Type);
    
    T target = default(T);
    // Only the four equipment types get a target and their count restored; for any other T, Target
    // stays default and Count keeps its current value.
    if (typeof(T) == typeof(WeaponData) ||
      typeof(T) == typeof(HeadWearData) ||
      typeof(T) == typeof(BodyWearData) ||
      typeof(T) == typeof(AccWearData)) {
      
      target = EquipData.Create<T>(targetId);
      Count = count;
    }

    Target = target;
  }
  public void RelationSave(ES2Writer writer) {
    _classId = "Cll_{0}".Format(Idx);

    SetVars<int>(writer, KEY_TARGET_ID, Target.Id);
    SetVars<int>(writer, KEY_COUNT, Count);
    SetVars<int>(writer, KEY_INFO, (int)Info.Type);
  }

}
