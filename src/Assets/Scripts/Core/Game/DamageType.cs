/// <summary>
/// ダメージ表示の種類
/// </summary>
public enum DamageType
{
    PLAYER,
    ENEMY,
}
