/*
 * Wraps one owned item (Target) with its position in the owning container, a favorite flag and a
 * link to that container. Info, IsRelease and OnUpdate are forwarded to the target, and equip
 * state is asked of the parent. RelationLoad and RelationSave store the target's id, level, level
 * cap, count, info type and favorite flag under an id built from Idx. Equipment also stores option
 * ids, and a special stores its own data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OwnData<T>  : InfoData, IRelationSave where T:IEquipData
{

    protected const string KEY_TARGET_ID = "TargetId";
    protected const string KEY_TARGET_LEVEL = "TargetLevel";
    protected const string KEY_TARGET_LEVEL_MAX = "TargetLevelMax";
    protected const string KEY_TARGET_COUNT = "TargetCount";
    protected const string KEY_TARGET_OP_ID_LIST = "TargetOpIdList";
    protected const string KEY_IS_FAVORITE = "IsFavorite";
    protected const string KEY_INFO = "Info";

    /// <summary>
    /// Position in the parent's list; -1 until the parent assigns it.
    /// </summary>
    public int Idx { get; set; }
    public bool IsFavorite { get; set; }

    public OwnControlData<T> Parent;
    public T Target = default(T);

    protected OwnData(T target)
    {
        _classId = "Own";
        Idx = -1;
        IsFavorite = false;
        Target = target;
    }

    public static OwnData<T> Create(T target = default(T))
    {
        OwnData<T> dt = new OwnData<T>(target);
        return dt;
    }


    public override Information Info { get { return Target.Info; } }

    public override bool IsRelease { get { return Target.IsRelease; } }

    /// <summary>
    /// True only while attached to a parent that lists the target as equipped.
    /// </summary>
    public bool IsEquip
    {
        get
        {
            if (Parent != null)
            {
                return Parent.IsEquip(Target);
            }
            return false;
        }
    }

    public bool IsSell { get { return IsRemove; } }
    /// <summary>
    /// Removable, and therefore sellable, only when neither equipped nor a favorite; Compose and
    /// Sell both rely on this.
    /// </summary>
    public bool IsRemove
    {
        get
        {
            if (IsEquip)
            {
                return false;
            }
            if (IsFavorite)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Reads and writes go to the target's delegate, so handlers added here fire when the target
    /// updates.
    /// </summary>
    public override Action<Data> OnUpdate
    {
        get { return Target.OnUpdate; }
        set { Target.OnUpdate = value; }
    }

    //-------------------------
    // Public method.
    //-------------------------

    public void Reborn()
    {
        Target.Reborn();
    }



    /// <summary>
    /// Credits the target's SellGold before detaching from the parent.
    /// </summary>
    public bool Sell()
    {
        if (!IsSell)
        {
            return false;
        }
        DataManager.Instance.GoldAmount.Add(Target.SellGold, false);
        if (Parent != null)
        {
            return Parent.Remove(this);
        }
        return false;
    }

    //-------------------------
    // I/F method.
    //-------------------------


    public void RelationLoad(ES2Reader reader)
    {
        _classId = string.Format("Own_{0}",Idx);

        IsFavorite = this.GetVars(reader, KEY_IS_FAVORITE, IsFavorite);
        int id = this.GetVars(reader, KEY_TARGET_ID, 0);
        int lv = this.GetVars(reader, KEY_TARGET_LEVEL, 0);
        int lvMax = this.GetVars(reader, KEY_TARGET_LEVEL_MAX, 0);
        long count = this.GetVars(reader, KEY_TARGET_COUNT, 0L);


        T t = default(T);
        // The four equipment types get a new target built from the id, levels and option ids.
        // SpecialData instead fills the existing Target in place and then reads its own values.
        if (typeof(T) == typeof(WeaponData) ||
            typeof(T) == typeof(HeadWearData) ||
            typeof(T) == typeof(BodyWearData) ||
            typeof(T) == typeof(AccWearData) )
        {
            List<StatusOpId> opList = new List<StatusOpId>();
            List<int> opIdList = this.GetVarsList<int>(reader, KEY_TARGET_OP_ID_LIST, null);
            if (opIdList != null)
            {
                for (int i = 0; i < opIdList.Count; ++i)
                {
                    opList.Add((StatusOpId)opIdList[i]);
                }
            }

            t = EquipData.Create<T>(id, lv, lvMax, opList.ToArray());
            t.Count = count;
            Target = t;
        }
        else
        if (typeof(T) == typeof(SpecialData) )
        {
            SpecialData spDt = (SpecialData)(object)Target;
            spDt.Level.Value = lv;
            SpecialMaster.SetData(spDt, id, lv);
            spDt.Count = count;

            spDt.RelationLoad(reader);
        }
        // The info type falls back to the current value when the key is missing.
        Info.Type = (InformationType)this.GetVars(reader, "Info", (int)Info.Type);

    }

    public void RelationSave(ES2Writer writer)
    {
        _classId = string.Format("Own_{0}", Idx);

        this.SetVars(writer, KEY_IS_FAVORITE, IsFavorite);
        this.SetVars(writer, KEY_TARGET_ID, Target.Id);
        this.SetVars(writer, KEY_TARGET_LEVEL, Target.Level.Value);
        this.SetVars(writer, KEY_TARGET_LEVEL_MAX, Target.Level.Max);
        this.SetVars(writer, KEY_TARGET_COUNT, Target.Count);
        this.SetVars(writer, "Info", (int)Info.Type);
        // Only EquipStatusOpData options are saved, by id; other options are not written.
        if (Target is StatusData)
        {
            StatusData eqDt = Target as StatusData;
            List<int> opIdList = new List<int>();
            for (int i = 0; i < eqDt.OpList.Count; ++i)
            {
                EquipStatusOpData stOp = eqDt.OpList[i] as EquipStatusOpData;
                if (stOp != null)
                {
                    opIdList.Add((int)stOp.Id);
                }
            }
            this.SetVarsList(writer, KEY_TARGET_OP_ID_LIST, opIdList);
        }
        else
        if (Target is SpecialData)
        {
            SpecialData spDt = Target as SpecialData;
            spDt.RelationSave(writer);
        }

    }
}
