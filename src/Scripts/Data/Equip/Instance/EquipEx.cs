/*
 * Extension methods on EquipData that derive level-based costs and grow stat bonuses with level.
 * UpdateLevelStatus reads the current and maximum levels, rates them and asks LevelMaster for the
 * gold and count targets. The Lv-prefixed helpers each add a per-step amount, multiplied by Lv's
 * step count, to one stat's value or percent. They return the same object, so calls can be
 * chained.
 */
using UnityEngine;

public static partial class EquipEx
{
    public static void UpdateLevelStatus( this EquipData self, int baseLevel = 0 )
    {
        // Rare is clamped to 1..100 before it reaches GetGold, and both gold lookups share this
        // clamped value.
        var rare        = Mathf.Clamp(self.Rare, 1f, 100f);
        var curLv       = self.RatedLevel( self.Level.RowValue );
        self.TargetGold = LevelMaster.GetGold(curLv, rare);
        self.TargetCount = LevelMaster.GetCount(self.Level.RowValue);

        // The cap cost follows the same rated-level and rarity path as the current cost, but
        // starts from Level.Max.
        var maxLv       = self.RatedLevel( self.Level.Max );
        self.TargetGoldMax = LevelMaster.GetGold(maxLv, rare);
    }

    /// <summary>
    /// Lv counts whole steps of `unit` levels in the raw level. With unit 1 the first level does
    /// not count, so RowValue 5 gives 4. Other units subtract nothing, so RowValue 25 with unit 10
    /// gives floor(2.5) = 2. The Max keeps the result at 0 or above.
    /// </summary>
    public static int Lv( this EquipData self, int unit )
    {
        var funny       = unit == 1 ? 1 : 0;
        return Mathf.FloorToInt( Mathf.Max( self.Level.RowValue - funny, 0 ) / (float)unit );
    }

    /// <summary>
    /// Each helper adds with +=, so calling it twice doubles the bonus; LvHp(5) at RowValue 5 adds
    /// 5 * 4 = 20 to Hp.Value.
    /// </summary>
    public static EquipData LvHp( this EquipData self, int val = 1, int unit = 1 )      { self.Hp.Value         += val * Lv( self, unit ); return self; }
    public static EquipData LvHpP( this EquipData self, int per = 1, int unit = 1 )     { self.Hp.Percent       += per * Lv( self, unit ); return self; }
    public static EquipData LvAt( this EquipData self, int val = 1, int unit = 1 )      { self.Attack.Value     += val * Lv( self, unit ); return self; }
    public static EquipData LvAtP( this EquipData self, int per = 1, int unit = 1 )     { self.Attack.Percent   += per * Lv( self, unit ); return self; }
    public static EquipData LvDf( this EquipData self, int val = 1, int unit = 1 )      { self.Defense.Value    += val * Lv( self, unit ); return self; }
    public static EquipData LvDfP( this EquipData self, int per = 1, int unit = 1 )     { self.Defense.Percent  += per * Lv( self, unit ); return self; }
    public static EquipData LvAg( this EquipData self, int val = 1, int unit = 1 )      { self.Agility.Value    += val * Lv( self, unit ); return self; }
    public static EquipData LvAgP( this EquipData self, int per = 1, int unit = 1 )     { self.Agility.Percent  += per * Lv( self, unit ); return self; }
    public static EquipData LvHl( this EquipData self, int val = 1, int unit = 1 )      { self.Heal.Value       += val * Lv( self, unit ); return self; }
    public static EquipData LvHlP( this EquipData self, int per = 1, int unit = 1 )     { self.Heal.Percent     += per * Lv( self, unit ); return self; }
}
