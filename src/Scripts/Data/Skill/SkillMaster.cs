/*
 * Builds skill data for each SkillId. SetData writes a name, a level-scaled value and a gold cost
 * into a SkillData, then attaches the text from GetExplanation. SetLevelMax derives the level cap
 * from the player level. When isInfo is set and the cap rises, it also marks the skill as new or
 * updated.
 */
using System;
using UnityEngine;

public class SkillMaster
{
    public static void SetData( SkillData dt, SkillId id, int level )
    {
        switch ( id )
        {
            case SkillId.HP:
                // HP grows 50 per level, while the other stat skills grow 3 per level.
                dt.SetData( "HP", 50 * level, LevelMaster.GetGold( level ), 0, 0 );
                break;

            case SkillId.ATTACK:
                dt.SetData( "こうげき", 3 * level, LevelMaster.GetGold( level ), 0, 0 );
                break;

            case SkillId.DEFENSE:
                dt.SetData( "ぼうぎょ", 3 * level, LevelMaster.GetGold( level ), 0, 0 );
                break;

            case SkillId.AGILITY:
                dt.SetData( "すばやさ", 3 * level, LevelMaster.GetGold( level ), 0, 0 );
                break;

            case SkillId.HEAL:
                // Heal and guard pass 2d to GetGold as a second argument, which the plain stat
                // skills omit.
                dt.SetData( "回復", 3 * level, LevelMaster.GetGold( level, 2d ), 0, 0 );
                break;

            // Guard grows 3 per level up to level 55, which gives 165, and 2 per level after that;
            // level 60 gives 165 + 2 * 5 = 175.
            case SkillId.GUARD:
                int val = 0;
                if ( level <= 55 )
                {
                    val = 3 * level;
                }
                else
                {
                    var n = level - 55;
                    val = 165 + 2 * n;
                }

                dt.SetData( "ガード", val, LevelMaster.GetGold( level, 2d ), 0, 0 );
                break;

            case SkillId.REBORN:
                dt.SetData( "転生", 0, 0d, 0, 0 );
                break;
        }

        // The explanation is assigned after the switch, so an id with no case writes no data here
        // and still gets text.
        dt.Explanation = GetExplanation( id );
    }

    public static string GetExplanation(SkillId id)
    {
        switch ( id )
        {
            case SkillId.HP:        return "HPを強化します";
            case SkillId.ATTACK:    return "こうげきを強化します";
            case SkillId.DEFENSE:   return "ぼうぎょを強化します";
            case SkillId.AGILITY:   return "チャージ・振りスピードを強化します";
            case SkillId.HEAL:      return "HPの回復を強化します";
            case SkillId.GUARD:     return "ガードを強化します(手動状態で、タップしないとガード)";
            case SkillId.REBORN:    return "ステージ・ステータスを初期化して転生します";
        }

        return string.Empty;
    }

    public static void SetLevelMax( SkillData dt, int playerLv, bool isInfo )
    {
        var beforeMax   = dt.Level.Max;

        // 0 で解放されているもの
        var defaultMax  = 0;
        // The cap is playerLv + 1 rounded up to a multiple of 10, at most 999: playerLv 0 and 9
        // give 10, and playerLv 10 gives 20.
        var baseMax     = Mathf.Min( 10 * Mathf.CeilToInt((playerLv + 1) / 10f), 999 );
        switch ( dt.Id )
        {
            case SkillId.HP:        defaultMax = 0;     break;
            case SkillId.ATTACK:    defaultMax = 0;     break;
            case SkillId.DEFENSE:   defaultMax = 0;     break;
            case SkillId.HEAL:      defaultMax = 0;     break;

            case SkillId.AGILITY:
                defaultMax = 0;
                baseMax = Mathf.Min(baseMax, 100);
                break;

            case SkillId.GUARD:
                defaultMax = 20;
                // Guard's cap is the base minus 20, limited to 100; playerLv 35 gives base 40 and
                // a cap of 20.
                baseMax = Mathf.Min(baseMax - 20, 100);
                break;

            case SkillId.REBORN:
                defaultMax  = 100;
                baseMax     = 1;
                break;
        }

        // Below defaultMax the skill stays locked with a cap of 0, so reborn needs player level
        // 100 before its cap becomes 1.
        if (playerLv < defaultMax)
        {
            baseMax = 0;
        }

        dt.Level.Max = baseMax;
        // Notices fire only when the cap rises. A rise from 0 sets NEW and a rise from a positive
        // cap sets UPDATE; an equal or lower cap leaves Info.Type untouched.
        if ( isInfo && beforeMax < baseMax )
        {
            if ( beforeMax == 0 )   dt.Info.Type = InformationType.NEW;
            else                    dt.Info.Type = InformationType.UPDATE;
        }
    }
}
