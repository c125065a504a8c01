/*
 * Holds the owned items of one kind (type T) in the inherited List, tracks which of them are
 * equipped through EquipIdxList, and stores both in an ES2 file. UpdateIdx keeps each item's Idx
 * equal to its list position. EquipIdxList stores those Idx values, so an add, remove or reorder
 * has to be followed by UpdateIdx to keep the equipment pointing at the right items. Item updates
 * are routed to OnUpdateData, which refreshes the info and raises this container's OnUpdate.
 * Compose merges removable items into a base item for gold, and Save writes the file and then
 * refreshes its security hash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OwnControlData<T> : ControlData<OwnData<T>>, ISave where T : IEquipData
{

    protected const string KEY_LIST_COUNT = "ListCount";
    protected const string KEY_EQUIP_IDX_LIST = "EquipIdxList";
    protected const string KEY_LIMIT_COUNT = "LimitCount";

    /// <summary>
    /// Set only through the constructor; its numeric value also names the save file.
    /// </summary>
    public OwnControlId Id { get; protected set; }
    /// <summary>
    /// Target returned by GetEquipList when nothing is equipped; null turns that fallback off.
    /// </summary>
    public OwnData<T> Default { get; set; }

    /// <summary>
    /// Bounds on how many items may be equipped at once; ToggleEquip and CanToggleEquip treat a
    /// maximum of 1 as a single swappable slot.
    /// </summary>
    public int EquipCountMin;
    public int EquipCountMax;

    public CollectionControlData<T> Collection { get; set; }
    /// <summary>
    /// Ascending Idx values of the equipped items, which are list positions and not target ids.
    /// </summary>
    public List<int> EquipIdxList { get; protected set; }
    public OwnData<T> Selected;



    protected OwnControlData(OwnControlId id,int equipCountMin,int equipCountMax)
    {
        Id = id;
        // The file name comes from the numeric id, so id 2 gives own_2.dat.
        _baseFileName = string.Format("own_{0}.dat",(int)Id);

        EquipIdxList = new List<int>();

        EquipCountMin = equipCountMin;
        EquipCountMax = equipCountMax;
        Default = null;
    }

    public static OwnControlData<T> Create(OwnControlId id, int equipCountMin, int equipCountMax)
    {

        OwnControlData<T> dt = new OwnControlData<T>(id, equipCountMin, equipCountMax);
        return dt;

    }

    /// <summary>
    /// Appends the item, marks it NEW and hooks its update event, which is the target's delegate.
    /// The collection count is raised only when a collection is attached. Pass isUpdateIdx false
    /// when adding in bulk, then call UpdateIdx once afterwards.
    /// </summary>
    public void Add(OwnData<T> dt, bool isCollection = true, bool isUpdateIdx = true)
    {
        List.Add(dt);
        dt.Parent = this;
        dt.Info.Type = InformationType.NEW;
        dt.OnUpdate += OnUpdateData;
        if (Collection != null)
        {
            Collection.AddCount(dt.Target.Id, isUpdateIdx);
        }
        if (isUpdateIdx)
        {
            UpdateIdx();
        }
        OnUpdateData(this);
    }

    /// <summary>
    /// Favorites are refused and left in the list, returning false. Equip state is not checked
    /// here, and the collection count is not lowered.
    /// </summary>
    public bool Remove(OwnData<T> dt, bool isUpdateIdx = true)
    {
        if (dt.IsFavorite)
        {
            return false;
        }
        List.Remove(dt);
        dt.Parent = null;
        dt.OnUpdate -= OnUpdateData;
        if (isUpdateIdx)
        {
            UpdateIdx();
        }
        OnUpdateData(this);
        return true;
    }

    /// <summary>
    /// Adjusts the inherited LimitCount and notifies listeners; a negative cnt lowers it.
    /// </summary>
    public void AddLimitCount(int cnt)
    {
        LimitCount += cnt;
        OnUpdateData(this);
    }

    /// <summary>
    /// Looks up by each item's Idx field, not by list position, and returns null when no item
    /// carries it; after UpdateIdx the two agree.
    /// </summary>
    public OwnData<T> Get(int idx)
    {
        for (int i = 0; i < List.Count; ++i)
        {
            if (List[i].Idx == idx)
            {
                return List[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first target whose id matches, or default(T) when none does.
    /// </summary>
    public T GetById(int id)
    {
        for (int i = 0; i < List.Count; ++i)
        {
            T t = List[i].Target;
            if (t.Id == id)
            {
                return t;
            }
        }
        return default(T);
    }

    public virtual void Reborn()
    {
        for (int i = 0; i < List.Count; ++i)
        {
            List[i].Reborn();
        }
    }




    /// <summary>
    /// 現在装備中のデータを返す。
    /// 装備中が無い場合は既定のデータを返す。
    /// </summary>
    public T GetEquip()
    {
        // GetEquipList walks List in order, so this is the equipped item lowest in the list.
        List<T> list = GetEquipList();
        if (0 < list.Count)
        {
            return list[0];
        }
        return default(T);
    }

    /// <summary>
    /// Collects the targets whose Idx is in EquipIdxList, in List order. When none match, Default's
    /// target becomes the only entry; with no Default the result is empty.
    /// </summary>
    public List<T> GetEquipList()
    {
        List<T> result = new List<T>();
        for (int i = 0; i < List.Count; ++i)
        {
            if (EquipIdxList.Contains(List[i].Idx))
            {
                result.Add(List[i].Target);
            }
        }
        if (result.Count < 1 && Default != null)
        {
            result.Add(Default.Target);
        }
        return result;
    }

    /// <summary>
    /// 装備を変えられるか
    /// </summary>
    public bool CanToggleEquip(T targetDt)
    {
        bool isEquip = IsEquip(targetDt);
        if (isEquip)
        {
            return true;
        }
        if (EquipCountMax == 1)
        {
            return true;
        }
        // isEquip is always false at this point, so checkCount is the count after one more item is
        // equipped. With min 0, max 3 and three equipped, it is 4 and the method returns false.
        int checkCount = EquipIdxList.Count + (isEquip ? 0 : 1);
        if (EquipCountMin <= checkCount && checkCount <= EquipCountMax)
        {
            return true;
        }
        return false;
    }

    public bool IsEquip(int idx)
    {
        return EquipIdxList.Contains(idx);
    }

    /// <summary>
    /// Compares against GetEquipList, so Default's target counts as equipped while nothing else is.
    /// </summary>
    public bool IsEquip(T targetDt)
    {
        List<T> list = GetEquipList();
        return list.Contains(targetDt);
    }

    public bool ToggleEquip(int idx)
    {
        OwnData<T> dt = Get(idx);
        if (dt == null)
        {
            return false;
        }
        // Single slot: the equipped item can be unequipped only if the count stays at or above the
        // minimum. With min 1 and one item equipped, 0 is below 1, so this fails. Toggling any
        // other item replaces the current one.
        if (EquipCountMax == 1)
        {
            if (EquipIdxList.Contains(idx))
            {
                if (EquipCountMin <= EquipIdxList.Count - 1)
                {
                    RemoveEquip(idx);
                    OnUpdateData(this);
                    return true;
                }
                return false;
            }
            // Clearing first makes the new item the only one equipped.
            EquipIdxList.Clear();
            RemoveEquip(idx);
            AddEquip(idx);

            OnUpdateData(this);
            return true;
        }
        else if (1 < EquipCountMax)
        {
            // Multi slot: removal is always allowed and adding only while below the maximum;
            // EquipCountMin is not checked on this branch.
            if (EquipIdxList.Contains(idx))
            {
                RemoveEquip(idx);
                OnUpdateData(this);
                return true;
            }
            else if (EquipIdxList.Count + 1 <= EquipCountMax)
            {
                AddEquip(idx);
                OnUpdateData(this);
                return true;
            }
            return false;
        }
        // A maximum of 0 or less never allows toggling.
        return false;
    }

    protected void AddEquip(int idx)
    {
        // Sorted so the list stays ascending whatever order items are toggled in.
        EquipIdxList.Add(idx);
        EquipIdxList.Sort();
    }

    protected void RemoveEquip(int idx)
    {
        EquipIdxList.Remove(idx);
    }



    /// <summary>
    /// Requires an existing base item, at least one material index and enough gold for
    /// GetComposeGold; the materials themselves are not checked here.
    /// </summary>
    public virtual bool IsCompose(int baseOwnIdx, List<int> idxList)
    {
        DataManager dataMan = DataManager.Instance;

        OwnData<T> baseDt = Get(baseOwnIdx);
        if (baseDt == null)
        {
            return false;
        }
        if (idxList.Count <= 0)
        {
            return false;
        }
        double composeGold = GetComposeGold(baseOwnIdx, idxList);
        return dataMan.GoldAmount.CanUse(composeGold);
    }

    /// <summary>
    /// Returns every item except the base, with no removability filter; the result is empty when
    /// the base Idx is not found.
    /// </summary>
    public List<OwnData<T>> GetComposeList(int baseOwnIdx)
    {
        List<OwnData<T>> result = new List<OwnData<T>>();
        OwnData<T> baseDt = Get(baseOwnIdx);
        if (baseDt == null)
        {
            return result;
        }
        for (int i = 0; i < List.Count; ++i)
        {
            OwnData<T> dt = List[i];
            if (dt.Idx == baseDt.Idx)
            {
                continue;
            }
            result.Add(dt);
        }
        return result;
    }

    /// <summary>
    /// Sums the base's ComposeGold with that of each listed material that exists and is removable,
    /// meaning not equipped and not a favorite; targets that are not EquipData add nothing. A base
    /// of 100 plus materials of 50 and 50, one of them a favorite, gives 150.
    /// </summary>
    public double GetComposeGold(int baseOwnIdx, List<int> idxList)
    {
        double result = 0;
        OwnData<T> baseDt = Get(baseOwnIdx);
        if (baseDt != null)
        {
            EquipData eqDt = baseDt.Target as EquipData;
            if (eqDt != null)
            {
                result += eqDt.ComposeGold;
            }
        }
        for (int i = 0; i < idxList.Count; ++i)
        {
            OwnData<T> dt = Get(idxList[i]);
            if (dt == null)
            {
                continue;
            }
            if (!dt.IsRemove)
            {
                continue;
            }
            EquipData eqDt = dt.Target as EquipData;
            if (eqDt != null)
            {
                result += eqDt.ComposeGold;
            }
        }
        return result;
    }

    /// <summary>
    /// Starts from the base item's level cap and adds what each removable material contributes
    /// toward the base, then caps the sum at the base's ComposeLevelLimit. A cap of 10 plus 3 and
    /// 4, with a limit of 15, gives 15.
    /// </summary>
    public int GetComposeLevel(int baseOwnIdx, List<int> idxList)
    {
        int result = 0;
        OwnData<T> baseDt = Get(baseOwnIdx);
        if (baseDt != null)
        {
            result = baseDt.Target.Level.Max;
        }
        for (int i = 0; i < idxList.Count; ++i)
        {
            OwnData<T> dt = Get(idxList[i]);
            if (dt == null)
            {
                continue;
            }
            if (!dt.IsRemove)
            {
                continue;
            }
            EquipData eqDt = dt.Target as EquipData;
            if (eqDt != null)
            {
                result += eqDt.GetComposeLevel(baseDt.Target);
            }
        }
        return Mathf.Min(result, baseDt.Target.ComposeLevelLimit);
    }

    public bool Compose(int baseOwnIdx, List<int> idxList)
    {
        if (!IsCompose(baseOwnIdx, idxList))
        {
            return false;
        }

        DataManager dataMan = DataManager.Instance;

        OwnData<T> baseDt = Get(baseOwnIdx);
        if (baseDt == null)
        {
            return false;
        }
        bool isSuccess = false;
        // Gold and level are computed before any removal because both look items up by Idx, and
        // removed items could no longer be found.
        double composeGold = GetComposeGold(baseOwnIdx, idxList);
        int composeLv = GetComposeLevel(baseOwnIdx, idxList);
        for (int i = 0; i < idxList.Count; ++i)
        {
            OwnData<T> dt = Get(idxList[i]);
            if (dt == null)
            {
                continue;
            }
            if (!dt.IsRemove)
            {
                continue;
            }
            // Removes without reindexing so the remaining items keep their Idx and later entries
            // of idxList still point at the right items; UpdateIdx runs once after the loop.
            Remove(dt, false);
            isSuccess = true;
        }

        if (isSuccess)
        {
            // The combined value becomes the base's new level cap, and the equipment stats are
            // recalculated from it.
            baseDt.Target.Level.Max = composeLv;
            EquipData eqDt = baseDt.Target as EquipData;
            if (eqDt != null)
            {
                EquipEx.UpdateLevelStatus(eqDt);
            }
            if (!dataMan.GoldAmount.Use(composeGold))
            {
                return false;
            }
            UpdateIdx();
        }
        return isSuccess;
    }


    /// <summary>
    /// Renumbers every item to its list position and rewrites EquipIdxList in the new numbering,
    /// keeping an item equipped when its old Idx was listed. Items with Idx 0, 2, 5 and
    /// EquipIdxList [2, 5] become Idx 0, 1, 2 with EquipIdxList [1, 2]. The break makes the inner
    /// loop add each item at most once.
    /// </summary>
    public void UpdateIdx()
    {
        List<int> idxList = new List<int>();
        for (int i = 0; i < List.Count; ++i)
        {
            OwnData<T> dt = List[i];
            for (int x = 0; x < EquipIdxList.Count; ++x)
            {
                if (EquipIdxList.Contains(dt.Idx))
                {
                    idxList.Add(i);
                    break;
                }
            }
            // Idx is overwritten only after its old value was checked against EquipIdxList.
            dt.Idx = i;
        }
        EquipIdxList.Clear();
        EquipIdxList.AddRange(idxList);
    }

    /// <summary>
    /// Targets that are BaseLevelData are included only when released; all other targets are
    /// included.
    /// </summary>
    public override List<OwnData<T>> GetEnabledList()
    {
        List<OwnData<T>> list = new List<OwnData<T>>();
        for (int i = 0; i < List.Count; ++i)
        {
            BaseLevelData blDt = List[i].Target as BaseLevelData;
            if (blDt != null)
            {
                if (blDt.IsRelease)
                {
                    list.Add(List[i]);
                }
            }
            else
            {
                list.Add(List[i]);
            }
        }
        return list;
    }

    protected string GetFileId()
    {
        return Data.GetDataFileWithParam(GetFileName(), "SAVE_FILE_PASSWORD");
    }
    /// <summary>
    /// Reads nothing when the file is absent, so the current state stays. Items are rebuilt without
    /// Add, so no NEW flag is set and no collection count changes.
    /// </summary>
    public virtual void Load()
    {
        if (ES2.Exists(GetFileName()))
        {
            using (ES2Reader reader = ES2Reader.Create(GetFileId()))
            {
                int cnt = this.GetVars(reader, KEY_LIST_COUNT, 0);
                List.Clear();
                for (int i = 0; i < cnt; ++i)
                {
                    OwnData<T> dt = OwnData<T>.Create();
                    // Idx and Parent are set before RelationLoad, which builds the item's key id
                    // from Idx.
                    dt.Idx = i;
                    dt.Parent = this;
                    dt.RelationLoad(reader);
                    dt.OnUpdate += OnUpdateData;
                    List.Add(dt);
                }

                // Saved values replace the current ones; the current values serve as the fallback
                // when a key is missing.
                EquipIdxList = this.GetVarsList(reader, KEY_EQUIP_IDX_LIST, EquipIdxList);
                LimitCount = this.GetVars(reader, KEY_LIMIT_COUNT, LimitCount);

                UpdateInfo();

                if (DataManager.IsDebug)
                {
                    Debug.Log("OwnControlData: データを読み込みました。\n" + reader.ToString());
                }
            }
        }
    }

    public virtual void Save()
    {
        using (ES2Writer writer = ES2Writer.Create(GetFileId()))
        {
            this.SetVars(writer, KEY_LIST_COUNT, List.Count);
            for (int i = 0; i < List.Count; ++i)
            {
                // Idx is reset to the position before writing so the per-item key id matches the
                // one Load rebuilds from i.
                List[i].Idx = i;
                List[i].RelationSave(writer);
            }
            this.SetVarsList(writer, KEY_EQUIP_IDX_LIST, EquipIdxList);
            this.SetVars(writer, KEY_LIMIT_COUNT, LimitCount);

            writer.Save();
            if (DataManager.IsDebug)
            {
                Debug.Log("OwnControlData: データを保存しました。");
            }
        }
        // Runs after the writer block, once the file has been written.
        DataManager.Instance.Security.GetByFile(this).UpdateHash();
    }


    /// <summary>
    /// Shared handler for item changes and container changes; its argument is ignored.
    /// </summary>
    protected void OnUpdateData(Data dt)
    {
        UpdateInfo();
        OnUpdate(this);
    }

}
