/*
 * Maps each StatusOpId to the stat it changes and to whether it acts as a flat value or a percent.
 * It also supplies a magnitude and a last argument of +1 or -1, and writes all of these into an
 * EquipStatusOpData. Most stats come in mirrored plus/minus pairs with equal magnitudes, so the
 * decreasing op is exactly the negative of the increasing one. This mapping is the single place to
 * change a status op's strength or sign.
 */
using UnityEngine;

public class StatusOpMaster
{
    /// <summary>
    /// An id with no case falls through without writing anything, so et keeps whatever it held
    /// before.
    /// </summary>
    public static void SetEquipEntityData( EquipStatusOpData et, StatusOpId id )
    {
        switch ( id )
        {
            // HP moves by ±100 as a flat value, while attack, defense, agility and heal move by
            // ±10. Every percent op here is ±10, and the last argument always carries the same
            // sign as the magnitude.
            case StatusOpId.HP_P1:          et.SetData( StatusOpType.HP,                StatusOpValueType.VALUE, +100,  +1 );   break;
            case StatusOpId.HP_M1:          et.SetData( StatusOpType.HP,                StatusOpValueType.VALUE, -100,  -1 );   break;
            case StatusOpId.HP_PER_P1:      et.SetData( StatusOpType.HP,                StatusOpValueType.PERCENT, +10, +1 );   break;
            case StatusOpId.HP_PER_M1:      et.SetData( StatusOpType.HP,                StatusOpValueType.PERCENT, -10, -1 );   break;
            case StatusOpId.AT_P1:          et.SetData( StatusOpType.ATTACK,            StatusOpValueType.VALUE, +10,   +1 );   break;
            case StatusOpId.AT_M1:          et.SetData( StatusOpType.ATTACK,            StatusOpValueType.VALUE, -10,   -1 );   break;
            case StatusOpId.AT_PER_P1:      et.SetData( StatusOpType.ATTACK,            StatusOpValueType.PERCENT, +10, +1 );   break;
            case StatusOpId.AT_PER_M1:      et.SetData( StatusOpType.ATTACK,            StatusOpValueType.PERCENT, -10, -1 );   break;
            case StatusOpId.DF_P1:          et.SetData( StatusOpType.DEFENSE,           StatusOpValueType.VALUE, +10,   +1 );   break;
            case StatusOpId.DF_M1:          et.SetData( StatusOpType.DEFENSE,           StatusOpValueType.VALUE, -10,   -1 );   break;
            case StatusOpId.DF_PER_P1:      et.SetData( StatusOpType.DEFENSE,           StatusOpValueType.PERCENT, +10, +1 );   break;
            case StatusOpId.DF_PER_M1:      et.SetData( StatusOpType.DEFENSE,           StatusOpValueType.PERCENT, -10, -1 );   break;
            case StatusOpId.AG_P1:          et.SetData( StatusOpType.AGILITY,           StatusOpValueType.VALUE, +10,   +1 );   break;
            case StatusOpId.AG_M1:          et.SetData( StatusOpType.AGILITY,           StatusOpValueType.VALUE, -10,   -1 );   break;
            case StatusOpId.AG_PER_P1:      et.SetData( StatusOpType.AGILITY,           StatusOpValueType.PERCENT, +10, +1 );   break;
            case StatusOpId.AG_PER_M1:      et.SetData( StatusOpType.AGILITY,           StatusOpValueType.PERCENT, -10, -1 );   break;
            // Heal has only flat-value ops, with no percent variant.
            case StatusOpId.HL_P1:          et.SetData( StatusOpType.HEAL,              StatusOpValueType.VALUE, +10,   +1 );   break;
            case StatusOpId.HL_M1:          et.SetData( StatusOpType.HEAL,              StatusOpValueType.VALUE, -10,   -1 );   break;
            // The attack-area bounds move in fractional steps of ±0.5, the only non-integer
            // magnitudes in the table.
            case StatusOpId.AR_MIN_P1:      et.SetData( StatusOpType.ATTACK_AREA_MIN,   StatusOpValueType.VALUE, +0.5,  +1 );   break;
            case StatusOpId.AR_MIN_M1:      et.SetData( StatusOpType.ATTACK_AREA_MIN,   StatusOpValueType.VALUE, -0.5,  -1 );   break;
            case StatusOpId.AR_MAX_P1:      et.SetData( StatusOpType.ATTACK_AREA_MAX,   StatusOpValueType.VALUE, +0.5,  +1 );   break;
            case StatusOpId.AR_MAX_M1:      et.SetData( StatusOpType.ATTACK_AREA_MAX,   StatusOpValueType.VALUE, -0.5,  -1 );   break;
            // Critical (+5%) and charge (+20%) have only a positive op, with no mirrored minus
            // case.
            case StatusOpId.CR_PER_P1:      et.SetData( StatusOpType.ATTACK_CRITICAL,   StatusOpValueType.PERCENT,  +5, +1 );   break;
            case StatusOpId.CH_PER_P1:      et.SetData( StatusOpType.ATTACK_CHARGE,     StatusOpValueType.PERCENT, +20, +1 );   break;
        }
    }
}
