/// <summary>
/// 武器の攻撃タイプ
/// </summary>
public enum WeaponType
{
    AREA,
    ROLL,
    HORIZON,
    THROW,
}
