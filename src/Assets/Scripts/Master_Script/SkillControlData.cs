/// <summary>
/// スキルコントロールクラス
/// </summary>
public class SkillControlData : ControlData<SkillData>, ISave
{
    #region ISave members

    /// <summary>
    /// Builds the file identifier from the save file name plus a fixed parameter. Load and Save
    /// open their streams with it, while the existence check uses the plain file name.
    /// </summary>
    protected string GetFileId()
    {
        return Data.GetDataFileWithParam(GetFileName(), "SAVE_PASSWORD_PLACEHOLDER");
    }
    public void Load()
    {
        // When no save file exists, nothing is read and the constructor's level-0 skills stay as
        // they are.
        if (ES2.Exists(GetFileName()))
        {
            using (ES2Reader reader = ES2Reader.Create(GetFileId()))
            {
                // Each skill reads its own values under keys built from its id. The status bonuses
                // and the aggregate info are then rebuilt from the loaded levels.
                for (int i = 0, cnt = List.Count; i < cnt; ++i)
                {
                    List[i].RelationLoad(reader);
                }
                UpdateSkillStatusData();
                UpdateInfo();

                if (DataManager.IsDebug)
                {
                    UnityEngine.Debug.Log("SkillControlData: データを読み込みました。");
                }
            }
        }
    }
    public void Save()
    {
        // Each skill writes its keyed fields, and writer.Save then commits them to the file.
        using (ES2Writer writer = ES2Writer.Create(GetFileId()))
        {
            for (int i = 0, cnt = List.Count; i < cnt; ++i)
            {
                List[i].RelationSave(writer);
            }
            writer.Save();

            if (DataManager.IsDebug)
            {
                UnityEngine.Debug.Log("SkillControlData: データを保存しました。");
            }
        }

        // The security hash for this file is refreshed only after the writer is disposed, so it is
        // computed over the finished file.
        DataManager.Instance.Security.GetByFile(this).UpdateHash();
    }

    #endregion // ISave members

    #region implementation

    public SkillControlData()
    {
        _classId = "Skill";
        _baseFileName = string.Format("skill.dat");
        LimitCount = 100;

        SkillStatusData = StatusData.Create();

        // The loop creates the SkillId values 1 through 6 by casting the index, and REBORN is
        // added after them. Every skill's OnUpdate is wired to OnUpdateData, so any level change
        // refreshes the totals.
        for (int i = 0; i < 6; ++i)
        {
            SkillData dt = SkillData.Create((SkillId)(i + 1), 0, 0);
            dt.OnUpdate += OnUpdateData;
            List.Add(dt);
        }
        {
            SkillData dt = SkillData.Create(SkillId.REBORN, 0, 0);
            dt.OnUpdate += OnUpdateData;
            List.Add(dt);
        }
    }

    /// <summary>
    /// スキルステータスデータ
    /// </summary>
    public StatusData SkillStatusData { get; protected set; }

    /// <summary>
    /// 生成
    /// </summary>
    public static SkillControlData Create()
    {
        return new SkillControlData();
    }
    /// <summary>
    /// デストラクタ
    /// </summary>
    ~SkillControlData()
    {
        for (int i = 0, cnt = List.Count; i < cnt; ++i)
        {
            List[i].OnUpdate -= OnUpdateData;
        }
    }
    /// <summary>
    /// 取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public SkillData Get(SkillId id)
    {
        for (int i = 0, cnt = List.Count; i < cnt; ++i)
        {
            if (List[i].Id == id)
            {
                return List[i];
            }
        }
        return null;
    }
    /// <summary>
    /// リボーン
    /// </summary>
    public void Reborn()
    {
        // Resets every skill to level 0 and recomputes the status bonuses. It then re-evaluates
        // the level caps as for player level 1, without the level-up flag.
        for (int i = 0; i < List.Count; ++i)
        {
            List[i].Reborn();
        }
        UpdateSkillStatusData();

        UpdateLevelMax(1, false);
    }
    protected void UpdateSkillStatusData()
    {
        // Starting from a fresh StatusData drops old bonuses. Each status skill's Value is
        // assigned, not added; REBORN and unknown ids contribute nothing.
        SkillStatusData = StatusData.Create();
        for(int i = 0, max = List.Count; i < max; ++i)
        {
            var dt = List[i];
            switch (dt.Id)
            {
                // ステータス加算
                case SkillId.HP:
                    SkillStatusData.Hp.Value = dt.Value;
                    break;
                case SkillId.ATTACK:
                    SkillStatusData.Attack.Value = dt.Value;
                    break;
                case SkillId.DEFENSE:
                    SkillStatusData.Defense.Value = dt.Value;
                    break;
                case SkillId.AGILITY:
                    SkillStatusData.Agility.Value = dt.Value;
                    break;
                case SkillId.HEAL:
                    SkillStatusData.Heal.Value = dt.Value;
                    break;
                case SkillId.GUARD:
                    SkillStatusData.Guard.Value = dt.Value;
                    break;
                default:
                    break;
            }
        }
        // The player receives the new bonuses after every rebuild.
        DataManager.Instance.Player.OnUpdateSkill(this);
    }
    /// <summary>
    /// レベル上限値更新
    /// </summary>
    public void UpdateLevelMax(int playerLv, bool isUp)
    {
        {
            // isUpdate records whether any skill still has a pending notification after the caps
            // change; that decides whether listeners are told.
            bool isUpdate = false;
            for(int i = 0, cnt = List.Count; i < cnt; ++i)
            {
                InformationType beforeInfoType = List[i].Info.Type;
                SkillMaster.SetLevelMax(List[i], playerLv, isUp);
                if(List[i].Info.Type != InformationType.NONE)
                {
                    isUpdate = true;
                }

                // A popup appears only on the change from NONE to NEW, so a skill already marked
                // NEW is not announced again. It is skipped when no GameAccessControl instance
                // exists.
                if (beforeInfoType == InformationType.NONE && (List[i].Info.Type == InformationType.NEW) && (GameAccessControl.Instance != null))
                {
                    GameAccessControl.Instance.UICtl.ShowNotification(NotificationType.SKILL_RELEASE, List[i]);
                }
            }

            // UpdateInfo runs in every case, so the aggregate info matches the skills even when no
            // event fires.
            UpdateInfo();
            if(isUpdate)
            {
                OnUpdate(this);
            }
        }
    }

    /// <summary>
    /// This handles any single skill's OnUpdate: it refreshes the info and the bonuses, then raises
    /// this control's own OnUpdate.
    /// </summary>
    protected void OnUpdateData(Data dt)
    {
        UpdateInfo();
        UpdateSkillStatusData();
        OnUpdate(this);
    }

    #endregion // implementation
}
