/*
 * Holds one player level's base stats, the cumulative exp threshold for that level (TargetExp) and
 * the player's total exp. PlayerLevelMaster supplies the stats for a level, and the next level's
 * TargetExp decides when Levelup may advance. Only the level and exp are saved.
 */
using UnityEngine;

public class PlayerLevelData : StatusData, IRelationSave
{


    protected const string KEY_LEVEL = "Level";
    protected const string KEY_EXP = "Exp";

    public DoubleValue TargetExp { get; protected set; }
    public DoubleValue Exp { get; protected set; }

    public PlayerLevelData()
    {
        _classId = "PlayerLevel";
        Level.Min = PlayerData.LEVEL_MIN;
        Level.Max = PlayerData.LEVEL_MAX;

        TargetExp = DoubleValue.Create();
        Exp = DoubleValue.Create();
    }

    /// <summary>
    /// Returns null when the level falls outside the LEVEL_MIN to LEVEL_MAX range set by the
    /// constructor.
    /// </summary>
    public static PlayerLevelData Create(int level)
    {
        PlayerLevelData dt = new PlayerLevelData();
        dt.Level.Value = level;
        if (!dt.Level.IsInclude(level))
        {
            return null;
        }

        PlayerLevelMaster.SetData(dt, level);

        return dt;
    }


    protected override BaseLevelData CreateNext(int level)
    {
        return PlayerLevelData.Create(level);
    }

    /// <summary>
    /// Exp is cumulative, so with a next threshold of 200 an exp of 210 qualifies; with no next
    /// level it is false.
    /// </summary>
    public override bool IsLevelup()
    {

        PlayerLevelData nextDt = Next as PlayerLevelData;
        if (nextDt == null)
        {
            return false;
        }
        return nextDt.TargetExp.Value <= Exp.Value;
    }

    /// <summary>
    /// Returns whether the added exp reaches the next threshold; it does not level up by itself.
    /// </summary>
    public bool AddExp(double add)
    {
        Exp.Value += add;

        if (IsLevelup())
        {
            return true;
        }
        return false;
    }

    public override bool Levelup()
    {
        int bef = Level.Value;
        if (!IsLevelup())
        {
            return false;
        }
        if (!base.Levelup())
        {
            return false;
        }

        Debug.Log("レベルアップしました！ " + bef + " -> " + Level.Value);
        return true;
    }

    public PlayerLevelData SetData(double hp, int attack, int defense, int agility, double targetExp)
    {
        Hp.Value = hp;
        Attack.Value = attack;
        Defense.Value = defense;
        Agility.Value = agility;
        TargetExp.Value = targetExp;
        return this;
    }

    /// <summary>
    /// Copies the stats and threshold from another level's data; data of any other type is ignored.
    /// </summary>
    protected override void SetData(BaseLevelData dt)
    {
        PlayerLevelData pDt = dt as PlayerLevelData;
        if (pDt == null)
        {
            return;
        }
        SetData(pDt.Hp.Value, pDt.Attack.Value, pDt.Defense.Value, pDt.Agility.Value, pDt.TargetExp.Value);
    }

    /// <summary>
    /// Stats are rebuilt from the master for the saved level before the exp is restored.
    /// </summary>
    public void RelationLoad(ES2Reader reader)
    {
        Level.Value = this.GetVars(reader, KEY_LEVEL, Level.Value);

        PlayerLevelMaster.SetData(this, Level.Value);

        Exp.Value = this.GetVars(reader, KEY_EXP, Exp.Value);
    }

    public void RelationSave(ES2Writer writer)
    {
        this.SetVars(writer, KEY_LEVEL, Level.Value);
        this.SetVars(writer, KEY_EXP, Exp.Value);
    }
}
