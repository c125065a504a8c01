/*
 * Shorthand helpers for equipment masters: T casts an int to EquipLevelType, and Ar returns its
 * arguments as an array.
 */
using UnityEngine;

public abstract class EquipMaster
{
    protected EquipMaster()
    {
    }

    public static EquipLevelType    T( int type )   { return (EquipLevelType)type; }
    protected static LevelStatusOpData[] Ar( params LevelStatusOpData[] args ) { return args; }
}
