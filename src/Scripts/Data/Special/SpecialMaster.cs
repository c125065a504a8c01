/*
 * Defines special abilities by numeric id, with cases for 0–3 and 11–13. SetData fills a
 * SpecialData with a name, level-derived numbers, a gold cost and a color, then builds the
 * explanation from the stored Value. SetLevelMax recomputes the cap from the player level. When
 * the ability is unlocked, it raises the level to at least 1 and refreshes the data, and it sets
 * the NEW/UPDATE notice on the owning record. SetEquipCnt maps the player level to the number of
 * specials that may be equipped.
 */
using System;
using UnityEngine;

public class SpecialMaster
{
    public static void SetData( SpecialData dt, int id, int level )
    {
        // func passes each min/max pair, the range 1 to 100 and the level to
        // Utils.GetValueByLevel. Some pairs run downward, such as 300 to 180.
        Func<float, float, float> func = ( valMin, valMax ) => Utils.GetValueByLevel(valMin, valMax, 1, 100, level);

        switch ( id )
        {
            case 0:
                // Id 0 has no value and no cost; the literal 3 sits in the slot that other cases
                // fill from func.
                dt.SetData( "オート", 0d, 0, 3, 0d, 0, CLR(98,162,217) );
                break;

            case 1:
                var cr = func(10f, 20f);
                var tm = func(300f, 180f);
                var vl = Math.Floor( Utils.GetValueByLevel( 50, 100, 1, 100, level ) );
                dt.SetData( "クリティカル", vl, cr, tm, LevelMaster.GetGold(level, 3d), 0, CLR(242,120,85) );
                break;

            case 2:
                var sp = func(10f, 20f);
                var tm2 = func(420f, 300f);
                // Floor(10 + level * 0.1) * 0.1, clamped to 1..2. Level 1 gives floor(10.1) * 0.1
                // = 1.0, level 55 gives 1.5 and level 100 gives 2.0.
                var vl2 = Mathf.Clamp(Mathf.Floor(10f + level * 0.1f) * 0.1f, 1f, 2);
                dt.SetData( "エリア", vl2, sp, tm2, LevelMaster.GetGold(level, 2d), 0, CLR(240,113,197) );
                break;

            case 3:
                var sp3 = func(10f, 20f);
                var tm3 = func(420f, 300f);
                dt.SetData( "ダブル", 0d, sp3, tm3, LevelMaster.GetGold(level, 2d), 0, CLR(141,101,189) );
                break;

            case 11:
                var tm11        = func(240f, 120f);
                var vl11        = 100f * level;
                // The multiplier adds 0.1 for each full 10 levels; level 25 gives 1.2, so the
                // value is 100 * 25 * 1.2 = 3000.
                var add11       = 1f + Mathf.Floor(level / 10f) * 0.1f;
                dt.SetData( "ヒール", vl11 * add11, 0.5f, tm11, LevelMaster.GetGold(level), 0, CLR(90,180,140) );
                break;

            case 12:
                var gd          = func(10f, 20f);
                var tm12        = func(300f, 180f);
                var vl12        = Math.Floor( Utils.GetValueByLevel( 50, 100, 1, 100, level ) );
                dt.SetData( "ガード", vl12, gd, tm12, LevelMaster.GetGold( level, 2d ), 0, CLR( 64, 191, 201 ) );
                break;

            case 13:
                var tm13        = func(420f, 300f);
                var vl13        = 100f * level;
                var add13       = 1f + Mathf.Floor(level / 10f) * 0.1f;
                dt.SetData( "復活", vl13 * add13, 0.5f, tm13, LevelMaster.GetGold( level, 5d ), 0, CLR( 255, 172, 26 ) );
                // Revival is the only ability that sets IsTap to false.
                dt.IsTap        = false;
                break;
        }

        // GetExplanation switches on dt.Id rather than the id argument and formats dt.Value, so it
        // must run after SetData.
        dt.Explanation      = GetExplanation( dt );
    }

    public static string GetExplanation( SpecialData dt )
    {
        switch ( dt.Id )
        {
            case 0:         return string.Empty;
            case 3:         return "一定時間、攻撃が2倍になります";
            case 1:         return $"一定時間、{dt.Value:0}% の確率でクリティカル攻撃をします";
            case 2:         return $"一定時間、範囲が {dt.Value:0.0} 拡大します";
            case 11:        return $"HPが {Utils.GetScoreString(dt.Value, true)} 回復します";
            case 12:        return $"一定時間、{dt.Value:0}% の確率で攻撃をガードします";
            case 13:        return $"力尽きたときに復活して、HPが {Utils.GetScoreString(dt.Value, true)} 回復します";
        }

        return string.Empty;
    }

    public static void SetLevelMax( OwnData<SpecialData> ownDt, int playerLv, bool isInfo )
    {
        var dt          = ownDt.Target;
        var beforeMax   = dt.Level.Max;

        // 0 で解放されているもの
        var defaultMax  = 0;
        // The base cap is playerLv + 1 rounded up to a multiple of 10. The ability's offset is
        // then subtracted and the result is limited to 100; id 2 at playerLv 45 gives 50 - 30 =
        // 20.
        var baseMax     = 10 * Mathf.CeilToInt((playerLv + 1) / 10f);
        switch ( dt.Id )
        {
            case 0:     defaultMax = 0;     break;

            case 1:
                defaultMax  = 10;
                baseMax     -= 10;
                break;

            case 2:
                defaultMax  = 30;
                baseMax     -= 30;
                break;

            case 3:
                defaultMax  = 70;
                baseMax     -= 70;
                break;

            case 11:
                // Id 11 unlocks at player level 3 and has no offset on its cap.
                defaultMax  = 3;
                break;

            case 12:
                defaultMax  = 50;
                baseMax     -= 50;
                break;

            case 13:
                defaultMax  = 90;
                baseMax     -= 90;
                break;
        }

        baseMax = Mathf.Min(baseMax, 100);

        if (playerLv < defaultMax)
        {
            baseMax = 0;
        }

        dt.Level.Max = baseMax;
        // An unlocked ability is raised to at least level 1 and rebuilt, so its values match a
        // usable level; a locked one keeps its old data.
        if ( 0 < baseMax )
        {
            dt.Level.Value = Mathf.Max( dt.Level.Value, 1 );
            SetData( dt, dt.Id, dt.Level.Value );
        }

        // Same NEW/UPDATE rule as the skill caps, but written to the owner's Info rather than the
        // data's.
        if ( isInfo && beforeMax < baseMax )
        {
            if ( beforeMax == 0 )   ownDt.Info.Type = InformationType.NEW;
            else                    ownDt.Info.Type = InformationType.UPDATE;
        }
    }

    public static void SetEquipCnt( SpecialOwnControlData ctlDt, int playerLv, bool isInfo )
    {
        var beforeMax = ctlDt.EquipCountMax;

        // Thresholds are checked from the highest down: player levels 3, 15, 40, 60 and 80 allow 1
        // to 5 specials, and below 3 none are allowed.
        if ( 80 <= playerLv )
        {
            ctlDt.EquipCountMax = 5;
        }
        else
        if ( 60 <= playerLv )
        {
            ctlDt.EquipCountMax = 4;
        }
        else
        if( 40 <= playerLv )
        {
            ctlDt.EquipCountMax = 3;
        }
        else
        if ( 15 <= playerLv )
        {
            ctlDt.EquipCountMax = 2;
        }
        else
        if ( 3 <= playerLv )
        {
            ctlDt.EquipCountMax = 1;
        }
        else
        {
            ctlDt.EquipCountMax = 0;
        }

        // The equip-count notice follows the same rule as the caps: NEW when rising from 0, UPDATE
        // when rising from a positive count.
        if ( isInfo && beforeMax < ctlDt.EquipCountMax )
        {
            if ( beforeMax == 0 )   ctlDt.EquipCntInfo.Type = InformationType.NEW;
            else                    ctlDt.EquipCntInfo.Type = InformationType.UPDATE;
        }
    }

    /// <summary>
    /// Converts 0–255 channels to Unity's 0–1 Color range; the three-argument constructor sets
    /// alpha to 1.
    /// </summary>
    protected static Color CLR( int r, int g, int b ) => new Color( r / 255f, g / 255f, b / 255f );
}
