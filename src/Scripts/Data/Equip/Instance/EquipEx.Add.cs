public static partial class EquipEx
{
    public static EquipData AddAt( this EquipData self, int val )                       { self.Attack.Value     += val; return self; }
    public static EquipData AddAtPer( this EquipData self, int per )                    { self.Attack.Percent   += per; return self; }
    public static EquipData AddDfPer( this EquipData self, int per )                    { self.Defense.Percent  += per; return self; }
    public static EquipData AddAg( this EquipData self, int val )                       { self.Agility.Value    += val; return self; }
    public static EquipData AddAgPer( this EquipData self, int per )                    { self.Agility.Percent  += per; return self; }
    public static EquipData AddHl( this EquipData self, int val )                       { self.Heal.Value       += val; return self; }
    public static EquipData AddHpPer( this EquipData self, int per )                    { self.Hp.Percent       += per; return self; }

    public static WearData AddArMax( this WearData self, float val )                    { self.AttackAreaMax.Value      += val; return self; }
    public static WearData AddAdExpPer( this WearData self, int per )                   { self.AdditionalExp.Percent    += per; return self; }
    public static WearData AddAdGldPer( this WearData self, int per )                   { self.AdditionalGold.Percent   += per; return self; }
    public static WearData AddWalkPer( this WearData self, int per )                    { self.WalkSpeed.Percent        += per; return self; }
}
