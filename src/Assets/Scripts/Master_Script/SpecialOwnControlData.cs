/*
 * Manages the owned special abilities. It holds one owner entry for each of six SpecialIds, an
 * automatic special (Auto), the equipped index list and a notification for more equip slots. The
 * constructor adds the six specials and wires their OnUpdate and Auto's OnUpdate to OnUpdateData.
 * UpdateLevelMax reapplies SpecialMaster's level caps and equip count for a player level. It
 * raises release notifications and, when the first slot opens, calls ToggleEquip on the first
 * released special. Load and Save handle the owners, then Auto, then the equip list, all in one
 * file.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特別武器所持コントロールクラス
/// </summary>
public class SpecialOwnControlData : OwnControlData<SpecialData>
{
    #region implementation

    /// <summary>
    /// 装備数のお知らせ
    /// </summary>
    public Information EquipCntInfo = Information.Create();

    protected SpecialOwnControlData(OwnControlId id, int equipCountMin, int equipCountMax) : base(id, equipCountMin, equipCountMax)
    {
        LimitCount = 100;
        Auto = AutoSpecialData.Create(0);
        Auto.IsEquip = true;
        Auto.OnUpdate += OnUpdateData;
        System.Action<SpecialId> func = (SpecialId spId) =>
        {
            // Each special is created at level 0, wrapped in an owner, subscribed and added. Its
            // info is then forced to NONE, so the initial entries show no notification.
            OwnData<SpecialData> owner = OwnData<SpecialData>.Create(SpecialData.Create((int)spId, 0, 0));
            owner.Target.OnUpdate += OnUpdateData;
            Add(owner, false, true);
            owner.Info.Type = InformationType.NONE;
        };
        func(SpecialId.CRITICAL);
        func(SpecialId.AREA);
        func(SpecialId.DOUBLE);
        func(SpecialId.HEAL);
        func(SpecialId.GUARD);
        func(SpecialId.REVIVAL);
        UpdateIdx();

        OnUpdateData(this);
    }

    /// <summary>
    /// オート
    /// </summary>
    public AutoSpecialData Auto { get; protected set; }

    /// <summary>
    /// 生成
    /// </summary>
    public static SpecialOwnControlData CreateSpecial(OwnControlId id, int equipCountMin, int equipCountMax)
    {
        SpecialOwnControlData dt = new SpecialOwnControlData(id, equipCountMin, equipCountMax);
        return dt;
    }
    /// <summary>
    /// デストラクタ
    /// </summary>
    ~SpecialOwnControlData()
    {
        Auto.OnUpdate -= OnUpdateData;
        for (int i = 0, cnt = List.Count; i < cnt; ++i)
        {
            List[i].Target.OnUpdate -= OnUpdateData;
        }
    }
    /// <summary>
    /// レベル上限更新
    /// </summary>
    public void UpdateLevelMax(int playerLv, bool isUp)
    {
        bool isUpdate = false;
        // Holds the index of the first released special in list order; -1 means none is released.
        int tutorialIdx = -1;
        for (int i = 0, cnt = List.Count; i < cnt; ++i)
        {
            InformationType beforeInfoType = List[i].Info.Type;
            SpecialMaster.SetLevelMax(List[i], playerLv, isUp);
            if(tutorialIdx == -1 && List[i].IsRelease)
            {
                tutorialIdx = List[i].Idx;
            }
            if (List[i].Info.Type != InformationType.NONE)
            {
                isUpdate = true;
            }

            if (beforeInfoType == InformationType.NONE && (List[i].Info.Type == InformationType.NEW) && (GameAccessControl.Instance != null))
            {
                GameAccessControl.Instance.UICtl.ShowNotification(NotificationType.SPECIAL_RELEASE, List[i].Target);
            }
        }

        // The old slot count is kept so an increase from SpecialMaster.SetEquipCnt can be
        // detected.
        int beforeMax = EquipCountMax;
        SpecialMaster.SetEquipCnt(this, playerLv, isUp);

        if(isUp && (beforeMax < EquipCountMax))
        {
            // This runs only when the slots rise to exactly 1 during a level-up, that is, from 0
            // or fewer. For example, going from 0 to 1 with CRITICAL released calls ToggleEquip on
            // CRITICAL's index.
            if(EquipCountMax == 1 && (-1 < tutorialIdx))
            {
                ToggleEquip(tutorialIdx);
            }

            if (GameAccessControl.Instance != null)
            {
                GameAccessControl.Instance.UICtl.ShowNotification(NotificationType.SPECIAL_EQUIP_CNT, null);
            }
        }

        UpdateInfo();
        if (isUpdate)
        {
            OnUpdate(this);
        }
    }

    protected override void UpdateInfo()
    {
        base.UpdateInfo();

        Information info = Info;
        // Keeps whichever of the base info and EquipCntInfo has the higher type in enum order, and
        // marks it clearable.
        if(info.Type < EquipCntInfo.Type)
        {
            info = EquipCntInfo;
        }
        info.IsClear = true;
        Info = info;
    }
    public override bool ClearInfo(bool isUpate = true)
    {
        // Clears both infos; the base class is told not to raise its own update. OnUpdate is then
        // raised once if either info changed and isUpate allows it.
        bool isUpdate = false;
        if(EquipCntInfo.Clear())
        {
            isUpdate = true;
        }
        if(base.ClearInfo(false))
        {
            isUpdate = true;
        }

        if(isUpdate && isUpate)
        {
            OnUpdate(this);
        }
        return isUpdate;
    }
    /// <summary>
    /// リボーン
    /// </summary>
    public override void Reborn()
    {
        // Resets the owners, Auto and the equip-count notification and empties the equipped list.
        // It then recomputes the caps and slots as for player level 1.
        base.Reborn();

        Auto.Reborn();

        EquipCntInfo.IsClear = true;
        EquipCntInfo.Clear();

        EquipIdxList.Clear();

        UpdateLevelMax(1, false);
    }

    public override void Load()
    {
        if (ES2.Exists(GetFileName()))
        {
            using (ES2Reader reader = ES2Reader.Create(GetFileId()))
            {
                for (int i = 0, cnt = List.Count; i < cnt; ++i)
                {
                    // Indices are set from list position before each owner reads its data, so the
                    // indices follow the constructor's order.
                    List[i].Idx = i;
                    List[i].RelationLoad(reader);
                }

                Auto.RelationLoad(reader);

                // The current equip list is the fallback when the key is missing.
                EquipIdxList = GetVarsList<int>(reader, KEY_EQUIP_IDX_LIST, EquipIdxList);

                if (DataManager.IsDebug)
                {
                    UnityEngine.Debug.Log("SpecialOwnControlData: データを読み込みました。\n" + reader);
                }
            }
        }
    }
    public override void Save()
    {
        using (ES2Writer writer = ES2Writer.Create(GetFileId()))
        {
            for (int i = 0, cnt = List.Count; i < cnt; ++i)
            {
                List[i].Idx = i;
                List[i].RelationSave(writer);
            }

            Auto.RelationSave(writer);

            SetVarsList<int>(writer, KEY_EQUIP_IDX_LIST, EquipIdxList);

            writer.Save();

            if (DataManager.IsDebug)
            {
                UnityEngine.Debug.Log("SpecialOwnControlData: データを保存しました。");
            }
        }

        // The hash is refreshed after the writer is disposed, so it is computed over the finished
        // file.
        DataManager.Instance.Security.GetByFile(this).UpdateHash();
    }

    #endregion // implementation
}
