/// <summary>
/// Marks the extra add-slots row in an equipment list and records which equipment category it
/// belongs to.
/// </summary>
public class EquipAddCellData : Data
{
    protected EquipAddCellData(EquipScrollerType type) : base()
    {
        Type = type;
    }

    public EquipScrollerType Type { get; protected set; }

    public static EquipAddCellData Create(EquipScrollerType type)
    {
        return new EquipAddCellData(type);
    }
}
