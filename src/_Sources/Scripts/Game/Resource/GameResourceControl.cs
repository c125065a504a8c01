/*
 * Builds and loads the textures for one game scene: the stage background, enemies, blocks,
 * treasure, the player's head, body, body foreground and weapon, and the father figure. Each
 * loader clears one TextureGroup, fills it with TextureInfo entries, and starts an async load. An
 * entry's parts are Resources paths built from the FMT_ constants. When a group finishes, its
 * callback invokes that type's entry in OnUpdateResourceDict and then CheckUpdateAll.
 * CheckUpdateAll sets Status to LOADED and raises OnUpdateAll only when all nine groups report
 * loaded. Sprite components later fetch frame lists by type and id through GetTexList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//========================
// GameResourceControl
//========================
[DefaultExecutionOrder(-99)]
public class GameResourceControl : MonoBehaviour
{
    //--------------------
    public enum ResourceType
    {
        /// <summary>
        /// NONE lies inside the Min..Max span, so Awake also creates a dictionary entry for it; a
        /// part left at NONE subscribes, but no loader ever invokes that key.
        /// </summary>
        NONE = 0,
        BG,
        ENEMY,
        BLOCK,
        TREASURE,
        PLAYER_HEAD,
        PLAYER_BODY,
        PLAYER_BODYFG,
        PLAYER_WEAPON,
        FATHER,

        Min = NONE,
        Max = FATHER,
    }
    /// <summary>
    /// Values start at 1 and double as TextureInfo ids in the head, body and body-foreground
    /// groups; GetPlayerFormat maps each one to a file-name verb and a frame count.
    /// </summary>
    public enum PlayerTexId
    {
        ATTACK = 1,
        BACK,
        DAMAGE,
        DEFENSE,
        DIE,
        KEEP,
        POSE,
        TIMEUP,
        WALK,

        Min = ATTACK,
        Max = WALK,
    }
    /// <summary>
    /// Matches the ids 1 to 3 that LoadPlayerWeapon gives the weapon, effect and wave entries.
    /// </summary>
    public enum WeaponTexId
    {
        WEAPON = 1,
        EFF,
        WAVE,
    }
    /// <summary>
    /// Matches the ids LoadFather iterates from KEEP to WALK.
    /// </summary>
    public enum FatherTexId
    {
        KEEP = 1,
        WALK,
    }

    //--------------------
    public const string FMT_BG = "Textures/Stages/game_bg_{0:00}_{1:00}";
    public const string FMT_ENEMY = "Textures/Objects/game_enemy_{0:00}_{1:00}_{2:00}";
    public const string FMT_BLOCK = "Textures/Objects/game_obj_{0:00}_{1:00}_{2:00}";
    public const string FMT_TREASURE = "Textures/Objects/game_treasure_{0:00}_{1:00}";
    /// <summary>
    /// Player formats take the item id padded to three digits, a pose verb from GetPlayerFormat and
    /// a 1-based frame: head 5, attack, frame 1 gives Textures/Players/player_head_005_attack_01.
    /// </summary>
    public const string FMT_PLAYER_HEAD = "Textures/Players/player_head_{0:000}_{1}_{2:00}";
    public const string FMT_PLAYER_BODY = "Textures/Players/player_body_{0:000}_{1}_{2:00}";
    public const string FMT_PLAYER_BODYFG = "Textures/Players/player_bodyfg_{0:000}_{1}_{2:00}";
    public const string FMT_WEAPON = "Textures/Weapon/weapon_{0:000}";
    public const string FMT_WEAPON_EFF = "Textures/Weapon/weapon_eff_{0:000}";
    public const string FMT_WEAPON_WAVE = "Textures/Weapon/weapon_wave_{0:000}";
    public const string FMT_WEAR = "Textures/Players/wear_{0}_{1:000}";
    public const string FMT_WEAR_HEAD = "Textures/Players/wear_head_{0:000}";
    public const string FMT_WEAR_BODY = "Textures/Players/wear_body_{0:000}";
    public const string FMT_WEAR_ACC = "Textures/Players/wear_acc_{0:000}";
    public const string FMT_FATHER = "Textures/Scenario/game_father_{0}_{1:00}";
    public const string FMT_AMOUNT_GOLD = "Textures/PlayersEtc/money_{0:00}";
    public const string FMT_AMOUNT_GEM = "Textures/PlayersEtc/gem_{0:00}";
    public const string FMT_DAMAGE = "Textures/Etc/damage_{0}";
    public const string FMT_OBJ_PIECE = "Textures/Etc/game_obj_piece_{0:00}";
    public const string FMT_ACV = "Textures/UI/ui_acv_{0:000}";
    public const string FMT_SOUND = "Textures/UI/ui_tab_sound_{0}";
    public const string FMT_SKILL = "Textures/UI/ui_skill_{0:00}";
    public const string FMT_SPECIAL = "Textures/UI/ui_sp_{0:00}";

    //--------------------
    static GameResourceControl _instance = null;

    [SerializeField]
    protected GameObject BlockPrefab;
    [SerializeField]
    protected GameObject DamagePrefab;
    [SerializeField]
    protected GameObject EnemyPrefab;
    [SerializeField]
    protected GameObject EnemyWavePrefab;
    [SerializeField]
    protected GameObject LifePrefab;
    [SerializeField]
    protected GameObject PlayerWavePrefab;

    /// <summary>
    /// One group per loaded ResourceType; the group objects are created once and each loader clears
    /// and refills its group in place.
    /// </summary>
    protected TextureGroup _bgTexGrp = TextureGroup.Create();
    protected TextureGroup _enemyTexGrp = TextureGroup.Create();
    protected TextureGroup _blockTexGrp = TextureGroup.Create();
    protected TextureGroup _treasureTexGrp = TextureGroup.Create();
    protected TextureGroup _playerHeadTexGrp = TextureGroup.Create();
    protected TextureGroup _playerBodyTexGrp = TextureGroup.Create();
    protected TextureGroup _playerBodyfgTexGrp = TextureGroup.Create();
    protected TextureGroup _playerWeaponTexGrp = TextureGroup.Create();
    protected TextureGroup _fatherTexGrp = TextureGroup.Create();

    /// <summary>
    /// Per-type completion callbacks: loaders invoke the entry for their own type, and
    /// GameResourcePartControl adds and removes its handler on the entry for its type.
    /// </summary>
    public Dictionary<ResourceType, Action<ResourceType>> OnUpdateResourceDict
        = new Dictionary<ResourceType, Action<ResourceType>>();
    /// <summary>
    /// Raised by CheckUpdateAll once every group is loaded; it starts as an empty lambda so it can
    /// be invoked without a null check.
    /// </summary>
    public Action OnUpdateAll = () => {};

    /// <summary>
    /// Goes to INIT in Awake, to LOADING when the four-argument Load starts, and to LOADED when
    /// CheckUpdateAll finds all groups loaded.
    /// </summary>
    public ResoueceStatus Status { get; protected set; }
    protected int _loadCnt = 0;
    public static GameResourceControl Instance { get { return _instance; } }


    //--------------------
    protected void Awake ()
    {
        // The shared Instance is whichever control ran Awake last.
        _instance = this;
        Status = ResoueceStatus.INIT;

        // Seeds every type from NONE to FATHER with an empty action. A part's += then finds an
        // existing key, and the invoke in load callbacks stays non-null even after every part
        // unsubscribes.
        for (int uid = (int)ResourceType.Min; uid <= (int)ResourceType.Max; ++uid)
        {
            OnUpdateResourceDict[(ResourceType)uid] = (type) =>
            {
            };
        }
    }

    //--------------------
    public void Load ()
    {
        // Takes the current quest and the equipped head, body and weapon ids from DataManager and
        // forwards them.
        var data = DataManager.Instance.Player;
        var questId = DataManager.Instance.Quest.CurrentQuestId;
        Load (questId, data.Head.Id, data.Body.Id, data.Weapon.Id);
    }
    public void Load (int questId, int headId, int bodyId, int weaponId)
    {
        // Starts all five loaders back to back. Groups complete independently, so per-type
        // callbacks may arrive in any order, and Status becomes LOADED only after the last one.
        Status = ResoueceStatus.LOADING;
        LoadStage (questId);
        LoadPlayerHead (headId);
        LoadPlayerBody (bodyId);
        LoadPlayerWeapon (weaponId);
        LoadFather();
    }

    //--------------------
    public bool IsLoaded 
    {
        get 
        {
            // The first group still loading ends the check with false.
            if (!_bgTexGrp.IsLoaded)            return false;
            if (!_enemyTexGrp.IsLoaded)         return false;
            if (!_blockTexGrp.IsLoaded)         return false;
            if (!_treasureTexGrp.IsLoaded)      return false;
            if (!_playerHeadTexGrp.IsLoaded)    return false;
            if (!_playerBodyTexGrp.IsLoaded)    return false;
            if (!_playerBodyfgTexGrp.IsLoaded)  return false;
            if (!_playerWeaponTexGrp.IsLoaded)  return false;
            if (!_fatherTexGrp.IsLoaded)        return false;
            return true;
        } 
    }

    //--------------------
    protected void CheckUpdateAll ()
    {
        // Reached from every group's completion callback, so it runs once per group; only a call
        // that finds all groups loaded switches Status and raises OnUpdateAll.
        if (IsLoaded) {
            Status = ResoueceStatus.LOADED;
            Instance.OnUpdateAll();
        }
    }

    //--------------------
    public List<TexturePart> GetTexList (ResourceType type, int texId)
    {
        // Returns the group's own PartList rather than a copy. Returns null for NONE, for an id
        // with no entry, or for a group that holds nothing.
        switch (type)
        {
        case ResourceType.BG:
            {
                // BG is looked up by position rather than by id: ids 1 to 4 sit at indices 0 to 3,
                // so texId 2 reads InfoList[1].
                int idx = texId - 1;
                if (idx < _bgTexGrp.InfoList.Count) {
                    return _bgTexGrp.InfoList [idx].PartList;
                }
                break;
            }
        case ResourceType.ENEMY:
            {
                // A null result from GetInfo falls through to the final return null.
                var info = _enemyTexGrp.GetInfo (texId);
                if (info != null) {
                    return info.PartList;
                }
                break;
            }
        case ResourceType.BLOCK:
            {
                var info = _blockTexGrp.GetInfo (texId);
                if (info != null) {
                    return info.PartList;
                }
                break;
            }
        case ResourceType.TREASURE:
            {
                var info = _treasureTexGrp.GetInfo (texId);
                if (info != null) {
                    return info.PartList;
                }
                break;
            }
        case ResourceType.PLAYER_HEAD:
            {
                var info = _playerHeadTexGrp.GetInfo (texId);
                if (info != null) {
                    return info.PartList;
                }
                break;
            }
        case ResourceType.PLAYER_BODY:
            {
                var info = _playerBodyTexGrp.GetInfo (texId);
                if (info != null) {
                    return info.PartList;
                }
                break;
            }
        case ResourceType.PLAYER_BODYFG:
            {
                var info = _playerBodyfgTexGrp.GetInfo (texId);
                if (info != null) {
                    return info.PartList;
                }
                break;
            }
        case ResourceType.PLAYER_WEAPON:
            {
                var info = _playerWeaponTexGrp.GetInfo (texId);
                if (info != null) {
                    return info.PartList;
                }
                break;
            }
        case ResourceType.FATHER:
            {
                var info = _fatherTexGrp.GetInfo (texId);
                if (info != null) {
                    return info.PartList;
                }
                break;
            }
        }
        return null;
    }

    //--------------------
    public void LoadStage (int questId)
    {
        var data = DataManager.Instance;
        // The quest's base data supplies the normal and boss enemy counts used below.
        var quest = data.Quest.GetBaseQuest (questId);

        // background
        _bgTexGrp.InfoList.Clear();
        // Four background layers per quest, ids 1 to 4, one part each.
        int bgLen = 4;
        for (int bgi=0; bgi < bgLen; ++bgi) {
            int texId = (bgi + 1);
            var info = TextureInfo.Create (texId);
            info.AddPart (string.Format (FMT_BG, questId, texId));
            _bgTexGrp.AddInfo (info);
        }
        // Completion first notifies parts subscribed to BG, then checks whether the whole set is
        // ready.
        _bgTexGrp.LoadAsync((grp) =>
        {
            OnUpdateResourceDict[ResourceType.BG](ResourceType.BG);
            CheckUpdateAll();
        });

        // enemy
        _enemyTexGrp.InfoList.Clear();
        // normal
        for (int obji=0; obji < quest.EnemyCnt; ++obji) {
            // Normal enemies take ids 1 to EnemyCnt with two frames each; quest 3, enemy 2, frame
            // 1 is game_enemy_03_02_01.
            int texId = (obji + 1);
            var info = TextureInfo.Create (texId);
            int len = 2;
            for (int parti=0; parti < len; ++parti) {
                info.AddPart (string.Format (FMT_ENEMY, questId, texId, parti+1));
            }
            if (0 < info.PartList.Count) {
                _enemyTexGrp.AddInfo (info);
            }
        }
        // boss
        for (int obji=0; obji < quest.BossCnt; ++obji) {
            // Bosses are numbered from 11, so with BossCnt 2 they get ids 11 and 12 in the same
            // group as the normal enemies.
            int texId = (obji + 11);
            var info = TextureInfo.Create (texId);
            int len = 2;
            for (int parti=0; parti < len; ++parti) {
                info.AddPart (string.Format (FMT_ENEMY, questId, texId, parti+1));
            }
            if (0 < info.PartList.Count) {
                _enemyTexGrp.AddInfo (info);
            }
        }
        _enemyTexGrp.LoadAsync((grp) =>
        {
            OnUpdateResourceDict[ResourceType.ENEMY](ResourceType.ENEMY);
            CheckUpdateAll();
        });


        // block
        _blockTexGrp.InfoList.Clear();
        // A quest id of 0 or below gets no block textures and leaves the block group empty;
        // otherwise ids 1 to 4 are loaded with three frames each.
        int blockTexLen = (0 < questId)? 4 : 0;
        for (int obji=1; obji <= blockTexLen; ++obji) {
            int texId = obji;
            var info = TextureInfo.Create (texId);
            int len = 3;
            for (int parti=0; parti < len; ++parti) {
                info.AddPart (string.Format (FMT_BLOCK, questId, texId, parti+1));
            }
            if (0 < info.PartList.Count) {
                _blockTexGrp.AddInfo (info);
            }
        }
        _blockTexGrp.LoadAsync((grp) =>
        {
            OnUpdateResourceDict[ResourceType.BLOCK](ResourceType.BLOCK);
            CheckUpdateAll();
        });


        // treasure
        _treasureTexGrp.InfoList.Clear();
        // Loads the current treasure level and the next one, capped at TreasureData.ID_MAX. With a
        // cap of 10, level 4 gives ids 4 and 5, while level 10 gives only id 10.
        int lv = data.Quest.TreasureLevel.Value;
        int lvMax = Mathf.Min(lv + 1, TreasureData.ID_MAX);
        for (var id=lv; id <= lvMax; ++id)
        {
            int texId = id;
            var info = TextureInfo.Create (texId);
            int len = 2;
            for (int parti=0; parti < len; ++parti) {
                // Treasure paths carry only the level id and the frame, not the quest.
                info.AddPart (string.Format (FMT_TREASURE, texId, parti+1));
            }
            if (0 < info.PartList.Count) {
                _treasureTexGrp.AddInfo (info);
            }
        }
        _treasureTexGrp.LoadAsync((grp) =>
        {
            OnUpdateResourceDict[ResourceType.TREASURE](ResourceType.TREASURE);
            CheckUpdateAll();
        });
    }

    //--------------------
    protected void GetPlayerFormat (PlayerTexId texId, ref string frmStr, ref int cnt)
    {
        // Sets the file-name verb and frame count for a pose. Any other id leaves the caller's
        // defaults of an empty verb and zero frames, so the loaders add no parts and skip that
        // entry.
        switch (texId) {
        case PlayerTexId.ATTACK:
            frmStr = "attack";
            cnt = 3;
            break;

        case PlayerTexId.BACK:
            frmStr = "back";
            cnt = 2;
            break;

        case PlayerTexId.DAMAGE:
            frmStr = "damage";
            cnt = 1;
            break;

        case PlayerTexId.DEFENSE:
            frmStr = "defense";
            cnt = 1;
            break;

        case PlayerTexId.DIE:
            frmStr = "die";
            cnt = 1;
            break;

        case PlayerTexId.KEEP:
            frmStr = "keep";
            cnt = 2;
            break;

        case PlayerTexId.POSE:
            frmStr = "pose";
            cnt = 2;
            break;

        case PlayerTexId.TIMEUP:
            frmStr = "timeup";
            cnt = 1;
            break;

        case PlayerTexId.WALK:
            frmStr = "walk";
            cnt = 3;
            break;
        }
    }
    public void LoadPlayerHead(int headId)
    {
        _playerHeadTexGrp.InfoList.Clear();
        // Builds one entry per pose from ATTACK to WALK; ATTACK gets three parts and DAMAGE one.
        for (var prti=(int)PlayerTexId.Min; prti <= (int)PlayerTexId.Max; ++prti) {
            var info = TextureInfo.Create (prti);
            string frmStr = string.Empty;
            int frmMax = 0;
            GetPlayerFormat ((PlayerTexId)prti, ref frmStr, ref frmMax);
            for (int partj=0; partj < frmMax; ++partj) {
                info.AddPart (string.Format (FMT_PLAYER_HEAD, headId, frmStr, (partj + 1)));
            }
            if (0 < info.PartList.Count) {
                _playerHeadTexGrp.AddInfo (info);
            }
        }
        _playerHeadTexGrp.LoadAsync((grp) =>
        {
            OnUpdateResourceDict[ResourceType.PLAYER_HEAD](ResourceType.PLAYER_HEAD);
            CheckUpdateAll();
        });
    }

    //--------------------
    public void LoadPlayerBody(int bodyId, Action onComplete = null)
    {
        // Body and body foreground use the same pose list and body id and differ only in path
        // prefix; they load as two separate groups.
        _playerBodyTexGrp.InfoList.Clear();
        for (var prti=(int)PlayerTexId.Min; prti <= (int)PlayerTexId.Max; ++prti) {
            var info = TextureInfo.Create (prti);
            string frmStr = string.Empty;
            int frmMax = 0;
            GetPlayerFormat ((PlayerTexId)prti, ref frmStr, ref frmMax);
            for (int partj=0; partj < frmMax; ++partj) {
                info.AddPart (string.Format (FMT_PLAYER_BODY, bodyId, frmStr, (partj + 1)));
            }
            if (0 < info.PartList.Count) {
                _playerBodyTexGrp.AddInfo (info);
            }
        }

        _playerBodyfgTexGrp.InfoList.Clear();
        for (var prti=(int)PlayerTexId.Min; prti <= (int)PlayerTexId.Max; ++prti) {
            var info = TextureInfo.Create (prti);
            string frmStr = string.Empty;
            int frmMax = 0;
            GetPlayerFormat ((PlayerTexId)prti, ref frmStr, ref frmMax);
            for (int partj=0; partj < frmMax; ++partj) {
                info.AddPart (string.Format (FMT_PLAYER_BODYFG, bodyId, frmStr, (partj + 1)));
            }
            if (0 < info.PartList.Count) {
                _playerBodyfgTexGrp.AddInfo (info);
            }
        }

        // Counts completions of the two groups. onComplete runs when the second one finishes,
        // whichever arrives first, and is skipped when null.
        int compCnt = 0;
        int compCntMax = 2;
        Action checkComp = () =>
        {
            ++compCnt;
            if ((onComplete != null) 
                && (compCntMax <= compCnt)) {
                onComplete();
            }
        };

        _playerBodyTexGrp.LoadAsync((grp) =>
        {
            // checkComp runs before the type callback and CheckUpdateAll, so onComplete learns
            // this group is done before subscribers are told.
            checkComp();
            OnUpdateResourceDict[ResourceType.PLAYER_BODY](ResourceType.PLAYER_BODY);
            CheckUpdateAll();
        });
        _playerBodyfgTexGrp.LoadAsync((grp) =>
        {
            checkComp();
            OnUpdateResourceDict[ResourceType.PLAYER_BODYFG](ResourceType.PLAYER_BODYFG);
            CheckUpdateAll();
        });
    }

    //--------------------
    public void LoadPlayerWeapon(int weaponId)
    {
        _playerWeaponTexGrp.InfoList.Clear();

        // Three single-part entries whose ids 1, 2 and 3 match WEAPON, EFF and WAVE; weapon 7
        // gives weapon_007, weapon_eff_007 and weapon_wave_007.
        var infoW = TextureInfo.Create (1);
        infoW.AddPart (string.Format (FMT_WEAPON, weaponId));
        _playerWeaponTexGrp.AddInfo (infoW);

        var infoEff = TextureInfo.Create (2);
        infoEff.AddPart (string.Format (FMT_WEAPON_EFF, weaponId));
        _playerWeaponTexGrp.AddInfo (infoEff);

        var infoWave = TextureInfo.Create (3);
        infoWave.AddPart (string.Format (FMT_WEAPON_WAVE, weaponId));
        _playerWeaponTexGrp.AddInfo (infoWave);

        _playerWeaponTexGrp.LoadAsync((grp) =>
        {
            OnUpdateResourceDict[ResourceType.PLAYER_WEAPON](ResourceType.PLAYER_WEAPON);
            CheckUpdateAll();
        });
    }

    //--------------------
    protected void GetFatherFormat (FatherTexId texId, ref string frmStr, ref int cnt)
    {
        // Same contract as GetPlayerFormat, for the father's two poses.
        switch (texId) {
        case FatherTexId.KEEP:
            frmStr = "keep";
            cnt = 2;
            break;

        case FatherTexId.WALK:
            frmStr = "walk";
            cnt = 3;
            break;
        }
    }
    public void LoadFather()
    {
        _fatherTexGrp.InfoList.Clear();
        // Father paths have no id slot, so KEEP frame 2 loads
        // Textures/Scenario/game_father_keep_02.
        for (var prti=(int)FatherTexId.KEEP; prti <= (int)FatherTexId.WALK; ++prti) {
            var info = TextureInfo.Create (prti);
            string frmStr = string.Empty;
            int frmMax = 0;
            GetFatherFormat ((FatherTexId)prti, ref frmStr, ref frmMax);
            for (int partj=0; partj < frmMax; ++partj) {
                info.AddPart (string.Format (FMT_FATHER, frmStr, (partj + 1)));
            }
            if (0 < info.PartList.Count) {
                _fatherTexGrp.AddInfo (info);
            }
        }
        _fatherTexGrp.LoadAsync((grp) =>
        {
            OnUpdateResourceDict[ResourceType.FATHER](ResourceType.FATHER);
            CheckUpdateAll();
        });
    }
}
