/*
 * Keeps a per-CollectionId list of found equipment entries with their counts and saves it to its
 * own ES2 file named from the id. AddCount finds or creates the entry for an equipment id and
 * raises its count. UpdateIdx keeps the list in ascending id order with Idx equal to position.
 * Save and Load write and read the entries in that order under keys built from each Idx.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// コレクションみたいなもの
/// </summary>
public class CollectionControlData<T> : ControlData<CollectionData<T>>, ISave where T : IEquipData {

  protected const string KEY_LIST_COUNT = "ListCount";

  protected CollectionControlData(CollectionId id) {
    Id = id;
    _baseFileName = "cll_{0}.dat".Format((int)Id);
  }

  public CollectionId Id { get; protected set; }

  public static CollectionControlData<T> Create(CollectionId id) {
    CollectionControlData<T> data = new CollectionControlData<T>(id);
    return data;
  }

  public void AddCount(int id, bool isUpdateIdx = true) {
    CollectionData<T> data = GetById(id);
    if(data == null) {
      data = CollectionData<T>.Create(EquipData.Create<T>(id));
      // Only a newly created entry triggers OnUpdate through Add; later increments of an existing
      // entry do not. With isUpdateIdx false, the new entry keeps Idx -1 until UpdateIdx or Save
      // runs.
      Add(data, isUpdateIdx);
    }
    data.AddCount();
  }

  protected void Add(CollectionData<T> dt, bool isUpdateIdx = true) {
    List.Add(dt);
    //-Id昇順に並び替え
    if (isUpdateIdx) UpdateIdx();
    OnUpdate(this);
  }

  public CollectionData<T> GetById(int id) {
    for (int i = 0; i < List.Count; i++) {
      T target = List[i].Target;
      if (target.Id == id) return List[i];
    }
    return null;
  }
  /// <summary>
  /// リストを並び替えて、idxを更新
  /// </summary>
  public void UpdateIdx() {
    //-Id昇順に並び替え
    List.Sort((CollectionData<T> a, CollectionData<T> b) => {
      // Sorts ascending by Target.Id, so ids 5, 2, 9 become 2, 5, 9 with Idx 0, 1, 2.
      return a.Target.Id - b.Target.Id;
    });
    //-Idx更新
    for (int i = 0; i < List.Count; i++) {
      CollectionData<T> data = List[i];
      data.Idx = i;
    }
  }

  public override List<CollectionData<T>> GetEnabledList() {
    List<CollectionData<T>> list = new List<CollectionData<T>>();
    for (int i = 0; i<List.Count; i++) {
      // Targets that are not level data are always listed; level data is listed only once it is
      // released.
      BaseLevelData lv = List[i].Target as BaseLevelData;
      if(lv != null) {
        if (lv.IsRelease) {
          list.Add(List[i]);
        }
      }else {
        list.Add(List[i]);
      }
    }
    return list;
  }

  //*********************
  // Save & Load
  //*********************
  /// <summary>
  /// ファイルID取得
  /// </summary>
  /// <returns></returns>
  protected string GetFileId() {
    return GetDataFileWithParam(GetFileName(), "YOUR_SAVE_PASSWORD");
  }
  // データ読み込み
  public void Load() {
    // Existence is checked on the plain file name while reading uses the name with parameters;
    // with no file, the current list is kept unchanged.
    if (ES2.Exists(GetFileName())) {
      using (ES2Reader reader = ES2Reader.Create(GetFileId())) {

        int listCount = GetVars<int>(reader, KEY_LIST_COUNT, 0);

        List.Clear();
        for (int i = 0; i < listCount; i++) {
          CollectionData<T> data = CollectionData<T>.Create();
          // Idx must be set before RelationLoad because the entry builds its key prefix from it.
          data.Idx = i;
          data.RelationLoad(reader);
          List.Add(data);
        }

        if (DataManager.IsDebug) Debug.Log("CollectionData: データを読み込みました。\n" + reader.ToString());
      }
    }
  }

  // データ保存
  public void Save() {
    using (ES2Writer writer = ES2Writer.Create(GetFileId())) {
      SetVars<int>(writer, KEY_LIST_COUNT, List.Count);

      for (int i = 0; i < List.Count; i++) {
        List[i].Idx = i;
        List[i].RelationSave(writer);
      }
      writer.Save();

      if (DataManager.IsDebug) Debug.Log("CollectionData: データを保存しました。");
    }

    DataManager.Instance.Security.GetByFile(this).UpdateHash();
  }

}
