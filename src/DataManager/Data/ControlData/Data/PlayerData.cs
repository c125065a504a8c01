/*
 * Builds the player's effective StatusData from the level stats, the equipped weapon, head, body
 * and accessories, the active skill bonus and any reward-ad bonus. Each Update method pulls one
 * part from DataManager's owned containers and then calls SyncLastStatusData. That method rebuilds
 * the status from scratch and raises OnUpdate. Only the level data and LastHp are stored in
 * player.dat. Load always runs UpdateLoadedData afterwards to reread the equipment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerData : Data,ISave
{

    protected const string KEY_LAST_HP = "LastHp";

    /// <summary>
    /// LEVEL_MIN is also the lower bound for agility in SyncLastStatusData.
    /// </summary>
    public const int LEVEL_MIN = 1;
    public const int LEVEL_MAX = 999;
    public const int AGILITY_MAX = 255;
    const int ATTACK_AREA_MIN = 0;
    const int ATTACK_AREA_MAX = 20;
    public const  int GUARD_MAX = 255;
    public const double DAMAGE_MIN = 0;

    const float WALK_SPEED = 5.0f;

    protected StatusData _statusDt;
    protected WeaponData _weaponDt;
    protected WearData _headDt;
    protected WearData _bodyDt;
    protected List<AccWearData> _accDtList = new List<AccWearData>();
    protected StatusData _adsDt;

    protected PlayerLevelData _levelDt;
    protected StatusData _skillStDt;

    /// <summary>直前の戦闘終了後のHP</summary>
    public double LastHp;

    /// <summary>レベルアップ時の通知アクション</summary>
    public Action<PlayerData> OnLevelup = (PlayerData obj) => { };

    public PlayerData()
    {
        _classId = "Player";
        _baseFileName = "player.dat";

        _levelDt = PlayerLevelData.Create(PlayerData.LEVEL_MIN);
        SyncLastStatusData();
    }


    public StatusData Status { get { return _statusDt; } }
    public WeaponData Weapon { get { return _weaponDt; } }
    public WearData Head { get { return _headDt; } }
    public WearData Body { get { return _bodyDt; } }
    public List<AccWearData> AccList { get { return _accDtList; } }

    public int Level { get { return _levelDt.Level.Value; } }
    public double Exp { get { return _levelDt.Exp.Value; } }

    /// <summary>
    /// Cumulative exp needed for the next level, or 0 when there is no next level.
    /// </summary>
    public double NextExp
    {
        get
        {
            PlayerLevelData nextDt = _levelDt.Next as PlayerLevelData;
            return (nextDt != null ? nextDt.TargetExp.Value : 0);
        }
    }

    /// <summary>
    /// Exp earned since the current level's threshold. With a current threshold of 100, exp of 130
    /// and a next threshold of 200, PartExp is 30 and NextPartExp is 100.
    /// </summary>
    public double PartExp
    {
        get { return _levelDt.Exp.Value - _levelDt.TargetExp.Value; }
    }

    public double NextPartExp
    {
        get
        {
            PlayerLevelData nextDt = _levelDt.Next as PlayerLevelData;
            return (nextDt != null ? nextDt.TargetExp.Value - _levelDt.TargetExp.Value : 0);
        }
    }

    /// <summary>
    /// Counter-ATK.
    /// </summary>
    public bool AddCount()
    {
        // Advances the count on each equipped piece and refreshes that slot only when the piece
        // reports a change; returns true if any piece did.
        bool result = false;
        if (Weapon.AddCount())
        {
            UpdateWeapon();
            result = true;
        }
        if (Head.AddCount())
        {
            UpdateHead();
            result = true;
        }
        if (Body.AddCount())
        {
            UpdateBody();
            result = true;
        }

        for (int i = 0; i < AccList.Count; ++i)
        {
            if (AccList[i].AddCount())
            {
                // All accessories share one refresh, so it may run once for each changed
                // accessory.
                UpdateAcc();
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// A level-up refreshes the stats, raises the level caps of skills and specials, then notifies
    /// listeners; otherwise only the stats are refreshed.
    /// </summary>
    public bool AddExp(double exp)
    {
        if (_levelDt.AddExp(exp))
        {
            if (_levelDt.Levelup())
            {
                SyncLastStatusData();
                SyncLevelMax(isUp: true);
                OnLevelup(this);
                return true;
            }
        }
        SyncLastStatusData();
        return false;
    }

    public void UpdateWeapon()
    {
        OwnControlData<WeaponData> ownDt = DataManager.Instance.OwnWeapon;
        _weaponDt = ownDt.GetEquip();
        SyncLastStatusData();
    }

    public void UpdateHead()
    {
        OwnControlData<HeadWearData> ownDt = DataManager.Instance.OwnHead;
        if (_headDt != null)
        {
            // The old piece's pair flag is cleared before it is replaced, because UpdatePair only
            // sets flags and would leave an unequipped piece marked.
            _headDt.IsPair.Value = false;
        }
        _headDt = ownDt.GetEquip();
        UpdatePair();
        SyncLastStatusData();
    }

    public void UpdateBody()
    {
        OwnControlData<BodyWearData> ownDt = DataManager.Instance.OwnBody;
        if (_bodyDt != null)
        {
            // Cleared for the same reason as in UpdateHead.
            _bodyDt.IsPair.Value = false;
        }
        _bodyDt = ownDt.GetEquip();
        UpdatePair();
        SyncLastStatusData();
    }

    public void UpdateAcc()
    {
        OwnControlData<AccWearData> ownDt = DataManager.Instance.OwnAcc;
        _accDtList.Clear();
        _accDtList.AddRange(ownDt.GetEquipList());
        SyncLastStatusData();
    }

    public void UpdateAds()
    {
        DataManager dataMan = DataManager.Instance;
        // A fresh bonus is built on each call, so once the ad timer runs out the next call leaves
        // it empty. GOLD or EXP adds 100 percent of that kind.
        StatusData adsDt = StatusData.Create();
        if (dataMan != null && dataMan.RewardAdsTime.Enable && dataMan.RewardAdsTime.HasSecLeft())
        {
            switch(dataMan.Ads.LastRewardAdsId)
            {
                case RewardAdsId.GOLD:
                    adsDt.AdditionalGold.Percent += 100;
                    break;
                case RewardAdsId.EXP:
                    adsDt.AdditionalExp.Percent += 100;
                    break;
            }
        }
        _adsDt = adsDt;
        SyncLastStatusData();
    }

    /// <summary>
    /// Both pieces are flagged when the head's positive PairId equals the body's Id; each flagged
    /// piece adds 5 percent defense in SyncLastStatusData.
    /// </summary>
    protected void UpdatePair()
    {
        if (_headDt != null &&_bodyDt != null)
        {
            if (0 < _headDt.PairId && _headDt.PairId == _bodyDt.Id)
            {
                _headDt.IsPair.Value = true;
                _bodyDt.IsPair.Value = true;
            }
        }
    }

    public void SyncLastStatusData()
    {
        // Starts from a new object so no bonus from an earlier call lingers.
        _statusDt = StatusData.Create();

        // 歩行速度を初期化
        _statusDt.WalkSpeed.Value = WALK_SPEED;

        if (_weaponDt != null)
        {
            _statusDt.Add(_weaponDt);
        }
        if (_headDt != null)
        {
            _statusDt.Add(_headDt);
            if (_headDt.IsPair.Value)
            {
                _statusDt.Defense.Percent += 5;
            }
        }
        if (_bodyDt != null)
        {
            _statusDt.Add(_bodyDt);
            if (_bodyDt.IsPair.Value)
            {
                _statusDt.Defense.Percent += 5;
            }
        }
        for (int i = 0; i < _accDtList.Count; ++i)
        {
            _statusDt.Add(_accDtList[i]);
        }
        if (_levelDt != null)
        {
            _statusDt.Add(_levelDt);
        }
        // スキルからの補正
        if(_skillStDt!=null)
        {
            _statusDt.Add(_skillStDt);
        }
        // Prevent exception outside the range.
        // 範囲外例外対策
        _statusDt.AttackAreaMin.Value = Mathf.Max(_statusDt.AttackAreaMin.Value, ATTACK_AREA_MIN);
        // The maximum is raised to at least the minimum so the range is never inverted.
        _statusDt.AttackAreaMax.Value = Mathf.Max(_statusDt.AttackAreaMax.Value, _statusDt.AttackAreaMin.Value);

        // Attack range initialization.
        // 武器から見た攻撃範囲の初期化
        if (_weaponDt != null)
        {
            if (_weaponDt.Type == WeaponType.ROLL || _weaponDt.Type == WeaponType.THROW)
            {
                // Rolling and thrown weapons attack only at their maximum distance.
                _statusDt.AttackAreaMin.Value = _statusDt.AttackAreaMax.Value;
            }
        }
        // Percentage attack within minimum range.
        // 最小攻撃範囲内の％攻撃
        if (_statusDt.IsAttackIgnoring.Value && _weaponDt != null)
        {
            // Replaces the summed attack with the weapon's own attack value.
            _statusDt.Attack.Set(_weaponDt.Attack);
        }

        // Prevent exception outside the range.
        // 体重減少による素早さの補正値
        _statusDt.Agility.Value = Mathf.Clamp(_statusDt.Agility.Value + _statusDt.WeightAgility, PlayerData.LEVEL_MIN, PlayerData.AGILITY_MAX);

        // Ads補正値
        if (_adsDt != null)
        {
            // Added after agility (plus its weight bonus) was clamped to 1..255, where 250 plus 10
            // becomes 255, so the ad bonus is not subject to that clamp.
            _statusDt.Add(_adsDt);
        }

        // 上限値を個別で変えさせたいため、後処理
        _statusDt.Agility.Max = AGILITY_MAX;
        _statusDt.Guard.Max = GUARD_MAX;

        
        // Options are sorted, then percent bonuses such as the pair defense are applied last, so
        // they act on the fully summed values.
        StatusOpData.SortList(_statusDt.OpList,true);
        StatusOpData.ReflectPercent(_statusDt,true);

        OnUpdate(this);

    }



    /// <summary>
    /// Passes the current player level to skills and specials; isUp tells them whether the level
    /// rose.
    /// </summary>
    protected void SyncLevelMax(bool isUp)
    {
        DataManager dataMan = DataManager.Instance;
        dataMan.Skill.UpdateLevelMax(Level, isUp);
        dataMan.OwnSpecial.UpdateLevelMax(Level, isUp);
    }

    /// <summary>
    /// Resets to level 1 and lowers the dependent caps, then sets LastHp to the full HP of the new
    /// status.
    /// </summary>
    public void Reborn()
    {
        _levelDt = PlayerLevelData.Create(PlayerData.LEVEL_MIN);
        SyncLastStatusData();
        SyncLevelMax(isUp: false);

        LastHp = _statusDt.Hp.Value;
    }

    protected string GetFileId()
    {
        return Data.GetDataFileWithParam(GetFileName(), "SAVE_FILE_PASSWORD");
    }

    public void UpdateLoadedData()
    {
        // Returns early until DataManager is initialized, because the equipment, skill and ad
        // state are read from it.
        if (!DataManager.IsInit)
        {
            return;
        }
        DataManager dataMan = DataManager.Instance;

        _weaponDt = dataMan.OwnWeapon.GetEquip();
        _headDt = dataMan.OwnHead.GetEquip();
        _bodyDt = dataMan.OwnBody.GetEquip();
        _accDtList.Clear();
        _accDtList.AddRange(dataMan.OwnAcc.GetEquipList().ToArray());
        _skillStDt = dataMan.Skill.SkillStatusData;
        UpdateAds();
        SyncLastStatusData();
        
        SyncLevelMax(isUp: false);
    }

    public void Load()
    {
        // Level data is read first because it resets the stats from the level master;
        // UpdateLoadedData runs even when no file exists.
        if (ES2.Exists(GetFileName()))
        {
            using (ES2Reader reader = ES2Reader.Create(GetFileId()))
            {
                _levelDt.RelationLoad(reader);
                LastHp = this.GetVars(reader, KEY_LAST_HP, LastHp);
                if (DataManager.IsDebug)
                {
                    Debug.Log("PlayerData: データを読み込みました。");
                }
            }
        }

        UpdateLoadedData();
    }

    public void Save()
    {
        // Equipment is not written here; the owned containers save it.
        using (ES2Writer writer = ES2Writer.Create(GetFileId()))
        {
            _levelDt.RelationSave(writer);
            this.SetVars(writer, KEY_LAST_HP, LastHp);

            writer.Save();
            if (DataManager.IsDebug)
            {
                Debug.Log("PlayerData: データを保存しました。");
            }
        }
        DataManager.Instance.Security.GetByFile(this).UpdateHash();
    }

    /// <summary>
    /// Skill change callback: takes the new skill bonus and rebuilds the stats.
    /// </summary>
    public void OnUpdateSkill(SkillControlData dt)
    {
        _skillStDt = dt.SkillStatusData;
        SyncLastStatusData();
    }
}
